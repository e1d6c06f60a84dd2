/*
 * Exposes a Java gradient element to C#. It has four fields that are read and written directly on
 * the Java object: a Matrix transform, a boxed Boolean units flag, an href string and a spread
 * enum. It also has a child list and an addChild method. Calls from C# go to Java through cached
 * method ids. Calls from Java into an overriding C# subclass arrive at the static n_ callbacks,
 * which the Register attributes reach through the Get...Handler methods. Those callbacks find the
 * C# wrapper and call its virtual member, so an override is reached from either side.
 */
using Android.Runtime;
using System;
using System.Collections.Generic;
using Com.Callenia.Androidsvg;
using Java.Interop;
namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']"
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$GradientElement", DoNotGenerateAcw=true)]
		protected internal partial class GradientElement : global::Com.Callenia.Androidsvg.SVG.SvgElementBase, global::Com.Callenia.Androidsvg.SVG.ISvgContainer {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/field[@name='gradientTransform']"
			[Register ("gradientTransform")]
			public global::Android.Graphics.Matrix GradientTransform {
				get {
					// The field id is resolved on the first get or set and reused afterwards.
					if (gradientTransform_jfieldId == IntPtr.Zero)
						gradientTransform_jfieldId = JNIEnv.GetFieldID (class_ref, "gradientTransform", "Landroid/graphics/Matrix;");
					// Returns a fresh Matrix wrapper around whatever object the Java field holds
					// at the time of the read.
					return global::Java.Lang.Object.GetObject<Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, gradientTransform_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (gradientTransform_jfieldId == IntPtr.Zero)
						gradientTransform_jfieldId = JNIEnv.GetFieldID (class_ref, "gradientTransform", "Landroid/graphics/Matrix;");
					// The temporary local reference is released in finally, and the field keeps
					// its own reference to the matrix.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, gradientTransform_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr gradientTransform_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/field[@name='gradientUnitsAreUser']"
			[Register ("gradientUnitsAreUser")]
			public global::Java.Lang.Boolean GradientUnitsAreUser {
				get {
					if (gradientUnitsAreUser_jfieldId == IntPtr.Zero)
						gradientUnitsAreUser_jfieldId = JNIEnv.GetFieldID (class_ref, "gradientUnitsAreUser", "Ljava/lang/Boolean;");
					// The type is Java.Lang.Boolean rather than bool, so callers convert it
					// themselves and must allow for a field that holds no object.
					return global::Java.Lang.Object.GetObject<Java.Lang.Boolean> (JNIEnv.GetObjectField (Handle, gradientUnitsAreUser_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (gradientUnitsAreUser_jfieldId == IntPtr.Zero)
						gradientUnitsAreUser_jfieldId = JNIEnv.GetFieldID (class_ref, "gradientUnitsAreUser", "Ljava/lang/Boolean;");
					// The temporary local reference is deleted in finally even if the store
					// throws.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, gradientUnitsAreUser_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr gradientUnitsAreUser_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/field[@name='href']"
			[Register ("href")]
			public string Href {
				get {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					// The Java string is turned into a C# string, and the local reference is taken
					// over and released by the conversion.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, href_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					// NewString creates a Java string from value; the finally block deletes that
					// local reference once the field holds the string.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, href_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr href_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/field[@name='spreadMethod']"
			[Register ("spreadMethod")]
			public global::Com.Callenia.Androidsvg.SVG.GradientSpread SpreadMethod {
				get {
					if (spreadMethod_jfieldId == IntPtr.Zero)
						spreadMethod_jfieldId = JNIEnv.GetFieldID (class_ref, "spreadMethod", "Lcom/callenia/androidsvg/SVG$GradientSpread;");
					// Wraps the current spread constant, one of the GradientSpread values, as a C#
					// object.
					return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientSpread> (JNIEnv.GetObjectField (Handle, spreadMethod_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (spreadMethod_jfieldId == IntPtr.Zero)
						spreadMethod_jfieldId = JNIEnv.GetFieldID (class_ref, "spreadMethod", "Lcom/callenia/androidsvg/SVG$GradientSpread;");
					// The temporary local reference is released in finally after the field is set.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, spreadMethod_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static IntPtr spreadMethod_jfieldId;

			/// <summary>
			/// The Java class handle is filled on the first class_ref call and reused by every id
			/// lookup in this class.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$GradientElement", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GradientElement); }
			}

			protected GradientElement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/constructor[@name='SVG.GradientElement' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected GradientElement () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the wrapper is bound to an existing Java
				// object, so no new instance is made.
				if (Handle != IntPtr.Zero)
					return;

		  		const string __id = "()V";
				
				// A C# subclass gets a Java peer of its own runtime type; only an exact
				// GradientElement uses id_ctor.
				if (GetType () != typeof (GradientElement)) {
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
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/method[@name='getChildren' and count(parameter)=0]"
			public virtual unsafe global::System.Collections.Generic.IList<Com.Callenia.Androidsvg.SVG.SvgObject> Children {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/method[@name='getChildren' and count(parameter)=0]"
				[Register ("getChildren", "()Ljava/util/List;", "GetGetChildrenHandler")]
				get {
					// The virtual-call id is cached, while the nonvirtual branch below looks its
					// id up again on every call.
					if (id_getChildren == IntPtr.Zero)
						id_getChildren = JNIEnv.GetMethodID (class_ref, "getChildren", "()Ljava/util/List;");

					// An exact GradientElement makes a normal virtual call. A C# subclass makes a
					// nonvirtual call on GradientElement's Java class, so that base.Children from
					// an override runs the Java implementation. Otherwise the call would dispatch
					// back into the C# override and loop.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaList<Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getChildren), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaList<Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChildren", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.GradientElement']/method[@name='addChild' and count(parameter)=1 and parameter[1][@type='com.callenia.androidsvg.SVG.SvgObject']]"
			[Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler")]
			public virtual unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0)
			{
				if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
					id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");
				// One JValue holds the single argument; this stack memory lasts only for the
				// duration of this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// The same split as Children: a virtual call for an exact GradientElement, and a
				// nonvirtual call on the Java base for subclasses, so that base.AddChild does not
				// loop back into an override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V"), __args);
				// Keeps p0's wrapper alive until the Java call has returned, so collection cannot
				// release its handle while Java is still using it.
				GC.KeepAlive (p0);
			}

			/// <summary>
			/// The callback delegates are held in statics, so each is created only once and stays
			/// referenced for as long as the runtime may call it.
			/// </summary>
			static Delegate cb_getChildren;
			static IntPtr id_getChildren;
			static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			static IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
#pragma warning disable 0169
			/// <summary>
			/// Supplies the delegate that the runtime binds to Java's getChildren for C#
			/// subclasses; it is created on the first request and reused afterwards.
			/// </summary>
			static Delegate GetGetChildrenHandler ()
			{
				if (cb_getChildren == null)
					cb_getChildren = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChildren);
				return cb_getChildren;
			}

			/// <summary>
			/// Runs when Java calls getChildren. It finds the C# wrapper without taking the
			/// caller's reference (DoNotTransfer), reads the virtual Children, and hands the list
			/// back as a local JNI handle.
			/// </summary>
			static IntPtr n_GetChildren (IntPtr jnienv, IntPtr native__this)
			{
				return global::Android.Runtime.JavaList<Com.Callenia.Androidsvg.SVG.SvgObject>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Children);
			}
#pragma warning restore 0169

#pragma warning disable 0169
			static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
			{
				if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
					cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
				return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			}

			/// <summary>
			/// Runs when Java calls addChild. Both this and the argument are wrapped with
			/// DoNotTransfer because the references belong to the Java caller.
			/// </summary>
			static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.GradientElement __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.GradientElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer);
				// The call is virtual, so a C# override of AddChild receives calls that come from
				// Java.
				__this.AddChild (p0);
			}
#pragma warning restore 0169
		}
	}
}
