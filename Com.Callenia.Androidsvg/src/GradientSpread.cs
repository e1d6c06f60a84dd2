/*
 * Wraps a Java enum whose three constants, pad, reflect and repeat, are each read as a static
 * field. ValueOf turns a name into a constant through Java's valueOf, and Values returns the
 * constants as a C# array through Java's values. Class, field and method ids are found once and
 * kept in statics.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$GradientSpread", DoNotGenerateAcw=true)]
		protected internal sealed partial class GradientSpread : global::Java.Lang.Enum {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']/field[@name='pad']"
			[Register ("pad")]
			public static global::Com.Callenia.Androidsvg.SVG.GradientSpread Pad {
				get {
					if (pad_jfieldId == IntPtr.Zero)
						pad_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "pad", "Lcom/callenia/androidsvg/SVG$GradientSpread;");
					// Each read fetches the static field again and wraps it; the wrapper takes
					// over the local reference.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientSpread> (JNIEnv.GetStaticObjectField (class_ref, pad_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr pad_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']/field[@name='reflect']"
			[Register ("reflect")]
			public static global::Com.Callenia.Androidsvg.SVG.GradientSpread Reflect {
				get {
					if (reflect_jfieldId == IntPtr.Zero)
						reflect_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "reflect", "Lcom/callenia/androidsvg/SVG$GradientSpread;");
					// The same lazy static-field pattern as Pad, for reflect.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientSpread> (JNIEnv.GetStaticObjectField (class_ref, reflect_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr reflect_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']/field[@name='repeat']"
			[Register ("repeat")]
			public static global::Com.Callenia.Androidsvg.SVG.GradientSpread Repeat {
				get {
					if (repeat_jfieldId == IntPtr.Zero)
						repeat_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "repeat", "Lcom/callenia/androidsvg/SVG$GradientSpread;");
					// The same pattern, for repeat.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientSpread> (JNIEnv.GetStaticObjectField (class_ref, repeat_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr repeat_jfieldId;

			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$GradientSpread", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GradientSpread); }
			}

			/// <summary>
			/// The constructor is internal and the class is sealed, so only this assembly wraps
			/// Java references as GradientSpread.
			/// </summary>
			internal GradientSpread (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$GradientSpread;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.GradientSpread ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$GradientSpread;");
				// A Java copy of p0 is made for the call, and the finally block deletes it after
				// the call returns or throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Java's enum valueOf needs the exact constant name, so "pad" returns Pad
					// while "Pad" matches nothing and makes the Java call throw.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientSpread> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientSpread']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/callenia/androidsvg/SVG$GradientSpread;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.GradientSpread[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$GradientSpread;");
				// The Java array that values returns is converted into a C# array, with
				// typeof(GradientSpread) giving the element type.
				return (GradientSpread[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (GradientSpread));
			}

		}
	}
}
