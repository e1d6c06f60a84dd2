/*
 * Wraps the Java class CSSParser$Ruleset, a container of CSSParser.Rule objects. A new instance
 * starts from the Java no-argument constructor. Add appends one Rule, AddAll takes the rules of
 * another Ruleset, Rules reads them back as an IList<Rule>, and IsEmpty reports whether any are
 * held; the rule storage lives in Java. Each of these members has an n_ callback and handler, so a
 * managed subclass can override them and still be called from Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$Ruleset", DoNotGenerateAcw="true")]
		public partial class Ruleset : global::Java.Lang.Object {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$Ruleset", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Ruleset); }
			}

			protected Ruleset (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			[Register (".ctor", "()V", "")]
			public Ruleset ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer, so no new
				// Java object is made.
				if (Handle != IntPtr.Zero)
					return;

				// A subclass gets an instance of its own Java type through the "()V" signature;
				// the base type uses the cached constructor id below.
				if (GetType () != typeof (Ruleset)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Resolved once on the first construction of an exact Ruleset.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

			static Delegate cb_isEmpty;
#pragma warning disable 0169
			/// <summary>
			/// Silenced for warning 0169 because it is reached only by the name given in the
			/// Register attribute.
			/// </summary>
			static Delegate GetIsEmptyHandler ()
			{
				if (cb_isEmpty == null)
					cb_isEmpty = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEmpty);
				return cb_isEmpty;
			}

			/// <summary>
			/// Entry point for Java when a managed subclass overrides IsEmpty; the this reference
			/// stays with the JNI caller.
			/// </summary>
			static bool n_IsEmpty (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsEmpty;
			}
#pragma warning restore 0169

			static IntPtr id_isEmpty;
			public virtual bool IsEmpty {
				[Register ("isEmpty", "()Z", "GetIsEmptyHandler")]
				get {
					if (id_isEmpty == IntPtr.Zero)
						id_isEmpty = JNIEnv.GetMethodID (class_ref, "isEmpty", "()Z");
					// An exact Ruleset uses virtual dispatch. A subclass calls Java's isEmpty
					// non-virtually, so base.IsEmpty from an override does not loop back into that
					// override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isEmpty);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isEmpty", "()Z"));
				}
			}

			static Delegate cb_getRules;
#pragma warning disable 0169
			static Delegate GetGetRulesHandler ()
			{
				if (cb_getRules == null)
					cb_getRules = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRules);
				return cb_getRules;
			}

			static IntPtr n_GetRules (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// JavaList<Rule>.ToLocalJniHandle turns the override's managed list into a Java
				// list reference for the caller; a list that is not already Java-backed is copied
				// into a new Java list.
				return global::Android.Runtime.JavaList<global::Com.Callenia.Androidsvg.CSSParser.Rule>.ToLocalJniHandle (__this.Rules);
			}
#pragma warning restore 0169

			static IntPtr id_getRules;
			public virtual global::System.Collections.Generic.IList<Com.Callenia.Androidsvg.CSSParser.Rule> Rules {
				[Register ("getRules", "()Ljava/util/List;", "GetGetRulesHandler")]
				get {
					if (id_getRules == IntPtr.Zero)
						id_getRules = JNIEnv.GetMethodID (class_ref, "getRules", "()Ljava/util/List;");
					// FromJniHandle wraps the java.util.List that getRules returns instead of
					// copying it into a managed list. Whether edits through the wrapper reach this
					// Ruleset depends on what the Java getRules hands back.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<global::Com.Callenia.Androidsvg.CSSParser.Rule>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getRules), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<global::Com.Callenia.Androidsvg.CSSParser.Rule>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRules", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			static Delegate cb_add_Lcom_callenia_androidsvg_CSSParser_Rule_;
#pragma warning disable 0169
			static Delegate GetAdd_Lcom_callenia_androidsvg_CSSParser_Rule_Handler ()
			{
				if (cb_add_Lcom_callenia_androidsvg_CSSParser_Rule_ == null)
					cb_add_Lcom_callenia_androidsvg_CSSParser_Rule_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Add_Lcom_callenia_androidsvg_CSSParser_Rule_);
				return cb_add_Lcom_callenia_androidsvg_CSSParser_Rule_;
			}

			static void n_Add_Lcom_callenia_androidsvg_CSSParser_Rule_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Wraps the incoming Rule without taking over its reference, which stays with the
				// JNI caller.
				var p0 = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Rule> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Add (p0);
			}
#pragma warning restore 0169

			static IntPtr id_add_Lcom_callenia_androidsvg_CSSParser_Rule_;
			[Register ("add", "(Lcom/callenia/androidsvg/CSSParser$Rule;)V", "GetAdd_Lcom_callenia_androidsvg_CSSParser_Rule_Handler")]
			public virtual unsafe void Add (Com.Callenia.Androidsvg.CSSParser.Rule p0)
			{
				if (id_add_Lcom_callenia_androidsvg_CSSParser_Rule_ == IntPtr.Zero)
					id_add_Lcom_callenia_androidsvg_CSSParser_Rule_ = JNIEnv.GetMethodID (class_ref, "add", "(Lcom/callenia/androidsvg/CSSParser$Rule;)V");
				JValue *__args = stackalloc JValue [1];
				// The Rule is passed as its raw handle.
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_add_Lcom_callenia_androidsvg_CSSParser_Rule_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "add", "(Lcom/callenia/androidsvg/CSSParser$Rule;)V"), __args);
				// Keeps p0 reachable until the Java add has returned.
				GC.KeepAlive (p0);
			}

			static Delegate cb_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_;
#pragma warning disable 0169
			static Delegate GetAddAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_Handler ()
			{
				if (cb_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_ == null)
					cb_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_);
				return cb_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_;
			}

			static void n_AddAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Ruleset> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddAll (p0);
			}
#pragma warning restore 0169

			static IntPtr id_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_;
			[Register ("addAll", "(Lcom/callenia/androidsvg/CSSParser$Ruleset;)V", "GetAddAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_Handler")]
			public virtual unsafe void AddAll (Com.Callenia.Androidsvg.CSSParser.Ruleset p0)
			{
				if (id_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_ == IntPtr.Zero)
					id_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_ = JNIEnv.GetMethodID (class_ref, "addAll", "(Lcom/callenia/androidsvg/CSSParser$Ruleset;)V");
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A subclass calls Java's addAll non-virtually, so an override that calls base
				// does not recurse through Java.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addAll_Lcom_callenia_androidsvg_CSSParser_Ruleset_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addAll", "(Lcom/callenia/androidsvg/CSSParser$Ruleset;)V"), __args);
				// Keeps the source Ruleset reachable until the Java call has finished.
				GC.KeepAlive (p0);
			}

		}
	}
}
