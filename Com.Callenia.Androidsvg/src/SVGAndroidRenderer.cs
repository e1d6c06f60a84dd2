/*
 * Wraps the Java class com/callenia/androidsvg/SVGAndroidRenderer for managed code. It can only
 * adopt instances Java has already created, because no public constructor or method is exposed.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGAndroidRenderer']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/SVGAndroidRenderer", DoNotGenerateAcw=true)]
	public class SVGAndroidRenderer : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/SVGAndroidRenderer", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell this exact type from managed
		/// subclasses when it dispatches calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SVGAndroidRenderer); }
		}

		protected SVGAndroidRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
