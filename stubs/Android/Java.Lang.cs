// Stand-in for Java.Lang of Mono.Android: the managed peers of Java objects. Java.Lang.Object is the base of every
// Android stand-in type; with no Java VM its Handle stays zero unless a binding is handed one.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject
	{
		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }

		public Class Class => Class.FromType (GetType ());

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => typeof (Object);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
		}

		// A zero handle is Java's null; any other needs the VM to find its peer.
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return handle == IntPtr.Zero ? null : throw JNIEnv.NoJavaVM ("GetObject");
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T> (handle, transfer);
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			Handle = IntPtr.Zero;
		}
	}

	public class Class : Object
	{
		Type type;

		public static Class FromType (Type type)
		{
			return new Class { type = type };
		}

		public string Name => type.FullName;
	}

	public abstract class Enum : Object
	{
		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	public sealed class Boolean : Object
	{
	}

	public sealed class Integer : Object
	{
	}

	public sealed class Float : Object
	{
	}

	public interface ICloneable : IJavaObject
	{
	}
}
