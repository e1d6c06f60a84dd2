/*
 * Wraps the Java class CSSParser$Rule, which pairs a CSSParser.Selector with an SVG.Style. The
 * constructor builds the Java object from both values. The Selector and Style properties then read
 * or replace the Java fields directly, and each get returns a wrapper over whatever object the
 * field holds at that moment.
 */
using System;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$Rule", DoNotGenerateAcw="true")]
		public partial class Rule : global::Java.Lang.Object {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$Rule", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Rule); }
			}

			/// <summary>
			/// Wraps an existing Java Rule; the transfer flag decides whether this wrapper owns the
			/// given reference.
			/// </summary>
			protected Rule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_Style_;
			[Register (".ctor", "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$Style;)V", "")]
			public unsafe Rule (Com.Callenia.Androidsvg.CSSParser.Selector p0, global::Com.Callenia.Androidsvg.SVG.Style p1)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer, so
				// nothing is created.
				if (Handle != IntPtr.Zero)
					return;

				// Both arguments are Java objects passed as raw handles, so no local references
				// are made here and there is no finally block to free them.
				JValue *__args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// A managed subclass is created from its own Java counterpart, found by signature,
				// rather than from Rule's class.
				if (GetType () != typeof (Rule)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$Style;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$Style;)V", __args);
					return;
				}

				if (id_ctor_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_Style_ == IntPtr.Zero)
					id_ctor_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_Style_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/callenia/androidsvg/CSSParser$Selector;Lcom/callenia/androidsvg/SVG$Style;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_Style_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_Selector_Lcom_callenia_androidsvg_SVG_Style_, __args);
				// p0 and p1 are kept reachable until the Java constructor has run, because only
				// their handles were passed.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}

			static IntPtr selector_jfieldId;
			[Register ("selector")]
			public Com.Callenia.Androidsvg.CSSParser.Selector Selector {
				get {
					if (selector_jfieldId == IntPtr.Zero)
						selector_jfieldId = JNIEnv.GetFieldID (class_ref, "selector", "Lcom/callenia/androidsvg/CSSParser$Selector;");
					// Returns a wrapper over the Java object currently in the selector field;
					// changes made through it act on that Java object.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (JNIEnv.GetObjectField (Handle, selector_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (selector_jfieldId == IntPtr.Zero)
						selector_jfieldId = JNIEnv.GetFieldID (class_ref, "selector", "Lcom/callenia/androidsvg/CSSParser$Selector;");
					// A fresh local reference to the new Selector's Java object is written into
					// the field and then deleted; the value's own wrapper keeps its reference.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, selector_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr style_jfieldId;
			[Register ("style")]
			public Com.Callenia.Androidsvg.SVG.Style Style {
				get {
					if (style_jfieldId == IntPtr.Zero)
						style_jfieldId = JNIEnv.GetFieldID (class_ref, "style", "Lcom/callenia/androidsvg/SVG$Style;");
					// Reads the style field on each access; nothing is cached managed-side.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style> (JNIEnv.GetObjectField (Handle, style_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (style_jfieldId == IntPtr.Zero)
						style_jfieldId = JNIEnv.GetFieldID (class_ref, "style", "Lcom/callenia/androidsvg/SVG$Style;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, style_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

		}
	}
}
