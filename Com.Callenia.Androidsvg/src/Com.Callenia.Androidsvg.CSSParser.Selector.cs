/*
 * Wraps the Java class CSSParser$Selector. Its fields are a java.util.List named Current and an
 * int specificity; its methods are isEmpty, size and three argument-less notifications
 * (addedElement, addedIdAttribute, addedAttributeOrPseudo). Every member forwards to Java, so the
 * state that size, isEmpty and the notifications read or change lives in the Java object. Each
 * method has an n_ callback and handler, so a managed subclass can override it and still be called
 * from Java.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {

		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$Selector", DoNotGenerateAcw="true")]
		public partial class Selector : global::Java.Lang.Object {

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$Selector", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Selector); }
			}

			protected Selector (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			[Register (".ctor", "()V", "")]
			public Selector ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				// A subclass is created through its own Java counterpart using the "()V"
				// signature.
				if (GetType () != typeof (Selector)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

			static IntPtr Current_jfieldId;
			[Register ("Current")]
			public global::System.Collections.IList Current {
				get {
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "Ljava/util/List;");
					// Wraps the Java list held in the Current field as an untyped IList without
					// copying it; a null field gives no list.
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, Current_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "Ljava/util/List;");
					// JavaList.ToLocalJniHandle produces a Java list reference for the new value,
					// copying a managed list into a new Java list when needed; that local
					// reference is freed once the field is set.
					IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, Current_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr specificity_jfieldId;
			[Register ("specificity")]
			public int Specificity {
				get {
					if (specificity_jfieldId == IntPtr.Zero)
						specificity_jfieldId = JNIEnv.GetFieldID (class_ref, "specificity", "I");
					// Reads the int field directly; a primitive needs no reference handling.
					return JNIEnv.GetIntField (Handle, specificity_jfieldId);
				}
				set {
					if (specificity_jfieldId == IntPtr.Zero)
						specificity_jfieldId = JNIEnv.GetFieldID (class_ref, "specificity", "I");
					// Writes the int straight into the Java field, with no local reference to
					// free.
					JNIEnv.SetField (Handle, specificity_jfieldId, value);
				}
			}

			static Delegate cb_isEmpty;
#pragma warning disable 0169
			static Delegate GetIsEmptyHandler ()
			{
				if (cb_isEmpty == null)
					cb_isEmpty = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEmpty);
				return cb_isEmpty;
			}

			static bool n_IsEmpty (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsEmpty;
			}
#pragma warning restore 0169

			static IntPtr id_isEmpty;
			public virtual bool IsEmpty {
				[Register ("isEmpty", "()Z", "GetIsEmptyHandler")]
				get {
					if (id_isEmpty == IntPtr.Zero)
						id_isEmpty = JNIEnv.GetMethodID (class_ref, "isEmpty", "()Z");
					// An exact Selector calls isEmpty virtually, while a subclass calls it
					// non-virtually on ThresholdClass so base calls cannot loop.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isEmpty);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isEmpty", "()Z"));
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to addedAttributeOrPseudo on a managed subclass; it
			/// is created on first request.
			/// </summary>
			static Delegate cb_addedAttributeOrPseudo;
#pragma warning disable 0169
			static Delegate GetAddedAttributeOrPseudoHandler ()
			{
				if (cb_addedAttributeOrPseudo == null)
					cb_addedAttributeOrPseudo = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddedAttributeOrPseudo);
				return cb_addedAttributeOrPseudo;
			}

			static void n_AddedAttributeOrPseudo (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Runs the managed AddedAttributeOrPseudo, which may be an override, for the Java
				// object that made the call.
				__this.AddedAttributeOrPseudo ();
			}
#pragma warning restore 0169

			static IntPtr id_addedAttributeOrPseudo;
			[Register ("addedAttributeOrPseudo", "()V", "GetAddedAttributeOrPseudoHandler")]
			public virtual void AddedAttributeOrPseudo ()
			{
				if (id_addedAttributeOrPseudo == IntPtr.Zero)
					id_addedAttributeOrPseudo = JNIEnv.GetMethodID (class_ref, "addedAttributeOrPseudo", "()V");
				// Neither takes arguments nor returns a value; any effect is on the Java object's
				// own state.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addedAttributeOrPseudo);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addedAttributeOrPseudo", "()V"));
			}

			static Delegate cb_addedElement;
#pragma warning disable 0169
			static Delegate GetAddedElementHandler ()
			{
				if (cb_addedElement == null)
					cb_addedElement = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddedElement);
				return cb_addedElement;
			}

			static void n_AddedElement (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.AddedElement ();
			}
#pragma warning restore 0169

			static IntPtr id_addedElement;
			[Register ("addedElement", "()V", "GetAddedElementHandler")]
			public virtual void AddedElement ()
			{
				if (id_addedElement == IntPtr.Zero)
					id_addedElement = JNIEnv.GetMethodID (class_ref, "addedElement", "()V");
				// A subclass runs the Java addedElement non-virtually, so an override calling base
				// reaches Java rather than itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addedElement);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addedElement", "()V"));
			}

			static Delegate cb_addedIdAttribute;
#pragma warning disable 0169
			static Delegate GetAddedIdAttributeHandler ()
			{
				if (cb_addedIdAttribute == null)
					cb_addedIdAttribute = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AddedIdAttribute);
				return cb_addedIdAttribute;
			}

			static void n_AddedIdAttribute (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.AddedIdAttribute ();
			}
#pragma warning restore 0169

			static IntPtr id_addedIdAttribute;
			[Register ("addedIdAttribute", "()V", "GetAddedIdAttributeHandler")]
			public virtual void AddedIdAttribute ()
			{
				if (id_addedIdAttribute == IntPtr.Zero)
					id_addedIdAttribute = JNIEnv.GetMethodID (class_ref, "addedIdAttribute", "()V");
				// Same dispatch split as the other notifications: virtual for an exact Selector,
				// non-virtual for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addedIdAttribute);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addedIdAttribute", "()V"));
			}

			static Delegate cb_size;
#pragma warning disable 0169
			static Delegate GetSizeHandler ()
			{
				if (cb_size == null)
					cb_size = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Size);
				return cb_size;
			}

			static int n_Size (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.Selector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Returns the managed Size result, possibly from an override, to the Java caller
				// as a plain int.
				return __this.Size ();
			}
#pragma warning restore 0169

			static IntPtr id_size;
			[Register ("size", "()I", "GetSizeHandler")]
			public virtual int Size ()
			{
				if (id_size == IntPtr.Zero)
					id_size = JNIEnv.GetMethodID (class_ref, "size", "()I");
				// The int comes back from Java's size unchanged.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_size);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "size", "()I"));
			}

		}
	}
}
