/*
 * Managed wrappers that let C# code construct Java objects, read and write their fields and call
 * their methods through JNI, using JNIEnv for every step. Each wrapper holds a Java handle. Field
 * and method IDs are looked up on first use and cached in static fields, and class references come
 * from FindClass with a per-class cache. Local references made for arguments are deleted in
 * finally blocks, while results are passed to wrappers with TransferLocalRef so the wrappers own
 * them. Virtual members call Java normally for the exact wrapper type and non-virtually for
 * managed subclasses, and static n_ callbacks route calls from Java back into managed overrides.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG", DoNotGenerateAcw=true)]
	public partial class SVG : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']"
		protected internal partial class TextPositionedContainer : global::Com.Callenia.Androidsvg.SVG.TextContainer {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']/field[@name='x']"
			[Register ("x")]
			public global::System.Collections.IList X {
				get {
					// A zero ID means the field is not resolved yet. The first access pays for the
					// GetFieldID lookup by name and JNI signature, and later accesses reuse the
					// cached ID.
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Ljava/util/List;");
					// GetObjectField yields a new local reference. TransferLocalRef hands it to
					// the JavaList wrapper, which becomes responsible for deleting it, so repeated
					// reads do not pile up local references.
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, x_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Ljava/util/List;");
					// The managed list is turned into a Java list handle held as a local reference
					// that this setter owns and must release.
					IntPtr local_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x_jfieldId, local_value);
					} finally {
						// After SetField the Java field holds its own reference, so the local one
						// is deleted in finally whether SetField returns or throws. Keeping it
						// would fill the thread's JNI local reference table when the setter runs
						// in a long loop.
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']/field[@name='y']"
			[Register ("y")]
			public global::System.Collections.IList Y {
				// Same pattern as X, but for the y field. The two properties share class_ref and
				// keep separate cached field IDs.
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Ljava/util/List;");
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, y_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Ljava/util/List;");
					IntPtr local_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// FindClass stores a global class reference in java_class_handle on the first call and
			/// returns the cached one afterwards. Every field and method lookup in this class goes
			/// through this property.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextPositionedContainer", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the base binding code which Java class and
			/// managed type this wrapper stands for. Members compare GetType() with ThresholdType
			/// to choose between virtual and non-virtual Java calls.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (TextPositionedContainer); }
			}

			/// <summary>
			/// Used when a wrapper is built around a Java object that already exists. The handle
			/// and its ownership flag go straight to the base, and no Java constructor runs.
			/// </summary>
			protected TextPositionedContainer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextPositionedContainer']/constructor[@name='SVG.TextPositionedContainer' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected TextPositionedContainer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the Java object exists, for example when Java
				// created it and the runtime is now building the managed peer. Returning here
				// keeps a second Java object from being made.
				if (Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the object is created from the subclass's own type so
				// that Java gets the class generated for that subclass, whose methods call back
				// into managed overrides. Running the base constructor ID here would make a plain
				// Java object with no link to those overrides.
				if (GetType () != typeof (TextPositionedContainer)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance allocates the object and FinishCreateInstance runs its
					// constructor. SetHandle runs between the two, so the managed peer is already
					// bound when the Java constructor body executes.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For the exact type, the no-argument constructor ID is resolved once and cached.
				// The same two-step creation then runs that constructor on class_ref.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextRoot']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextRoot", DoNotGenerateAcw=true)]
		internal class ITextRootInvoker : global::Java.Lang.Object, global::Com.Callenia.Androidsvg.SVG.ITextRoot {

			/// <summary>
			/// Resolved once, when the type is first used, and kept for later calls. Validate
			/// checks every incoming handle against it.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextRoot");

			/// <summary>
			/// Per-instance global reference to the runtime class of the wrapped object, which can
			/// be any Java class implementing the interface. It is created in the constructor and
			/// freed in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Reports the object's runtime class held in class_ref rather than the interface
			/// class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ITextRootInvoker); }
			}

			/// <summary>
			/// Delegates to the generic Java.Lang.Object.GetObject so callers receive the interface
			/// type. The new modifier hides the inherited static method of the same name.
			/// </summary>
			public static new SVG.ITextRoot GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.ITextRoot> (handle, transfer);
			}

			/// <summary>
			/// Called as the base-constructor argument, so the check runs before the base stores
			/// the handle. A Java object that does not implement the interface is rejected with an
			/// InvalidCastException naming its actual class instead of being wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.callenia.androidsvg.SVG.TextRoot"));
				return handle;
			}

			/// <summary>
			/// Frees the per-instance class reference before the base releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				// Zeroing after the delete makes a second Dispose skip DeleteGlobalRef, so the
				// same global reference is never freed twice.
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate has already run as the base argument by the time this body reads Handle.
			/// </summary>
			public ITextRootInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				// GetObjectClass returns a local reference that is only valid until the current
				// native frame returns. It is promoted to a global reference for this wrapper's
				// lifetime, and the local one is dropped straight away.
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextSequence", DoNotGenerateAcw=true)]
		protected internal partial class TextSequence : global::Com.Callenia.Androidsvg.SVG.SvgObject, global::Com.Callenia.Androidsvg.SVG.ITextChild {
			/// <summary>
			/// Cached ID of the Java text field. It stays zero until the first get or set.
			/// </summary>
			static IntPtr text_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']/field[@name='text']"
			[Register ("text")]
			public string Text {
				get {
					if (text_jfieldId == IntPtr.Zero)
						text_jfieldId = JNIEnv.GetFieldID (class_ref, "text", "Ljava/lang/String;");
					// GetString converts the Java string to a managed string and, because of
					// TransferLocalRef, deletes the local reference returned by GetObjectField.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, text_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (text_jfieldId == IntPtr.Zero)
						text_jfieldId = JNIEnv.GetFieldID (class_ref, "text", "Ljava/lang/String;");
					// NewString creates a Java string as a local reference. It is freed in finally
					// after SetField, because the field keeps its own reference.
					IntPtr local_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, text_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// The new modifier hides the inherited static so that this class caches its own Java
			/// class reference in a separate slot instead of sharing the inherited one.
			/// </summary>
			internal static new IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$TextSequence", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (TextSequence); }
			}

			/// <summary>
			/// Wrap-existing constructor, following the same pattern as the other classes here.
			/// </summary>
			protected TextSequence (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the Java constructor that takes one String.
			/// </summary>
			static IntPtr id_ctor_Ljava_lang_String_;

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']/constructor[@name='SVG.TextSequence' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe TextSequence (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips construction when a Java object is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				// The string is converted before either branch so that both constructor paths
				// share one argument array. The finally block frees it on every path, including
				// the early return for subclasses and any exception.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// One JValue on the stack holds the string handle. It only has to outlive the
					// constructor call, which finishes before this method returns.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Managed subclasses are constructed through their own type and the String
					// signature, so the Java object belongs to the subclass's generated class.
					if (GetType () != typeof (TextSequence)) {
						SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", __args), JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", __args);
						return;
					}

					if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
						id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
					// Exact-type path: the cached String constructor ID is used on class_ref with
					// the same argument array.
					SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached Java method ID for getTextRoot. Zero means it has not been looked up yet.
			/// </summary>
			static IntPtr id_getTextRoot;
			/// <summary>
			/// Cached callback delegate. The Register attribute on the getter refers to it through
			/// GetGetTextRootHandler.
			/// </summary>
			static Delegate cb_getTextRoot;
#pragma warning disable 0169
			/// <summary>
			/// Returns the delegate the runtime registers for Java's getTextRoot on managed
			/// subclasses. Keeping it in a static field stops the garbage collector from freeing a
			/// delegate that native code still points to.
			/// </summary>
			static Delegate GetGetTextRootHandler ()
			{
				if (cb_getTextRoot == null)
					cb_getTextRoot = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTextRoot);
				return cb_getTextRoot;
			}

			/// <summary>
			/// Entry point when Java calls getTextRoot on an object backed by a managed subclass.
			/// It finds the managed peer of native__this, reads TextRoot (which may be overridden),
			/// and returns the result to Java as a new local reference.
			/// </summary>
			static IntPtr n_GetTextRoot (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer is used because the this reference belongs to the JNI call frame
				// and must not be deleted by managed code.
				global::Com.Callenia.Androidsvg.SVG.TextSequence __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextSequence> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.TextRoot);
			}
#pragma warning restore 0169

			static IntPtr id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
			static Delegate cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
#pragma warning disable 0169
			/// <summary>
			/// Setter counterpart of GetGetTextRootHandler, cached in a static field for the same
			/// reason.
			/// </summary>
			static Delegate GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler ()
			{
				if (cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == null)
					cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_);
				return cb_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_;
			}

			/// <summary>
			/// Java-to-managed entry for setTextRoot. The receiver and the argument are both
			/// borrowed JNI references, so neither is taken over. Assigning through the managed
			/// setter lets an override see the call.
			/// </summary>
			static void n_SetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.TextSequence __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextSequence> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.ITextRoot p0 = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.ITextRoot> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.TextRoot = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// Virtual property, so managed subclasses can override getTextRoot and setTextRoot.
			/// This implementation forwards to the Java methods.
			/// </summary>
			public virtual unsafe global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']/method[@name='getTextRoot' and count(parameter)=0]"
				[Register ("getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;", "GetGetTextRootHandler")]
				get {
					if (id_getTextRoot == IntPtr.Zero)
						id_getTextRoot = JNIEnv.GetMethodID (class_ref, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;");
					// If the instance is exactly TextSequence, a normal virtual Java call is made.
					// A managed subclass's Java class routes getTextRoot back into managed code,
					// so a virtual call from base.TextRoot would land in the override again and
					// recurse. The non-virtual call on ThresholdClass runs the Java class's own
					// method instead, and that branch looks up the method ID on each call.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallObjectMethod (Handle, id_getTextRoot), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.ITextRoot> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;")), JniHandleOwnership.TransferLocalRef);
				}
				// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']/method[@name='setTextRoot' and count(parameter)=1 and parameter[1][@type='com.callenia.androidsvg.SVG.TextRoot']]"
				[Register ("setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V", "GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler")]
				set {
					if (id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ == IntPtr.Zero)
						id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_ = JNIEnv.GetMethodID (class_ref, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V");
					// One stack JValue carries the Java handle of the value being assigned.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V"), __args);
					// The argument array holds only a raw handle. KeepAlive stops the managed
					// wrapper, and with it that handle, from being collected and released before
					// the Java call returns.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// Cached method ID for toString, resolved on the first call.
			/// </summary>
			static IntPtr id_toString;
			static Delegate cb_toString;
#pragma warning disable 0169
			/// <summary>
			/// Caches the delegate for Java's toString callback and keeps it reachable for as long
			/// as the class is loaded.
			/// </summary>
			static Delegate GetToStringHandler ()
			{
				if (cb_toString == null)
					cb_toString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToString);
				return cb_toString;
			}

			/// <summary>
			/// Java-to-managed entry for toString. It calls the managed ToString, which may be
			/// overridden, and returns the result to Java as a new Java string local reference.
			/// </summary>
			static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.TextSequence __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.TextSequence> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.ToString ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.TextSequence']/method[@name='toString' and count(parameter)=0]"
			[Register ("toString", "()Ljava/lang/String;", "GetToStringHandler")]
			public override string ToString ()
			{
				// Uses the same virtual/non-virtual split as TextRoot. A subclass's
				// base.ToString() reaches the Java toString non-virtually and does not loop back
				// into the managed override.
				if (id_toString == IntPtr.Zero)
					id_toString = JNIEnv.GetMethodID (class_ref, "toString", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_toString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "toString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Unit", DoNotGenerateAcw=true)]
		public sealed partial class Unit : global::Java.Lang.Enum {
			/// <summary>
			/// Each enum constant has its own cached static field ID, resolved against class_ref by
			/// the constant's name and enum signature on first read.
			/// </summary>
			static IntPtr cm_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='cm']"
			[Register ("cm")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Cm {
				get {
					if (cm_jfieldId == IntPtr.Zero)
						cm_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "cm", "Lcom/callenia/androidsvg/SVG$Unit;");
					// GetStaticObjectField returns a local reference that GetObject takes over
					// through TransferLocalRef. Each read therefore returns a managed Unit for the
					// Java enum constant without leaking a reference.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, cm_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr em_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='em']"
			[Register ("em")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Em {
				get {
					if (em_jfieldId == IntPtr.Zero)
						em_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "em", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup as Cm, for the em constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, em_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr ex_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='ex']"
			[Register ("ex")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Ex {
				get {
					if (ex_jfieldId == IntPtr.Zero)
						ex_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ex", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the ex constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, ex_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr in_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='in']"
			[Register ("in")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit In {
				get {
					if (in_jfieldId == IntPtr.Zero)
						in_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "in", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the in constant. In C# this becomes In, because in is a
					// keyword.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, in_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr mm_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='mm']"
			[Register ("mm")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Mm {
				get {
					if (mm_jfieldId == IntPtr.Zero)
						mm_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mm", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the mm constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, mm_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr pc_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='pc']"
			[Register ("pc")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Pc {
				get {
					if (pc_jfieldId == IntPtr.Zero)
						pc_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "pc", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the pc constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, pc_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr percent_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='percent']"
			[Register ("percent")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Percent {
				get {
					if (percent_jfieldId == IntPtr.Zero)
						percent_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "percent", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the percent constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, percent_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr pt_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='pt']"
			[Register ("pt")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Pt {
				get {
					if (pt_jfieldId == IntPtr.Zero)
						pt_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "pt", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the pt constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, pt_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr px_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/field[@name='px']"
			[Register ("px")]
			public static global::Com.Callenia.Androidsvg.SVG.Unit Px {
				get {
					if (px_jfieldId == IntPtr.Zero)
						px_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "px", "Lcom/callenia/androidsvg/SVG$Unit;");
					// Same lookup, for the px constant.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.GetStaticObjectField (class_ref, px_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cache for the Java enum class reference, filled by FindClass below and used by every
			/// static lookup in Unit.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Unit", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Unit); }
			}

			/// <summary>
			/// Internal wrap-existing constructor. Public code gets Unit values from the constant
			/// getters, ValueOf or Values.
			/// </summary>
			internal Unit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Unit;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Unit ValueOf (string p0)
			{
				// Calls the Java enum's static valueOf, which maps a constant's exact name to that
				// constant; for example, passing "mm" returns the same constant as Mm. Java throws
				// for a name that matches no constant.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Unit;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					var __rm = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __rm;
				} finally {
					// The argument string is freed whether the call returns or throws. By this
					// point the result already belongs to the returned wrapper.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Unit']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/callenia/androidsvg/SVG$Unit;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.SVG.Unit[] Values ()
			{
				// Calls the Java static values(), which returns a new array of every constant in
				// declaration order. GetArray converts it into a managed Unit array and, because
				// of TransferLocalRef, deletes the Java array's local reference.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Unit;");
				return (global::Com.Callenia.Androidsvg.SVG.Unit[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Unit));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Use", DoNotGenerateAcw=true)]
		protected internal partial class Use : global::Com.Callenia.Androidsvg.SVG.Group {
			/// <summary>
			/// Cached ID of the Java height field, which holds a Length object.
			/// </summary>
			static IntPtr height_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/field[@name='height']"
			[Register ("height")]
			public global::Com.Callenia.Androidsvg.SVG.Length Height {
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					// Wraps whatever Length object the Java field holds at the moment of the call.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, height_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					// ToLocalJniHandle makes a local reference to the Java object behind value.
					// This setter passes it to SetField and then deletes it.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, height_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// Cached ID of the Java href string field.
			/// </summary>
			static IntPtr href_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/field[@name='href']"
			[Register ("href")]
			public string Href {
				get {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					// Same string handling as TextSequence.Text. The local reference from
					// GetObjectField is released by GetString.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, href_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetFieldID (class_ref, "href", "Ljava/lang/String;");
					// The Java string made here is a local reference that is freed in finally once
					// the field has stored it.
					IntPtr local_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, href_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// Cached ID of the Java width field, handled the same way as height.
			/// </summary>
			static IntPtr width_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/field[@name='width']"
			[Register ("width")]
			public global::Com.Callenia.Androidsvg.SVG.Length Width {
				get {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, width_jfieldId), JniHandleOwnership.TransferLocalRef);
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

			/// <summary>
			/// Cached ID of this class's x field. It is a single Length, unlike the list-valued x
			/// of TextPositionedContainer, so the two use different signatures.
			/// </summary>
			static IntPtr x_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/field[@name='x']"
			[Register ("x")]
			public global::Com.Callenia.Androidsvg.SVG.Length X {
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x_jfieldId), JniHandleOwnership.TransferLocalRef);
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

			/// <summary>
			/// Cached ID of the Java y field, which is a single Length like x.
			/// </summary>
			static IntPtr y_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/field[@name='y']"
			[Register ("y")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y {
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y_jfieldId), JniHandleOwnership.TransferLocalRef);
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

			/// <summary>
			/// Hides the inherited handle so that Use caches its own class reference separately
			/// from Group.
			/// </summary>
			internal static new IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Use", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Use); }
			}

			/// <summary>
			/// Wrap-existing constructor for handles that come from Java.
			/// </summary>
			protected Use (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the no-argument Java constructor of Use.
			/// </summary>
			static IntPtr id_ctor;

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Use']/constructor[@name='SVG.Use' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Use () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A bound handle means the Java side already made the object, so nothing more is
				// created.
				if (Handle != IntPtr.Zero)
					return;

				// Managed subclasses get an instance of their own generated Java class so that
				// overrides can be reached from Java.
				if (GetType () != typeof (Use)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Exact-type path: the constructor ID is resolved once, and the object is then
				// created in the usual two steps.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.View']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$View", DoNotGenerateAcw=true)]
		protected internal partial class View : global::Com.Callenia.Androidsvg.SVG.SvgViewBoxContainer, global::Com.Callenia.Androidsvg.SVG.INotDirectlyRendered {
			/// <summary>
			/// View keeps its own class-reference cache and hides the inherited one.
			/// </summary>
			internal static new IntPtr java_class_handle;

			static IntPtr id_ctor;

			/// <summary>
			/// Resolves and caches the Java View class through java_class_handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$View", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points the base binding code at the Java View class for this wrapper's calls.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

		}
	}
}
