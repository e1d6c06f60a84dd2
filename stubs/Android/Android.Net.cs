// Stand-in for Android.Net of Mono.Android: URIs, and the network state: the device is always on a network (the
// server it reaches may be on this machine's loopback).

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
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

		public static Uri FromFile (Java.IO.File file) => new Uri ("file://" + file.Path);

		public string Scheme => text.Contains (':') ? text.Substring (0, text.IndexOf (':')) : null;

		public override string ToString ()
		{
			return text;
		}
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1,
		Ethernet = 9,
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public ConnectivityType Type { get; internal set; }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => new NetworkInfo { Type = ConnectivityType.Ethernet };
	}
}
