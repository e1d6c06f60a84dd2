/*
 * Exposes the three constants of the Java enum CSSParser$Combinator (CHILD, DESCENDANT, FOLLOWS)
 * as static properties. Each property resolves its field id on first use and then reads the Java
 * static field and wraps it on every access. There is no public constructor, so instances come
 * only from these constants.
 */
using System;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$Combinator", DoNotGenerateAcw="true")]
		public sealed partial class Combinator : global::Java.Lang.Enum {


			static IntPtr CHILD_jfieldId;
			[Register ("CHILD")]
			public static Com.Callenia.Androidsvg.CSSParser.Combinator Child {
				get {
					if (CHILD_jfieldId == IntPtr.Zero)
						CHILD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHILD", "Lcom/callenia/androidsvg/CSSParser$Combinator;");
					// Fetches the Java constant anew on each read and takes over the returned
					// local reference.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Combinator> (JNIEnv.GetStaticObjectField (class_ref, CHILD_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr DESCENDANT_jfieldId;
			[Register ("DESCENDANT")]
			public static Com.Callenia.Androidsvg.CSSParser.Combinator Descendant {
				get {
					if (DESCENDANT_jfieldId == IntPtr.Zero)
						DESCENDANT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DESCENDANT", "Lcom/callenia/androidsvg/CSSParser$Combinator;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Combinator> (JNIEnv.GetStaticObjectField (class_ref, DESCENDANT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr FOLLOWS_jfieldId;
			[Register ("FOLLOWS")]
			public static Com.Callenia.Androidsvg.CSSParser.Combinator Follows {
				get {
					if (FOLLOWS_jfieldId == IntPtr.Zero)
						FOLLOWS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FOLLOWS", "Lcom/callenia/androidsvg/CSSParser$Combinator;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Combinator> (JNIEnv.GetStaticObjectField (class_ref, FOLLOWS_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$Combinator", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Combinator); }
			}

			/// <summary>
			/// Internal, so managed code cannot create new Combinator values and can only wrap the
			/// existing Java constants.
			/// </summary>
			internal Combinator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
