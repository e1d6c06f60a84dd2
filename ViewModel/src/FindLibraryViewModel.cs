/*
 * Lists a partner's sub-partner libraries and signs a user in through a partner, using one server
 * client per view model instance.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Common.Enums;
using Common;

namespace ViewModel
{
    public class FindLibraryViewModel : BaseViewModel
    {
        private MobileDAL.EvdeLixClient client;
        public FindLibraryViewModel()
        {
            client = new MobileDAL.EvdeLixClient();
        }

        /// <summary>
        /// The cache is not keyed by partner, so after a non-empty fetch every later call returns
        /// that same list whatever partnerId is passed; a null or empty result is fetched again.
        /// </summary>
        private List<Partner> _libraries;
        public  List<Partner> GetLibraries(Common.Enums.PartnerId partnerId)
        {
            if (_libraries == null || !_libraries.Any())
            {
                _libraries = client.GetSubPartners((int)partnerId);
            }
            return _libraries; 
        }

        public IBelvedexUser PartnerLogin(int partnerId, string username, string password)
        {
            // Clears any previous partner subscription before the login call.
            PartnerSubscription = null;
            SolmevikUser user = new SolmevikUser { PartnerID = partnerId, UserHandle = username, InstructionLanguageID = (int)CurrentLanguage };
            return client.SolmevikPartnerLogin(user, password);           
        }
    }
}
