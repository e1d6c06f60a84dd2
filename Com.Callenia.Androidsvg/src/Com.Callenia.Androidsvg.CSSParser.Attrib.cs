/*
 * Wraps the Java class com/callenia/androidsvg/CSSParser$Attrib so managed code can create one and
 * read or write its three fields over JNI. The class reference, the constructor id and each field
 * id are looked up lazily on first use and kept in static fields, so every instance shares them.
 * The constructor builds the Java object from two strings and an AttribOp. Each property then goes
 * straight to the Java field on every access, and nothing is cached on the managed side.
 */
using System;
using System.Text;
using Android.Runtime;
using Android.Graphics;

namespace Com.Callenia.Androidsvg {
	public partial class CSSParser {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/CSSParser$Attrib", DoNotGenerateAcw="true")]
		public partial class Attrib : global::Java.Lang.Object {

			/// <summary>
			/// Holds the global class reference that JNIEnv.FindClass fills in on the first
			/// class_ref read; it stays zero until then.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/CSSParser$Attrib", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Attrib); }
			}

			/// <summary>
			/// Wraps a Java object that already exists; the transfer flag says whether this wrapper
			/// takes over the given reference or leaves it with the caller.
			/// </summary>
			protected Attrib (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_AttribOp_Ljava_lang_String_;
			[Register (".ctor", "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$AttribOp;Ljava/lang/String;)V", "")]
			public unsafe Attrib (string p0, Com.Callenia.Androidsvg.CSSParser.AttribOp p1, string p2)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java instance is already bound to this peer, so no
				// second Java object is created.
				if (Handle != IntPtr.Zero)
					return;

				// Each string becomes a JNI local reference; the finally block below frees both,
				// even when construction throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p2 = JNIEnv.NewString (p2);
				try {
					JValue *__args = stackalloc JValue [3];
					__args [0] = new JValue (native_p0);
					__args [1] = new JValue (p1);
					__args [2] = new JValue (native_p2);
					// For a managed subclass, the instance is created from the subclass's own Java
					// type, found by signature, rather than from Attrib's class, so the Java side
					// can call back into the subclass's overrides.
					if (GetType () != typeof (Attrib)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$AttribOp;Ljava/lang/String;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$AttribOp;Ljava/lang/String;)V", __args);
						return;
					}

					// A zero id means the Java constructor has not been looked up yet; once
					// resolved, the id is reused by all later constructions.
					if (id_ctor_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_AttribOp_Ljava_lang_String_ == IntPtr.Zero)
						id_ctor_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_AttribOp_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;Lcom/callenia/androidsvg/CSSParser$AttribOp;Ljava/lang/String;)V");
					// Creation is split: StartCreateInstance allocates the object and SetHandle
					// binds it to this peer, taking over the local reference, before
					// FinishCreateInstance runs the Java constructor with the same three
					// arguments.
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_AttribOp_Ljava_lang_String_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_Lcom_callenia_androidsvg_CSSParser_AttribOp_Ljava_lang_String_, __args);
				} finally {
					// Frees the two string local refs; without this, repeated construction would
					// use up the JNI local reference table.
					JNIEnv.DeleteLocalRef (native_p0);
					JNIEnv.DeleteLocalRef (native_p2);
					// The JValue holds only p1's raw handle, so p1 is kept reachable until the JNI
					// call has finished.
					GC.KeepAlive (p1);
				}
			}

			static IntPtr name_jfieldId;
			[Register ("name")]
			public string Name {
				get {
					if (name_jfieldId == IntPtr.Zero)
						name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Ljava/lang/String;");
					// GetObjectField returns a new local reference, which GetString turns into a
					// .NET string before releasing it; a null Java field comes back as null.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, name_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (name_jfieldId == IntPtr.Zero)
						name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Ljava/lang/String;");
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, name_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr operation_jfieldId;
			[Register ("operation")]
			public Com.Callenia.Androidsvg.CSSParser.AttribOp Operation {
				get {
					if (operation_jfieldId == IntPtr.Zero)
						operation_jfieldId = JNIEnv.GetFieldID (class_ref, "operation", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.CSSParser.AttribOp> (JNIEnv.GetObjectField (Handle, operation_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (operation_jfieldId == IntPtr.Zero)
						operation_jfieldId = JNIEnv.GetFieldID (class_ref, "operation", "Lcom/callenia/androidsvg/CSSParser$AttribOp;");
					// ToLocalJniHandle makes a separate local reference to the AttribOp's Java
					// object, so deleting it afterwards leaves the value wrapper's own reference
					// intact.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, operation_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr value_jfieldId;
			[Register ("value")]
			public string Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, value_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "Ljava/lang/String;");
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, value_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

		}
	}
}
