// Stand-in for Android.Graphics of Mono.Android.
namespace Android.Graphics
{
	public class Matrix : Java.Lang.Object
	{
	}
}
