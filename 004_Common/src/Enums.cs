using System.Text.Json.Serialization;

namespace Common
{
	/// <summary>
	/// None is 999, the highest number. A numeric comparison such as "level &gt;= High" therefore
	/// counts None as above High.
	/// </summary>
	public enum LogVerbosity
	{
		None = 999,
		Low = 0,
		Normal = 1,
		High = 2
	}
	public enum LocalizationTargetDictionary
    {
		/// <summary>
		/// Undefined is -1, so default(LocalizationTargetDictionary), which is 0, is not Undefined.
		/// </summary>
		Undefined=-1,
		MobileApp =1,
		WebHelper = 2,

        Test = 999
    }
}
