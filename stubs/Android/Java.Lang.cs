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

		// Java boxes the values that a Tag or an extra holds; the box prints as Java prints the value.
		public static implicit operator Object (string value) => value == null ? null : new Value (value);
		public static implicit operator Object (int value) => new Value (value);
		public static implicit operator Object (long value) => new Value (value);
		public static implicit operator Object (bool value) => new Value (value);
		public static implicit operator Object (double value) => new Value (value);
		public static explicit operator string (Object value) => value?.ToString ();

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

	// A .NET value as Java holds it.
	sealed class Value : Object, Java.IO.ISerializable
	{
		internal readonly object Held;

		internal Value (object held)
		{
			Held = held;
		}

		public override string ToString () => Held is bool b ? (b ? "true" : "false") : Convert.ToString (Held, System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals (object obj) => obj is Value v && Equals (Held, v.Held);
		public override int GetHashCode () => Held.GetHashCode ();
	}

	public class Class : Object
	{
		Type type;

		public static Class FromType (Type type)
		{
			return new Class { type = type };
		}

		public string Name => type.FullName;

		// The private fields of Android's own classes are Java's; there is no Java VM to hold them.
		public Reflect.Field GetDeclaredField (string name) => throw new NoSuchFieldException (name);
	}

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action handler;

		public Runnable (Action handler)
		{
			this.handler = handler;
		}

		public void Run () => handler ();
	}

	public class Runtime : Object
	{
		public static Runtime GetRuntime () => new Runtime ();
		public long MaxMemory () => GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes;
	}

	public class IllegalArgumentException : System.Exception
	{
	}

	public class IllegalAccessException : System.Exception
	{
	}

	public class NoSuchFieldException : System.Exception
	{
		public NoSuchFieldException (string message) : base (message)
		{
		}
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

namespace Java.Lang.Reflect
{
	public sealed class Field : Java.Lang.Object
	{
		Field ()
		{
		}

		public bool Accessible { get; set; }
		public Java.Lang.Object Get (Java.Lang.Object obj) => null;
	}
}
