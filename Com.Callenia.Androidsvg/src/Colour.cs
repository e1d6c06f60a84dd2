/*
 * Exposes a Java colour paint object to C#. It offers a shared static black instance, an int field
 * that is read and written directly on the Java object, and a constructor that builds a new Java
 * object from an int. Each member first finds a JNI field or method id and keeps it in a static,
 * then works through JNIEnv against the class reference that class_ref resolves. Nothing is cached
 * on the C# side apart from those ids and the class handle, so each property access crosses into
 * Java again.
 */
using Android.Runtime;
using System;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Colour']"
	public partial class SVG {
		public partial class Colour : global::Com.Callenia.Androidsvg.SVG.SvgPaint {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Colour']/field[@name='BLACK']"
			[Register ("BLACK")]
			public static global::Com.Callenia.Androidsvg.SVG.Colour Black {
				get {
					// A zero id means it has not been looked up yet; after the first lookup the id
					// stays in the static for every later read.
					if (BLACK_jfieldId == IntPtr.Zero)
						BLACK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BLACK", "Lcom/callenia/androidsvg/SVG$Colour;");
					// The static field is fetched again on each read and wrapped as a Colour, with
					// the wrapper taking over the local reference returned by JNI.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Colour> (JNIEnv.GetStaticObjectField (class_ref, BLACK_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Colour']/field[@name='Current']"
			[Register ("Current")]
			public int Current {
				get {
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "I");
					// The int is read from this object's Java field on each access, so a change
					// made on the Java side shows up on the next read.
					return JNIEnv.GetIntField (Handle, Current_jfieldId);
				}
				set {
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "I");
					// The value is written straight into the Java field; no C# copy exists to keep
					// in step.
					JNIEnv.SetField (Handle, Current_jfieldId, value);
				}
			}

			internal static IntPtr class_ref {
				get {
					// FindClass stores the resolved class in java_class_handle through the ref
					// argument, so later calls reuse it instead of searching again.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Colour", ref java_class_handle);
				}
			}

			/// <summary>
			/// The base type compares these threshold members with the runtime type to tell an
			/// exact Colour from a C# subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Colour); }
			}

			/// <summary>
			/// Wraps an existing Java reference; transfer says whether this wrapper takes over that
			/// reference or leaves it with the caller.
			/// </summary>
			protected Colour (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Colour']/constructor[@name='SVG.Colour' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register (".ctor", "(I)V", "")]
			public unsafe Colour (int p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means this wrapper was bound to an existing Java
				// object, so no new Java instance is made.
				if (Handle != IntPtr.Zero)
					return;

		  		const string __id = "(I)V";
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A C# subclass is created through its own runtime type with the same (I)V
				// signature, so its Java peer matches the subclass. For example, new Colour(5)
				// skips this branch, while a subclass of Colour constructed with 5 takes it.
				if (GetType () != typeof (Colour)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), __id, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, __id, __args);
					return;
				}

				if (id_ctor_I == IntPtr.Zero)
					id_ctor_I = JNIEnv.GetMethodID (class_ref, "<init>", "(I)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_I, __args),
						JniHandleOwnership.TransferLocalRef);
				// SetHandle runs between the start and finish calls, so the wrapper already owns
				// the new reference when creation completes.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_I, __args);
			}

			/// <summary>
			/// These static ids are shared by all instances and stay zero until the matching member
			/// is first used.
			/// </summary>
			static IntPtr BLACK_jfieldId;
			static IntPtr Current_jfieldId;
			static IntPtr id_ctor_I;
		}
	}
}
