/*
 * Builds a report view model for one user in one chosen language. The constructor stores the user
 * and the language, then calls Init. Init creates a child view model for that user, wraps it in a
 * report view model, switches the report to the language and refreshes its progress.
 */
using Common;
using Common.Enums;
using System.Linq;

namespace ViewModel.ClassOverview
{
    public class UserResultViewModel : BaseViewModel
    {
        public readonly IBelvedexUser User;

        private ChildViewModel _childVm;
        public ReportViewModel ReportVm; // made public to allow use of report usage
        private Language _language;

        public UserResultViewModel(IBelvedexUser user, Language language)
        {
            User = user;
            _language = language;
            Init();
        }

        public void Init()
        {
            // The child view model has to exist first because the report view model is built from
            // it.
            _childVm = new ChildViewModel(0, 0, User, true);
            ReportVm = new ReportViewModel(0, 0, Reachability, _childVm, null);
            ReportVm.ChangeLanguage((int)_language, false);
            ReportVm.RefreshProgress(false);
        }

        public IUserLanguage CurrentUserLanguage
        {
            // First throws if none of the user's languages has an ID equal to the language's
            // integer value.
            get { return User.GetLanguages().First(s => s.LanguageID == (int) _language); }
        }
    }
}
