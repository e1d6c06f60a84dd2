/*
 * Binds the Java SVG$SvgViewBoxContainer class, adding a read-write viewBox property on top of the
 * preserveAspectRatio support it inherits, and a no-argument constructor that creates the Java
 * object. The property reads and writes the Java field through a field ID cached on first use, and
 * the hidden class_ref and java_class_handle give this class its own cached Java class.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$SvgViewBoxContainer", DoNotGenerateAcw = true)]
        protected internal class SvgViewBoxContainer : SVG.SvgPreserveAspectRatioContainer
        {
            /// <summary>
            /// Zero until first use; then holds the viewBox field ID shared by getter and setter.
            /// </summary>
            static IntPtr id_viewBox_jfieldId;

            [Register ("viewBox")]
            public SVG.Box ViewBox {
            get {
                if (id_viewBox_jfieldId == IntPtr.Zero)
                    id_viewBox_jfieldId = JNIEnv.GetFieldID (class_ref, "viewBox", "Lcom/callenia/androidsvg/SVG$Box;");
                // The local reference from GetObjectField is passed to GetObject with
                // TransferLocalRef so it is released; a null field yields null.
                return GetObject<SVG.Box>(JNIEnv.GetObjectField (Handle, id_viewBox_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_viewBox_jfieldId == IntPtr.Zero)
                    id_viewBox_jfieldId = JNIEnv.GetFieldID (class_ref, "viewBox", "Lcom/callenia/androidsvg/SVG$Box;");
                // The temporary local reference is deleted in finally after SetField, which keeps
                // its own reference in the field.
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, id_viewBox_jfieldId, jnienv_local_ref_value);
                } finally {
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            /// <summary>
            /// The new modifier gives this class a separate cache; reusing the base slot would make
            /// class_ref return the base Java class.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal static new IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgViewBoxContainer", ref java_class_handle);
                }
            }

            /// <summary>
            /// Reports this Java class to the runtime for deciding between virtual and non-virtual
            /// calls.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (SvgViewBoxContainer); }
            }

            protected SvgViewBoxContainer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;
            
            [Register(".ctor", "()V", "")]
            protected SvgViewBoxContainer() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass is created from its own Java peer class so that its
                    // overrides are reachable from Java.
                    if (GetType () != typeof (SvgViewBoxContainer)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    // The constructor ID is cached on first direct construction and reused
                    // afterwards.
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
