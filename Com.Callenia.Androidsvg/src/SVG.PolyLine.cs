/*
 * Represents the Java class com/callenia/androidsvg/SVG$PolyLine as a subclass of
 * SVG.GraphicsElement. It adds nothing beyond class lookup and adopting existing Java instances.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.PolyLine']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$PolyLine", DoNotGenerateAcw=true)]
		protected internal class PolyLine : global::Com.Callenia.Androidsvg.SVG.GraphicsElement {
			/// <summary>
			/// new hides the handle inherited from GraphicsElement, so this class caches the handle
			/// of its own Java class and not the base's.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$PolyLine", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (PolyLine); }
			}

			protected PolyLine (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
