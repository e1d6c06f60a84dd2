/*
 * Binds the Java SVG$TSpan class, a positioned text container that is also a text child, with
 * class lookup, dispatch thresholds, constructors and the Java-to-managed callback for
 * getTextRoot. n_GetTextRoot wraps the Java this without owning it, reads the managed TextRoot and
 * returns a local reference, with its delegate created once and cached by GetGetTextRootHandler.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$TSpan", DoNotGenerateAcw = true)]
        protected internal partial class TSpan : SVG.TextPositionedContainer, SVG.ITextChild, IJavaObject, IDisposable
        {
            /// <summary>
            /// Hides the base cache so TSpan resolves and caches its own Java class on the first
            /// call.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TSpan", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (TSpan); }
            }

            /// <summary>
            /// Wraps an existing Java reference with the ownership given by transfer.
            /// </summary>
            protected TSpan (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;

            [Register(".ctor", "()V", "")]
            protected TSpan() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass is created from its own Java peer class; an exact TSpan
                    // uses the cached constructor ID.
                    if (GetType () != typeof (TSpan)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    if (id_ctor == IntPtr.Zero)
                        id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                    SetHandle (
                            JNIEnv.StartCreateInstance (class_ref, id_ctor),
                            JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
                } finally {
                }
            }

            static Delegate cb_getTextRoot;
#pragma warning disable 0169
            static Delegate GetGetTextRootHandler ()
            {
                // Built on first request and kept in the static, so every Java call reuses one
                // delegate.
                if (cb_getTextRoot == null)
                    cb_getTextRoot = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTextRoot);
                return cb_getTextRoot;
            }

            static IntPtr n_GetTextRoot (IntPtr jnienv, IntPtr native__this)
            {
                // DoNotTransfer leaves the reference with the calling Java frame.
                SVG.TSpan __this = global::Java.Lang.Object.GetObject<SVG.TSpan> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                // Returns a new local reference to whatever the managed TextRoot property yields,
                // including any subclass override.
                return JNIEnv.ToLocalJniHandle (__this.TextRoot);
            }
#pragma warning restore 0169
            /// <summary>
            /// Static slots for the setter callback delegate and the two accessor method IDs; each
            /// stays null or zero until assigned.
            /// </summary>
            static Delegate cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            static IntPtr id_getTextRoot;
            static IntPtr id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
        }
    }
}
