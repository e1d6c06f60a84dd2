/*
 * Gives managed code the Java view com/callenia/androidsvg/SVGImageView, an ImageView subclass,
 * along with parts of the Java SVG class. Each call resolves its Java class through class_ref,
 * looks up its JNI method ID on first use, keeps it in a static field, then calls through JNIEnv
 * with its arguments packed in a stack array. To display a drawing, a caller typically parses
 * markup with SVG.GetFromString and hands the resulting SVG to SetSVG on a view built from a
 * Context.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGImageView']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/SVGImageView", DoNotGenerateAcw=true)]
	public partial class SVGImageView : global::Android.Widget.ImageView {
		internal static new IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/SVGImageView", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SVGImageView); }
		}

		protected SVGImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGImageView']/constructor[@name='SVGImageView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe SVGImageView (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java side created this object first, so no second
			// Java instance may be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A managed subclass is created through its own Java class.
				if (GetType () != typeof (SVGImageView)) {
					// The Java class registered for the subclass's own type is instantiated, so
					// overrides declared on that subclass take effect.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
					return;
				}

				// The constructor ID is looked up once and reused by every later construction of
				// this exact type.
				if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
			} finally {
				// Keeps the managed Context reachable until the Java constructor has returned, so
				// its handle stays valid throughout the call.
				global::System.GC.KeepAlive (p0);
			}
		}

		static IntPtr id_setSVG_Lcom_callenia_androidsvg_SVG_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGImageView']/method[@name='setSVG' and count(parameter)=1 and parameter[1][@type='com.callenia.androidsvg.SVG']]"
		[Register ("setSVG", "(Lcom/callenia/androidsvg/SVG;)V", "")]
		public unsafe void SetSVG (global::Com.Callenia.Androidsvg.SVG p0)
		{
			// The method ID is resolved on the first call and then reused from the static field.
			if (id_setSVG_Lcom_callenia_androidsvg_SVG_ == IntPtr.Zero)
				id_setSVG_Lcom_callenia_androidsvg_SVG_ = JNIEnv.GetMethodID (class_ref, "setSVG", "(Lcom/callenia/androidsvg/SVG;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_setSVG_Lcom_callenia_androidsvg_SVG_, __args);
			} finally {
				// Keeps p0 alive until the Java call that uses its handle has finished.
				global::System.GC.KeepAlive (p0);
			}
		}
	}

	public partial class SVG {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/SVG", ref java_class_handle);
			}
		}

		static IntPtr id_getFromString_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG']/method[@name='getFromString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getFromString", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG;", "")]
		public static unsafe global::Com.Callenia.Androidsvg.SVG GetFromString (string p0)
		{
			if (id_getFromString_Ljava_lang_String_ == IntPtr.Zero)
				id_getFromString_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getFromString", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG;");
			// The managed string is copied into a Java string through a local reference that this
			// method owns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The returned object wraps the local reference it takes over, so no separate
				// release is needed for it.
				return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG> (JNIEnv.CallStaticObjectMethod (class_ref, id_getFromString_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the Java string even when the call throws, so local references don't pile
				// up across repeated parses.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}
