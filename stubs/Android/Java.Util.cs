// Stand-in for Java.Util of Mono.Android: the device's locale is this machine's culture (en-US where it has none).
using System.Globalization;

namespace Java.Util
{
	public class HashSet : Java.Lang.Object
	{
	}

	public class Locale : Java.Lang.Object
	{
		public static Locale Default => new Locale ();

		static CultureInfo Culture => CultureInfo.CurrentCulture.Name.Contains ('-') ? CultureInfo.CurrentCulture : new CultureInfo ("en-US");

		public string Language => Culture.TwoLetterISOLanguageName;
		public string Country => new RegionInfo (Culture.Name).TwoLetterISORegionName;
	}
}
