/*
 * Binds the Java class SVG$Marker, which extends SvgViewBoxContainer and implements
 * INotDirectlyRendered. It exposes the fields markerHeight, markerWidth, refX, refY, orient and
 * markerUnitsAreUser as managed properties. Each property reads or writes the Java field on every
 * access, using a field ID looked up once against class_ref. Reference-typed fields go through
 * local references that the getter hands to the returned wrapper and the setter deletes in a
 * finally block, while the boolean field is read and written directly. Construction follows the
 * same two paths as Line: wrap an existing object, or create a Java instance for Marker or a
 * managed subclass.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Marker", DoNotGenerateAcw=true)]
		protected internal class Marker : global::Com.Callenia.Androidsvg.SVG.SvgViewBoxContainer, global::Com.Callenia.Androidsvg.SVG.INotDirectlyRendered {
			/// <summary>
			/// Cached field ID for markerHeight; it stays IntPtr.Zero until the first get or set
			/// looks it up.
			/// </summary>
			static IntPtr markerHeight_jfieldId;
			[global::Android.Runtime.Register("markerHeight")]
			public global::Com.Callenia.Androidsvg.SVG.Length MarkerHeight {
				get {
					if (markerHeight_jfieldId == IntPtr.Zero)
						markerHeight_jfieldId = JNIEnv.GetFieldID (class_ref, "markerHeight", "Lcom/callenia/androidsvg/SVG$Length;");
					// TransferLocalRef makes the returned wrapper own the local reference from
					// GetObjectField, so nothing is left to delete here.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, markerHeight_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (markerHeight_jfieldId == IntPtr.Zero)
						markerHeight_jfieldId = JNIEnv.GetFieldID (class_ref, "markerHeight", "Lcom/callenia/androidsvg/SVG$Length;");
					// The temporary reference is deleted in finally whether or not SetField
					// succeeds, which keeps the local reference table from growing on repeated
					// sets.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, markerHeight_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// markerUnitsAreUser is a primitive Java boolean, so neither get nor set creates or
			/// frees a local reference.
			/// </summary>
			static IntPtr markerUnitsAreUser_jfieldId;
			[global::Android.Runtime.Register("markerUnitsAreUser")]
			public bool MarkerUnitsAreUser {
				get {
					if (markerUnitsAreUser_jfieldId == IntPtr.Zero)
						markerUnitsAreUser_jfieldId = JNIEnv.GetFieldID (class_ref, "markerUnitsAreUser", "Z");
					return JNIEnv.GetBooleanField (Handle, markerUnitsAreUser_jfieldId);
				}
				set {
					if (markerUnitsAreUser_jfieldId == IntPtr.Zero)
						markerUnitsAreUser_jfieldId = JNIEnv.GetFieldID (class_ref, "markerUnitsAreUser", "Z");
					JNIEnv.SetField (Handle, markerUnitsAreUser_jfieldId, value);
				}
			}

			static IntPtr markerWidth_jfieldId;
			[global::Android.Runtime.Register("markerWidth")]
			public global::Com.Callenia.Androidsvg.SVG.Length MarkerWidth {
				get {
					if (markerWidth_jfieldId == IntPtr.Zero)
						markerWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "markerWidth", "Lcom/callenia/androidsvg/SVG$Length;");
					// Same ownership handling as MarkerHeight, with its own cached field ID.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, markerWidth_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (markerWidth_jfieldId == IntPtr.Zero)
						markerWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "markerWidth", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, markerWidth_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// orient is a boxed java.lang.Float rather than a primitive, so the Java field can
			/// hold null. Values pass through a Java.Lang.Float wrapper with the same local
			/// reference handling as the Length fields.
			/// </summary>
			static IntPtr orient_jfieldId;
			[global::Android.Runtime.Register("orient")]
			public global::Java.Lang.Float Orient {
				get {
					if (orient_jfieldId == IntPtr.Zero)
						orient_jfieldId = JNIEnv.GetFieldID (class_ref, "orient", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, orient_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (orient_jfieldId == IntPtr.Zero)
						orient_jfieldId = JNIEnv.GetFieldID (class_ref, "orient", "Ljava/lang/Float;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, orient_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			static IntPtr refX_jfieldId;
			[global::Android.Runtime.Register("refX")]
			public global::Com.Callenia.Androidsvg.SVG.Length RefX {
				get {
					if (refX_jfieldId == IntPtr.Zero)
						refX_jfieldId = JNIEnv.GetFieldID (class_ref, "refX", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, refX_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (refX_jfieldId == IntPtr.Zero)
						refX_jfieldId = JNIEnv.GetFieldID (class_ref, "refX", "Lcom/callenia/androidsvg/SVG$Length;");
					// Like the other reference setters, the handle made here belongs to this call
					// alone and is freed in finally.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, refX_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			static IntPtr refY_jfieldId;
			[global::Android.Runtime.Register("refY")]
			public global::Com.Callenia.Androidsvg.SVG.Length RefY {
				get {
					if (refY_jfieldId == IntPtr.Zero)
						refY_jfieldId = JNIEnv.GetFieldID (class_ref, "refY", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, refY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (refY_jfieldId == IntPtr.Zero)
						refY_jfieldId = JNIEnv.GetFieldID (class_ref, "refY", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, refY_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath class reference: path="/package[@name='com.callenia.androidsvg']/class[@name='SVG.Marker']"
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves the Java class once by its JNI name and keeps the handle in
			/// java_class_handle for later field and constructor lookups.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Marker", ref java_class_handle);
				}
			}

			/// <summary>
			/// Binds this wrapper to SVG$Marker and Marker, so calls through the base can tell the
			/// exact type apart from a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Marker); }
			}

			/// <summary>
			/// Wraps an existing Java Marker; transfer decides whether this wrapper takes over the
			/// reference.
			/// </summary>
			protected Marker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/package[@name='com.callenia.androidsvg']/class[@name='SVG.Marker']/constructor[@name='SVG.Marker' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected Marker () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if a handle is already set, so no second Java object is created.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass gets a Java instance of its own registered type instead of
				// plain SVG$Marker.
				if (GetType () != typeof (Marker)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V", new JValue[0]),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V", new JValue[0]);
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// The object is allocated and bound with SetHandle before FinishCreateInstance
				// runs the constructor, so the handle already exists during Java construction.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue[0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue[0]);
			}

		}
	}
}
