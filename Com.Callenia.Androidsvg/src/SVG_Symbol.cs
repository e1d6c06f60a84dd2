/*
 * Binds the Java SVG$Symbol class, a view-box container that also implements INotDirectlyRendered,
 * and adds only its class lookup, dispatch thresholds and constructors. The viewBox and
 * preserveAspectRatio properties come from its base classes; the no-argument constructor creates a
 * Java Symbol, or a Java peer of the managed subclass when the runtime type differs.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$Symbol", DoNotGenerateAcw = true)]
        protected internal class Symbol : SVG.SvgViewBoxContainer, SVG.INotDirectlyRendered, IJavaObject, IDisposable
        {
            /// <summary>
            /// Hides the inherited cache so this class resolves the Java Symbol class rather than
            /// its base.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Symbol", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            /// <summary>
            /// Compared with the runtime type to tell whether the object is an exact Symbol or a
            /// managed subclass.
            /// </summary>
            protected override Type ThresholdType {
                get { return typeof (Symbol); }
            }

            /// <summary>
            /// Adopts an existing Java object instead of creating a new one.
            /// </summary>
            protected Symbol (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;

            [Register(".ctor", "()V", "")]
            protected Symbol() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass needs its own peer class instance so Java calls reach its
                    // overrides.
                    if (GetType () != typeof (Symbol)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    // Only an exact Symbol reaches here; the constructor ID is looked up once and
                    // then reused.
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
