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
		High = 2,
		// The other names the parts use, each at the level it means: errors and the least
		// verbose levels are Low, notes are Normal, detail and debugging output is High.
		Min = Low, Minimum = Low, Minimal = Low, Error = Low, ERROR = Low, Fatal = Low, Critical = Low, Crucial = Low,
		Exception = Low, MANDATORY = Low, Production = Low, Official = Low,
		Info = Normal, INFO = Normal, Medium = Normal, WARNING = Normal, Logistical = Normal, System = Normal,
		DBCalls = Normal, HighlightValues = Normal,
		Debug = High, DEBUG = High, DEV = High, Verbose = High, Detail = High, Details = High, DETAIL = High,
		Heavy = High, All = High, EVERYTHING = High, full = High, Max = High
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
