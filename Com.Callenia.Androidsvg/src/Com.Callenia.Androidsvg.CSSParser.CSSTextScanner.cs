/*
 * Wraps the Java scanner CSSParser$CSSTextScanner, a subclass of SVGParser.TextScanner, built over
 * a single string. Managed calls go to the Java nextIdentifier, nextPropertyValue and
 * nextSimpleSelector methods, so the scan position stays in the Java object and moves with each
 * call. Java can also call back into managed overrides: each Register attribute names a
 * Get…Handler method, and that method builds its n_ callback delegate once. The handler, callback
 * and method-id members exist in matching sets for each method.
 */
using System;
using System.Text;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$CSSTextScanner", DoNotGenerateAcw="true")]
		public partial class CSSTextScanner : global::Com.Callenia.Androidsvg.SVGParser.TextScanner {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$CSSTextScanner", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CSSTextScanner); }
			}

			protected CSSTextScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Ljava_lang_String_;
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe CSSTextScanner (string p0)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer, so the
				// constructor stops here.
				if (Handle != IntPtr.Zero)
					return;

				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue *__args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// A managed subclass gets an instance of its own Java counterpart, found by
					// the "(Ljava/lang/String;)V" signature, instead of a plain CSSTextScanner.
					if (GetType () != typeof (CSSTextScanner)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", __args);
						return;
					}

					if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
						id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Caches the callback delegate; it stays null until Java first asks for the handler.
			/// </summary>
			static Delegate cb_nextIdentifier;
#pragma warning disable 0169
			/// <summary>
			/// Reached only by the name given in the Register attribute, so warning 0169 is
			/// silenced around it; JNINativeWrapper.CreateDelegate wraps n_NextIdentifier so that
			/// exceptions are carried across the JNI boundary.
			/// </summary>
			static Delegate GetNextIdentifierHandler ()
			{
				if (cb_nextIdentifier == null)
					cb_nextIdentifier = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextIdentifier);
				return cb_nextIdentifier;
			}

			/// <summary>
			/// Java enters here when a managed subclass overrides NextIdentifier; the result is
			/// handed to Java as a new local string reference.
			/// </summary>
			static IntPtr n_NextIdentifier (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer: the incoming this reference belongs to the JNI caller, so the
				// wrapper must not release it.
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.CSSTextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.NextIdentifier ());
			}
#pragma warning restore 0169

			static IntPtr id_nextIdentifier;
			[Register ("nextIdentifier", "()Ljava/lang/String;", "GetNextIdentifierHandler")]
			public virtual unsafe string NextIdentifier ()
			{
				if (id_nextIdentifier == IntPtr.Zero)
					id_nextIdentifier = JNIEnv.GetMethodID (class_ref, "nextIdentifier", "()Ljava/lang/String;");
				// An instance of exactly this type uses virtual dispatch. A subclass calls the
				// Java implementation non-virtually on ThresholdClass, so calling base from an
				// override does not loop back into that override through Java.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextIdentifier), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextIdentifier", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_nextPropertyValue;
#pragma warning disable 0169
			static Delegate GetNextPropertyValueHandler ()
			{
				if (cb_nextPropertyValue == null)
					cb_nextPropertyValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextPropertyValue);
				return cb_nextPropertyValue;
			}

			static IntPtr n_NextPropertyValue (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.CSSTextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the managed override's result into a Java string; the returned local
				// reference is handed over to Java.
				return JNIEnv.NewString (__this.NextPropertyValue ());
			}
#pragma warning restore 0169

			static IntPtr id_nextPropertyValue;
			[Register ("nextPropertyValue", "()Ljava/lang/String;", "GetNextPropertyValueHandler")]
			public virtual unsafe string NextPropertyValue ()
			{
				if (id_nextPropertyValue == IntPtr.Zero)
					id_nextPropertyValue = JNIEnv.GetMethodID (class_ref, "nextPropertyValue", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextPropertyValue), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextPropertyValue", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_;
#pragma warning disable 0169
			static Delegate GetNextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_Handler ()
			{
				if (cb_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_ == null)
					cb_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_NextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_);
				return cb_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_;
			}

			/// <summary>
			/// Callback for a Java call to nextSimpleSelector on a managed subclass: it wraps the
			/// Selector argument without taking its reference and returns the override's boolean.
			/// </summary>
			static bool n_NextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.CSSTextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.NextSimpleSelector (p0);
			}
#pragma warning restore 0169

			static IntPtr id_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_;
			[Register ("nextSimpleSelector", "(Lcom/callenia/androidsvg/CSSParser$Selector;)Z", "GetNextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_Handler")]
			public virtual unsafe bool NextSimpleSelector (Com.Callenia.Androidsvg.CSSParser.Selector p0)
			{
				if (id_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_ == IntPtr.Zero)
					id_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_ = JNIEnv.GetMethodID (class_ref, "nextSimpleSelector", "(Lcom/callenia/androidsvg/CSSParser$Selector;)Z");
				// The Selector travels as its raw handle inside a single JValue.
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				bool __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallBooleanMethod  (Handle, id_nextSimpleSelector_Lcom_callenia_androidsvg_CSSParser_Selector_, __args);
				else
					__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextSimpleSelector", "(Lcom/callenia/androidsvg/CSSParser$Selector;)Z"), __args);
				// Keeps p0 reachable until the Java call has returned, since only its raw handle
				// was passed.
				GC.KeepAlive (p0);
				return __ret;
			}
		}
	}
}
