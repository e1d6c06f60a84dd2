/*
 * Binds the Java SVG$SvgRadialGradient element, exposing its five Length fields cx, cy, fx, fy and
 * r as read-write properties and creating Java instances through the no-argument constructor.
 * Every property follows the same pattern: lazily look up and cache a JNI field ID against
 * class_ref, then read the field as a wrapped object or write a temporary local reference into it.
 * No values are cached on the managed side, so each get reflects the current Java field and each
 * set is visible to Java at once.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
    public partial class SVG
    {
        [Register("com/callenia/androidsvg/SVG$SvgRadialGradient", DoNotGenerateAcw = true)]
        protected internal class SvgRadialGradient : SVG.GradientElement
        {
            /// <summary>
            /// One cached field ID per Java field, each zero until its property is first read or
            /// written; getter and setter of a property share the slot.
            /// </summary>
            static IntPtr id_cx_jfieldId;
            static IntPtr id_cy_jfieldId;
            static IntPtr id_fx_jfieldId;
            static IntPtr id_fy_jfieldId;
            static IntPtr id_r_jfieldId;

            [Register ("cx")]
            public SVG.Length Cx {
            get {
                // The first access pays for the GetFieldID lookup, and later accesses reuse the
                // stored ID.
                if (id_cx_jfieldId == IntPtr.Zero)
                    id_cx_jfieldId = JNIEnv.GetFieldID (class_ref, "cx", "Lcom/callenia/androidsvg/SVG$Length;");
                // TransferLocalRef hands the local reference from GetObjectField to GetObject,
                // which releases it; if the Java field is null the property returns null.
                return GetObject<SVG.Length>(JNIEnv.GetObjectField (Handle, id_cx_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_cx_jfieldId == IntPtr.Zero)
                    id_cx_jfieldId = JNIEnv.GetFieldID (class_ref, "cx", "Lcom/callenia/androidsvg/SVG$Length;");
                // ToLocalJniHandle makes a local reference to the wrapped Java object, and a null
                // value yields a zero handle that stores null in the field.
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, id_cx_jfieldId, jnienv_local_ref_value);
                } finally {
                    // The local reference is deleted in finally so repeated sets do not pile up
                    // local references even when SetField throws; the Java field keeps its own
                    // reference.
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            [Register ("cy")]
            public SVG.Length Cy {
            get {
                if (id_cy_jfieldId == IntPtr.Zero)
                    id_cy_jfieldId = JNIEnv.GetFieldID (class_ref, "cy", "Lcom/callenia/androidsvg/SVG$Length;");
                // Same read path as Cx, only against the cy field ID.
                return GetObject<SVG.Length>(JNIEnv.GetObjectField (Handle, id_cy_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_cy_jfieldId == IntPtr.Zero)
                    id_cy_jfieldId = JNIEnv.GetFieldID (class_ref, "cy", "Lcom/callenia/androidsvg/SVG$Length;");
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    // Same write path as Cx, storing into the cy field.
                    JNIEnv.SetField (Handle, id_cy_jfieldId, jnienv_local_ref_value);
                } finally {
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            [Register ("fx")]
            public SVG.Length Fx {
            get {
                if (id_fx_jfieldId == IntPtr.Zero)
                    id_fx_jfieldId = JNIEnv.GetFieldID (class_ref, "fx", "Lcom/callenia/androidsvg/SVG$Length;");
                // Reads the fx field through its own cached ID, returning null when the Java field
                // is unset.
                return GetObject<SVG.Length>(JNIEnv.GetObjectField (Handle, id_fx_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_fx_jfieldId == IntPtr.Zero)
                    id_fx_jfieldId = JNIEnv.GetFieldID (class_ref, "fx", "Lcom/callenia/androidsvg/SVG$Length;");
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    // Writes fx through the same local-reference-then-delete sequence as the other
                    // setters.
                    JNIEnv.SetField (Handle, id_fx_jfieldId, jnienv_local_ref_value);
                } finally {
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            [Register ("fy")]
            public SVG.Length Fy {
            get {
                if (id_fy_jfieldId == IntPtr.Zero)
                    id_fy_jfieldId = JNIEnv.GetFieldID (class_ref, "fy", "Lcom/callenia/androidsvg/SVG$Length;");
                // Reads the fy field through its own cached ID.
                return GetObject<SVG.Length>(JNIEnv.GetObjectField (Handle, id_fy_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_fy_jfieldId == IntPtr.Zero)
                    id_fy_jfieldId = JNIEnv.GetFieldID (class_ref, "fy", "Lcom/callenia/androidsvg/SVG$Length;");
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    // Writes fy with the same temporary local reference handling.
                    JNIEnv.SetField (Handle, id_fy_jfieldId, jnienv_local_ref_value);
                } finally {
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            [Register ("r")]
            public SVG.Length R {
            get {
                if (id_r_jfieldId == IntPtr.Zero)
                    id_r_jfieldId = JNIEnv.GetFieldID (class_ref, "r", "Lcom/callenia/androidsvg/SVG$Length;");
                // Reads the r field through its own cached ID.
                return GetObject<SVG.Length>(JNIEnv.GetObjectField (Handle, id_r_jfieldId), JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (id_r_jfieldId == IntPtr.Zero)
                    id_r_jfieldId = JNIEnv.GetFieldID (class_ref, "r", "Lcom/callenia/androidsvg/SVG$Length;");
                IntPtr jnienv_local_ref_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    // Writes r with the same temporary local reference handling.
                    JNIEnv.SetField (Handle, id_r_jfieldId, jnienv_local_ref_value);
                } finally {
                    JNIEnv.DeleteLocalRef (jnienv_local_ref_value);
                }
            }
            }

            internal static IntPtr java_class_handle;
            internal static IntPtr class_ref {
                get {
                    // Fills java_class_handle on the first call and returns the cached class
                    // afterwards; the field and constructor IDs above are all looked up against
                    // this class.
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgRadialGradient", ref java_class_handle);
                }
            }

            /// <summary>
            /// Reports this Java class to the runtime as the point where calls stop being
            /// dispatched to managed overrides.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (SvgRadialGradient); }
            }

            /// <summary>
            /// Wraps an existing Java object rather than creating one.
            /// </summary>
            protected SvgRadialGradient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;
            
            [Register(".ctor", "()V", "")]
            protected SvgRadialGradient() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A nonzero handle means a peer already exists, so construction stops here.
                if (Handle != IntPtr.Zero)
                    return;

                try {
                    // A managed subclass gets a Java object of its own peer class, built by
                    // runtime type with the "()V" signature, so Java calls reach its overrides.
                    if (GetType () != typeof (SvgRadialGradient)) {
                        SetHandle (
                                JNIEnv.StartCreateInstance (GetType (), "()V"),
                                JniHandleOwnership.TransferLocalRef);
                        JNIEnv.FinishCreateInstance (Handle, "()V");
                        return;
                    }

                    // Looked up once and reused by every later direct construction of this class.
                    if (id_ctor == IntPtr.Zero)
                        id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                    SetHandle (
                            JNIEnv.StartCreateInstance (class_ref, id_ctor),
                            JniHandleOwnership.TransferLocalRef);
                    // Completes construction by running the Java constructor on the object whose
                    // handle was just stored by SetHandle, so SetHandle must come first.
                    JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
                } finally {
                }
            }
        }
    }
}
