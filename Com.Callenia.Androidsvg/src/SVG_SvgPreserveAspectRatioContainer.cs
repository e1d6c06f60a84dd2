/*
 * Binds the Java SVG$SvgPreserveAspectRatioContainer class, exposing its preserveAspectRatio field
 * as a read-write property and creating Java instances through the no-argument constructor. Each
 * property access reads or writes the Java field through a field ID cached in a static on first
 * use. The class reference comes from class_ref, and ThresholdClass and ThresholdType report this
 * class to the runtime for dispatch decisions.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$SvgPreserveAspectRatioContainer", DoNotGenerateAcw = true)]
        protected internal class SvgPreserveAspectRatioContainer : SVG.SvgConditionalContainer
        {
            /// <summary>
            /// Zero until the first property access, then holds the JNI field ID reused by both
            /// getter and setter.
            /// </summary>
            static IntPtr id_preserveAspectRatio_jfieldId;

            [Register ("preserveAspectRatio")]
            public PreserveAspectRatio PreserveAspectRatio {
            get {
                if (id_preserveAspectRatio_jfieldId == IntPtr.Zero)
                    id_preserveAspectRatio_jfieldId = JNIEnv.GetFieldID (class_ref, "preserveAspectRatio", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
                // GetObjectField yields a local reference, and TransferLocalRef lets GetObject
                // take and release it, so no reference is left behind; a null Java field gives
                // null.
                return GetObject<PreserveAspectRatio>(JNIEnv.GetObjectField (Handle, id_preserveAspectRatio_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_preserveAspectRatio_jfieldId == IntPtr.Zero)
                    id_preserveAspectRatio_jfieldId = JNIEnv.GetFieldID (class_ref, "preserveAspectRatio", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
                // A fresh local reference is made for the value, and null becomes a zero handle,
                // which clears the Java field.
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, id_preserveAspectRatio_jfieldId, jnienv_local_ref_value);
                } finally {
                    // Deleting the local reference in finally frees it even if SetField throws,
                    // and the field keeps its own reference to the object.
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            internal static IntPtr java_class_handle;
            internal static IntPtr class_ref {
                get {
                    // FindClass fills java_class_handle on the first call and returns the cached
                    // handle afterwards, so the class lookup happens once.
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgPreserveAspectRatioContainer", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (SvgPreserveAspectRatioContainer); }
            }

            /// <summary>
            /// Wraps an existing Java object; transfer decides whether this wrapper takes ownership
            /// of the reference.
            /// </summary>
            protected SvgPreserveAspectRatioContainer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;

            [Register(".ctor", "()V", "")]
            protected SvgPreserveAspectRatioContainer() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Returns early when base construction already attached a Java object, so no
                // second instance is made.
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // For a managed subclass the Java object is created from the subclass's own
                    // peer class, so Java code calling its methods reaches the subclass overrides.
                    if (GetType () != typeof (SvgPreserveAspectRatioContainer)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    // The constructor ID is looked up once and cached in the static for later
                    // instances.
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
