/*
 * Exposes Java SVG document-model classes to C# through JNI: each wrapper holds a handle to a Java
 * object and turns property reads and writes into Java field reads, field writes or method calls.
 * Field and method IDs are looked up on first use and cached in static fields. Class handles are
 * found by name and cached through a ref field. Getters hand the returned local refs to the
 * wrapper to own, while setters delete the local refs they create in finally blocks. The n_ static
 * methods run the other way, letting Java reach managed overrides, and the invoker wraps a Java
 * object known only through its container interface.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG", DoNotGenerateAcw=true)]
	public partial class SVG : Java.Lang.Object {

		protected internal partial class SvgConditionalElement : global::Com.Callenia.Androidsvg.SVG.SvgElement, global::Com.Callenia.Androidsvg.SVG.ISvgConditional {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgConditionalElement']/method[@name='getSystemLanguage' and count(parameter)=0]"
			public virtual unsafe global::System.Collections.Generic.ICollection<string> SystemLanguage {
				// Reads the Java method's Set result and wraps it as a string collection; each
				// read makes a fresh JNI call, so changes made on the Java side are seen.
				[Register ("getSystemLanguage", "()Ljava/util/Set;", "GetGetSystemLanguageHandler")]
				get {
					// The method ID is resolved once against this binding's own Java class and
					// then reused by later calls.
					if (id_getSystemLanguage == IntPtr.Zero)
						id_getSystemLanguage = JNIEnv.GetMethodID (class_ref, "getSystemLanguage", "()Ljava/util/Set;");

					// When the instance is exactly the bound type, a normal virtual call is made.
					// For a managed subclass, the call is non-virtual on ThresholdClass so that it
					// reaches the Java implementation and does not loop back into a managed
					// override.
					if (GetType () == ThresholdType)
						return global::Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getSystemLanguage), JniHandleOwnership.TransferLocalRef);
					else
						return global::Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSystemLanguage", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				// Converts the managed collection to a Java Set, passes it to the Java setter,
				// then frees the temporary reference.
				[Register ("setSystemLanguage", "(Ljava/util/Set;)V", "GetSetSystemLanguage_Ljava_util_Set_Handler")]
				set {
					if (id_setSystemLanguage_Ljava_util_Set_ == IntPtr.Zero)
						id_setSystemLanguage_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setSystemLanguage", "(Ljava/util/Set;)V");
					// Produces a local reference that this setter owns, which is why the finally
					// block deletes it.
					IntPtr native_value = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						// The single argument is placed in a stack-allocated JValue array, which
						// lives only for this call and needs no cleanup.
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						// The same virtual versus non-virtual choice as the getter, for the same
						// reason.
						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod  (Handle, id_setSystemLanguage_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSystemLanguage", "(Ljava/util/Set;)V"), __args);
					} finally {
						// Deleting the local ref in finally keeps it from piling up in the JNI
						// local reference table even if the call throws.
						JNIEnv.DeleteLocalRef (native_value);
						// Keeps the managed collection reachable until the Java call has finished
						// using the handle made from it.
						GC.KeepAlive (value);
					}
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Entry point for Java calls into a managed override of the setter. It wraps both raw
			/// handles without taking ownership, because Java still owns those references.
			/// </summary>
			static void n_SetSystemLanguage_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Finds or creates the managed peer for the Java receiver; DoNotTransfer leaves
				// the caller's reference untouched.
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The incoming Set is wrapped as an ICollection view, with the reference left
				// under Java's ownership.
				global::System.Collections.Generic.ICollection<string> p0 = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				// Assigning through the property sends the call to the managed override, if one
				// exists.
				__this.SystemLanguage = p0;
			}
#pragma warning restore 0169
		}

		/// <summary>
		/// Wraps a Java object that is known only through the container interface. Children and
		/// AddChild go straight to that object, and Java-to-managed callbacks run through the n_
		/// handlers.
		/// </summary>
		[Register ("com/callenia/androidsvg/SVG$SvgContainer", DoNotGenerateAcw=true)]
		internal class ISvgContainerInvoker : global::Java.Lang.Object, global::Com.Callenia.Androidsvg.SVG.ISvgContainer {

			/// <summary>
			/// Global ref to the wrapped object's runtime class, held per instance so that method
			/// IDs resolve against the actual implementing class.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed peer for a handle as the interface type, honouring the given
			/// ownership transfer.
			/// </summary>
			public static global::Com.Callenia.Androidsvg.SVG.ISvgContainer GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgContainer> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes the handle. It throws InvalidCastException
			/// when the Java object does not implement the container interface, so a wrong handle
			/// is never wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.callenia.androidsvg.SVG.SvgContainer"));
				return handle;
			}

			/// <summary>
			/// Releases the class global ref before base disposal.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				// The guard and the zeroing afterwards mean a second Dispose does not delete the
				// same global ref twice.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs inside the base call, so an incompatible handle fails before any state
			/// is stored.
			/// </summary>
			public ISvgContainerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local ref, which is promoted to a global ref so it can
				// outlive this call and then deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed getChildren callback, created on first
			/// request.
			/// </summary>
			static Delegate cb_getChildren;
#pragma warning disable 0169
			/// <summary>
			/// Builds the native callback wrapper once and returns the same instance afterwards.
			/// </summary>
			static Delegate GetGetChildrenHandler ()
			{
				if (cb_getChildren == null)
					cb_getChildren = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChildren);
				return cb_getChildren;
			}

			/// <summary>
			/// Called from Java. It reads Children from the managed peer and returns a new local
			/// handle to a Java List, which becomes the JNI return value.
			/// </summary>
			static IntPtr n_GetChildren (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.ISvgContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return global::Android.Runtime.JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.ToLocalJniHandle (__this.Children);
			}
#pragma warning restore 0169

			/// <summary>
			/// Instance-level rather than static, because the ID comes from this instance's
			/// class_ref, which can differ between wrapped objects.
			/// </summary>
			IntPtr id_getChildren;
			/// <summary>
			/// Each read calls the Java getChildren method and wraps the returned list, taking
			/// ownership of its local reference.
			/// </summary>
			public unsafe global::System.Collections.Generic.IList<global::Com.Callenia.Androidsvg.SVG.SvgObject> Children {
				get {
					if (id_getChildren == IntPtr.Zero)
						id_getChildren = JNIEnv.GetMethodID (class_ref, "getChildren", "()Ljava/util/List;");
					return global::Android.Runtime.JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getChildren), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed addChild callback.
			/// </summary>
			static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
#pragma warning disable 0169
			static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
			{
				if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
					cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
				return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			}

			/// <summary>
			/// Called from Java. It wraps the receiver and the child without taking ownership, then
			/// forwards to the managed AddChild.
			/// </summary>
			static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.ISvgContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddChild (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for addChild, resolved against this instance's class on first use.
			/// </summary>
			IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			public unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0)
			{
				if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
					id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");
				// The child is passed as a one-element JValue array. The call is always virtual,
				// since this invoker only ever forwards to the Java object.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
			}

			/// <summary>
			/// Class handle for the container interface, looked up once when the type is first
			/// initialised; Validate uses it for its instance-of check.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgContainer");

			/// <summary>
			/// Reports the instance's own runtime class as the threshold, which ties threshold
			/// lookups to the wrapped object.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ISvgContainerInvoker); }
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElement']"
		[Register ("com/callenia/androidsvg/SVG$SvgElement", DoNotGenerateAcw=true)]
		public class SvgElement : global::Com.Callenia.Androidsvg.SVG.SvgElementBase {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElement']/field[@name='boundingBox']"
			[Register ("boundingBox")]
			public global::Com.Callenia.Androidsvg.SVG.Box BoundingBox {
				// Reads the Java boundingBox field directly; no Java getter method is invoked.
				get {
					if (boundingBox_jfieldId == IntPtr.Zero)
						boundingBox_jfieldId = JNIEnv.GetFieldID (class_ref, "boundingBox", "Lcom/callenia/androidsvg/SVG$Box;");
					// The field read yields a local ref, and TransferLocalRef hands it to the
					// returned wrapper to manage.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Box> (JNIEnv.GetObjectField (Handle, boundingBox_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				// Writes the Java field directly, so any logic in a Java setter is bypassed.
				set {
					if (boundingBox_jfieldId == IntPtr.Zero)
						boundingBox_jfieldId = JNIEnv.GetFieldID (class_ref, "boundingBox", "Lcom/callenia/androidsvg/SVG$Box;");
					// A temporary local ref is made for the value and deleted in finally once the
					// field holds its own reference.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, boundingBox_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElement']/constructor[@name='SVG.SvgElement' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected SvgElement () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a handle is already attached, the Java object exists and creating another one
				// is skipped.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a managed subclass, the Java instance is created from the subclass's own
					// Java type using its no-argument constructor, so Java sees the derived type.
					if (GetType () != typeof (SvgElement)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}
					// Only the exact binding type reaches this path, which uses the cached
					// no-argument constructor ID of the SvgElement Java class.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// Creation runs in two steps: StartCreateInstance makes the object and
					// SetHandle attaches it before FinishCreateInstance runs the constructor.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			/// <summary>
			/// Cached class handle for SvgElement; 'new' hides the inherited field so each level
			/// keeps its own class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Resolves the Java class by name on first access and caches it in java_class_handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgElement", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold members tell the base wrapper which Java class and managed type count as
			/// this binding's own, which drives the virtual versus non-virtual choice.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SvgElement); }
			}

			/// <summary>
			/// Wraps an existing Java object instead of creating one; transfer decides whether the
			/// wrapper takes ownership of the reference.
			/// </summary>
			protected SvgElement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static IDs are shared by all instances, which works because they are resolved
			/// against the fixed SvgElement class.
			/// </summary>
			static IntPtr id_ctor;
			static IntPtr boundingBox_jfieldId;
		}

		/// <summary>
		/// Binds the base element class, whose style, class-name, id and whitespace fields are
		/// exposed as direct Java field accessors.
		/// </summary>
		[Register ("com/callenia/androidsvg/SVG$SvgElementBase", DoNotGenerateAcw=true)]
		public class SvgElementBase : global::Com.Callenia.Androidsvg.SVG.SvgObject {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/field[@name='baseStyle']"
			[Register ("baseStyle")]
			public global::Com.Callenia.Androidsvg.SVG.Style BaseStyle {
				get {
					if (baseStyle_jfieldId == IntPtr.Zero)
						baseStyle_jfieldId = JNIEnv.GetFieldID (class_ref, "baseStyle", "Lcom/callenia/androidsvg/SVG$Style;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style> (JNIEnv.GetObjectField (Handle, baseStyle_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (baseStyle_jfieldId == IntPtr.Zero)
						baseStyle_jfieldId = JNIEnv.GetFieldID (class_ref, "baseStyle", "Lcom/callenia/androidsvg/SVG$Style;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, baseStyle_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/field[@name='classNames']"
			[Register ("classNames")]
			public global::System.Collections.IList ClassNames {
				// The field is a raw java.util.List, so it is surfaced as a non-generic IList with
				// untyped entries.
				get {
					if (classNames_jfieldId == IntPtr.Zero)
						classNames_jfieldId = JNIEnv.GetFieldID (class_ref, "classNames", "Ljava/util/List;");
					// Returns a live view of the Java list, so changes made through it affect the
					// element's field.
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, classNames_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (classNames_jfieldId == IntPtr.Zero)
						classNames_jfieldId = JNIEnv.GetFieldID (class_ref, "classNames", "Ljava/util/List;");
					// Converts the managed list to a local Java List handle, which is freed after
					// the field takes its reference.
					IntPtr local_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, classNames_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/field[@name='id']"
			[Register ("id")]
			public string Id {
				// The Java string is copied into a managed string, and its local ref is released
				// by the transfer.
				get {
					if (id_jfieldId == IntPtr.Zero)
						id_jfieldId = JNIEnv.GetFieldID (class_ref, "id", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, id_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_jfieldId == IntPtr.Zero)
						id_jfieldId = JNIEnv.GetFieldID (class_ref, "id", "Ljava/lang/String;");
					// NewString creates a Java string local ref for the value, which is deleted
					// once the field holds its own reference.
					IntPtr jnienv_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, id_jfieldId, jnienv_value);
					} finally {
						JNIEnv.DeleteLocalRef (jnienv_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/field[@name='spacePreserve']"
			[Register ("spacePreserve")]
			public global::Java.Lang.Boolean SpacePreserve {
				// The field is a boxed Java Boolean, so unlike a primitive it can also hold null.
				get {
					if (spacePreserve_jfieldId == IntPtr.Zero)
						spacePreserve_jfieldId = JNIEnv.GetFieldID (class_ref, "spacePreserve", "Ljava/lang/Boolean;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.GetObjectField (Handle, spacePreserve_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (spacePreserve_jfieldId == IntPtr.Zero)
						spacePreserve_jfieldId = JNIEnv.GetFieldID (class_ref, "spacePreserve", "Ljava/lang/Boolean;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, spacePreserve_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/field[@name='style']"
			[Register ("style")]
			public global::Com.Callenia.Androidsvg.SVG.Style Style {
				get {
					if (style_jfieldId == IntPtr.Zero)
						style_jfieldId = JNIEnv.GetFieldID (class_ref, "style", "Lcom/callenia/androidsvg/SVG$Style;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style> (JNIEnv.GetObjectField (Handle, style_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (style_jfieldId == IntPtr.Zero)
						style_jfieldId = JNIEnv.GetFieldID (class_ref, "style", "Lcom/callenia/androidsvg/SVG$Style;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, style_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgElementBase']/constructor[@name='SVG.SvgElementBase' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected SvgElementBase () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same creation logic as the SvgElement constructor, applied to the SvgElementBase
				// Java class.
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (SvgElementBase)) {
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
			/// Separate cached class handle, hiding the one inherited from SvgObject.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgElementBase", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SvgElementBase); }
			}

			protected SvgElementBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			static IntPtr baseStyle_jfieldId;
			static IntPtr classNames_jfieldId;
			static IntPtr id_jfieldId;
			static IntPtr spacePreserve_jfieldId;
			static IntPtr style_jfieldId;
		}

		/// <summary>
		/// Binds the linear gradient element. Its four endpoint coordinates are Length objects read
		/// and written straight from the Java fields.
		/// </summary>
		[Register ("com/callenia/androidsvg/SVG$SvgLinearGradient", DoNotGenerateAcw=true)]
		protected internal class SvgLinearGradient : global::Com.Callenia.Androidsvg.SVG.GradientElement {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgLinearGradient']/field[@name='x1']"
			[Register ("x1")]
			public global::Com.Callenia.Androidsvg.SVG.Length X1 {
				// Each coordinate accessor caches its own field ID and follows the same local-ref
				// ownership rules as the other field wrappers.
				get {
					if (x1_jfieldId == IntPtr.Zero)
						x1_jfieldId = JNIEnv.GetFieldID (class_ref, "x1", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x1_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (x1_jfieldId == IntPtr.Zero)
						x1_jfieldId = JNIEnv.GetFieldID (class_ref, "x1", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x1_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgLinearGradient']/field[@name='x2']"
			[Register ("x2")]
			public global::Com.Callenia.Androidsvg.SVG.Length X2 {
				get {
					if (x2_jfieldId == IntPtr.Zero)
						x2_jfieldId = JNIEnv.GetFieldID (class_ref, "x2", "Lcom/callenia/androidsvg/SVG$Length;");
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

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgLinearGradient']/field[@name='y1']"
			[Register ("y1")]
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

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgLinearGradient']/field[@name='y2']"
			[Register ("y2")]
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

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgLinearGradient']/constructor[@name='SVG.SvgLinearGradient' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected SvgLinearGradient () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same creation logic as the other constructors, applied to the SvgLinearGradient
				// Java class.
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (SvgLinearGradient)) {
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

			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgLinearGradient", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SvgLinearGradient); }
			}

			protected SvgLinearGradient (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			static IntPtr x1_jfieldId;
			static IntPtr x2_jfieldId;
			static IntPtr y1_jfieldId;
			static IntPtr y2_jfieldId;
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgObject']"
		[Register ("com/callenia/androidsvg/SVG$SvgObject", DoNotGenerateAcw=true)]
		public class SvgObject : Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgObject']/field[@name='document']"
			[Register ("document")]
			public global::Com.Callenia.Androidsvg.SVG Document {
				// Reads and writes the Java document field, which points back to the owning SVG
				// object.
				get {
					if (document_jfieldId == IntPtr.Zero)
						document_jfieldId = JNIEnv.GetFieldID (class_ref, "document", "Lcom/callenia/androidsvg/SVG;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG> (JNIEnv.GetObjectField (Handle, document_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (document_jfieldId == IntPtr.Zero)
						document_jfieldId = JNIEnv.GetFieldID (class_ref, "document", "Lcom/callenia/androidsvg/SVG;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, document_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgObject']/field[@name='parent']"
			[Register ("parent")]
			public global::Com.Callenia.Androidsvg.SVG.ISvgContainer Parent {
				// The field's declared type is the container interface, so reads come back as
				// ISvgContainer, wrapped through its invoker when no other managed peer exists.
				get {
					if (parent_jfieldId == IntPtr.Zero)
						parent_jfieldId = JNIEnv.GetFieldID (class_ref, "parent", "Lcom/callenia/androidsvg/SVG$SvgContainer;");
					// The parent's local ref is handed to the returned wrapper to manage.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.ISvgContainer> (JNIEnv.GetObjectField (Handle, parent_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (parent_jfieldId == IntPtr.Zero)
						parent_jfieldId = JNIEnv.GetFieldID (class_ref, "parent", "Lcom/callenia/androidsvg/SVG$SvgContainer;");
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, parent_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgObject']/constructor[@name='SVG.SvgObject' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected SvgObject () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same creation logic as the other constructors, applied to the SvgObject Java
				// class.
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (SvgObject)) {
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
			/// Declared without 'new', because SvgObject is the root of these element wrappers;
			/// subclasses hide it with their own.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgObject", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SvgObject); }
			}

			protected SvgObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			static IntPtr document_jfieldId;
			static IntPtr parent_jfieldId;
		}

		[Register ("com/callenia/androidsvg/SVG$SvgPaint", DoNotGenerateAcw=true)]
		public abstract partial class SvgPaint : Java.Lang.Object, Java.Lang.ICloneable {

			/// <summary>
			/// Cached class handle for the abstract paint type, resolved by name on first access.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgPaint", ref java_class_handle);
				}
			}

			/// <summary>
			/// The threshold class and type let managed subclasses of the abstract paint wrapper
			/// call the Java implementations non-virtually.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SvgPaint); }
			}

			/// <summary>
			/// The only constructor wraps an existing Java object; this abstract binding has no
			/// constructor that creates a Java instance.
			/// </summary>
			protected SvgPaint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			static IntPtr id_ctor;
		}
	}
}
