/*
 * Backs the account screen. It lays out a header (search bar, back, subscriptions and settings
 * buttons, school labels) and four user lists: teachers, classes, children and parents. Each
 * list's view model is created lazily on first access, with a screen-fraction frame and the shared
 * reachability. InitFrames touches all four getters, so they are all built when this object is
 * constructed. A children reload triggers a teachers reload and then this object's Reloaded event.
 * The class also serves as a generic notification dialog, with OK and Cancel frames and events.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Enums;
using Model;
using MobileDAL;
using Newtonsoft.Json;

namespace ViewModel
{
    public class AccountViewModel : BaseViewModel, IGenericNotifcationViewModel
	{
        public delegate void ReloadedHandler();
		public enum Controls
        {
            viewConfirm,
            lblSchoolName,
            lblTitle,
			lblSchoolAddress,
			btnBack,
			searchBar,
			btnSubs,
			btnSettings,
			classesView,
			teachersView,
			childrenView,
			parentsView,
			alertView
			
        }
        
		public event ReloadedHandler Reloaded;
		public event OKGenericNotificationHandler OKClicked;
        public event CancelGenericNotificationHandler CancelClicked;

		/// <summary>
		/// Static, so it is shared by every instance; nothing in this class reads or writes it.
		/// </summary>
		public static bool IsShowedDlgAfterCreateStudent;

		public string StrSubscriptions;
		public string StrSettings;

		private IReachability _reachability;
		private double _screenWidth, _screenHeight;
		private ClassesViewModel _classesVM;
		private TeachersViewModel _teachersVM;
		private ChildrenViewModel _childrenVM;
		private ParentsViewModel _parentsVM;

		private Dictionary<Controls, VMRectangle> _frames;

        public AccountViewModel(double screenX, double screenY,IReachability reachability)
        {
			_reachability = reachability;
			_screenWidth = screenX;
			_screenHeight = screenY;
			InitFrames(screenX, screenY);
			InitStrings();
        }

		public override void InitStrings()
		{
			base.InitStrings();

			StrSubscriptions = BaseViewModel.LocalizedString("accountVM_Subscriptions");
			StrSettings = BaseViewModel.LocalizedString("accountVM_Settings");
		}

		/// <summary>
		/// Admins see every user. Any other non-student sees a user only when some class roster in
		/// the school-wide dictionary has both of their IDs as keys. A student who is not an admin
		/// always gets false.
		/// </summary>
		public bool IsStudentAccessible(IBelvedexUser user)
		{
			if (BaseViewModel.CurrentUser.IsAdmin)
			{
				return true;
			}

			if (BaseViewModel.CurrentUser.UserEnumType != UserType.Student)
			{
				foreach (var languageClasses in ClassesViewModel.SchoolUsersDict.Values)
				{
					foreach (var classRoster in languageClasses.Values)
					{
						if (classRoster.ContainsKey(BaseViewModel.CurrentUser.ID) &&
							classRoster.ContainsKey(user.ID))
							return true;
					}
                }
			}

			return false;
		}

		/// <summary>
		/// The three-column layout puts teachers at x 0.025, classes at x 0.35 and children at x
		/// 0.675, each 0.3 wide. On a 1000-wide screen that gives 25-325, 350-650 and 675-975.
		/// </summary>
		public ClassesViewModel ClassesViewModel { 
			get {
				if (_classesVM == null)
				{
					_classesVM = new ClassesViewModel(_screenWidth * 0.35, _screenHeight * 0.2, _screenWidth * 0.3, _screenHeight * 0.8, _screenWidth, _screenHeight, _reachability);
				}
				return _classesVM;
			} }
        public TeachersViewModel TeachersViewModel
        {
            get
            {
                if (_teachersVM == null)
                {
                    _teachersVM = new TeachersViewModel(_screenWidth * 0.025, _screenHeight * 0.2, _screenWidth * 0.3, _screenHeight * 0.8, _screenWidth, _screenHeight, _reachability, false);
                }
                return _teachersVM;
            }
        }

        public ChildrenViewModel ChildrenViewModel
        {
            get
            {
                if (_childrenVM == null)
                {
                    // For a private account the children list is 0.35 wide and starts at 0.5125, a
                    // two-column layout with the parents list at 0.1875.
                    if (!BaseViewModel.IsPrivateAccount)
                    {
                        _childrenVM = new ChildrenViewModel(_screenWidth * 0.675, _screenHeight * 0.2, _screenWidth * 0.3, _screenHeight * 0.8, _screenWidth, _screenHeight, _reachability);
                    }
                    else {
                        _childrenVM = new ChildrenViewModel(_screenWidth * 0.5125, _screenHeight * 0.2, _screenWidth * 0.35, _screenHeight * 0.8, _screenWidth, _screenHeight, _reachability);
                    }
                    // Subscribed only once, since this runs only while _childrenVM is null.
                    _childrenVM.Reloaded += this._childrenVM_Reloaded;
                }
                return _childrenVM;
            }
        }

        /// <summary>
        /// Uses the _teachersVM field directly, so the teachers view model must already exist.
        /// InitFrames creates it before the children one.
        /// </summary>
        private void _childrenVM_Reloaded()
        {
            _teachersVM.ReloadUsers(false);
			Reloaded?.Invoke();
        }

        public ParentsViewModel ParentsViewModel {
			get {
				if (_parentsVM == null)
				{
					_parentsVM = new ParentsViewModel(_screenWidth * 0.1875, _screenHeight * 0.2, _screenWidth * 0.35, _screenHeight * 0.8, _screenWidth, _screenHeight);
				}
				return _parentsVM;
			} }
        	
		public void InitFrames(double screenX, double screenY)
        {
			_frames = new Dictionary<Controls, VMRectangle>();
            // Centred search bar, a quarter of the width: for X = 1000 it is x = 500 - 125 = 375
            // and width 250.
            _frames.Add(Controls.searchBar, new VMRectangle((Math.Round(screenX / 2)-Math.Round(screenX/8)), Math.Round(screenY/25), Math.Round(screenX/(4)), Math.Round(screenY/20)));
			// Both width and height come from screenY, so the back button is square.
			_frames.Add(Controls.btnBack, new VMRectangle((Math.Round(screenX/50)), Math.Round(screenY/25), Math.Round(screenY/(20)), Math.Round(screenY/20)));
			_frames.Add(Controls.lblSchoolName, new VMRectangle(Math.Round(screenX*0.1), Math.Round(screenY/25), Math.Round(screenX*0.8), Math.Round(screenY*0.08)));
			_frames.Add(Controls.lblSchoolAddress, new VMRectangle(Math.Round(screenX*0.1), Math.Round(screenY*0.12), Math.Round(screenX*0.8), Math.Round(screenY*0.08)));
			// Right-aligned with a margin of X/25: for X = 1000 it is x = 1000 - 40 - 125 = 835
			// and width 125, ending at 960.
			_frames.Add(Controls.btnSubs, new VMRectangle( (screenX-Math.Round(screenX/25))-Math.Round(screenX/8), Math.Round(screenY/25), Math.Round(screenX/(8)), Math.Round(screenY/20)));
			_frames.Add(Controls.btnSettings, new VMRectangle( (screenX-Math.Round(screenX/25))-Math.Round(screenX/8) , Math.Round(screenY*0.13), Math.Round(screenX/(8)), Math.Round(screenY*0.05)));
			// Reading each property here runs its lazy getter, so this is where the list view
			// models get built. Each frame is copied from the child's own Frame entry.
			if (this.ClassesViewModel != null)
            {
				_frames.Add(Controls.classesView, this.ClassesViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));
			}

			if (this.TeachersViewModel != null)
            {
				_frames.Add(Controls.teachersView, this.TeachersViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));
			}

			// Must come after the teachers entry, because building the children view model wires a
			// handler that uses _teachersVM.
			_frames.Add(Controls.childrenView, this.ChildrenViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));

			if (this.ParentsViewModel != null)
            {
				_frames.Add(Controls.parentsView, this.ParentsViewModel.GetFrame(UserCollectionViewModel.Controls.Frame));
			}

		}

		public VMRectangle GetFrame(Controls control)
        {
            // Throws KeyNotFoundException for controls with no entry, such as viewConfirm and
            // alertView.
            return _frames[control];
        }

        public IVMRectangle ForegroundFrame { get { return new VMRectangle(Math.Round(_screenWidth * 0.05), Math.Round(_screenHeight * 0.05), Math.Round(_screenWidth * 0.9), Math.Round(_screenHeight * 0.9)); } }

        public IVMRectangle BackgroundFrame { get { return new VMRectangle(0,0,_screenWidth, _screenHeight); } }

        public IVMRectangle BtnOKFrame
        {
            get {
                // The same centring rule as the accept dialog, but lower, at 0.7 of the height.
                if (CancelHidden)
                {
                    return new VMRectangle(Math.Round(_screenWidth*0.39), Math.Round(_screenHeight*0.7), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15));                
                }
                return new VMRectangle(Math.Round(_screenWidth*0.6), Math.Round(_screenHeight*0.7), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15)); 
            }
        }

        public IVMRectangle BtnCancelFrame { get { return new VMRectangle(Math.Round(_screenWidth*0.18), Math.Round(_screenHeight*0.7), Math.Round(_screenWidth*0.22), Math.Round(_screenHeight*0.15)); } }
        public IVMRectangle LblConfirmFrame { get {return new VMRectangle(Math.Round(_screenWidth*0.11), Math.Round(_screenHeight*0.07), Math.Round(_screenWidth*0.78), Math.Round(_screenHeight*0.62)); } }

        public string StrConfirmLabel { get {return LocalizedString("accountsVM_MissingClass");} }
        public string StrOK { get { return LocalizedString("baseVM_OKAlert"); }}
        public string StrCancel { get { return LocalizedString("baseVM_cancelalert"); }}
        public bool CancelHidden { get; set; } = false ;
        /// <summary>
        /// Getter-only with no initializer, so it is always false.
        /// </summary>
        public bool OKHidden { get; } 

        public void CancelPressed()
        {
            CancelClicked?.Invoke();
        }

        public void OKPressed()
        {
			OKClicked?.Invoke();
        }


    }
}
