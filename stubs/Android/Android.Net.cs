// Stand-in for Android.Net of Mono.Android.
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri (string text)
		{
			this.text = text;
		}

		public static Uri Parse (string uriString)
		{
			return new Uri (uriString);
		}

		public override string ToString ()
		{
			return text;
		}
	}
}
