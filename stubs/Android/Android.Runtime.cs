// Stand-in for Android.Runtime of Mono.Android: the JNI layer that generated Java bindings (Com.Callenia.Androidsvg) call.
// There is no Java VM on this machine, so every call that needs one throws NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage (AttributeTargets.All, AllowMultiple = true)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public RegisterAttribute (string name, string signature, string connector)
		{
			Name = name;
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		// The generated files write it both as true and as "true".
		public object DoNotGenerateAcw { get; set; }
	}

	public static class Extensions
	{
		// Java's own cast; each peer here is already its .NET type.
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject => (TResult) instance;
	}

	// Marks a parameter that takes one of Android's int constants as an enum.
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public struct JValue
	{
		readonly long value;
		readonly IntPtr handle;

		public JValue (IntPtr value) { handle = value; this.value = 0; }
		public JValue (int value) { this.value = value; handle = IntPtr.Zero; }
		public JValue (float value) { this.value = BitConverter.SingleToInt32Bits (value); handle = IntPtr.Zero; }
		public JValue (bool value) { this.value = value ? 1 : 0; handle = IntPtr.Zero; }
		public JValue (char value) { this.value = value; handle = IntPtr.Zero; }
		public JValue (IJavaObject value) { handle = value == null ? IntPtr.Zero : value.Handle; this.value = 0; }
	}

	public static class JNINativeWrapper
	{
		// Java would call the delegate through the native method table; with no VM it is handed back as is.
		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}

	public static class JNIEnv
	{
		internal static NotSupportedException NoJavaVM (string call)
		{
			return new NotSupportedException ("no Java VM on this machine: " + call + " cannot run");
		}

		public static IntPtr FindClass (string classname) => throw NoJavaVM ("FindClass " + classname);
		public static IntPtr FindClass (string classname, ref IntPtr cachedJniClassHandle) => throw NoJavaVM ("FindClass " + classname);
		public static IntPtr GetObjectClass (IntPtr jobject) => throw NoJavaVM ("GetObjectClass");
		public static string GetClassNameFromInstance (IntPtr jobject) => throw NoJavaVM ("GetClassNameFromInstance");
		public static bool IsInstanceOf (IntPtr jobject, IntPtr jclass) => throw NoJavaVM ("IsInstanceOf");
		public static IntPtr GetMethodID (IntPtr jclass, string name, string signature) => throw NoJavaVM ("GetMethodID " + name);
		public static IntPtr GetStaticMethodID (IntPtr jclass, string name, string signature) => throw NoJavaVM ("GetStaticMethodID " + name);
		public static IntPtr GetFieldID (IntPtr jclass, string name, string signature) => throw NoJavaVM ("GetFieldID " + name);
		public static IntPtr GetStaticFieldID (IntPtr jclass, string name, string signature) => throw NoJavaVM ("GetStaticFieldID " + name);

		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => throw NoJavaVM ("StartCreateInstance");
		public static unsafe IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => throw NoJavaVM ("StartCreateInstance");
		public static IntPtr StartCreateInstance (Type type, string jniCtorSignature, params JValue[] constructorParameters) => throw NoJavaVM ("StartCreateInstance " + type);
		public static unsafe IntPtr StartCreateInstance (Type type, string jniCtorSignature, JValue* constructorParameters) => throw NoJavaVM ("StartCreateInstance " + type);
		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => throw NoJavaVM ("FinishCreateInstance");
		public static unsafe void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => throw NoJavaVM ("FinishCreateInstance");
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) => throw NoJavaVM ("FinishCreateInstance");
		public static unsafe void FinishCreateInstance (IntPtr instance, string jniCtorSignature, JValue* constructorParameters) => throw NoJavaVM ("FinishCreateInstance");

		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallBooleanMethod");
		public static unsafe bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallBooleanMethod");
		public static float CallFloatMethod (IntPtr jobject, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallFloatMethod");
		public static unsafe float CallFloatMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallFloatMethod");
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallIntMethod");
		public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallIntMethod");
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallObjectMethod");
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallObjectMethod");
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallVoidMethod");
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallVoidMethod");

		public static bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallNonvirtualBooleanMethod");
		public static unsafe bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallNonvirtualBooleanMethod");
		public static float CallNonvirtualFloatMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallNonvirtualFloatMethod");
		public static unsafe float CallNonvirtualFloatMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallNonvirtualFloatMethod");
		public static int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallNonvirtualIntMethod");
		public static unsafe int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallNonvirtualIntMethod");
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallNonvirtualObjectMethod");
		public static unsafe IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallNonvirtualObjectMethod");
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallNonvirtualVoidMethod");
		public static unsafe void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallNonvirtualVoidMethod");

		public static bool CallStaticBooleanMethod (IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallStaticBooleanMethod");
		public static unsafe bool CallStaticBooleanMethod (IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallStaticBooleanMethod");
		public static IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallStaticObjectMethod");
		public static unsafe IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallStaticObjectMethod");
		public static void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod, params JValue[] parms) => throw NoJavaVM ("CallStaticVoidMethod");
		public static unsafe void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod, JValue* parms) => throw NoJavaVM ("CallStaticVoidMethod");

		public static bool GetBooleanField (IntPtr jobject, IntPtr jfieldID) => throw NoJavaVM ("GetBooleanField");
		public static int GetIntField (IntPtr jobject, IntPtr jfieldID) => throw NoJavaVM ("GetIntField");
		public static long GetLongField (IntPtr jobject, IntPtr jfieldID) => throw NoJavaVM ("GetLongField");
		public static IntPtr GetObjectField (IntPtr jobject, IntPtr jfieldID) => throw NoJavaVM ("GetObjectField");
		public static IntPtr GetStaticObjectField (IntPtr jclass, IntPtr jfieldID) => throw NoJavaVM ("GetStaticObjectField");
		public static void SetField (IntPtr jobject, IntPtr jfieldID, IntPtr val) => throw NoJavaVM ("SetField");
		public static void SetField (IntPtr jobject, IntPtr jfieldID, int val) => throw NoJavaVM ("SetField");
		public static void SetField (IntPtr jobject, IntPtr jfieldID, float val) => throw NoJavaVM ("SetField");
		public static void SetField (IntPtr jobject, IntPtr jfieldID, bool val) => throw NoJavaVM ("SetField");
		public static void SetStaticField (IntPtr jclass, IntPtr jfieldID, IntPtr val) => throw NoJavaVM ("SetStaticField");

		public static IntPtr NewString (string text) => throw NoJavaVM ("NewString");
		public static string GetString (IntPtr value, JniHandleOwnership transfer) => throw NoJavaVM ("GetString");
		public static IntPtr NewArray (string[] array) => throw NoJavaVM ("NewArray");
		public static Array GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => throw NoJavaVM ("GetArray");
		public static void CopyArray (IntPtr src, string[] dest) => throw NoJavaVM ("CopyArray");
		public static void CopyArray (string[] src, IntPtr dest) => throw NoJavaVM ("CopyArray");
		public static IntPtr ToLocalJniHandle (IJavaObject value) => throw NoJavaVM ("ToLocalJniHandle");
		public static IntPtr NewGlobalRef (IntPtr jobject) => throw NoJavaVM ("NewGlobalRef");

		// No reference is ever made without a VM, so there is nothing to free.
		public static void DeleteLocalRef (IntPtr jobject) { }
		public static void DeleteGlobalRef (IntPtr jobject) { }
	}

	// The Java collections and streams that bindings hand across JNI; converting them needs the VM.
	public class JavaList
	{
		/// <summary>
		/// Unlike Mono.Android's JavaList, which is itself an IList over the Java list, this class
		/// has only these two static conversions.
		/// </summary>
		public static IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => throw JNIEnv.NoJavaVM ("JavaList.FromJniHandle");
		public static IntPtr ToLocalJniHandle (IList items) => throw JNIEnv.NoJavaVM ("JavaList.ToLocalJniHandle");
	}

	public class JavaList<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => throw JNIEnv.NoJavaVM ("JavaList.FromJniHandle");
		public static IntPtr ToLocalJniHandle (IList<T> items) => throw JNIEnv.NoJavaVM ("JavaList.ToLocalJniHandle");
	}

	public class JavaSet<T>
	{
		public static ICollection<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => throw JNIEnv.NoJavaVM ("JavaSet.FromJniHandle");
		public static IntPtr ToLocalJniHandle (ICollection<T> items) => throw JNIEnv.NoJavaVM ("JavaSet.ToLocalJniHandle");
	}

	public class JavaArray<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => throw JNIEnv.NoJavaVM ("JavaArray.FromJniHandle");
		public static IntPtr ToLocalJniHandle (IList<T> value) => throw JNIEnv.NoJavaVM ("JavaArray.ToLocalJniHandle");
	}

	public class InputStreamInvoker
	{
		public static Stream FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => throw JNIEnv.NoJavaVM ("InputStreamInvoker.FromJniHandle");
	}

	public class InputStreamAdapter
	{
		public static IntPtr ToLocalJniHandle (Stream s) => throw JNIEnv.NoJavaVM ("InputStreamAdapter.ToLocalJniHandle");
	}
}
