// Stand-in for Android.Hardware of Mono.Android: the camera. This machine has none.
using System;

namespace Android.Hardware
{
	public enum CameraFacing
	{
		Back = 0,
		Front = 1,
	}

	public class Camera : Java.Lang.Object
	{
		Camera ()
		{
		}

		public static int NumberOfCameras => 0;

		public static void GetCameraInfo (int cameraId, CameraInfo cameraInfo) => throw NoCamera ();

		public static Camera Open (int cameraId) => throw NoCamera ();

		static Exception NoCamera ()
		{
			return new InvalidOperationException ("no camera on this machine");
		}

		// No instance can be opened, so these are never reached.
		public void SetDisplayOrientation (int degrees) { }
		public void Unlock () { }
		public void Release () { }

		public class CameraInfo : Java.Lang.Object
		{
			public CameraFacing Facing { get; set; }
		}
	}
}
