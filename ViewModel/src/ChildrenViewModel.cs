/*
 * Manages the list of children shown on account and class screens. ReloadUsers fetches children
 * and extra users through the client, then raises Reloaded, and after a server check refreshes
 * subscriptions and books. Reading Users, or setting ExtraUsers, sorts by last name then first
 * name. When a class view model is current, class members are moved ahead of the rest. The
 * ExtraUsers getter adds its own reordering by class language.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Enums;
using MobileDAL;
using System.Diagnostics;
using Model;
using System.Linq;

namespace ViewModel
{
    public class ChildrenViewModel: UserCollectionViewModel
    {
        public event ReloadedHandler Reloaded;

        private AlphaNumericComparer alphaNumericComparer;

        private List<IBelvedexUser> _extraUsers = new List<IBelvedexUser>();
        /// <summary>
        /// In class mode each read rebuilds _extraUsers: users outside the class's language come
        /// first and users in it last, keeping their relative order. Assigning a value sorts it
        /// with SortChildren.
        /// </summary>
        public override List<IBelvedexUser> ExtraUsers
        {
            get
            {
                if (BaseViewModel.CurrentClassViewModel != null)
                {
                    List<IBelvedexUser> orderedChildList = new List<IBelvedexUser>();
                    List<IBelvedexUser> orderedChildList2 = new List<IBelvedexUser>();
                    foreach(var item in _extraUsers)
                    {
                        if (UserViewModel.IsUserInClassLanguage(BaseViewModel.CurrentClassViewModel.Language, item.ID))
                        {
                            orderedChildList2.Add(item);
                        }
                        else
                        {
                            orderedChildList.Add(item);
                        }
                    }
                    _extraUsers = orderedChildList;
                    _extraUsers.AddRange(orderedChildList2);
                }
                return _extraUsers;
            }
            set
            {
                _extraUsers = SortChildren(value);
            }
        }

        private List<IBelvedexUser> _children;

        public ChildrenViewModel(double x, double y, double width, double height, double wholeWidth, double wholeHeight, IReachability reachability = null) : base(x, y, width, height, wholeWidth, wholeHeight, reachability, false)
        {
            alphaNumericComparer = new AlphaNumericComparer();
        }

        public override string StrTitle
        {
            get
            {
                return LocalizedString("childrenVM_Title");
            }
        }

        /// <summary>
        /// Creates an empty list on first read, and returns a newly sorted list on every read.
        /// </summary>
        public override List<IBelvedexUser> Users
        {
            get
            {
                if (_children == null)
                {
                    _children = new List<IBelvedexUser>();
                }
                return SortChildren(_children);
            }
        }

        /// <summary>
        /// OrderBy is stable, so ties on last name are broken by first name only. Example: with
        /// class members {B} and sorted input [A, B, C], the result is [B, A, C].
        /// </summary>
        private List<IBelvedexUser> SortChildren(List<IBelvedexUser> childList)
        {

            

            childList = childList.OrderBy(x => x.Lastname).ThenBy(x => x.Firstname).ToList();

            if (BaseViewModel.CurrentClassViewModel != null)
            {
                List<IBelvedexUser> orderedChildList = new List<IBelvedexUser>();
                List<IBelvedexUser> orderedChildList2 = new List<IBelvedexUser>();
                foreach (var item in childList)
                {
                    if (BaseViewModel.CurrentClassViewModel.Class.Members.ContainsKey(item.ID))
                    {
                        orderedChildList.Add(item);
                    }
                    else
                    {
                        orderedChildList2.Add(item);
                    }
                }
                childList = orderedChildList;
                childList.AddRange(orderedChildList2);
            }

            return childList;
        }

        public void RefreshChildren(List<IBelvedexUser> children)
        {
            _children = children;
        }

        public override IVersionMessage ReloadUsers(bool checkServer = true)
        {
            EvdeLixClient h = new EvdeLixClient();
            LogWriter.LogMessage("Start children", LogVerbosity.Debug);
            
            // The school is re-read from SQLite only when one is already set. A null CurrentSchool
            // stays null.
            if (CurrentSchool != null)
            {
                CurrentSchool = SQLiteDAC.ReadSchool();
            }
            bool isAssessmentNeeded = false;
            // Sends CurrentUser when its status is OK, SurrogateUser when it is not, and null when
            // there is no current user. The class is sent only in class mode. The server is
            // queried only when checkServer is true and the device is online.
            var users = h.GetChildren(CurrentUser == null ? null : CurrentUser.Status == (int)EntityStatus.OK ? CurrentUser : SurrogateUser, IsClassMode ? CurrentClassViewModel.Class : null, ref isAssessmentNeeded, CurrentSchool, checkServer && reachability.IsOnline(), 2, ReferenceUser, GetClassesFiltersForChildren());

            // The assessment flag is updated only when the server was actually asked.
            if (checkServer && reachability.IsOnline())
                IsAssesmentNeeded = isAssessmentNeeded;
            
            // Taken from the client after GetChildren and sorted by the ExtraUsers setter.
            ExtraUsers = h.ExtraUsers;
            LogWriter.LogMessage("ReloadUsers 3", LogVerbosity.Debug);
            _children = users.Item1;
            if (_children != null)
                LogWriter.LogMessage("CHILDREN COUNT: " + _children.Count, LogVerbosity.Debug);
            // Listeners are told before the subscription refresh below, so they see the new
            // children first.
            Reloaded?.Invoke();
            // Runs only for a real school with a positive ID, and only when checkServer is true.
            if (checkServer && CurrentSchool != null && CurrentSchool.ID > 0)
            {
                BaseViewModel.RefreshUserSubscriptionsByLanguage(false);
                ViewModel.BookChooserViewModel.InvokeBooksChanged();
            }

            // The version message from the fetch, which may be null.
            if (users.Item2 == null)
                return null;
            
            return users.Item2;

        }

        public override void InvokeReload()
        {
            Reloaded?.Invoke();
        }

        public IVersionMessage GetAllSchoolData()
        {
            EvdeLixClient h = new EvdeLixClient();
            IVersionMessage mes = h.GettAllSchoolData(BaseViewModel.CurrentUser, BaseViewModel.CurrentSchool, this.reachability.IsOnline());
            return mes;
        }
    }
}
