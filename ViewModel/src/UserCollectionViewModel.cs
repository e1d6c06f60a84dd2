/*
 * Supplies the layout, text and drag-and-drop state shared by views that list users, and leaves
 * the lists themselves, Users and ReloadUsers, to derived classes. The constructor stores the
 * panel rectangle and whole-screen size, builds the per-control frames from the panel size and
 * loads localized strings. IsValidDrop checks a drop and records SelectedUser; StrConfirmLabel
 * then reads that user to pick an assign or unassign prompt, and the OK and Cancel buttons raise
 * OKClicked and CancelClicked. The confirmation dialog frames are computed afresh from the
 * whole-screen size on each read.
 */
namespace ViewModel;
using System.Collections.Generic;
using Common;

// ############################################################################
public abstract class UserCollectionViewModel : BaseViewModel, IUserCollection, IGenericNotifcationViewModel
{
    public enum Controls { Frame, OtherFrame, lblTitle, btnAdd, scroller, tableUsers, btnExpand }

    public delegate void AddNewHandler();
    public delegate void ReloadedHandler();

    protected IReachability reachability;
    public event AddNewHandler AddNew;
    /// <summary>
    /// Whole-screen size, used only for the confirmation dialog frames; the panel's own frames come
    /// from the width and height.
    /// </summary>
    private double _wholeScreenWidth, _wholeScreenHeight;
    private double Width, Height, X, Y;
    public string StrAssigned;
    public string StrUnassigned;
    /// <summary>
    /// Holds one rectangle for every Controls value, so after construction GetFrame finds any of
    /// them.
    /// </summary>
    private Dictionary<Controls, VMRectangle> _frames;

    // All work is done by derivers of this class.
    public abstract List<IBelvedexUser> Users { get; }

    // All work is done by derivers of this class.
    public abstract IVersionMessage ReloadUsers(bool checkServer = true);
    public virtual string StrOthersTitle { get; } = LocalizedString("usersVM_OtherUsers");
    private bool _isFilterable = true;

    public virtual List<IBelvedexUser> ExtraUsers { get; set; } = new List<IBelvedexUser>();
    public bool CancelHidden { get; set; } = true;

    public UserCollectionViewModel(double x, double y, double width, double height,
                        double wholeWidth = 10, double wholeHeight = 10,
                        IReachability ireachability = null, bool isFilterable = true)
    {
        _isFilterable = isFilterable;
        _wholeScreenWidth = wholeWidth;
        _wholeScreenHeight = wholeHeight;
        Width = width;
        Height = height;
        X = x;
        Y = y;
        reachability = ireachability;
        // Frames are built from the panel width and height, not from the whole-screen size.
        InitFrames(x, y, width, height);
        InitStrings();
    }
    override public void InitStrings()
    {
        base.InitStrings();
        StrAssigned = LocalizedString("classVM_Assigned");
        StrUnassigned = LocalizedString("classVM_Unassigned");
    }
    // If this is not true, do not add filtering buttons to this Users' view.
    public bool IsFilterable => _isFilterable;

    // Elements that might have same/similar functionality,
    // so we can store them centrally
    public virtual bool IsAddUserButtonHidden => !CurrentUser.IsAdmin || StackedUserViewCount > 0;
    /// <summary>
    /// True only when a current class view model exists and it holds a class; AddUserEnabled
    /// depends on this.
    /// </summary>
    public bool IsClassMode => CurrentClassViewModel != null && CurrentClassViewModel.Class != null;

    public virtual string StrTitle { get; }

    // SelectedUser is used to select users during drag&drop operation.
    // It's only valid in the context of that drag&drop operation and is always
    // released after that.
    public IBelvedexUser SelectedUser { get; set; }

    //======================================================================
    public virtual void InvokeReload() { }
    public virtual void AddClick() => AddNew?.Invoke();

    //======================================================================
    public string StatusText(int enumTeacherStatus)
    {
        // ACTIVE and any unrecognised value yield an empty string, so only pending and invited
        // users get a status label.
        return (IBelvedexUser.TeacherStatus)enumTeacherStatus switch
        {
            IBelvedexUser.TeacherStatus.ACTIVE => "",
            IBelvedexUser.TeacherStatus.PENDING => LocalizedString("accountSelectVM_Pending"),
            IBelvedexUser.TeacherStatus.INVITED => LocalizedString("accountSelectVM_Invited"),
            _ => "",
        };
    }

    /// <summary>
    /// Sizes are relative to the panel. With screenX 400 and screenY 600, the title is 240 wide,
    /// the expand button starts at 120 and the add button at 240, both 160 wide and 80 high. The
    /// scroller and the table take 0,100,400,500 below the 100-pixel header, and OtherFrame starts
    /// 450 to the right of Frame.
    /// </summary>
    public void InitFrames(double x, double y, double screenX, double screenY)
    {
        _frames = new Dictionary<Controls, VMRectangle>
        {
            { Controls.lblTitle, new VMRectangle(0, 0, System.Math.Round(screenX * 0.6), 80) },
            { Controls.btnExpand, new VMRectangle(System.Math.Round(screenX * 0.3), 0, System.Math.Round(screenX * 0.4), 80) },
            { Controls.btnAdd, new VMRectangle(System.Math.Round(screenX * 0.6), 0, System.Math.Round(screenX * 0.4), 80) },
            { Controls.scroller, new VMRectangle(0, 100, screenX, screenY - 100) },
            { Controls.tableUsers, new VMRectangle(0, 100, screenX, screenY - 100) },
            { Controls.Frame, new VMRectangle(x, y, screenX, screenY) },
            // It is not really an other frame - it is a date/time frame
            { Controls.OtherFrame, new VMRectangle(x + (screenX * 1.125), y, screenX, screenY) }
        };
    }
    public VMRectangle GetFrame(Controls control) => _frames[control];
    /// <summary>
    /// A centred dialog covering 90% by 80% of the screen; for 1000 by 800 it is 50,80,900,640.
    /// </summary>
    public IVMRectangle ForegroundFrame => new VMRectangle(System.Math.Round(_wholeScreenWidth * 0.05), System.Math.Round(_wholeScreenHeight * 0.10),
                                                                                                 System.Math.Round(_wholeScreenWidth * 0.9), System.Math.Round(_wholeScreenHeight * 0.80));
    public IVMRectangle BackgroundFrame => new VMRectangle(0, 0, _wholeScreenWidth, _wholeScreenHeight);
    /// <summary>
    /// With Cancel hidden, OK is centred, since 0.39 plus half of 0.22 is 0.5 of the width;
    /// otherwise OK moves right to 0.6 and Cancel sits at 0.18. For 1000 by 800 the centred OK is
    /// 390,560,220,120.
    /// </summary>
    public IVMRectangle BtnOKFrame => CancelHidden
        ? new VMRectangle(System.Math.Round(_wholeScreenWidth * 0.39), System.Math.Round(_wholeScreenHeight * 0.7),
                                                System.Math.Round(_wholeScreenWidth * 0.22), System.Math.Round(_wholeScreenHeight * 0.15))
        : new VMRectangle(System.Math.Round(_wholeScreenWidth * 0.6), System.Math.Round(_wholeScreenHeight * 0.7),
                                                System.Math.Round(_wholeScreenWidth * 0.22), System.Math.Round(_wholeScreenHeight * 0.15));

    public IVMRectangle BtnCancelFrame => new VMRectangle(System.Math.Round(_wholeScreenWidth * 0.18), System.Math.Round(_wholeScreenHeight * 0.7),
                                                System.Math.Round(_wholeScreenWidth * 0.22), System.Math.Round(_wholeScreenHeight * 0.15));

    public IVMRectangle LblConfirmFrame => new VMRectangle(System.Math.Round(_wholeScreenWidth * 0.11), System.Math.Round(_wholeScreenHeight * 0.07),
                                                System.Math.Round(_wholeScreenWidth * 0.78), System.Math.Round(_wholeScreenHeight * 0.62));

    /// <summary>
    /// Requires SelectedUser to be set, as IsValidDrop does on success. Membership is decided by ID
    /// against Users, so a listed user gets the unassign prompt and any other user gets the assign
    /// prompt.
    /// </summary>
    public string StrConfirmLabel
    {
        get
        {
            bool isMember = false;
            // When a derived Users getter does work, as TeachersViewModel's sorting does, that
            // work runs on each read here.
            foreach (IBelvedexUser user in Users)
            {
                if (user.ID == SelectedUser.ID) { isMember = true; break; }
            }
            if (isMember) { return string.Format(LocalizedString("classVM_UnassignMember"), SelectedUser.FullName); }
            else { return string.Format(LocalizedString("classVM_AssignMember"), SelectedUser.FullName); }
        }
    }
    /// <summary>
    /// When membership is true, the ID is looked up in ExtraUsers, otherwise in Users; the first
    /// match becomes SelectedUser and true is returned.
    /// </summary>
    public bool IsValidDrop(bool membership, int ID)
    {
        // Cleared first, so a failed lookup leaves no user from an earlier drop selected.
        SelectedUser = null;
        if (membership)
        {
            foreach (IBelvedexUser user in ExtraUsers)
            {
                if (user.ID == ID)
                {
                    SelectedUser = user;
                    return true;
                }
            }
        }
        else
        {
            foreach (IBelvedexUser user in Users)
            {
                if (user.ID == ID)
                {
                    SelectedUser = user;
                    return true;
                }
            }
        }
        return false;
    }

    public string StrOK => LocalizedString("baseVM_OKAlert");

    public string StrCancel => LocalizedString("baseVM_cancelalert");

    public bool OKHidden { get; }

    public event OKGenericNotificationHandler OKClicked;
    public event CancelGenericNotificationHandler CancelClicked;

    public void CancelPressed() => CancelClicked?.Invoke();
    public void OKPressed() => OKClicked?.Invoke();

    /// <summary>
    /// Adding is offered only to admins, and only when no class is selected.
    /// </summary>
    public bool AddUserEnabled => CurrentUser.IsAdmin && !IsClassMode;

    public event Common.EmptyClassesHandler EmptyClassesWarning;
    /// <summary>
    /// The base version ignores the toggle; TeachersViewModel overrides it to switch the teachers
    /// filter.
    /// </summary>
    public virtual void FilterToggle(int ID)
    {
    }
}
