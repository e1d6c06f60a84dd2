/*
 * Wraps the Java class com/callenia/androidsvg/SVG$Box as a type nested in SVG. It has no members
 * of its own: it only resolves its Java class and adopts Java instances that already exist.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Box']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Box", DoNotGenerateAcw=true)]
		public class Box : global::Java.Lang.Object {
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// Looks the class up by its JNI name once and keeps the handle in
					// java_class_handle for every later read.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Box", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Box); }
			}

			protected Box (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
