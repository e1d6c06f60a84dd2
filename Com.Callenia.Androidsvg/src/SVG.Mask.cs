/*
 * Binds the Java class SVG$Mask, a SvgConditionalContainer that implements INotDirectlyRendered,
 * and exposes its height field as a Length property that is read and written through JNI on every
 * access.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Mask", DoNotGenerateAcw=true)]
		protected internal partial class Mask : global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer, global::Com.Callenia.Androidsvg.SVG.INotDirectlyRendered {
			/// <summary>
			/// Cached field ID for height; it is resolved against class_ref on the first get or
			/// set.
			/// </summary>
			static IntPtr height_jfieldId;
			[global::Android.Runtime.Register("height")]
			public global::Com.Callenia.Androidsvg.SVG.Length Height {
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					// The local reference from GetObjectField passes to the returned wrapper
					// through TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, height_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					// The setter's temporary reference is deleted in finally even if SetField
					// fails.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, height_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// Field ID slots for maskContentUnitsAreUser, maskUnitsAreUser, width, x and y;
			/// IntPtr.Zero means not yet looked up.
			/// </summary>
			static IntPtr maskContentUnitsAreUser_jfieldId;
			static IntPtr maskUnitsAreUser_jfieldId;
			static IntPtr width_jfieldId;
			static IntPtr x_jfieldId;
			static IntPtr y_jfieldId;
			internal static IntPtr java_class_handle;

			static IntPtr id_ctor;

		}
	}
}
