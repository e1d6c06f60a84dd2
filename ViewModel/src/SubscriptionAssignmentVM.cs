/*
 * Backs a screen that assigns users to the seats of one subscription plan and shows a confirmation
 * alert afterwards. The user list comes lazily from EvdeLixClient, and the current assignments
 * come lazily from SQLiteDAC by the plan's group ID; on that first load a second dictionary with
 * the same entries is kept as the baseline. The plan's transaction is picked from the private
 * account's transactions. SwitchUser routes to Assign or UnassignUser, which only edit the
 * in-memory dictionary, until SaveAssignments writes it with the transaction. The alert frames are
 * laid out around a box centred on the screen, and its label reflects the last save result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Xml.Linq;
using Common;
using Common.Enums;
using MobileDAL;
using Model;

namespace ViewModel
{
	public class SubscriptionAssignmentVM : BaseViewModel, IGenericNotifcationViewModel
    {
		/// <summary>
		/// Plan must be set before InitStrings runs, because InitStrings reads its LanguageID and
		/// NumberOfUsers. The screen size is taken from the static base values once, at
		/// construction.
		/// </summary>
		public SubscriptionAssignmentVM(ISubscriptionPlan plan) : base()
		{
			Plan = plan;
			InitStrings();
            ScreenWidth = BaseViewModel.ScreenWidth;
            ScreenHeight = BaseViewModel.ScreenHeight;
		}

		public double ScreenWidth;
		public double ScreenHeight;
		public string StrTitle;
		public string StrAccept;
        public string StrManageSubs;
		private List<IBelvedexUser> _users;
		private bool _wasSaved;
		private Dictionary<int, ISubscriptionUser> _subUsers;
		private Dictionary<int,ISubscriptionUser> _originalSubUsers;
		private PrivateTransaction _transaction;

		public override void InitStrings()
		{
			base.InitStrings();

            // Any language not listed keeps the "german" key. The chosen key is localized itself
            // and then placed into the title together with the plan's seat count.
            var lng = "german";
            switch ((Language)Plan.LanguageID)
            {
                case Language.Deutsch:
                    lng = "german";
                    break;
                case Language.Русский:
                    lng = "russian";
                    break;
                case Language.Espanol:
                    lng = "spanish";
                    break;
                case Language.English:
                    lng = "english";
                    break;
                case Language.Ukranian:
                    lng = "ukrainian";
                    break;
                default:
                    break;
            }

			StrTitle = string.Format(LocalizedString("subAssignmentsVM_Title"),Plan.NumberOfUsers,LocalizedString(lng));
			StrAccept = LocalizedString("subAssignmentsVM_Accept");
            StrManageSubs = LocalizedString("subChooserVM_ManageSubscriptions");
		}

        public ISubscriptionPlan Plan { get; set; }

        public List<Common.IBelvedexUser> Users
		{
			get
			{
                // The list is fetched once per instance. The moreAvailable flag is ignored, and
                // only Item1 of the returned tuple is kept.
                if (_users == null)
                {
                    EvdeLixClient amc = new EvdeLixClient();
                    bool moreAvailable = false;
                    _users = amc.GetChildren(null, null, ref moreAvailable, null).Item1;
                }
				return _users;
			}

		}

        public bool SaveAssignments()
        {
            // On success the dictionary is cleared, so the next read reloads it from SQLite and
            // takes a new baseline; on failure the edits are kept. Subscriptions are refreshed
            // either way, and _wasSaved later selects the alert text.
            _wasSaved = new EvdeLixClient().WriteAssignments(BaseViewModel.CurrentUser, this.CurrentTransaction, this.SubscriptionUsers);
            if(_wasSaved)
            {
                SubscriptionUsers = null;
            }

			BaseViewModel.RefreshUserSubscriptionsByLanguage(false);
            return _wasSaved;
        }

		#region Controls

		public enum Controls
		{
			view,
			lblTitle,
			btnAccept,
			usersView,
			btnHome,
			alertView,
            btnManageSubs
		}



        public IVMRectangle ForegroundFrame
        {
            get
            {
                // A 377x264 box centred on the screen; for example, a 1024x768 screen gives X 324
                // and Y 252.
                return new BaseViewModel.VMRectangle((ScreenWidth / 2) - 188, (ScreenHeight / 2) - 132, 377, 264);

            }
        }
        
        public IVMRectangle BackgroundFrame
        {
            get
            {
                return new BaseViewModel.VMRectangle(0, 0, ScreenWidth, ScreenHeight);
            }
        }
        
        public IVMRectangle BtnOKFrame
        {
            get
            {
                // When Cancel is hidden, OK sits at X+125, about centred since (377-128)/2 is
                // 124.5; otherwise it sits at X+205, to the right of Cancel at X+45.
                if(CancelHidden)
                return new BaseViewModel.VMRectangle(ForegroundFrame.X + 125, ForegroundFrame.Y + 190, 128, 52);
                else
                return new BaseViewModel.VMRectangle(ForegroundFrame.X + 205, ForegroundFrame.Y + 190, 128, 52);
            }
        }
        
        public IVMRectangle BtnCancelFrame
        {
            get
            {
                return new BaseViewModel.VMRectangle(ForegroundFrame.X + 45, ForegroundFrame.Y + 190, 128, 52);
            }
        }

        public IVMRectangle LblConfirmFrame
        {
            get
            {
                return new BaseViewModel.VMRectangle(ForegroundFrame.X + 22, ForegroundFrame.Y + 22, 333, 100);
            }
        }

        public string StrOK
        {
            get
            {
                return BaseViewModel.LocalizedString("baseVM_OKAlert");
            }
        }

        public string StrConfirmLabel
        {
            get
            {
                if(_wasSaved)
                return LocalizedString("subAssignmentsVM_Success");
                else return LocalizedString("subAssignmentsVM_Fail");
            }
        }

        public string GetActiveLabelText(int id)
        {
            // Users with no entry get an empty label.
            if(!SubscriptionUsers.ContainsKey(id)) return "";

            var subUser = SubscriptionUsers[id];

			// Equal start and end dates are what Assign sets for a user who only starts at
			// renewal, so that case shows "active from" the end date.
			if(subUser.StartDT == subUser.EndDT)
			{
				return LocalizedString("subAssignmentsVM_ActiveFrom") + subUser.EndDT.ToLongDateString();

			}
			else 
			{
				return LocalizedString("subAssignmentsVM_ActiveUntil") + subUser.EndDT.ToLongDateString();
			}
        }

        public string StrCancel { get; private set; }
        public bool CancelHidden { get; set; }
        public bool OKHidden { get { return false; } }


		public event OKGenericNotificationHandler OKClicked;
		public event CancelGenericNotificationHandler CancelClicked;

		
		public void CancelPressed() { }
		public void OKPressed()
		{
			if (OKClicked != null)
				OKClicked();
		}

        #endregion

		//key: UserID, value: Starts (maybe also ends)
        public Dictionary<int, ISubscriptionUser> SubscriptionUsers
        {
            get
            {
				if (_subUsers == null)
				{
					// The setter does not touch the baseline, so setting null makes the next read
					// rebuild both dictionaries.
					_subUsers = SQLiteDAC.ReadSubscriptionUsersByGroupID(Plan.SubscriptionGroupID);
					
					_originalSubUsers = new Dictionary<int, ISubscriptionUser>();

					foreach ( int key in _subUsers.Keys )
					{
						_originalSubUsers.Add(key,_subUsers[key]);
					}
				}
				return _subUsers;
            }
            set
            {
				_subUsers = value;
            }
        }
            
		public PrivateTransaction CurrentTransaction
		{
			get
			{
				if (_transaction == null)
				{
					List<PrivateTransaction> privTransactions = SQLiteDAC.ReadPrivateTransactions(CurrentUser.PrivateAccountID);
					foreach (PrivateTransaction tra in privTransactions)
					{
						if (tra.PlanID == Plan.ID)
						{
							// The first transaction for this plan is taken. It is replaced by a
							// later ActionDT only when the held one has already ended by UTC now:
							// a held transaction that ended yesterday yields to a newer one, while
							// one still running is kept. If none matches, the result stays null
							// and the search repeats on every access.
							if (_transaction == null || (tra.ActionDT > _transaction.ActionDT && _transaction.EndDT < DateTime.UtcNow))
							{
								_transaction = tra;
							}
						}
					}
				}
				
				return _transaction;
			}
		}

        public void SwitchUser(int userID)
        {
			// A user with no entry, or one flagged to leave at renewal, is assigned; any other
			// user is unassigned.
			if(!SubscriptionUsers.ContainsKey(userID) || SubscriptionUsers[userID].RemoveFromAutoRenewal)
            {
                Assign(userID);
            }
            else
            {
                UnassignUser(userID);
            }
        }

        bool RoomForOneMore
        {
            get
            {
                // Only entries not flagged for removal count. With 3 seats and 3 entries, one of
                // them flagged, the count is 2 < 3, so there is room.
                int subscribedUsers = 0;
				foreach(ISubscriptionUser subUser in SubscriptionUsers.Values)
                {
					if(!subUser.RemoveFromAutoRenewal)
                    subscribedUsers++;
                }

                return subscribedUsers < Plan.NumberOfUsers;
            }
        }

        public bool Assign(int userID)
        {
            if (CurrentTransaction == null)
            {
                BaseViewModel.LogMessage("CurrentTransaction is null in Assign method", LogVerbosity.Error);
                return false;
            }

            if (Plan == null)
            {
                BaseViewModel.LogMessage("Plan is null in Assign method", LogVerbosity.Error);
                return false;
            }

            if (RoomForOneMore)
            {
                if (!SubscriptionUsers.ContainsKey(userID))
                {
                    var subUser = new SubscriptionUser();
                    subUser.UserID = userID;

                    // This counts every key, flagged ones included. If a seat is free, the user
                    // starts at the transaction's ActionDT. Otherwise the seat belongs to someone
                    // leaving at renewal, so StartDT equals EndDT and the user starts only then.
                    if (SubscriptionUsers.Keys.Count < Plan.NumberOfUsers)
                    {
                        subUser.StartDT = CurrentTransaction.ActionDT;
                    }
                    else
                    {
                        subUser.StartDT = CurrentTransaction.EndDT;
                    }

                    subUser.EndDT = CurrentTransaction.EndDT;
                    subUser.RemoveFromAutoRenewal = false;

                    SubscriptionUsers.Add(userID, subUser);
                }
                else
                {
                    // An existing entry is re-enabled in place and keeps its dates.
                    SubscriptionUsers[userID].RemoveFromAutoRenewal = false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

		public bool UnassignUser(int userID)
        {
			if(SubscriptionUsers.ContainsKey(userID))
			{
				// Entries added in this session, or ones that had not started in the baseline
				// (start equals end), are dropped outright. Running ones are only flagged, so they
				// last until their end date. The method returns true even for unknown IDs.
				if(!_originalSubUsers.ContainsKey(userID) || _originalSubUsers[userID].StartDT == _originalSubUsers[userID].EndDT)
				{
                    SubscriptionUsers.Remove(userID);
				}
				else
				{
					SubscriptionUsers[userID].RemoveFromAutoRenewal = true;
				}


			}

			return true;
            

        }

        public int GetSubscribedUsersCount()
        {
            // Entries are counted in dictionary order, and null ones are skipped. Each entry with
            // StartDT before EndDT adds one, and the first flagged entry adds one and ends the
            // count. An entry with StartDT not before EndDT ends it without adding. For example,
            // running, running, flagged, running gives 3.
            int result = 0;
            foreach(var su in SubscriptionUsers.Values)
            {
				if(su != null)
				{
					if (su.RemoveFromAutoRenewal)
					{
						result++;//reserving a spot for a user to subscribe
						break;
					}
					else if (su.StartDT < su.EndDT)
					{
						result++;//reserving a spot for a user to subscribe
					}
					else
					{
						break;
					}
				}
            }

			return result;
        }

    }
}
