// Stand-in for Android.OS of Mono.Android.
using System.Collections.Generic;

namespace Android.OS
{
	// A bundle of keyed values, as activities and intents pass them.
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object> ();

		public ICollection<string> KeySet ()
		{
			return values.Keys;
		}

		public Java.Lang.Object Get (string key)
		{
			values.TryGetValue (key, out Java.Lang.Object value);
			return value;
		}
	}
}
