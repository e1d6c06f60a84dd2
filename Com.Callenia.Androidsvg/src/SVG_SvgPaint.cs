/*
 * Gives the abstract SvgPaint wrapper its no-argument constructor, which creates a matching Java
 * object, and adds an invoker subclass registered to the same Java class so Java SvgPaint objects
 * can be given a concrete managed wrapper.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        public abstract partial class SvgPaint
        {
            [Register(".ctor", "()V", "")]
            protected SvgPaint() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A handle set during base construction means a peer already exists, so a second
                // Java object must not be created.
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass needs a Java object of its own peer class so Java calls
                    // reach its overrides, so creation goes by runtime type instead of the
                    // SvgPaint constructor ID.
                    if (GetType () != typeof (SvgPaint)) {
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

        [Register("com/callenia/androidsvg/SVG$SvgPaint", DoNotGenerateAcw = true)]
        internal class SvgPaintInvoker : SvgPaint
        {
            /// <summary>
            /// Adopts an existing Java reference; transfer tells the runtime whether the wrapper
            /// now owns it.
            /// </summary>
            public SvgPaintInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
            {
            }

            protected override Type ThresholdType {
                get { return typeof (SvgPaintInvoker); }
            }
        }
    }
}
