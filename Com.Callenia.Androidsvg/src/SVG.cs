/*
 * Lets managed code create, read and call Java objects nested in the Java SVG class through JNI.
 * Each wrapper finds its Java class once, keeps the reference in a static slot, and caches method
 * and field IDs the first time they are used. Constructors either build the plain Java object or,
 * for a managed subclass, the Java type mapped to that subclass. Java calls to a registered method
 * come back through an n_ handler that the runtime gets from a Get…Handler method. Outgoing calls
 * pick virtual or nonvirtual dispatch by comparing the runtime type with ThresholdType.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {
	public partial class SVG : global::Java.Lang.Object {

		protected internal abstract partial class GraphicsElement : global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement, global::Com.Callenia.Androidsvg.SVG.IHasTransform {
			/// <summary>
			/// The base gets a zero handle, so no Java peer exists yet and this body creates one.
			/// The early return skips creation whenever a handle is already present.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected GraphicsElement ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass needs a Java object of the Java type mapped to that
					// subclass so Java can reach its overrides. StartCreateInstance takes the
					// managed type and signature to allocate it, and FinishCreateInstance then
					// runs the Java constructor on the new handle.
					if (GetType () != typeof (GraphicsElement)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					// The constructor's method ID is resolved once and kept in a static field.
					// Zero means not yet looked up.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// TransferLocalRef hands the local reference from StartCreateInstance to the
					// wrapper, which then owns it, so no delete follows.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Named as the third argument of the Register attribute on SetTransform. It wraps
			/// n_SetTransform_Landroid_graphics_Matrix_ in a delegate on first use and caches it,
			/// so every later request gets the same delegate.
			/// </summary>
			static Delegate GetSetTransform_Landroid_graphics_Matrix_Handler ()
			{
				if (cb_setTransform_Landroid_graphics_Matrix_ == null)
					cb_setTransform_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTransform_Landroid_graphics_Matrix_);
				return cb_setTransform_Landroid_graphics_Matrix_;
			}

			/// <summary>
			/// Runs when Java calls setTransform on an object backed by a managed type. It turns
			/// the raw this and Matrix handles into wrappers without taking ownership
			/// (DoNotTransfer), then calls SetTransform virtually so any managed override runs.
			/// </summary>
			static void n_SetTransform_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.GraphicsElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.GraphicsElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetTransform (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Calls the Java setTransform with the given Matrix. The method ID is resolved once,
			/// and the single argument goes into a one-slot JValue array allocated on the stack.
			/// </summary>
			[global::Android.Runtime.Register ("setTransform", "(Landroid/graphics/Matrix;)V", "GetSetTransform_Landroid_graphics_Matrix_Handler")]
			public virtual unsafe void SetTransform (global::Android.Graphics.Matrix p0)
			{
				if (id_setTransform_Landroid_graphics_Matrix_ == IntPtr.Zero)
					id_setTransform_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "setTransform", "(Landroid/graphics/Matrix;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// When the runtime type equals ThresholdType, a normal virtual call is made. For a
				// managed subclass, a nonvirtual call targets the threshold class's own method
				// instead, so the Java code runs rather than dispatching back into the managed
				// override and recursing.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTransform_Landroid_graphics_Matrix_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTransform", "(Landroid/graphics/Matrix;)V"), __args);
			}
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$GraphicsElement", DoNotGenerateAcw=true)]
		internal partial class GraphicsElementInvoker : GraphicsElement {
			/// <summary>
			/// Concrete wrapper over an existing Java handle, so an object typed as the abstract
			/// GraphicsElement can still be represented. Ownership of the handle follows transfer.
			/// </summary>
			public GraphicsElementInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}

			/// <summary>
			/// Returning the invoker's own type makes its GetType match, so SetTransform takes the
			/// virtual-call branch for invoker instances.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (GraphicsElementInvoker); }
			}
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Group", DoNotGenerateAcw=true)]
		protected internal partial class Group : global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer, global::Com.Callenia.Androidsvg.SVG.IHasTransform {

			/// <summary>
			/// Reads and writes the Java transform field directly rather than through a method. The
			/// getter and setter share one cached field ID.
			/// </summary>
			[global::Android.Runtime.Register ("transform")]
			public global::Android.Graphics.Matrix Transform {
				get {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					try {
						// GetObjectField returns a new local reference. TransferLocalRef lets
						// GetObject take it over, so no delete is needed here. A null Java field
						// yields null.
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, transform_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					// ToLocalJniHandle gives a local reference for the value, or zero for null,
					// which clears the field. The finally deletes it after SetField, even when
					// setting throws, so local references do not pile up in the JNI frame.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, transform_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			/// <summary>
			/// Field ID for transform, shared by the getter and setter and filled on first access.
			/// </summary>
			static IntPtr transform_jfieldId;
			static IntPtr id_ctor;
			/// <summary>
			/// Same creation path as GraphicsElement: the direct branch builds a plain Java Group,
			/// and the subclass branch builds the Java type mapped to the managed subclass.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected Group ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (Group)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			/// <summary>
			/// Cached callback delegate that GetSetTransform_Landroid_graphics_Matrix_Handler hands
			/// out.
			/// </summary>
			static Delegate cb_setTransform_Landroid_graphics_Matrix_;
#pragma warning disable 0169
			static Delegate GetSetTransform_Landroid_graphics_Matrix_Handler ()
			{
				if (cb_setTransform_Landroid_graphics_Matrix_ == null)
					cb_setTransform_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTransform_Landroid_graphics_Matrix_);
				return cb_setTransform_Landroid_graphics_Matrix_;
			}

			/// <summary>
			/// Converts the Java this and Matrix handles without taking ownership, then dispatches
			/// virtually so a managed subclass override of SetTransform receives the call.
			/// </summary>
			static void n_SetTransform_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.Group __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Group> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetTransform (p0);
			}
#pragma warning restore 0169

			static IntPtr id_setTransform_Landroid_graphics_Matrix_;
			/// <summary>
			/// Same dispatch rule as GraphicsElement.SetTransform: virtual when the runtime type is
			/// exactly Group, nonvirtual on the Group class otherwise.
			/// </summary>
			[global::Android.Runtime.Register ("setTransform", "(Landroid/graphics/Matrix;)V", "GetSetTransform_Landroid_graphics_Matrix_Handler")]
			public virtual unsafe void SetTransform (global::Android.Graphics.Matrix p0)
			{
				if (id_setTransform_Landroid_graphics_Matrix_ == IntPtr.Zero)
					id_setTransform_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "setTransform", "(Landroid/graphics/Matrix;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTransform_Landroid_graphics_Matrix_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTransform", "(Landroid/graphics/Matrix;)V"), __args);
				// Keeps the Matrix wrapper reachable until the JNI call has finished with its
				// handle, so it cannot be collected and its peer released mid-call.
				global::System.GC.KeepAlive (p0);
			}

			/// <summary>
			/// Cache slot that FindClass fills on the first class_ref read; later reads return the
			/// stored reference. new hides the inherited slot, so each class caches its own Java
			/// class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Group", ref java_class_handle);
				}
			}

			/// <summary>
			/// The Java class whose method the nonvirtual branch of SetTransform calls.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Group); }
			}

			/// <summary>
			/// Wraps an existing Java reference without creating a new Java object, taking
			/// ownership as transfer says.
			/// </summary>
			protected Group (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$HasTransform", DoNotGenerateAcw=true)]
		internal partial class IHasTransformInvoker : global::Java.Lang.Object, global::Com.Callenia.Androidsvg.SVG.IHasTransform {
			/// <summary>
			/// Per-instance global reference to this object's actual Java class, so method IDs are
			/// resolved on the real implementing class. Dispose releases it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Reference to the interface's Java class, looked up once when the type initializes
			/// and used by Validate for instance checks.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/callenia/androidsvg/SVG$HasTransform");

			/// <summary>
			/// Converts a raw handle into the interface wrapper. transfer decides whether the
			/// caller's reference is taken over.
			/// </summary>
			public static global::Com.Callenia.Androidsvg.SVG.IHasTransform GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.IHasTransform> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, before the handle is stored. A handle whose
			/// Java object does not implement the interface throws InvalidCastException naming its
			/// Java class, instead of producing a wrapper.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.callenia.androidsvg.SVG.HasTransform"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference and zeroes the field, so a repeated Dispose skips
			/// the delete. Then the base releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference. It is promoted to a global one that
			/// outlives the current JNI frame, and the local is deleted right away.
			/// </summary>
			public IHasTransformInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_setTransform_Landroid_graphics_Matrix_;
#pragma warning disable 0169
			static Delegate GetSetTransform_Landroid_graphics_Matrix_Handler ()
			{
				if (cb_setTransform_Landroid_graphics_Matrix_ == null)
					cb_setTransform_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTransform_Landroid_graphics_Matrix_);
				return cb_setTransform_Landroid_graphics_Matrix_;
			}

			/// <summary>
			/// Java-to-managed entry for interface callers: wraps both handles without taking
			/// ownership and invokes SetTransform on whatever managed object implements the
			/// interface.
			/// </summary>
			static void n_SetTransform_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.IHasTransform __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.IHasTransform> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetTransform (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// An instance field rather than static, because the ID is looked up on this instance's
			/// own class, which can differ between implementers.
			/// </summary>
			IntPtr id_setTransform_Landroid_graphics_Matrix_;
			/// <summary>
			/// Makes only a plain virtual call. The invoker has no managed override to guard
			/// against, so the call goes straight to the Java implementation.
			/// </summary>
			public unsafe void SetTransform (global::Android.Graphics.Matrix p0)
			{
				if (id_setTransform_Landroid_graphics_Matrix_ == IntPtr.Zero)
					id_setTransform_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "setTransform", "(Landroid/graphics/Matrix;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setTransform_Landroid_graphics_Matrix_, __args);
			}

			/// <summary>
			/// The instance's actual Java class, not the interface class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IHasTransformInvoker); }
			}

		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Image", DoNotGenerateAcw=true)]
		protected internal partial class Image : global::Com.Callenia.Androidsvg.SVG.SvgPreserveAspectRatioContainer, global::Com.Callenia.Androidsvg.SVG.IHasTransform {

			/// <summary>
			/// Height, Href, Transform, Width, X and Y each map one Java field of Image. Each has
			/// its field ID cached in a static beside it, and its getter and setter follow the same
			/// local-reference pattern as Group.Transform.
			/// </summary>
			[global::Android.Runtime.Register ("height")]
			public global::Com.Callenia.Androidsvg.SVG.Length Height {
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					try {
						// A null Java field gives null; otherwise a Length wrapper over the
						// taken-over local reference.
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, height_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, height_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr height_jfieldId;

			[global::Android.Runtime.Register ("href")]
			public string Href {
				get {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					try {
						// GetString converts the Java string to a managed string. With
						// TransferLocalRef it also frees the local reference.
						return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, href_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					// NewString creates a Java string as a local reference. Deleting that
					// reference after SetField does not clear the field, because the Java object
					// now refers to the string.
					IntPtr local_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, href_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr href_jfieldId;

			[global::Android.Runtime.Register ("transform")]
			public global::Android.Graphics.Matrix Transform {
				get {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					try {
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, transform_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, transform_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr transform_jfieldId;

			[global::Android.Runtime.Register ("width")]
			public global::Com.Callenia.Androidsvg.SVG.Length Width {
				get {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					try {
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, width_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, width_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr width_jfieldId;

			[global::Android.Runtime.Register ("x")]
			public global::Com.Callenia.Androidsvg.SVG.Length X {
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					try {
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr x_jfieldId;

			[global::Android.Runtime.Register ("y")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y {
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					try {
						return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y_jfieldId), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				set {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}
			static IntPtr y_jfieldId;
			static IntPtr id_ctor;
			/// <summary>
			/// Same two-branch creation as Group: a plain Java Image for this exact type, or the
			/// Java type mapped to a managed subclass.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected Image ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (Image)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			static Delegate cb_setTransform_Landroid_graphics_Matrix_;
#pragma warning disable 0169
			static Delegate GetSetTransform_Landroid_graphics_Matrix_Handler ()
			{
				if (cb_setTransform_Landroid_graphics_Matrix_ == null)
					cb_setTransform_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTransform_Landroid_graphics_Matrix_);
				return cb_setTransform_Landroid_graphics_Matrix_;
			}

			/// <summary>
			/// Callback from Java for setTransform on an Image: wraps this and the Matrix without
			/// taking ownership and dispatches to the managed SetTransform.
			/// </summary>
			static void n_SetTransform_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.Image __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Image> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Matrix p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetTransform (p0);
			}
#pragma warning restore 0169

			static IntPtr id_setTransform_Landroid_graphics_Matrix_;
			/// <summary>
			/// Virtual call for a plain Image, nonvirtual call on the Image class for managed
			/// subclasses. The Matrix is kept alive until the JNI call returns.
			/// </summary>
			[global::Android.Runtime.Register ("setTransform", "(Landroid/graphics/Matrix;)V", "GetSetTransform_Landroid_graphics_Matrix_Handler")]
			public virtual unsafe void SetTransform (global::Android.Graphics.Matrix p0)
			{
				if (id_setTransform_Landroid_graphics_Matrix_ == IntPtr.Zero)
					id_setTransform_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "setTransform", "(Landroid/graphics/Matrix;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTransform_Landroid_graphics_Matrix_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTransform", "(Landroid/graphics/Matrix;)V"), __args);
				global::System.GC.KeepAlive (p0);
			}

			internal static new IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Image", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Image); }
			}

			protected Image (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		/// <summary>
		///  <para>Length value.
		///  </para>
		/// </summary>
		/// <java-name>
		/// com/callenia/androidsvg/SVG$Length
		/// </java-name>
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Length", DoNotGenerateAcw=true)]
		public partial class Length : global::Java.Lang.Object, global::Java.Lang.ICloneable {

			/// <summary>
			/// Cached ID of the Java constructor taking a float and a Unit.
			/// </summary>
			static IntPtr id_ctor_FLcom_callenia_androidsvg_SVG_Unit_;
			/// <summary>
			/// <para>Construct a length object with a given value and unit.
			/// </para>
			/// </summary>
			/// <java-name>
			/// &lt;init&gt;
			/// </java-name>
			[global::Android.Runtime.Register (".ctor", "(FLcom/callenia/androidsvg/SVG$Unit;)V", "")]
			public unsafe Length (float p0, global::Com.Callenia.Androidsvg.SVG.Unit p1)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The slots follow the signature order, float then Unit. For new Length(12f,
					// u), __args[0] holds 12f and __args[1] holds u's Java handle.
					JValue* __args = stackalloc JValue [2];
					__args [0] = new JValue (p0);
					__args [1] = new JValue (p1);
					// For a managed subclass the same arguments go to both Start and Finish, so
					// the Java constructor of the mapped type runs with the same value and unit.
					if (GetType () != typeof (Length)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(FLcom/callenia/androidsvg/SVG$Unit;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(FLcom/callenia/androidsvg/SVG$Unit;)V", __args);
						return;
					}

					if (id_ctor_FLcom_callenia_androidsvg_SVG_Unit_ == IntPtr.Zero)
						id_ctor_FLcom_callenia_androidsvg_SVG_Unit_ = JNIEnv.GetMethodID (class_ref, "<init>", "(FLcom/callenia/androidsvg/SVG$Unit;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_FLcom_callenia_androidsvg_SVG_Unit_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_FLcom_callenia_androidsvg_SVG_Unit_, __args);
				} finally {
					// Keeps the Unit wrapper reachable until its handle has been used, even when
					// creation throws. The float argument needs no such guard.
					global::System.GC.KeepAlive (p1);
				}
			}

			/// <summary>
			/// Cached ID of the Java constructor that takes only a float.
			/// </summary>
			static IntPtr id_ctor_F;
			/// <summary>
			/// <para>Construct a length object with a given value.
			///  </para>
			/// </summary>
			/// <java-name>
			/// &lt;init&gt;
			/// </java-name>
			[global::Android.Runtime.Register (".ctor", "(F)V", "")]
			public unsafe Length (float p0)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					// One float slot matching "(F)V". For new Length(5f), __args[0] holds 5f, and
					// any unit is set by the Java constructor.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (p0);
					if (GetType () != typeof (Length)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(F)V", __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(F)V", __args);
						return;
					}

					if (id_ctor_F == IntPtr.Zero)
						id_ctor_F = JNIEnv.GetMethodID (class_ref, "<init>", "(F)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_F, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_F, __args);
				} finally {
				}
			}

			/// <summary>
			/// Per-class cache slot for the Java Length class, filled by FindClass on the first
			/// class_ref read.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Length", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Length); }
			}

			/// <summary>
			/// Wraps an existing Java Length reference, with ownership following transfer, without
			/// creating a new Java object.
			/// </summary>
			protected Length (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static Delegate cb_isNegative;
#pragma warning disable 0169
			/// <summary>
			/// Returns a cached delegate of type Func&lt;IntPtr, IntPtr, bool&gt; around
			/// n_IsNegative. The delegate is created on the first request only.
			/// </summary>
			static Delegate GetIsNegativeHandler ()
			{
				if (cb_isNegative == null)
					cb_isNegative = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsNegative);
				return cb_isNegative;
			}

			/// <summary>
			/// Runs when Java calls isNegative on a managed-backed Length. It wraps the this handle
			/// without taking ownership and returns the managed property's value to Java.
			/// </summary>
			static bool n_IsNegative (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.Length __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsNegative;
			}
#pragma warning restore 0169

			static IntPtr id_isNegative;
			/// <summary>
			/// Every read crosses into Java, so the value reflects the Java object's current state.
			/// Plain Length uses a virtual call; subclasses use a nonvirtual call on the Length
			/// class so a managed override is not re-entered.
			/// </summary>
			public virtual bool IsNegative {
				[global::Android.Runtime.Register ("isNegative", "()Z", "GetIsNegativeHandler")]
				get {
					if (id_isNegative == IntPtr.Zero)
						id_isNegative = JNIEnv.GetMethodID (class_ref, "isNegative", "()Z");

					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isNegative);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isNegative", "()Z"));
				}
			}

			static Delegate cb_isZero;
#pragma warning disable 0169
			static Delegate GetIsZeroHandler ()
			{
				if (cb_isZero == null)
					cb_isZero = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsZero);
				return cb_isZero;
			}

			/// <summary>
			/// Mirrors n_IsNegative for isZero: wraps the this handle without taking ownership and
			/// returns the managed IsZero value to Java.
			/// </summary>
			static bool n_IsZero (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.Length __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsZero;
			}
#pragma warning restore 0169

			/// <summary>
			/// Static, so it starts at zero, the value these lookups treat as not yet resolved.
			/// </summary>
			static IntPtr id_isZero;

			/// <summary>
			/// Delegate and method-ID slots for the floatValue overloads. Each name's suffix
			/// follows the Java parameter list, the way id_ctor_F matches "(F)V": _F adds a float,
			/// and the SVGAndroidRenderer suffix adds a renderer argument.
			/// </summary>
			static Delegate cb_floatValue;
			static IntPtr id_floatValue;
			static Delegate cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			static IntPtr id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			static Delegate cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F;
			static IntPtr id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F;
			static Delegate cb_floatValue_F;
			static IntPtr id_floatValue_F;
			/// <summary>
			/// The floatValueX and floatValueY slots follow the same naming, each taking one
			/// renderer argument.
			/// </summary>
			static Delegate cb_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			static IntPtr id_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			static Delegate cb_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			static IntPtr id_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
		}
	}
}
