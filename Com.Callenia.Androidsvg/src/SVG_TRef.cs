/*
 * Binds the Java SVG$TRef text element, exposing its href field as a string property and its
 * TextRoot accessor pair as an overridable property. Href reads and writes the Java field through
 * a cached field ID, converting between Java and .NET strings. TextRoot calls the Java getTextRoot
 * and setTextRoot methods, and the n_ callbacks returned by the Get...Handler methods let Java
 * calls reach the managed property when a managed subclass overrides it. ThresholdType and
 * ThresholdClass decide whether the Java call is made virtually or non-virtually.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$TRef", DoNotGenerateAcw = true)]
        protected internal class TRef : SVG.TextContainer, SVG.ITextChild, IJavaObject, IDisposable
        {
            /// <summary>
            /// Zero until Href is first used, then shared by getter and setter.
            /// </summary>
            static IntPtr id_href_jfieldId;

            [Register ("href")]
            public string Href {
            get {
                if (id_href_jfieldId == IntPtr.Zero)
                    id_href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
                // GetString copies the Java string into a .NET string and releases the local
                // reference; a null field gives null.
                return JNIEnv.GetString (JNIEnv.GetObjectField(Handle, id_href_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_href_jfieldId == IntPtr.Zero)
                    id_href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
                // NewString makes a Java string as a temporary local reference that is stored into
                // the field next.
                IntPtr jnienv_local_ref_value = JNIEnv.NewString (value);
                try {
                    JNIEnv.SetField (Handle, id_href_jfieldId, jnienv_local_ref_value);
                } finally {
                    // The local reference is freed in finally; the field holds its own reference,
                    // so the stored string survives.
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            /// <summary>
            /// Hides the base cache so TRef resolves and caches its own Java class.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TRef", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (TRef); }
            }

            protected TRef (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;

            [Register(".ctor", "()V", "")]
            protected TRef() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass is created from its own Java peer class so Java calls to
                    // getTextRoot and setTextRoot reach its overrides.
                    if (GetType () != typeof (TRef)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    // The constructor ID is cached on first use for later exact TRef instances.
                    if (id_ctor == IntPtr.Zero)
                        id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                    SetHandle (
                            JNIEnv.StartCreateInstance (class_ref, id_ctor),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
                } finally {
                }
            }

            /// <summary>
            /// Holds the delegate once created so the same callback object stays referenced for as
            /// long as the type is loaded.
            /// </summary>
            static Delegate cb_getTextRoot;
#pragma warning disable 0169
            static Delegate GetGetTextRootHandler ()
            {
                // Created on first request and reused on every later one, so at most one delegate
                // exists for this callback.
                if (cb_getTextRoot == null)
                    cb_getTextRoot = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTextRoot);
                return cb_getTextRoot;
            }

            static IntPtr n_GetTextRoot (IntPtr jnienv, IntPtr native__this)
            {
                // Looks up the managed wrapper for the Java object without taking ownership, since
                // the reference belongs to the calling Java frame.
                SVG.TRef __this = global::Java.Lang.Object.GetObject<SVG.TRef> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // Reads the managed property, which may be an override, and returns a new local
                // reference for Java to receive.
                return JNIEnv.ToLocalJniHandle (__this.TextRoot);
            }
#pragma warning restore 0169

            static Delegate cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
#pragma warning disable 0169
            static Delegate GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler ()
            {
                if (cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == null)
                    cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_);
                return cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            }

            static void n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                // Neither reference is owned here, so both lookups use DoNotTransfer and leave
                // release to the Java side.
                SVG.TRef __this = global::Java.Lang.Object.GetObject<SVG.TRef> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                SVG.ITextRoot p0 = global::Java.Lang.Object.GetObject<SVG.ITextRoot> (native_p0, JniHandleOwnership.DoNotTransfer);
                // Routes the Java call into the managed setter, which may be overridden.
                __this.TextRoot = p0;
            }
#pragma warning restore 0169

            /// <summary>
            /// Method IDs cached on first use of each accessor, used only on the virtual call path.
            /// </summary>
            static IntPtr id_getTextRoot;
            static IntPtr id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            /// <summary>
            /// Virtual so a managed subclass can override it; the Register attributes name the Java
            /// methods and the handlers used to route Java calls back here.
            /// </summary>
            public unsafe virtual global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot {
                [Register ("getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;", "GetGetTextRootHandler")]
                get {
                    if (id_getTextRoot == IntPtr.Zero)
                        id_getTextRoot = JNIEnv.GetMethodID (class_ref, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;");
                    // An exact TRef calls the Java method virtually; a subclass calls the TRef
                    // implementation non-virtually, because a virtual call would come back into
                    // the subclass override through the callback and recurse.
                    if (((object) this).GetType () == ThresholdType)
                        return GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot>(JNIEnv.CallObjectMethod (Handle, id_getTextRoot), JniHandleOwnership.TransferLocalRef);
                    else
                        return GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot>(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;")), JniHandleOwnership.TransferLocalRef);
                }
                [Register ("setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V", "GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler")]
                set {
                    if (id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == IntPtr.Zero)
                        id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNIEnv.GetMethodID (class_ref, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V");
                    // One JValue holds the single argument, built on the stack for the duration of
                    // the call.
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (value);
                    // Same dispatch rule as the getter: virtual for an exact TRef, non-virtual
                    // into the TRef implementation for a subclass.
                    if (((object) this).GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod  (Handle, id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V"), __args);
                    // JValue keeps only the raw handle, so this keeps the managed value from being
                    // collected before the Java call finishes.
                    GC.KeepAlive (value);
                }
            }
        }
    }
}
