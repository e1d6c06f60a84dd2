/*
 * Exposes the Java SVG text-element classes to managed code: Text, TSpan, TextPath, TextContainer
 * and TextPositionedContainer, plus an invoker for the TextChild interface. Each wrapper holds a
 * handle to a Java peer and forwards property and method access to it over JNI. Class references,
 * method IDs and field IDs are looked up on first use and cached in static fields. Managed calls
 * dispatch virtually when the wrapper is exactly the bound type and nonvirtually otherwise. The
 * static n_ callbacks, reached through cached delegates, let Java code call into managed overrides
 * of getTextRoot, setTextRoot, setTransform and addChild.
 */
using System;
using System.Collections;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Android.Graphics;

namespace Com.Callenia.Androidsvg
{
    /// <summary>
    /// <para>The main class for the AndroidSVG library.</para>
    /// </summary>
    /// <java-name>
    /// com/callenia/androidsvg/SVG
    /// </java-name>
    public partial class SVG : Java.Lang.Object
    {

        /// <java-name>
        /// com/callenia/androidsvg/SVG$TSpan
        /// </java-name>
        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TSpan", DoNotGenerateAcw=true)]
        protected internal partial class TSpan : global::Com.Callenia.Androidsvg.SVG.TextPositionedContainer, global::Com.Callenia.Androidsvg.SVG.ITextChild
        {

            /// <summary>
            /// Returns the delegate that Java's setTextRoot native callback is bound to. The
            /// delegate is created once and kept in a static field, so every registration reuses
            /// the same instance and it is not garbage-collected while Java can still call it.
            /// </summary>
            static Delegate GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler () {
                if (cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == null)
                    cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_);
                return cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            }

            /// <summary>
            /// Entry point Java invokes when a managed subclass overrides TextRoot. Both handles
            /// belong to the Java caller, so they are wrapped with DoNotTransfer and never released
            /// here.
            /// </summary>
            private static void n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Callenia.Androidsvg.SVG.TSpan __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TSpan> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Com.Callenia.Androidsvg.SVG.ITextRoot p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (native_p0, JniHandleOwnership.DoNotTransfer)!;
                // Assigning through the managed property dispatches to the most-derived managed
                // override, which is the reason the callback exists.
                __this.TextRoot = p0;
            }

            /// <summary>
            /// Both accessors call the Java getTextRoot and setTextRoot methods on the peer instead
            /// of storing a value in managed code.
            /// </summary>
            public virtual unsafe global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot {
                [Register ("getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;", "GetGetTextRootHandler")]
                get {
                    if (id_getTextRoot == IntPtr.Zero)
                        id_getTextRoot = JNIEnv.GetMethodID (class_ref, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;");

                    // When the wrapper is exactly TSpan, a virtual call lets any Java override
                    // run. For a managed subclass, Java dispatch would route back into the managed
                    // override through n_SetTextRoot and recurse, so the base Java method is
                    // called nonvirtually on ThresholdClass. The method ID for that branch is
                    // looked up again on each call.
                    if (GetType () == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallObjectMethod (Handle, id_getTextRoot), JniHandleOwnership.TransferLocalRef);
                    else
                        return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;")), JniHandleOwnership.TransferLocalRef);
                }

                [Register ("setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V", "GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler")]
                set {
                    if (id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == IntPtr.Zero)
                        id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNIEnv.GetMethodID (class_ref, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V");
                    // One JNI argument slot on the stack; it is only valid for the duration of
                    // this setter.
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (value);
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod  (Handle, id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V"), __args);
                    // Keeps the managed wrapper of value reachable until the JNI call has
                    // returned, so its Java handle cannot be released mid-call by a finalizer.
                    global::System.GC.KeepAlive (value);
                }
            }

        }

        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Text", DoNotGenerateAcw=true)]
        protected internal class Text : global::Com.Callenia.Androidsvg.SVG.TextPositionedContainer, global::Com.Callenia.Androidsvg.SVG.IHasTransform, global::Com.Callenia.Androidsvg.SVG.ITextRoot
        {
            /// <summary>
            /// JNI field ID for the Java transform field, resolved lazily by either accessor and
            /// shared by every Text instance.
            /// </summary>
            static IntPtr transform_jfieldId;

            // Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Text']/field[@name='transform']"


            [Register ("transform")] public global::Android.Graphics.Matrix? Transform {
                get {
                    if (transform_jfieldId == IntPtr.Zero)
                        transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
                    // TransferLocalRef hands the local reference from GetObjectField to the
                    // wrapper, which releases it, so nothing leaks when the getter is called
                    // repeatedly.
                    return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, transform_jfieldId), JniHandleOwnership.TransferLocalRef);
                }
                set {
                    if (transform_jfieldId == IntPtr.Zero)
                        transform_jfieldId = JNIEnv.GetFieldID (class_ref, "transform", "Landroid/graphics/Matrix;");
                    // A local reference is created for the Matrix and deleted in the finally
                    // block, so it is released even if SetField throws.
                    IntPtr value_local = JNIEnv.ToLocalJniHandle (value);
                    try {
                        JNIEnv.SetField (Handle, transform_jfieldId, value_local);
                    } finally {
                        JNIEnv.DeleteLocalRef (value_local);
                    }
                }
            }
            /// <summary>
            /// Cached global reference to the Java Text class. The new modifier hides the base
            /// class's handle, so each wrapper type resolves its own Java class.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal new static IntPtr class_ref {
                get {
                    // FindClass with a ref field performs the lookup only while java_class_handle
                    // is still zero and returns the cached reference afterwards.
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Text", ref java_class_handle);
                }
            }

            /// <summary>
            /// Used as the target of nonvirtual calls and for method lookups in the subclass
            /// branch.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (Text); }
            }

            /// <summary>
            /// Wraps an existing Java object; transfer states whether this wrapper now owns the
            /// passed reference.
            /// </summary>
            protected Text (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;
            /// <summary>
            /// Creates a new Java peer when managed code constructs a Text or a subclass of it.
            /// </summary>
            [Register (".ctor", "()V", "")]
            protected Text () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A nonzero Handle means the base constructor already attached a Java object, for
                // example when Java created the instance first, so no second peer is made.
                if (Handle != IntPtr.Zero)
                    return;

                // For a managed subclass the peer must be an instance of the subclass's own Java
                // class, so creation goes by the runtime type rather than by the Text class.
                if (GetType () != typeof (Text)) {
                    // SetHandle runs between Start and Finish so the managed object is attached to
                    // its peer before the Java constructor body runs and possibly calls back into
                    // managed code.
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // Exact-type path: the no-argument Java constructor ID is cached once and reused
                // for every later Text construction.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            }

            /// <summary>
            /// Cached delegate for Java's setTransform native callback, created on first request by
            /// the handler below.
            /// </summary>
            static Delegate cb_setTransform_Landroid_graphics_Matrix_;

            static IntPtr id_setTransform_Landroid_graphics_Matrix_;

            static Delegate GetSetTransform_Landroid_graphics_Matrix_Handler ()
            {
                if (cb_setTransform_Landroid_graphics_Matrix_ == null)
                    cb_setTransform_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTransform_Landroid_graphics_Matrix_);
                return cb_setTransform_Landroid_graphics_Matrix_;
            }

            /// <summary>
            /// Called from Java when setTransform is invoked on a peer whose managed wrapper
            /// overrides SetTransform. A null Java argument arrives as a null Matrix, which is why
            /// p0 is nullable here.
            /// </summary>
            private static void n_SetTransform_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Callenia.Androidsvg.SVG.Text __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Text> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Android.Graphics.Matrix? p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_p0, JniHandleOwnership.DoNotTransfer);
                __this.SetTransform (p0);
            }

            /// <summary>
            /// Forwards to the Java setTransform method; p0 may be null and is passed through as a
            /// null JNI reference.
            /// </summary>
            [Register ("setTransform", "(Landroid/graphics/Matrix;)V", "GetSetTransform_Landroid_graphics_Matrix_Handler")]
            public unsafe virtual void SetTransform (global::Android.Graphics.Matrix? p0)
            {
                if (id_setTransform_Landroid_graphics_Matrix_ == IntPtr.Zero)
                    id_setTransform_Landroid_graphics_Matrix_ = JNIEnv.GetMethodID (class_ref, "setTransform", "(Landroid/graphics/Matrix;)V");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                // Same dispatch choice as the other forwarders: virtual for an exact Text,
                // nonvirtual on ThresholdClass for a managed subclass, to avoid re-entering the
                // managed override.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setTransform_Landroid_graphics_Matrix_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTransform", "(Landroid/graphics/Matrix;)V"), __args);
                // Keeps the Matrix wrapper alive until Java has finished using its handle.
                global::System.GC.KeepAlive (p0);
            }

        }

        /// <summary>
        /// Wraps an arbitrary Java object that implements the TextChild interface, so it can be
        /// used through ITextChild when no more specific managed wrapper exists.
        /// </summary>
        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextChild", DoNotGenerateAcw=true)]
        internal class ITextChildInvoker : global::Java.Lang.Object, global::Com.Callenia.Androidsvg.SVG.ITextChild
        {
            /// <summary>
            /// Global reference to the wrapped object's concrete Java class, owned by this invoker
            /// and released in Dispose.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// Interface class reference resolved once when the type is initialized and used only
            /// to check handles in Validate.
            /// </summary>
            static IntPtr java_class_ref = JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextChild");

            /// <summary>
            /// Returns the per-instance concrete class instead of the interface class, so method
            /// lookups resolve against the actual Java type.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (ITextChildInvoker); }
            }

            /// <summary>
            /// Returns an existing or new ITextChild wrapper for the handle; transfer decides who
            /// releases the reference.
            /// </summary>
            public static new ITextChild? GetObject (IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<ITextChild> (handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor takes the handle, so a Java object that does not
            /// implement TextChild fails with InvalidCastException naming its actual class instead
            /// of producing a broken wrapper.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                JNIEnv.GetClassNameFromInstance (handle), "com.callenia.androidsvg.SVG.TextChild"));
                return handle;
            }

            /// <summary>
            /// Deletes the class global reference before the base releases the object handle.
            /// Zeroing the field makes a second Dispose skip the delete.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// Validate runs inside the base-constructor argument, before the handle is stored.
            /// </summary>
            public ITextChildInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                // GetObjectClass returns a local reference, which is promoted to a global one so
                // it outlives the current JNI frame, then freed.
                IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
                this.class_ref = JNIEnv.NewGlobalRef (local_ref);
                JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Delegate for Java-to-managed getTextRoot calls, created lazily and cached.
            /// </summary>
            static Delegate cb_getTextRoot;
#pragma warning disable 0169
            static Delegate GetGetTextRootHandler ()
            {
                if (cb_getTextRoot == null)
                    cb_getTextRoot = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTextRoot);
                return cb_getTextRoot;
            }

            /// <summary>
            /// Resolves the Java this to its managed ITextChild and returns the TextRoot result as
            /// a new local reference that Java then owns.
            /// </summary>
            static IntPtr n_GetTextRoot (IntPtr jnienv, IntPtr native__this)
            {
                global::Com.Callenia.Androidsvg.SVG.ITextChild __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextChild> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                return JNIEnv.ToLocalJniHandle (__this.TextRoot);
            }
#pragma warning restore 0169

            /// <summary>
            /// Cached delegate for the setTextRoot callback, built on first request.
            /// </summary>
            static Delegate cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
#pragma warning disable 0169
            static Delegate GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler ()
            {
                if (cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == null)
                    cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_);
                return cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            }

            /// <summary>
            /// Converts both Java handles without taking ownership and assigns the root through the
            /// managed interface property.
            /// </summary>
            static void n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Callenia.Androidsvg.SVG.ITextChild __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextChild> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                global::Com.Callenia.Androidsvg.SVG.ITextRoot p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (native_p0, JniHandleOwnership.DoNotTransfer)!;
                __this.TextRoot = p0;
            }
#pragma warning restore 0169
            /// <summary>
            /// Per-instance method IDs, because they are resolved against this invoker's own
            /// class_ref, which can differ between instances.
            /// </summary>
            IntPtr id_getTextRoot;
            IntPtr id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            /// <summary>
            /// Invoker calls always dispatch virtually, since the wrapped object's Java
            /// implementation is the one to run and no managed override sits in between.
            /// </summary>
            public unsafe global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot {
#pragma warning disable 0169
                get {
                    if (id_getTextRoot == IntPtr.Zero)
                        id_getTextRoot = JNIEnv.GetMethodID (class_ref, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;");
                    // The returned local reference is handed to the wrapper with TransferLocalRef
                    // so it is released after wrapping.
                    return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallObjectMethod (Handle, id_getTextRoot), JniHandleOwnership.TransferLocalRef)!;
                }
#pragma warning restore 0169
#pragma warning disable 0169
                set {
                    if (id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == IntPtr.Zero)
                        id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNIEnv.GetMethodID (class_ref, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V");
                    // The single argument slot lives on the stack and is used immediately by
                    // CallVoidMethod.
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (value);
                    JNIEnv.CallVoidMethod  (Handle, id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_, __args);
                }
#pragma warning restore 0169
            }
        }

        /// <summary>
        /// Managed wrapper for the Java TextContainer class; its only bound behaviour here is
        /// addChild.
        /// </summary>
        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextContainer", DoNotGenerateAcw=true)]
        public class TextContainer : global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer
        {
            /// <summary>
            /// Separate cached Java class handle for TextContainer, hiding the one inherited from
            /// SvgConditionalContainer.
            /// </summary>
            internal static new IntPtr java_class_handle;
            internal new static IntPtr class_ref {
                get {
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextContainer", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (TextContainer); }
            }

            /// <summary>
            /// Wraps an existing Java TextContainer reference, with transfer deciding ownership of
            /// that reference.
            /// </summary>
            protected TextContainer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;
            [Register (".ctor", "()V", "")]
            protected TextContainer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Returns early when a peer is already attached, so no duplicate Java object is
                // created.
                if (Handle != IntPtr.Zero)
                    return;

                // A managed subclass gets a peer of its own Java class, built by runtime type with
                // the no-argument signature.
                if (GetType () != typeof (TextContainer)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // The base Java constructor ID is looked up only on the first direct construction
                // of TextContainer.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            }

            /// <summary>
            /// Delegate that Java's addChild native callback is bound to, cached after its first
            /// creation.
            /// </summary>
            static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;

            static IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;

            static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
            {
                if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
                    cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
                return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
            }

            /// <summary>
            /// Lets Java reach a managed override of AddChild; the child handle is wrapped without
            /// taking ownership.
            /// </summary>
            private static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Callenia.Androidsvg.SVG.TextContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer)!;
                __this.AddChild (p0);
            }

            /// <summary>
            /// Overrides the base wrapper so the call targets the Java TextContainer.addChild
            /// method rather than the inherited one.
            /// </summary>
            [Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler")]
            public override unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject? p0)
            {
                if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
                    id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (p0);
                // Virtual dispatch for an exact TextContainer; nonvirtual on ThresholdClass for
                // managed subclasses, so a managed AddChild override that calls base does not loop
                // back into itself.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V"), __args);
                // Keeps the child wrapper alive until Java has received the argument.
                global::System.GC.KeepAlive (p0);
            }

        }

        /// <summary>
        /// Managed wrapper for the Java TextPath class. It exposes the href and startOffset fields
        /// directly and implements ITextChild through getTextRoot and setTextRoot.
        /// </summary>
        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextPath", DoNotGenerateAcw=true)]
        protected internal class TextPath : global::Com.Callenia.Androidsvg.SVG.TextContainer, global::Com.Callenia.Androidsvg.SVG.ITextChild
        {
            /// <summary>
            /// Field ID for the Java String field href, resolved on first access by either
            /// accessor.
            /// </summary>
            static IntPtr href_jfieldId;

            // Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPath']/field[@name='href']"


            [Register ("href")] public string? Href {
                get {
                    if (href_jfieldId == IntPtr.Zero)
                        href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
                    // GetString copies the Java string into a managed string and, given
                    // TransferLocalRef, releases the local reference it was handed.
                    return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, href_jfieldId), JniHandleOwnership.TransferLocalRef);
                }
                set {
                    if (href_jfieldId == IntPtr.Zero)
                        href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
                    // The managed string becomes a new Java string local reference, which is
                    // deleted in the finally block once the field holds it.
                    IntPtr value_local = JNIEnv.NewString (value);
                    try {
                        JNIEnv.SetField (Handle, href_jfieldId, value_local);
                    } finally {
                        JNIEnv.DeleteLocalRef (value_local);
                    }
                }
            }

            /// <summary>
            /// Field ID for the Java startOffset field of type Length, cached on first use.
            /// </summary>
            static IntPtr startOffset_jfieldId;

            // Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPath']/field[@name='startOffset']"


            [Register ("startOffset")] public global::Com.Callenia.Androidsvg.SVG.Length? StartOffset {
                get {
                    if (startOffset_jfieldId == IntPtr.Zero)
                        startOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "startOffset", "Lcom/callenia/androidsvg/SVG$Length;");
                    // Wraps the Length object held in the field, taking ownership of the local
                    // reference that GetObjectField returns.
                    return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, startOffset_jfieldId), JniHandleOwnership.TransferLocalRef);
                }
                set {
                    if (startOffset_jfieldId == IntPtr.Zero)
                        startOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "startOffset", "Lcom/callenia/androidsvg/SVG$Length;");
                    // Local reference to the Length's Java object, released once SetField is done
                    // whether or not it succeeds.
                    IntPtr value_local = JNIEnv.ToLocalJniHandle (value);
                    try {
                        JNIEnv.SetField (Handle, startOffset_jfieldId, value_local);
                    } finally {
                        JNIEnv.DeleteLocalRef (value_local);
                    }
                }
            }
            internal static new IntPtr java_class_handle;
            internal new static IntPtr class_ref {
                get {
                    // Caches the Java TextPath class in java_class_handle after the first lookup.
                    return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextPath", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override global::System.Type ThresholdType {
                get { return typeof (TextPath); }
            }

            /// <summary>
            /// Wraps an existing Java TextPath reference without creating a new peer.
            /// </summary>
            protected TextPath (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor;
            [Register (".ctor", "()V", "")]
            protected TextPath () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips construction when a handle was already assigned.
                if (Handle != IntPtr.Zero)
                    return;

                // Managed subclasses are constructed through their own Java class, not through the
                // TextPath class.
                if (GetType () != typeof (TextPath)) {
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), "()V"),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // Direct TextPath construction uses the cached no-argument constructor ID.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            }

            /// <summary>
            /// Delegate for the getTextRoot callback, created once by GetGetTextRootHandler.
            /// </summary>
            static Delegate cb_getTextRoot;

            static Delegate GetGetTextRootHandler ()
            {
                if (cb_getTextRoot == null)
                    cb_getTextRoot = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTextRoot);
                return cb_getTextRoot;
            }

            /// <summary>
            /// Called from Java for a managed override of the TextRoot getter; the result is
            /// converted to a local reference owned by Java.
            /// </summary>
            private static IntPtr n_GetTextRoot (IntPtr jnienv, IntPtr native__this)
            {
                global::Com.Callenia.Androidsvg.SVG.TextPath __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextPath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle (__this.TextRoot);
            }

            static Delegate cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;

            /// <summary>
            /// Static method IDs shared by all TextPath instances, as they are resolved against the
            /// fixed TextPath class.
            /// </summary>
            static IntPtr id_getTextRoot;
            static IntPtr id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;

            static Delegate GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler ()
            {
                if (cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == null)
                    cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_);
                return cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
            }

            /// <summary>
            /// Entry point for Java's setTextRoot on a peer whose managed subclass overrides the
            /// setter.
            /// </summary>
            private static void n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
            {
                global::Com.Callenia.Androidsvg.SVG.TextPath __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextPath> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                global::Com.Callenia.Androidsvg.SVG.ITextRoot p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (native_p0, JniHandleOwnership.DoNotTransfer)!;
                __this.TextRoot = p0;
            }

            /// <summary>
            /// Reads and writes go through the Java getTextRoot and setTextRoot methods on the
            /// peer.
            /// </summary>
            public virtual unsafe global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot {
                [Register ("getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;", "GetGetTextRootHandler")]
                get {
                    if (id_getTextRoot == IntPtr.Zero)
                        id_getTextRoot = JNIEnv.GetMethodID (class_ref, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;");

                    // A nonvirtual call on ThresholdClass is used for managed subclasses, so a
                    // subclass override that calls base reaches the Java implementation instead of
                    // recursing through n_GetTextRoot.
                    if (GetType () == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallObjectMethod (Handle, id_getTextRoot), JniHandleOwnership.TransferLocalRef);
                    else
                        return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;")), JniHandleOwnership.TransferLocalRef);
                }

                [Register ("setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V", "GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler")]
                set {
                    if (id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == IntPtr.Zero)
                        id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNIEnv.GetMethodID (class_ref, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V");
                    JValue* __args = stackalloc JValue [1];
                    __args [0] = new JValue (value);
                    // Same virtual or nonvirtual dispatch rule as the getter, using the
                    // stack-allocated argument built above.
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod  (Handle, id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_, __args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V"), __args);
                    // Keeps the root wrapper alive across the JNI call.
                    global::System.GC.KeepAlive (value);
                }
            }

        }

        [global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextPositionedContainer", DoNotGenerateAcw=true)]
        protected internal partial class TextPositionedContainer : global::Com.Callenia.Androidsvg.SVG.TextContainer
        {
            /// <summary>
            /// Field IDs for the four Java List fields, each resolved by the first accessor that
            /// needs it and shared by all instances.
            /// </summary>
            static IntPtr dx_jfieldId;
            static IntPtr dy_jfieldId;
            static IntPtr x_jfieldId;
            static IntPtr y_jfieldId;
            /// <summary>
            /// Cached handle of the Java TextPositionedContainer class, hiding the TextContainer
            /// handle.
            /// </summary>
            internal static new IntPtr java_class_handle;
            static IntPtr id_ctor;

            // Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']/field[@name='dx']"


            [Register ("dx")] public global::System.Collections.IList? Dx {
                get {
                    if (dx_jfieldId == IntPtr.Zero)
                        dx_jfieldId = JNIEnv.GetFieldID (class_ref, "dx", "Ljava/util/List;");
                    // JavaList.FromJniHandle wraps the Java List as a managed IList and takes over
                    // the local reference. Changes made through that IList go to the Java list
                    // itself.
                    return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, dx_jfieldId), JniHandleOwnership.TransferLocalRef);
                }
                set {
                    if (dx_jfieldId == IntPtr.Zero)
                        dx_jfieldId = JNIEnv.GetFieldID (class_ref, "dx", "Ljava/util/List;");
                    // Converts the managed IList into a Java List local reference, which is freed
                    // after SetField in the finally block.
                    IntPtr value_local = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
                    try {
                        JNIEnv.SetField (Handle, dx_jfieldId, value_local);
                    } finally {
                        JNIEnv.DeleteLocalRef (value_local);
                    }
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']/field[@name='dy']"


            [Register ("dy")] public global::System.Collections.IList? Dy {
                get {
                    if (dy_jfieldId == IntPtr.Zero)
                        dy_jfieldId = JNIEnv.GetFieldID (class_ref, "dy", "Ljava/util/List;");
                    // Same pattern as Dx: the returned IList is a wrapper over the Java dy list,
                    // and it takes ownership of the local reference.
                    return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, dy_jfieldId), JniHandleOwnership.TransferLocalRef);
                }
                set {
                    if (dy_jfieldId == IntPtr.Zero)
                        dy_jfieldId = JNIEnv.GetFieldID (class_ref, "dy", "Ljava/util/List;");
                    // The temporary Java list reference is deleted in the finally block, so an
                    // exception from SetField cannot leak it.
                    IntPtr value_local = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
                    try {
                        JNIEnv.SetField (Handle, dy_jfieldId, value_local);
                    } finally {
                        JNIEnv.DeleteLocalRef (value_local);
                    }
                }
            }

        }
    }
}
