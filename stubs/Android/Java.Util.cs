// Stand-in for Java.Util of Mono.Android.
namespace Java.Util
{
	public class HashSet : Java.Lang.Object
	{
	}
}
