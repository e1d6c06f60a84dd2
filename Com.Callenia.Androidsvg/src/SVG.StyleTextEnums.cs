/*
 * Exposes Java SVG model types to C# through JNI. The file holds an invoker that wraps a Java
 * object implementing SVG$SvgConditional, four Java enum wrappers nested in Style, and a wrapper
 * for the Svg element. Every wrapper finds its Java class on demand and caches field and method
 * IDs in static IntPtr fields on first use. After that, reads and writes go through JNIEnv calls
 * against the object's Handle. Enum constants are read from the Java static field on every get.
 * Local references made for arguments are deleted in finally blocks, while the invoker keeps its
 * class as a global reference until Dispose.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
	public partial class SVG
	{
		[Register ("com/callenia/androidsvg/SVG$SvgConditional", DoNotGenerateAcw=true)]
		internal partial class ISvgConditionalInvoker : global::Java.Lang.Object, global::Com.Callenia.Androidsvg.SVG.ISvgConditional {
			/// <summary>
			/// Global reference to the runtime class of the wrapped object. The constructor takes
			/// it, Dispose releases it, and ThresholdClass returns it.
			/// </summary>
			IntPtr class_ref;
#pragma warning disable 0169
			/// <summary>
			/// Callback delegates are created on first request by the matching Get...Handler method
			/// and kept in static fields, so every instance shares one delegate per Java method.
			/// </summary>
			static Delegate cb_getRequiredExtensions;
			static Delegate cb_setRequiredExtensions_Ljava_lang_String_;
#pragma warning restore 0169
			/// <summary>
			/// Per-instance method IDs for the Java accessors; each stays zero until it is looked
			/// up.
			/// </summary>
			global::System.IntPtr id_getRequiredExtensions;
			global::System.IntPtr id_setRequiredExtensions_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate cb_getRequiredFeatures;
			static Delegate cb_setRequiredFeatures_Ljava_util_Set_;
#pragma warning restore 0169
			global::System.IntPtr id_getRequiredFeatures;
			global::System.IntPtr id_setRequiredFeatures_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate cb_getRequiredFonts;
			static Delegate cb_setRequiredFonts_Ljava_util_Set_;
#pragma warning restore 0169
			global::System.IntPtr id_getRequiredFonts;
			global::System.IntPtr id_setRequiredFonts_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate cb_getRequiredFormats;
			static Delegate cb_setRequiredFormats_Ljava_util_Set_;
#pragma warning restore 0169
			global::System.IntPtr id_getRequiredFormats;
			global::System.IntPtr id_setRequiredFormats_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate cb_getSystemLanguage;
			static Delegate cb_setSystemLanguage_Ljava_util_Set_;
#pragma warning restore 0169
			global::System.IntPtr id_getSystemLanguage;
			global::System.IntPtr id_setSystemLanguage_Ljava_util_Set_;

			/// <summary>
			/// Reports the Java class and the C# type that the base Java.Lang.Object uses for this
			/// instance.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ISvgConditionalInvoker); }
			}

			/// <summary>
			/// Wraps an existing Java handle as ISvgConditional; transfer says whether the wrapper
			/// takes ownership of the passed reference.
			/// </summary>
			public static global::Com.Callenia.Androidsvg.SVG.ISvgConditional GetObject (global::System.IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgConditional> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor. A handle whose Java object is not an instance of
			/// the conditional interface throws InvalidCastException before any wrapper state
			/// exists, and the message names the actual Java class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.callenia.androidsvg.SVG.SvgConditional"));
				return handle;
			}

			/// <summary>
			/// Deletes the class global reference only when one is held and then zeroes it, so a
			/// second Dispose does not delete it twice; the base call releases the object handle
			/// itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass yields a local reference that is valid only for the current JNI
			/// frame. It is promoted to a global reference so the class can be used later, and the
			/// local one is freed right away.
			/// </summary>
			public ISvgConditionalInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Builds the delegate only on the first call; later calls return the cached one from
			/// cb_getRequiredExtensions.
			/// </summary>
			static Delegate GetGetRequiredExtensionsHandler ()
			{
				if (cb_getRequiredExtensions == null)
					cb_getRequiredExtensions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredExtensions);
				return cb_getRequiredExtensions;
			}

			/// <summary>
			/// Entry point when Java calls getRequiredExtensions on a managed implementation. It
			/// finds the managed peer without taking ownership of native__this, because the caller
			/// still owns that reference, and returns RequiredExtensions as a new Java string.
			/// </summary>
			static IntPtr n_GetRequiredExtensions (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.ISvgConditional __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.RequiredExtensions);
			}

			/// <summary>
			/// Same lazy pattern as the getter handler, for the setter callback.
			/// </summary>
			static Delegate GetSetRequiredExtensions_Ljava_lang_String_Handler ()
			{
				if (cb_setRequiredExtensions_Ljava_lang_String_ == null)
					cb_setRequiredExtensions_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredExtensions_Ljava_lang_String_);
				return cb_setRequiredExtensions_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the incoming Java string to a C# string, leaving native_p0 owned by the
			/// caller, and assigns it to RequiredExtensions on the managed peer.
			/// </summary>
			static void n_SetRequiredExtensions_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.ISvgConditional __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredExtensions = p0;
			}
		}

		public partial class Style : global::Java.Lang.Object, global::Java.Lang.ICloneable {

			public sealed partial class TextAnchor : global::Java.Lang.Enum {

				/// <summary>
				/// The static field ID is looked up once. Each get then reads the Java static field
				/// again and wraps the returned local reference with TransferLocalRef, so the
				/// wrapper takes over that reference.
				/// </summary>
				[global::Android.Runtime.RegisterAttribute("Middle")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor Middle {
					get {
						if (Middle_jfieldId == IntPtr.Zero)
							Middle_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Middle", "Lcom/callenia/androidsvg/SVG$Style$TextAnchor;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor> (JNIEnv.GetStaticObjectField (class_ref, Middle_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// Same pattern as Middle, for the Start constant.
				/// </summary>
				[global::Android.Runtime.RegisterAttribute("Start")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor Start {
					get {
						if (Start_jfieldId == IntPtr.Zero)
							Start_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Start", "Lcom/callenia/androidsvg/SVG$Style$TextAnchor;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor> (JNIEnv.GetStaticObjectField (class_ref, Start_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

			/// <summary>
			/// FindClass resolves the Java class on the first call and stores it in
			/// java_class_handle; later calls return the stored handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$TextAnchor", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (TextAnchor); }
			}

			/// <summary>
			/// Internal constructor, so instances come only from wrapping existing Java enum
			/// objects and never from new constants.
			/// </summary>
			internal TextAnchor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Passes the name to Java's valueOf, which matches constant names exactly: "Middle"
			/// yields the Middle constant, and a name that matches no constant makes Java throw.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextAnchor;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextAnchor;");
				// The C# string becomes a Java local reference passed as the single
				// stack-allocated argument. The finally block frees it even when the Java call
				// throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor __ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Calls Java's values() and converts the returned array into a new C# array of
			/// wrappers. The array's local reference is handed over with TransferLocalRef.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute ("values", "()[Lcom/callenia/androidsvg/SVG$Style$TextAnchor;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$TextAnchor;");
				return (global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor));
			}
		}

			/// <summary>
			/// Wrapper for the five Java TextDecoration constants. It follows the same lookup,
			/// caching and ownership pattern as TextAnchor.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute("com/callenia/androidsvg/SVG$Style$TextDecoration", DoNotGenerateAcw=true)]
			public sealed class TextDecoration : global::Java.Lang.Enum {
				/// <summary>
				/// Class handle filled by the first class_ref access and reused afterward.
				/// </summary>
				internal static IntPtr java_class_handle;

				/// <summary>
				/// Each constant has its own cached field ID, because a JNI field ID identifies
				/// exactly one field.
				/// </summary>
				static IntPtr Blink_jfieldId;

				/// <summary>
				/// The string passed to GetStaticFieldID must match the Java field name and the
				/// enum's type signature exactly, or the lookup fails.
				/// </summary>
				[global::Android.Runtime.RegisterAttribute("Blink")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration Blink {
					get {
						if (Blink_jfieldId == IntPtr.Zero)
							Blink_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Blink", "Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.GetStaticObjectField (class_ref, Blink_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr LineThrough_jfieldId;

				[global::Android.Runtime.RegisterAttribute("LineThrough")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration LineThrough {
					get {
						if (LineThrough_jfieldId == IntPtr.Zero)
							LineThrough_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LineThrough", "Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.GetStaticObjectField (class_ref, LineThrough_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr None_jfieldId;

				[global::Android.Runtime.RegisterAttribute("None")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration None {
					get {
						if (None_jfieldId == IntPtr.Zero)
							None_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "None", "Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.GetStaticObjectField (class_ref, None_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Overline_jfieldId;

				[global::Android.Runtime.RegisterAttribute("Overline")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration Overline {
					get {
						if (Overline_jfieldId == IntPtr.Zero)
							Overline_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Overline", "Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.GetStaticObjectField (class_ref, Overline_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Underline_jfieldId;

				[global::Android.Runtime.RegisterAttribute("Underline")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration Underline {
					get {
						if (Underline_jfieldId == IntPtr.Zero)
							Underline_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Underline", "Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.GetStaticObjectField (class_ref, Underline_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

			/// <summary>
			/// Resolves and caches the TextDecoration class in java_class_handle. Every field and
			/// method lookup of this enum goes through this handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$TextDecoration", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (TextDecoration); }
			}

			internal TextDecoration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// JNI method IDs are tied to one class, so each enum wrapper keeps its own valueOf and
			/// values IDs instead of sharing them.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			[global::Android.Runtime.RegisterAttribute ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextDecoration;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
				// The name's local reference is released in the finally block whether valueOf
				// returns or throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration __ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			[global::Android.Runtime.RegisterAttribute ("values", "()[Lcom/callenia/androidsvg/SVG$Style$TextDecoration;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration[] Values ()
			{
				// Looked up once per process; each call still returns a freshly built array of all
				// constants.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$TextDecoration;");
				return (global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.TextDecoration));
			}
		}

			/// <summary>
			/// Wrapper for the two Java TextDirection constants.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute("com/callenia/androidsvg/SVG$Style$TextDirection", DoNotGenerateAcw=true)]
			public sealed class TextDirection : global::Java.Lang.Enum {
				internal static IntPtr java_class_handle;

				static IntPtr LTR_jfieldId;

				/// <summary>
				/// The C# property is named Ltr, but the lookup uses the Java field name "LTR"; the
				/// string must keep the Java casing.
				/// </summary>
				[global::Android.Runtime.RegisterAttribute("LTR")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDirection Ltr {
					get {
						if (LTR_jfieldId == IntPtr.Zero)
							LTR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LTR", "Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDirection> (JNIEnv.GetStaticObjectField (class_ref, LTR_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr RTL_jfieldId;

				/// <summary>
				/// Same mapping as Ltr: Rtl reads the Java field "RTL".
				/// </summary>
				[global::Android.Runtime.RegisterAttribute("RTL")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextDirection Rtl {
					get {
						if (RTL_jfieldId == IntPtr.Zero)
							RTL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RTL", "Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDirection> (JNIEnv.GetStaticObjectField (class_ref, RTL_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

			internal static IntPtr class_ref {
				get {
					// Caches the TextDirection class handle on first use.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$TextDirection", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (TextDirection); }
			}

			internal TextDirection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;
			[global::Android.Runtime.RegisterAttribute ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextDirection;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextDirection ValueOf (string p0)
			{
				// The method ID is filled in on the first call and reused after that.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					global::Com.Callenia.Androidsvg.SVG.Style.TextDirection __ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDirection> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			[global::Android.Runtime.RegisterAttribute ("values", "()[Lcom/callenia/androidsvg/SVG$Style$TextDirection;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.TextDirection[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
				return (global::Com.Callenia.Androidsvg.SVG.Style.TextDirection[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.TextDirection));
			}
		}

			/// <summary>
			/// Wrapper for the two Java VectorEffect constants, None and NonScalingStroke.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute("com/callenia/androidsvg/SVG$Style$VectorEffect", DoNotGenerateAcw=true)]
			public sealed class VectorEffect : global::Java.Lang.Enum {
				internal static IntPtr java_class_handle;

				/// <summary>
				/// This None is a separate field ID from TextDecoration's None, because it refers
				/// to a field on a different Java class.
				/// </summary>
				static IntPtr None_jfieldId;

				[global::Android.Runtime.RegisterAttribute("None")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect None {
					get {
						if (None_jfieldId == IntPtr.Zero)
							None_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "None", "Lcom/callenia/androidsvg/SVG$Style$VectorEffect;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect> (JNIEnv.GetStaticObjectField (class_ref, None_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr NonScalingStroke_jfieldId;

				[global::Android.Runtime.RegisterAttribute("NonScalingStroke")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect NonScalingStroke {
					get {
						if (NonScalingStroke_jfieldId == IntPtr.Zero)
							NonScalingStroke_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NonScalingStroke", "Lcom/callenia/androidsvg/SVG$Style$VectorEffect;");
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect> (JNIEnv.GetStaticObjectField (class_ref, NonScalingStroke_jfieldId), JniHandleOwnership.TransferLocalRef);
					}
				}

			internal static IntPtr class_ref {
				get {
					// Caches the VectorEffect class handle on first use.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$VectorEffect", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (VectorEffect); }
			}

			internal VectorEffect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;
			[global::Android.Runtime.RegisterAttribute ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$VectorEffect;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$VectorEffect;");
				// Local reference for the name, deleted in the finally block after the valueOf
				// call.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect __ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			[global::Android.Runtime.RegisterAttribute ("values", "()[Lcom/callenia/androidsvg/SVG$Style$VectorEffect;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$VectorEffect;");
				// The converted array holds one wrapper per Java constant, in the order Java's
				// values() returns them.
				return (global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.VectorEffect));
			}
		}

		}

		/// <summary>
		/// Wraps the Java Svg element, which extends SvgViewBoxContainer. Its x, y, width, height
		/// and version properties read and write the Java instance fields directly through JNI
		/// field access, with no Java getter or setter in between.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute("com/callenia/androidsvg/SVG$Svg", DoNotGenerateAcw=true)]
		protected internal class Svg : global::Com.Callenia.Androidsvg.SVG.SvgViewBoxContainer {
			internal static IntPtr java_class_handle;

			/// <summary>
			/// Field IDs are static because they belong to the Java class; each get and set then
			/// applies them to this instance's Handle.
			/// </summary>
			static IntPtr height_jfieldId;

			[global::Android.Runtime.RegisterAttribute("height")]
			public global::Com.Callenia.Androidsvg.SVG.Length Height {
				// Reads the Length object field and wraps the returned local reference, which the
				// wrapper takes over through TransferLocalRef.
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, height_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				// The same cached field ID serves both get and set, whichever runs first.
				// ToLocalJniHandle gives a local reference for value; once SetField stores it in
				// the Java field, the local reference is no longer needed and is freed in finally.
				set {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, height_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr version_jfieldId;

			[global::Android.Runtime.RegisterAttribute("version")]
			public string Version {
				// Reads the Java String field and converts it to a C# string, releasing the local
				// reference during conversion.
				get {
					if (version_jfieldId == IntPtr.Zero)
						version_jfieldId = JNIEnv.GetFieldID (class_ref, "version", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, version_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (version_jfieldId == IntPtr.Zero)
						version_jfieldId = JNIEnv.GetFieldID (class_ref, "version", "Ljava/lang/String;");
					// NewString creates a Java string from value. SetField stores it, and the
					// finally block frees the temporary local reference even if SetField throws.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, version_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr width_jfieldId;

			[global::Android.Runtime.RegisterAttribute("width")]
			public global::Com.Callenia.Androidsvg.SVG.Length Width {
				// Same read pattern as Height, applied to the width field.
				get {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, width_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					// Same write pattern as Height: temporary local reference, store, then release
					// in finally.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, width_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr x_jfieldId;

			[global::Android.Runtime.RegisterAttribute("x")]
			public global::Com.Callenia.Androidsvg.SVG.Length X {
				get {
					// Reads the x field, a Length object, the same way as Height and Width.
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr y_jfieldId;

			[global::Android.Runtime.RegisterAttribute("y")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y {
				get {
					// Reads the y field, a Length object, the same way as X.
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			internal static IntPtr class_ref {
				get {
					// Resolves the SVG$Svg class once and reuses java_class_handle afterward. All
					// the field IDs above are looked up against this handle.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Svg", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Svg); }
			}

			/// <summary>
			/// Wraps an existing Java Svg object; transfer decides who owns the passed reference.
			/// </summary>
			protected Svg (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			[global::Android.Runtime.RegisterAttribute(".ctor", "()V", "")]
			protected unsafe Svg () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means the Java object already exists for this instance, so
				// nothing more is created.
				if (Handle != IntPtr.Zero)
					return;

				// For a C# subclass, the instance is created from the runtime type, so the Java
				// class mapped to that subclass is instantiated rather than plain SVG$Svg.
				if (GetType () != typeof (Svg)) {
					// SetHandle takes ownership of the new local reference, and
					// FinishCreateInstance then runs the "()V" constructor on that Handle. The
					// handle must be set first because the second call uses it.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// For the exact Svg type, the no-argument constructor ID is cached once. The
				// object is allocated against class_ref and then constructed through
				// FinishCreateInstance.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

		}
	}
}
