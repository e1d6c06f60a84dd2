/*
 * Fills three public label strings with localized text, looked up by key through the inherited
 * LocalizedString helper, as soon as the view model is constructed.
 */
using Model;

namespace ViewModel
{
    public class UserLoginViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Plain fields rather than properties; they are assigned only in Init.
        /// </summary>
        public string StrTitle;
        public string StrLabelMentor;
        public string StrLabelChild;
        #endregion

        #region Constructors

        public UserLoginViewModel()
        {
            Init();
        }
        #endregion

        #region Private Methods

        private void Init()
        {
            StrTitle = LocalizedString("userChooserVM_Title");
            StrLabelChild = LocalizedString("userChooserVM_Children");
            StrLabelMentor = LocalizedString("userChooserVM_Mentor");
        }
        #endregion

    }
}
