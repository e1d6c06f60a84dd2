/*
 * Holds book settings state: a sample text, set on construction through LocalizedString, and a
 * syllable coloring choice.
 */
using Common.Enums;

namespace ViewModel
{
	public class BooksSettingViewModel : BaseViewModel
	{
		#region constructors

		public BooksSettingViewModel()
		{
		}


		#endregion



		#region properties


		public string ExampleText = LocalizedString("settingsVM_Sample1", 2);

		/// <summary>
		/// Unassigned, this holds the enum's zero value.
		/// </summary>
		public SyllablesColorType SyllablesColorType;

		#endregion
	}
}
