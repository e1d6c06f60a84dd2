/*
 * Exposes a Java ellipse element to C# as four Length properties for the centre and the radii.
 * Each property reads and writes the matching field directly on the Java object. Getters wrap the
 * field value in a Length and take over the returned local reference. Setters turn the C# wrapper
 * into a temporary local reference, store it in the field, and delete that temporary in a finally
 * block. Field ids are resolved lazily on first use and kept in statics that all instances share.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Ellipse", DoNotGenerateAcw=true)]
		protected internal partial class Ellipse : global::Com.Callenia.Androidsvg.SVG.GraphicsElement {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']/field[@name='cx']"
			[Register ("cx")]
			public global::Com.Callenia.Androidsvg.SVG.Length Cx {
				get {
					// The field id is looked up on the first get or set of Cx and then kept in
					// cx_jfieldId.
					if (cx_jfieldId == IntPtr.Zero)
						cx_jfieldId = JNIEnv.GetFieldID (class_ref, "cx", "Lcom/callenia/androidsvg/SVG$Length;");
					// Every read builds a wrapper around the field's current value rather than
					// returning a stored C# object.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, cx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (cx_jfieldId == IntPtr.Zero)
						cx_jfieldId = JNIEnv.GetFieldID (class_ref, "cx", "Lcom/callenia/androidsvg/SVG$Length;");
					// The setter owns this local reference. The finally block deletes it even if
					// SetField throws, so repeated sets do not pile up local references, and the
					// Java field keeps its own reference to the stored object.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, cx_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr cx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']/field[@name='cy']"
			[Register ("cy")]
			public global::Com.Callenia.Androidsvg.SVG.Length Cy {
				get {
					if (cy_jfieldId == IntPtr.Zero)
						cy_jfieldId = JNIEnv.GetFieldID (class_ref, "cy", "Lcom/callenia/androidsvg/SVG$Length;");
					// The same lazy id lookup and wrapping as Cx, applied to the cy field.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, cy_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (cy_jfieldId == IntPtr.Zero)
						cy_jfieldId = JNIEnv.GetFieldID (class_ref, "cy", "Lcom/callenia/androidsvg/SVG$Length;");
					// The temporary local reference is released in finally after cy holds its own
					// reference.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, cy_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr cy_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']/field[@name='rx']"
			[Register ("rx")]
			public global::Com.Callenia.Androidsvg.SVG.Length Rx {
				get {
					if (rx_jfieldId == IntPtr.Zero)
						rx_jfieldId = JNIEnv.GetFieldID (class_ref, "rx", "Lcom/callenia/androidsvg/SVG$Length;");
					// The same pattern again for rx; the id is shared by all ellipses once
					// resolved.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, rx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (rx_jfieldId == IntPtr.Zero)
						rx_jfieldId = JNIEnv.GetFieldID (class_ref, "rx", "Lcom/callenia/androidsvg/SVG$Length;");
					// The local reference made from value is deleted in finally whether or not the
					// store succeeds.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, rx_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr rx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']/field[@name='ry']"
			[Register ("ry")]
			public global::Com.Callenia.Androidsvg.SVG.Length Ry {
				get {
					if (ry_jfieldId == IntPtr.Zero)
						ry_jfieldId = JNIEnv.GetFieldID (class_ref, "ry", "Lcom/callenia/androidsvg/SVG$Length;");
					// The same pattern again for ry.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, ry_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (ry_jfieldId == IntPtr.Zero)
						ry_jfieldId = JNIEnv.GetFieldID (class_ref, "ry", "Lcom/callenia/androidsvg/SVG$Length;");
					// The temporary local reference is released in finally once ry holds the
					// value.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, ry_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr ry_jfieldId;

			/// <summary>
			/// Holds the Java class that class_ref resolves on first use; every field and
			/// constructor id lookup in this class goes through it.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Ellipse", ref java_class_handle);
				}
			}

			/// <summary>
			/// The threshold members let the base type tell an exact Ellipse apart from a C#
			/// subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Ellipse); }
			}

			protected Ellipse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Ellipse']/constructor[@name='SVG.Ellipse' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Ellipse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means this wrapper was bound to an existing Java
				// object, so no new one is created.
				if (Handle != IntPtr.Zero)
					return;

		  		const string __id = "()V";
				
				// A C# subclass is built through its runtime type so that its Java peer matches
				// it; only an exact Ellipse uses id_ctor.
				if (GetType () != typeof (Ellipse)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), __id),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, __id);
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// The handle is set before finishing, so the wrapper owns the new reference while
				// construction completes.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}
		}
	}
}
