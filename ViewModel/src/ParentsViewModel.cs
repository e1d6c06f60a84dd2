/*
 * Lists the adult users for the current class and school through EvdeLixClient.GetAdults, loading
 * them the first time Users is read.
 */
using System.Collections.Generic;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;

namespace ViewModel
{
    public class ParentsViewModel : UserCollectionViewModel
    {
        List<IBelvedexUser> _parents;

        public ParentsViewModel(double x, double y, double width, double height, double wholeWidth, double wholeHeight) : base(x, y, width, height, wholeWidth, wholeHeight, null, true)
        {
        }
        public override string StrTitle
        {
            get
            {
                return BaseViewModel.LocalizedString("parentsVM_TitleMentors");
            }
        }
        /// <summary>
        /// The first read triggers a fetch; later reads return the cached list until ReloadUsers
        /// runs again.
        /// </summary>
        public override List<IBelvedexUser> Users
        {
            get
            {
                if (_parents == null)
                {
                    ReloadUsers(true);
                }
                return _parents;
            }
        }

        /// <summary>
        /// Replaces the cached list on each call. The class comes from CurrentClassViewModel, or
        /// null when none is set, and the school from CurrentSchool. The method returns null.
        /// </summary>
        public override IVersionMessage ReloadUsers(bool checkServer = true)
        {
            if (checkServer && !Reachability.IsOnline())
            {
                checkServer = false;
            }
 
            EvdeLixClient amc = new EvdeLixClient();
            _parents = amc.GetAdults(BaseViewModel.CurrentClassViewModel == null ? null : BaseViewModel.CurrentClassViewModel.Class, BaseViewModel.CurrentSchool, null);
            return null;
        }
    }
}
