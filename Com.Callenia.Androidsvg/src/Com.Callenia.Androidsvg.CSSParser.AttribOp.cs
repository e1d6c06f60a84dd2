/*
 * Exposes the four constants of the Java enum CSSParser$AttribOp as static properties. Each getter
 * resolves the static field id once and then, on every read, fetches the constant from Java and
 * wraps it with GetObject. The class has no public constructor, so managed code can get instances
 * only by wrapping these existing Java constants.
 */
using System;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$AttribOp", DoNotGenerateAcw="true")]
		public sealed partial class AttribOp : global::Java.Lang.Enum {


			/// <summary>
			/// Zero until the first Equals read resolves the field id; later reads reuse it.
			/// </summary>
			static IntPtr EQUALS_jfieldId;
			[Register ("EQUALS")]
			public static Com.Callenia.Androidsvg.CSSParser.AttribOp Equals {
				get {
					if (EQUALS_jfieldId == IntPtr.Zero)
						EQUALS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EQUALS", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					// Each read goes back to Java for the constant and takes over the returned
					// local reference.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.AttribOp> (JNIEnv.GetStaticObjectField (class_ref, EQUALS_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr INCLUDES_jfieldId;
			[Register ("INCLUDES")]
			public static Com.Callenia.Androidsvg.CSSParser.AttribOp Includes {
				get {
					if (INCLUDES_jfieldId == IntPtr.Zero)
						INCLUDES_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INCLUDES", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.AttribOp> (JNIEnv.GetStaticObjectField (class_ref, INCLUDES_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr DASHMATCH_jfieldId;
			[Register ("DASHMATCH")]
			public static Com.Callenia.Androidsvg.CSSParser.AttribOp Dashmatch {
				get {
					if (DASHMATCH_jfieldId == IntPtr.Zero)
						DASHMATCH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DASHMATCH", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.AttribOp> (JNIEnv.GetStaticObjectField (class_ref, DASHMATCH_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr EXISTS_jfieldId;
			[Register ("EXISTS")]
			public static Com.Callenia.Androidsvg.CSSParser.AttribOp Exists {
				get {
					if (EXISTS_jfieldId == IntPtr.Zero)
						EXISTS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EXISTS", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.AttribOp> (JNIEnv.GetStaticObjectField (class_ref, EXISTS_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$AttribOp", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (AttribOp); }
			}

			/// <summary>
			/// Internal: instances come only from wrapping Java constants, as the getters do
			/// through GetObject.
			/// </summary>
			internal AttribOp (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
