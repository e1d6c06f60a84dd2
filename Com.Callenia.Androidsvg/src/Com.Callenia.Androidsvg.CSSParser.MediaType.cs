/*
 * Exposes the Java enum CSSParser$MediaType: ten constants, each behind a static property that
 * resolves its field id once and fetches the Java constant on every read. ValueOf and Values
 * forward to Java's static valueOf and values, so their name matching and error behaviour are
 * those of Java's enum methods. The Java constant names are lower case ("all", "screen", "tv"),
 * while the managed property names are capitalised.
 */
using System;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$MediaType", DoNotGenerateAcw="true")]
		public sealed partial class MediaType : global::Java.Lang.Enum {


			/// <summary>
			/// Zero until All is first read; after that the id is shared by every later read.
			/// </summary>
			static IntPtr all_jfieldId;
			[Register ("all")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType All {
				get {
					if (all_jfieldId == IntPtr.Zero)
						all_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "all", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					// Reads the Java constant named "all" and wraps it; the lookup happens again
					// on each property access.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, all_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr aural_jfieldId;
			[Register ("aural")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Aural {
				get {
					if (aural_jfieldId == IntPtr.Zero)
						aural_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "aural", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, aural_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr braille_jfieldId;
			[Register ("braille")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Braille {
				get {
					if (braille_jfieldId == IntPtr.Zero)
						braille_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "braille", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, braille_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr embossed_jfieldId;
			[Register ("embossed")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Embossed {
				get {
					if (embossed_jfieldId == IntPtr.Zero)
						embossed_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "embossed", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, embossed_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr handheld_jfieldId;
			[Register ("handheld")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Handheld {
				get {
					if (handheld_jfieldId == IntPtr.Zero)
						handheld_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "handheld", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, handheld_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr print_jfieldId;
			[Register ("print")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Print {
				get {
					if (print_jfieldId == IntPtr.Zero)
						print_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "print", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, print_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr projection_jfieldId;
			[Register ("projection")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Projection {
				get {
					if (projection_jfieldId == IntPtr.Zero)
						projection_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "projection", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, projection_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr screen_jfieldId;
			[Register ("screen")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Screen {
				get {
					if (screen_jfieldId == IntPtr.Zero)
						screen_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "screen", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, screen_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr tty_jfieldId;
			[Register ("tty")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Tty {
				get {
					if (tty_jfieldId == IntPtr.Zero)
						tty_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "tty", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, tty_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr tv_jfieldId;
			[Register ("tv")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType Tv {
				get {
					if (tv_jfieldId == IntPtr.Zero)
						tv_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "tv", "Lcom/callenia/androidsvg/CSSParser$MediaType;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.GetStaticObjectField (class_ref, tv_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$MediaType", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (MediaType); }
			}

			internal MediaType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Method id for the static valueOf, resolved on the first ValueOf call.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/CSSParser$MediaType;", "")]
			public static unsafe Com.Callenia.Androidsvg.CSSParser.MediaType ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/CSSParser$MediaType;");
				// The name must be the Java spelling: ValueOf("screen") matches the Screen
				// constant, but ValueOf("Screen") does not, because Java's enum valueOf compares
				// names exactly.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue *__args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Wraps the returned constant and takes over its local reference; the finally
					// block then frees the argument string.
					var __rsval = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.MediaType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rsval;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Method id for the static values, resolved on the first Values call.
			/// </summary>
			static IntPtr id_values;
			[Register ("values", "()[Lcom/callenia/androidsvg/CSSParser$MediaType;", "")]
			public static Com.Callenia.Androidsvg.CSSParser.MediaType[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/CSSParser$MediaType;");
				// GetArray copies the Java array into a managed MediaType[] of wrappers in Java's
				// declaration order, so the ten constants run from All to Tv.
				return (Com.Callenia.Androidsvg.CSSParser.MediaType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Callenia.Androidsvg.CSSParser.MediaType));
			}
		}
	}
}
