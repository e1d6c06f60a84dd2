/*
 * Presents a school's adult users as a sorted teacher list for the user collection view, offering
 * filter buttons only outside class mode, because the base receives the negation of _isClassMode
 * as isFilterable. ReloadUsers fetches adults through EvdeLixClient, stores the extra users
 * (sorted by the ExtraUsers setter) and the main list, then raises Reloaded. SortTeachers orders a
 * list as pending, invited, active, then other statuses, each group by last name. It moves
 * deactivated users into the shared BlockedUsers list instead of returning them, so BlockedUsers
 * fills as a side effect of reading Users or assigning ExtraUsers.
 */
namespace ViewModel;
using Common;
using MobileDAL;
using System;
using System.Collections.Generic;
using System.Linq;

// ############################################################################
public class TeachersViewModel : UserCollectionViewModel
{
    /// <summary>
    /// Raw list from the last ReloadUsers, kept in fetch order; the Users getter sorts a copy of it
    /// on every read.
    /// </summary>
    private List<IBelvedexUser> _teachers;
    private List<IBelvedexUser> _extraUsers = new();
    private List<IBelvedexUser> _blockedTeachers;

    public event ReloadedHandler Reloaded;
    // ========================================================================
    public TeachersViewModel(double x, double y, double width, double height,
        double wholeWidth, double wholeHeight, IReachability reachability, bool _isClassMode)
      : base(x, y, width, height, wholeWidth, wholeHeight, reachability, !_isClassMode)
    {
    }
    public override string StrTitle => LocalizedString("teachersVM_Title");
    public override List<IBelvedexUser> ExtraUsers
    {
        get
        {
            return _extraUsers;
        }
        set
        {
            // Sorting on assignment also moves deactivated extra users into BlockedUsers, so they
            // are not part of ExtraUsers.
            _extraUsers = SortTeachers(value);
        }
    }
    /// <summary>
    /// Returns a new sorted list on each read and leaves _teachers itself unchanged.
    /// </summary>
    public override List<IBelvedexUser> Users =>
        SortTeachers(_teachers ??= new List<IBelvedexUser>());

    private List<IBelvedexUser> SortTeachers(List<IBelvedexUser> teacherList)
    {
        List<IBelvedexUser> pending = new();
        List<IBelvedexUser> invited = new();
        List<IBelvedexUser> active = new();
        List<IBelvedexUser> others = new();
        // Any status other than the three named ones lands in others, including DEACTIVATED, which
        // is separated out again below.
        foreach (IBelvedexUser tc in teacherList)
        {
            switch (tc.Status)
            {
                case (int)IBelvedexUser.TeacherStatus.ACTIVE: active.Add(tc); break;
                case (int)IBelvedexUser.TeacherStatus.PENDING: pending.Add(tc); break;
                case (int)IBelvedexUser.TeacherStatus.INVITED: invited.Add(tc); break;
                default: others.Add(tc); break;
            }
        }

        // First sort by email, if exists. Else sort by last name.
        // Then sort by lastname, if exists
        pending.Sort((x, y) => (string.Compare(x.Email, y.Email)));
        // List.Sort is not stable, so this last comparison by Lastname decides the pending order.
        pending.Sort((x, y) => (string.Compare(x.Lastname, y.Lastname)));

        invited.Sort((x, y) => (string.Compare(x.Lastname, y.Lastname)));
        active.Sort((x, y) => (string.Compare(x.Lastname, y.Lastname)));
        others.Sort((x, y) => (string.Compare(x.Lastname, y.Lastname)));
        // A fresh list is built so the caller's list is not reordered; for example ACTIVE Young,
        // PENDING Brown, INVITED Adams come out as Brown, Adams, Young.
        teacherList = new();
        foreach (IBelvedexUser tc in pending) { teacherList.Add(tc); }
        foreach (IBelvedexUser tc in invited) { teacherList.Add(tc); }
        foreach (IBelvedexUser tc in active) { teacherList.Add(tc); }

        // Trap DEACTIVATED in the general list.
        // They are kept apart as blocked users.
        foreach (IBelvedexUser tc in others)
        {
            if (tc.Status == (int)IBelvedexUser.TeacherStatus.DEACTIVATED)
            {
                // The Contains check stops a second entry when the same users are sorted again on
                // a later read.
                if (!BlockedUsers.Contains(tc)) { BlockedUsers.Add(tc); }
            }
            else { teacherList.Add(tc); }
        }
        return teacherList;
    }

    public List<IBelvedexUser> BlockedUsers => _blockedTeachers ??= new List<IBelvedexUser>();

    public override IVersionMessage ReloadUsers(bool checkServer = true)
    {
        if (checkServer && !Reachability.IsOnline()) { checkServer = false; }

        EvdeLixClient amc = new();
        // Uses the current class if one is selected, otherwise null, together with the current
        // school and the class filters.
        List<IBelvedexUser> tList = amc.GetAdults(CurrentClassViewModel?.Class, CurrentSchool, GetClassesFilters());
        ExtraUsers = amc.ExtraUsers;
        _teachers = tList;
        // Both lists are stored before Reloaded is raised, so handlers see the new data through
        // Users and ExtraUsers.
        Reloaded?.Invoke();
        return null;
    }

    public override void FilterToggle(int ID)
    {
        // When the teacher filter is on, a toggle only switches it off; otherwise the base turns
        // the teachers filter on for this ID.
        if (TeachersFilterState)
        {
            TeachersFilterState = false;
        }
        else
        {
            FilterToggledOn(Enums.Filters.Teachers, ID);
        }
    }

    public override void InvokeReload() => Reloaded?.Invoke();
}
class TeacherViewModel { }
