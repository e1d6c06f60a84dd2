/*
 * Maps language ids 1 to 5 to their localized language codes and returns an empty string for any
 * other id.
 */
namespace ViewModel
{
	public class LanguageStripViewModel: BaseViewModel
	{
        public static string LanguageCodeByID(int id)
        {
            switch (id)
            {
                case 1: return LocalizedString("languageCode1");
                case 2: return LocalizedString("languageCode2");
                case 3: return LocalizedString("languageCode3");
                case 4: return LocalizedString("languageCode4");
                case 5: return LocalizedString("languageCode5");
                default: return "";
             }
        }
    }
}
