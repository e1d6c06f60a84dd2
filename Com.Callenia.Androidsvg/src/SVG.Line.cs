/*
 * Binds the Java class SVG$Line, a GraphicsElement subclass, whose four SVG$Length fields x1, y1,
 * x2 and y2 are read and written straight through JNI rather than kept in managed code. Each
 * property resolves its field ID against class_ref on first use and caches it. The getters hand
 * the returned local reference to a wrapper, while the setters make a temporary local reference
 * and delete it afterwards. The constructors either wrap an existing Java object or create a new
 * one, picking the Java class by whether the managed type is Line or a subclass.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Line", DoNotGenerateAcw=true)]
		protected internal class Line : global::Com.Callenia.Androidsvg.SVG.GraphicsElement {
			/// <summary>
			/// Field ID for x1, shared by the getter and setter and filled by whichever runs first.
			/// </summary>
			static IntPtr x1_jfieldId;
			[global::Android.Runtime.Register("x1")]
			public global::Com.Callenia.Androidsvg.SVG.Length X1 {
				get {
					if (x1_jfieldId == IntPtr.Zero)
						x1_jfieldId = JNIEnv.GetFieldID (class_ref, "x1", "Lcom/callenia/androidsvg/SVG$Length;");
					// GetObjectField returns a new local reference; TransferLocalRef gives it to
					// the returned wrapper, so it is released there rather than left in the JNI
					// local reference table.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x1_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (x1_jfieldId == IntPtr.Zero)
						x1_jfieldId = JNIEnv.GetFieldID (class_ref, "x1", "Lcom/callenia/androidsvg/SVG$Length;");
					// The setter owns this temporary reference, and the finally block deletes it
					// even if SetField throws, so repeated assignments do not build up local
					// references.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x1_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			static IntPtr x2_jfieldId;
			[global::Android.Runtime.Register("x2")]
			public global::Com.Callenia.Androidsvg.SVG.Length X2 {
				get {
					if (x2_jfieldId == IntPtr.Zero)
						x2_jfieldId = JNIEnv.GetFieldID (class_ref, "x2", "Lcom/callenia/androidsvg/SVG$Length;");
					// Each read creates a fresh wrapper from the current Java field, so assigning
					// the Java field elsewhere is seen on the next read.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x2_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (x2_jfieldId == IntPtr.Zero)
						x2_jfieldId = JNIEnv.GetFieldID (class_ref, "x2", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x2_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			static IntPtr y1_jfieldId;
			[global::Android.Runtime.Register("y1")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y1 {
				get {
					if (y1_jfieldId == IntPtr.Zero)
						y1_jfieldId = JNIEnv.GetFieldID (class_ref, "y1", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y1_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (y1_jfieldId == IntPtr.Zero)
						y1_jfieldId = JNIEnv.GetFieldID (class_ref, "y1", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y1_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			static IntPtr y2_jfieldId;
			[global::Android.Runtime.Register("y2")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y2 {
				get {
					if (y2_jfieldId == IntPtr.Zero)
						y2_jfieldId = JNIEnv.GetFieldID (class_ref, "y2", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y2_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (y2_jfieldId == IntPtr.Zero)
						y2_jfieldId = JNIEnv.GetFieldID (class_ref, "y2", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y2_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath class reference: path="/package[@name='com.callenia.androidsvg']/class[@name='SVG.Line']"
			internal static IntPtr java_class_handle;
			/// <summary>
			/// FindClass looks the class up by its JNI name and stores the handle in
			/// java_class_handle, so later reads reuse it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Line", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
			/// managed type this binding stands for; bound methods compare GetType() with
			/// ThresholdType to choose a virtual or non-virtual call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Line); }
			}

			/// <summary>
			/// Used to wrap a Java object that already exists; transfer says whether this wrapper
			/// takes over the given reference.
			/// </summary>
			protected Line (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/package[@name='com.callenia.androidsvg']/class[@name='SVG.Line']/constructor[@name='SVG.Line' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected Line () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base was given IntPtr.Zero, so normally no handle exists yet; if one is
				// already set, this returns instead of creating a second Java object.
				if (Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the Java instance is created from the Java type
				// registered for GetType(), so the Java side is the subclass's own type rather
				// than plain SVG$Line.
				if (GetType () != typeof (Line)) {
					// Creation is split in two. StartCreateInstance allocates the object and
					// SetHandle binds it to this wrapper before FinishCreateInstance runs the Java
					// constructor, so the handle is already in place during construction.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V", new JValue[0]),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V", new JValue[0]);
					return;
				}

				// Only when the type is exactly Line is the cached ()V constructor ID on class_ref
				// used.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue[0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue[0]);
			}

		}
	}
}
