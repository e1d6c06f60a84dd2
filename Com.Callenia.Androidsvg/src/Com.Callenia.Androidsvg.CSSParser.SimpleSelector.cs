/*
 * Wraps the Java class CSSParser$SimpleSelector, built from a Combinator and a tag string. The
 * attribs and pseudos fields are exposed as untyped IList views of Java lists, and combinator and
 * tag as direct field accessors. Every property read fetches the current Java field, and every
 * write replaces it in Java. AddPseudo forwards a string to the Java addPseudo, and its n_
 * callback lets a managed subclass override it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$SimpleSelector", DoNotGenerateAcw="true")]
		public partial class SimpleSelector : global::Java.Lang.Object {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$SimpleSelector", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SimpleSelector); }
			}

			protected SimpleSelector (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_callenia_androidsvg_CSSParser_Combinator_Ljava_lang_String_;
			[Register (".ctor", "(Lcom/callenia/androidsvg/CSSParser$Combinator;Ljava/lang/String;)V", "")]
			public unsafe SimpleSelector (Com.Callenia.Androidsvg.CSSParser.Combinator p0, string p1)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer, so the
				// constructor stops.
				if (Handle != IntPtr.Zero)
					return;

				// Only the tag string needs a local reference; the Combinator is passed as its
				// existing handle.
				IntPtr native_p1 = JNIEnv.NewString (p1);
				try {
					JValue *__args = stackalloc JValue [2];
					__args [0] = new JValue (p0);
					__args [1] = new JValue (native_p1);
					// A subclass is built from its own Java counterpart using the
					// "(Lcom/callenia/androidsvg/CSSParser$Combinator;Ljava/lang/String;)V"
					// signature.
					if (GetType () != typeof (SimpleSelector)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/callenia/androidsvg/CSSParser$Combinator;Ljava/lang/String;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/callenia/androidsvg/CSSParser$Combinator;Ljava/lang/String;)V", __args);
						return;
					}

					if (id_ctor_Lcom_callenia_androidsvg_CSSParser_Combinator_Ljava_lang_String_ == IntPtr.Zero)
						id_ctor_Lcom_callenia_androidsvg_CSSParser_Combinator_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/callenia/androidsvg/CSSParser$Combinator;Ljava/lang/String;)V");
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_Combinator_Ljava_lang_String_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_callenia_androidsvg_CSSParser_Combinator_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p1);
					// Keeps the Combinator reachable until construction has finished, even when it
					// throws.
					GC.KeepAlive (p0);
				}
			}

			static IntPtr attribs_jfieldId;
			[Register ("attribs")]
			public global::System.Collections.IList Attribs {
				get {
					if (attribs_jfieldId == IntPtr.Zero)
						attribs_jfieldId = JNIEnv.GetFieldID (class_ref, "attribs", "Ljava/util/List;");
					// The returned IList wraps the Java attribs list rather than copying it; its
					// items come back untyped.
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, attribs_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (attribs_jfieldId == IntPtr.Zero)
						attribs_jfieldId = JNIEnv.GetFieldID (class_ref, "attribs", "Ljava/util/List;");
					// A managed list is turned into a Java list reference first, copied when it is
					// not already Java-backed, and that local reference is freed after the field
					// write.
					IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, attribs_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr combinator_jfieldId;
			[Register ("combinator")]
			public Com.Callenia.Androidsvg.CSSParser.Combinator Combinator {
				get {
					if (combinator_jfieldId == IntPtr.Zero)
						combinator_jfieldId = JNIEnv.GetFieldID (class_ref, "combinator", "Lcom/callenia/androidsvg/CSSParser$Combinator;");
					// Wraps whichever Combinator constant the field holds now; the lookup is
					// repeated on every read.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Combinator> (JNIEnv.GetObjectField (Handle, combinator_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (combinator_jfieldId == IntPtr.Zero)
						combinator_jfieldId = JNIEnv.GetFieldID (class_ref, "combinator", "Lcom/callenia/androidsvg/CSSParser$Combinator;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, combinator_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr pseudos_jfieldId;
			[Register ("pseudos")]
			public global::System.Collections.IList Pseudos {
				get {
					if (pseudos_jfieldId == IntPtr.Zero)
						pseudos_jfieldId = JNIEnv.GetFieldID (class_ref, "pseudos", "Ljava/util/List;");
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, pseudos_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (pseudos_jfieldId == IntPtr.Zero)
						pseudos_jfieldId = JNIEnv.GetFieldID (class_ref, "pseudos", "Ljava/util/List;");
					IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, pseudos_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr tag_jfieldId;
			[Register ("tag")]
			public string Tag {
				get {
					if (tag_jfieldId == IntPtr.Zero)
						tag_jfieldId = JNIEnv.GetFieldID (class_ref, "tag", "Ljava/lang/String;");
					// Copies the Java tag into a .NET string, so later changes to the returned
					// string do not reach the Java field.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, tag_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (tag_jfieldId == IntPtr.Zero)
						tag_jfieldId = JNIEnv.GetFieldID (class_ref, "tag", "Ljava/lang/String;");
					// The new tag becomes a local Java string that is stored in the field and then
					// released.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, tag_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static Delegate cb_addPseudo_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetAddPseudo_Ljava_lang_String_Handler ()
			{
				if (cb_addPseudo_Ljava_lang_String_ == null)
					cb_addPseudo_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddPseudo_Ljava_lang_String_);
				return cb_addPseudo_Ljava_lang_String_;
			}

			static void n_AddPseudo_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Called by Java when a managed subclass overrides AddPseudo; neither the this
				// reference nor the string is taken over.
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.SimpleSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Copies the Java string argument into a .NET string for the managed override.
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddPseudo (p0);
			}
#pragma warning restore 0169

			static IntPtr id_addPseudo_Ljava_lang_String_;
			[Register ("addPseudo", "(Ljava/lang/String;)V", "GetAddPseudo_Ljava_lang_String_Handler")]
			public virtual unsafe void AddPseudo (string p0)
			{
				if (id_addPseudo_Ljava_lang_String_ == IntPtr.Zero)
					id_addPseudo_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "addPseudo", "(Ljava/lang/String;)V");
				// The pseudo name is converted to a local Java string that the finally block
				// frees.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue *__args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// An exact SimpleSelector dispatches virtually, while a subclass calls Java's
					// addPseudo non-virtually so an override calling base cannot loop.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_addPseudo_Ljava_lang_String_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addPseudo", "(Ljava/lang/String;)V"), __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}
	}
}
