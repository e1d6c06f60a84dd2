/*
 * Builds the localized labels for a user management screen and answers per-language subscription
 * questions. The constructor runs Init, which reads CurrentUser and calls the subscription checks,
 * so both must be usable when the object is created. Users whose PartnerID is positive and not
 * 1001 are checked through IsUserSubscribedByLanguage. All other users are checked against
 * SubscriptionUsersByLanguage, a map keyed first by language ID and then by user ID.
 */
using Common;
using System.Collections.Generic;
using Common.Enums;
using Model;

namespace ViewModel
{
    public class UserManagementViewModel : BaseViewModel
    {
        /// <summary>
        /// These are plain fields set by Init, and calling Init again overwrites them with fresh
        /// lookups.
        /// </summary>
        public string StrSwitchUser;
        public string StrLblTitle;
        public string StrInfo;
        public string StrSetting;
        public string StrBtnAddSubscription;
        public string StrBtnDiscover;
        public string StrBtnHome;
        public string StrLabelMentor;
        public string StrConfirmTransitionToChildAccount;

        public int FontSize4Subs
        {
            get
            {
                // The result is 15 only when none of English, Hindi or Urdu is subscribed and the
                // instruction language is Urdu; every other case gives 17.
                if (!HasSubscription4AllLang() && CurrentUser.InstructionLanguageID == (int)Common.Enums.Language.Urdu)
                {
                    return 15;
                }
                else
                {
                    return 17;
                }
            }
        }

        public UserManagementViewModel()
        {
            Init();

        }
        public void Init()
        {
            StrLblTitle = LocalizedString("accountsVM_UserManagement");
            StrSwitchUser = LocalizedString("sidebarVM_swithchUser");
            StrInfo = LocalizedString("sidebarVM_Faqs");
            StrSetting = LocalizedString("sidebarVM_Settings");
            if (CurrentUser.PartnerID > 0 && CurrentUser.PartnerID != 1001) //means user has come from partner app and don't have the option of Subscriptions
            {
                StrBtnAddSubscription = LocalizedString("sidebarVM_Access");

            }
            else
            {
                // For non-partner users, the Subscriptions label is shown once any language is
                // subscribed, and the add-subscription label otherwise.
                if (HasSubscription4AllLang())
                {
                    StrBtnAddSubscription = LocalizedString("accountVM_Subscriptions");
                }
                else
                {
                    StrBtnAddSubscription = LocalizedString("accountsVM_AddSubs");
                }
            }
            StrBtnDiscover = LocalizedString("accountsVM_Discover");
            StrLabelMentor = LocalizedString("userChooserVM_Mentor");
            StrConfirmTransitionToChildAccount= LocalizedString("signInViaRobot_ConfirmTransitionToChildAccount");
        }
       
        public bool HasSubscription(IBelvedexUser user, Common.Enums.Language language)
        {
            var __user = user;

            // The partner branch passes only the language, not the given user. In the other
            // branch, a null map, a missing language or a missing user ID gives false instead of
            // throwing.
            if (__user.PartnerID > 0 && __user.PartnerID != 1001)
            {
                return IsUserSubscribedByLanguage(language);
            }
            else
            {
                return SubscriptionUsersByLanguage != null && SubscriptionUsersByLanguage.ContainsKey((int)language) && SubscriptionUsersByLanguage[(int)language].ContainsKey(__user.ID);
            }
        }
        public bool HasSubscription(Common.Enums.Language language)
        {
            var __user = CurrentUser;

            // Unlike the overload above, the non-partner branch only checks that the language key
            // exists, not that CurrentUser's ID is listed under it.
            if (__user.PartnerID > 0 && __user.PartnerID != 1001)
            {
                return IsUserSubscribedByLanguage(language);
            }
            else
            {
                return SubscriptionUsersByLanguage != null && SubscriptionUsersByLanguage.ContainsKey((int)language);
            }
        }
        /// <summary>
        /// Returns true as soon as any one of the three languages is subscribed, so false means
        /// none is; Spanish is never checked.
        /// </summary>
        public bool HasSubscription4AllLang()
        {
            var languages = new List<Common.Enums.Language>()
            {
                Common.Enums.Language.English, 
                Common.Enums.Language.Hindi, 
                Common.Enums.Language.Urdu

            };
            foreach (var language in languages)
            {
                if (IsUserSubscribedByLanguage(language))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Spanish has its own key, while English and any unlisted language share the English code
        /// key.
        /// </summary>
        public string GetLanguageCode(Common.Enums.Language language)
        {
            switch (language)
            {
                case Common.Enums.Language.Hindi:
                    return LocalizedString("languageCode2");
                case Common.Enums.Language.Urdu:
                    return LocalizedString("languageCode3");
                case Common.Enums.Language.English:
                    return LocalizedString("languageCode1");
                case Common.Enums.Language.Spanish:
                    return LocalizedString("languageCode5");
                default:
                    return LocalizedString("languageCode1");
            }
        }

    }
}
