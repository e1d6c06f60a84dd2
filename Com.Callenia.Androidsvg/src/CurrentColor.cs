/*
 * Wraps a Java paint type that C# code reaches only through the static Instance property, which
 * calls the Java getInstance method on every read. The protected constructor adopts an existing
 * Java reference; this file defines no public way to create one.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.CurrentColor']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$CurrentColor", DoNotGenerateAcw=true)]
		protected internal partial class CurrentColor : global::Com.Callenia.Androidsvg.SVG.SvgPaint {
			/// <summary>
			/// Holds the Java class handle that FindClass fills on the first class_ref call; it is
			/// zero until then.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$CurrentColor", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CurrentColor); }
			}

			protected CurrentColor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Method id for getInstance, looked up on the first read of Instance and reused
			/// afterwards.
			/// </summary>
			static IntPtr id_getInstance;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.CurrentColor']/method[@name='getInstance' and count(parameter)=0]"
			public static global::Com.Callenia.Androidsvg.SVG.CurrentColor Instance  {
				[Register ("getInstance", "()Lcom/callenia/androidsvg/SVG$CurrentColor;", "GetGetInstanceHandler")]
				get {
					if (id_getInstance == IntPtr.Zero)
						id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/callenia/androidsvg/SVG$CurrentColor;");
					// Each read calls Java again and wraps the result, taking over the returned
					// local reference. Whether the same Java object comes back each time depends
					// on the Java method.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.CurrentColor> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}
}
