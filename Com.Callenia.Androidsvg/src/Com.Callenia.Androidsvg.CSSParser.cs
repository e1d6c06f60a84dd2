/*
 * Wraps the Java class com/callenia/androidsvg/CSSParser, which is built for one MediaType. Parse
 * hands a string to the Java parser and returns a Ruleset wrapper whose Rule objects pair a
 * Selector with an SVG.Style. The static MediaMatches tests a string against a MediaType. The
 * protected static helpers split a class attribute into a string list and test a Selector against
 * an SVG element. Only Parse can be overridden from managed code; the static calls go straight to
 * Java.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser", DoNotGenerateAcw="true")]
	public partial class CSSParser : global::Java.Lang.Object {

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CSSParser); }
		}

		/// <summary>
		/// Wraps an existing Java CSSParser; the transfer flag decides who owns the given
		/// reference.
		/// </summary>
		protected CSSParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Lcom_callenia_androidsvg_CSSParser_MediaType_;
		[Register (".ctor", "(Lcom/callenia/androidsvg/CSSParser$MediaType;)V", "")]
		public unsafe CSSParser (Com.Callenia.Androidsvg.CSSParser.MediaType p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java instance is already bound to this peer, so no parser
			// is created.
			if (Handle != IntPtr.Zero)
				return;

			// The MediaType is passed as its raw handle; no local references are made, so no
			// finally block is needed.
			JValue *__args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass is created from its own Java counterpart, found by signature,
			// rather than from CSSParser's class.
			if (GetType () != typeof (CSSParser)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/callenia/androidsvg/CSSParser$MediaType;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/callenia/androidsvg/CSSParser$MediaType;)V", __args);
				return;
			}

			if (id_ctor_Lcom_callenia_androidsvg_CSSParser_MediaType_ == IntPtr.Zero)
				id_ctor_Lcom_callenia_androidsvg_CSSParser_MediaType_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/callenia/androidsvg/CSSParser$MediaType;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_MediaType_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_MediaType_, __args);
			// Keeps the MediaType reachable until the Java constructor has returned.
			GC.KeepAlive (p0);
		}

		static IntPtr id_mediaMatches_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_MediaType_;
		[Register ("mediaMatches", "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$MediaType;)Z", "")]
		public static unsafe bool MediaMatches (string p0, Com.Callenia.Androidsvg.CSSParser.MediaType p1)
		{
			if (id_mediaMatches_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_MediaType_ == IntPtr.Zero)
				id_mediaMatches_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_MediaType_ = JNIEnv.GetStaticMethodID (class_ref, "mediaMatches", "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$MediaType;)Z");
			// The string becomes a local reference that is deleted only after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue *__args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			// Static call on the class itself; no instance or dispatch choice is involved.
			var __rsval = JNIEnv.CallStaticBooleanMethod (class_ref, id_mediaMatches_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_MediaType_, __args);
			// Frees the argument string, then keeps p1 alive up to this point because only its
			// handle was passed.
			JNIEnv.DeleteLocalRef (native_p0);
			GC.KeepAlive (p1);
			return __rsval;
		}

#pragma warning disable 0169
		static Delegate cb_parse_Ljava_lang_String_;
		static Delegate GetParse_Ljava_lang_String_Handler ()
		{
			if (cb_parse_Ljava_lang_String_ == null)
				cb_parse_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Parse_Ljava_lang_String_);
			return cb_parse_Ljava_lang_String_;
		}

		static IntPtr n_Parse_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java text argument into a .NET string before calling the managed Parse,
			// which may be an override.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the Ruleset's object to return
			// to its caller.
			return JNIEnv.ToLocalJniHandle (__this.Parse (p0));
		}
#pragma warning restore 0169

		static IntPtr id_parse_Ljava_lang_String_;
		[Register ("parse", "(Ljava/lang/String;)Lcom/callenia/androidsvg/CSSParser$Ruleset;", "GetParse_Ljava_lang_String_Handler")]
		public virtual unsafe Com.Callenia.Androidsvg.CSSParser.Ruleset Parse (string p0)
		{
			if (id_parse_Ljava_lang_String_ == IntPtr.Zero)
				id_parse_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "parse", "(Ljava/lang/String;)Lcom/callenia/androidsvg/CSSParser$Ruleset;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Callenia.Androidsvg.CSSParser.Ruleset __ret;
				// An exact CSSParser calls parse virtually. A subclass calls the Java parse
				// non-virtually, so base.Parse from an override does not re-enter the override.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (JNIEnv.CallObjectMethod  (Handle, id_parse_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "parse", "(Ljava/lang/String;)Lcom/callenia/androidsvg/CSSParser$Ruleset;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_parseClassAttribute_Ljava_lang_String_;
		[Register ("parseClassAttribute", "(Ljava/lang/String;)Ljava/util/List;", "")]
		protected static unsafe global::System.Collections.Generic.IList<string> ParseClassAttribute (string p0)
		{
			if (id_parseClassAttribute_Ljava_lang_String_ == IntPtr.Zero)
				id_parseClassAttribute_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "parseClassAttribute", "(Ljava/lang/String;)Ljava/util/List;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Wraps the returned java.util.List as an IList<string> without copying it; each
				// read of an item converts a Java string.
				var __rsval = global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallStaticObjectMethod  (class_ref, id_parseClassAttribute_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __rsval;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_ruleMatch_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_SvgElementBase_;
		[Register ("ruleMatch", "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$SvgElementBase;)Z", "")]
		protected static unsafe bool RuleMatch (Com.Callenia.Androidsvg.CSSParser.Selector p0, global::Com.Callenia.Androidsvg.SVG.SvgElementBase p1)
		{
			if (id_ruleMatch_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_SvgElementBase_ == IntPtr.Zero)
				id_ruleMatch_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_SvgElementBase_ = JNIEnv.GetStaticMethodID (class_ref, "ruleMatch", "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$SvgElementBase;)Z");
			JValue *__args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Selector and element are passed as raw handles, and both are kept alive until the
			// static Java call has returned.
			var __rsval = JNIEnv.CallStaticBooleanMethod (class_ref, id_ruleMatch_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_SvgElementBase_, __args);
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __rsval;
		}

	}
}
