/*
 * Abstract base for Java graphics elements that carry a transform. It exposes the Java transform
 * field as an Android Matrix property that is read and written directly on the Java object,
 * together with the class lookup and the threshold members. The constructor shown adopts an
 * existing Java reference rather than creating a new Java object.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GraphicsElement']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$GraphicsElement", DoNotGenerateAcw=true)]
		protected internal abstract partial class GraphicsElement : global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement, global::Com.Callenia.Androidsvg.SVG.IHasTransform {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GraphicsElement']/field[@name='transform']"
			[Register ("transform")]
			public global::Android.Graphics.Matrix Transform {
				get {
					// The field id is resolved on first use and kept for all instances of every
					// subclass.
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					// Each read wraps the Matrix currently stored in the Java field, taking over
					// the returned local reference.
					return global::Java.Lang.Object.GetObject<Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, transform_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					// The temporary local reference made from value is deleted in finally once the
					// field holds the matrix.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, transform_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr transform_jfieldId;
			internal static IntPtr java_class_handle;
			static IntPtr id_ctor;
			static Delegate cb_setTransform_Landroid_graphics_Matrix_;
			static IntPtr id_setTransform_Landroid_graphics_Matrix_;

			/// <summary>
			/// Resolves the Java class once into java_class_handle; the transform field id is
			/// looked up against this class.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$GraphicsElement", ref java_class_handle);
				}
			}

			/// <summary>
			/// Subclasses override these threshold members in turn, so each one reports its own
			/// Java class and C# type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphicsElement); }
			}

			protected GraphicsElement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
