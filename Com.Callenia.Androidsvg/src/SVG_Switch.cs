/*
 * Binds the Java SVG$Switch class as a Group subclass with no members of its own beyond class
 * lookup and construction. Its no-argument constructor creates a Java object, choosing the
 * subclass's own peer class when the runtime type is a managed subclass, and ThresholdClass and
 * ThresholdType report Switch for call dispatch.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$Switch", DoNotGenerateAcw = true)]
        protected internal class Switch : SVG.Group
        {
            /// <summary>
            /// Hides the Group cache so Switch stores its own Java class handle, filled by
            /// FindClass on the first call.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Switch", ref java_class_handle);
                }
            }

            /// <summary>
            /// Tells the runtime that Switch is where managed overrides stop and Java
            /// implementations take over.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (Switch); }
            }

            /// <summary>
            /// Wraps an existing Java reference, taking ownership as transfer directs.
            /// </summary>
            protected Switch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;

            [Register(".ctor", "()V", "")]
            protected Switch() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips creation when a Java object is already attached.
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // Subclasses are created by runtime type; only an exact Switch uses the cached
                    // constructor ID below.
                    if (GetType () != typeof (Switch)) {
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
        }
    }
}
