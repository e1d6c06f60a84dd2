/*
 * Wraps a Java group element that also implements the not-directly-rendered interface. It adds no
 * members of its own beyond the class lookup and the threshold members. It has two constructors:
 * one adopts an existing Java reference, and the protected no-argument one creates a new Java
 * instance through the ()V constructor.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Defs']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Defs", DoNotGenerateAcw=true)]
		protected internal partial class Defs : global::Com.Callenia.Androidsvg.SVG.Group, global::Com.Callenia.Androidsvg.SVG.INotDirectlyRendered {
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Defs", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Defs); }
			}

			protected Defs (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Defs']/constructor[@name='SVG.Defs' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Defs () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the wrapper is bound to an existing Java
				// object, so constructing another one is skipped.
				if (Handle != IntPtr.Zero)
					return;

		  		const string __id = "()V";
				
				// A C# subclass of Defs is created through its own runtime type, so it gets a
				// matching Java peer. Only an exact Defs uses the cached id_ctor below.
				if (GetType () != typeof (Defs)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), __id),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, __id);
					return;
				}

				// The constructor id is looked up once and shared by every later exact Defs
				// construction.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}
		}
	}
}
