/*
 * Binds the Java SVG conditional-container element to .NET over JNI. The nested invoker class
 * forwards the conditional-attribute properties of any Java object that implements the interface,
 * and SvgConditionalContainer exposes the same properties plus its child list. Each managed getter
 * or setter looks up a Java method ID on first use, caches it in a static field, turns arguments
 * into JNI local references and calls into Java. In the other direction, each static Get...Handler
 * builds and caches a delegate around an n_ callback, which Java invokes to reach a managed
 * override; the callback finds the managed peer and converts values across. Method IDs and
 * delegates are static, so all instances share them.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Object = Java.Lang.Object;

#endregion

namespace Com.Callenia.Androidsvg
{
	/// <summary>
	/// Wrapper class that exposes the SVG model.
	/// </summary>
	public partial class SVG : Object
	{
		internal partial class ISvgConditionalInvoker : Object, ISvgConditional
		{
			/// <summary>
			/// The invoker makes plain virtual calls because it only stands in for a Java object
			/// and has no managed override it would need to route around.
			/// </summary>
			public unsafe string RequiredExtensions {
				get {
					// A zero ID means the method has not been resolved yet. The first access does
					// the lookup, and every later call on any instance reuses the result.
					if (id_getRequiredExtensions == IntPtr.Zero)
						id_getRequiredExtensions = JNIEnv.GetMethodID (class_ref, "getRequiredExtensions", "()Ljava/lang/String;");
					// TransferLocalRef hands the returned local reference to GetString, which
					// reads it into a managed string and takes over releasing it, so no reference
					// is left behind per call.
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredExtensions), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_setRequiredExtensions_Ljava_lang_String_ == IntPtr.Zero)
						id_setRequiredExtensions_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setRequiredExtensions", "(Ljava/lang/String;)V");
					// The managed string becomes a new Java string reached through a local
					// reference, and that reference must be freed once the call is done.
					IntPtr native_value = JNIEnv.NewString (value);
					// stackalloc keeps the one-element argument array on the stack, so no heap
					// allocation is made per call. The pointer is only valid inside this accessor.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredExtensions_Ljava_lang_String_, __args);
					// Frees the local reference made above. Without this, repeated sets from a
					// thread that stays in managed code would keep filling that thread's local
					// reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Register attributes name handler factories like this one, and the runtime calls them
			/// when it binds a Java native method to a managed override. Caching the delegate in a
			/// static field means it is built once and stays reachable while Java holds the
			/// binding.
			/// </summary>
			static Delegate GetGetRequiredFeaturesHandler ()
			{
				if (cb_getRequiredFeatures == null)
					cb_getRequiredFeatures = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFeatures);
				return cb_getRequiredFeatures;
			}

			/// <summary>
			/// Java calls this when it needs the managed value. DoNotTransfer is used because the
			/// reference to the Java object belongs to the caller and must not be released here.
			/// </summary>
			static IntPtr n_GetRequiredFeatures (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed collection is converted to a Java set handle and returned as a local
				// reference, which Java owns after the return.
				return JavaSet<string>.ToLocalJniHandle (__this.RequiredFeatures);
			}

			static Delegate GetSetRequiredFeatures_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFeatures_Ljava_util_Set_ == null)
					cb_setRequiredFeatures_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFeatures_Ljava_util_Set_);
				return cb_setRequiredFeatures_Ljava_util_Set_;
			}

			/// <summary>
			/// Both incoming references are borrowed from the Java caller, so each is wrapped with
			/// DoNotTransfer and never released here.
			/// </summary>
			static void n_SetRequiredFeatures_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFeatures = p0;
			}

			/// <summary>
			/// The property round-trips a Java Set through JavaSet&lt;string&gt;. The getter wraps
			/// the set handle that Java returns, and the setter turns the managed collection into a
			/// set handle for the length of one call.
			/// </summary>
			public unsafe ICollection<string> RequiredFeatures {
				get {
					if (id_getRequiredFeatures == IntPtr.Zero)
						id_getRequiredFeatures = JNIEnv.GetMethodID (class_ref, "getRequiredFeatures", "()Ljava/util/Set;");
					// The Java-returned local reference is owned by the wrapper from here on.
					return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredFeatures), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_setRequiredFeatures_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFeatures_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFeatures", "(Ljava/util/Set;)V");
					// ToLocalJniHandle yields a local reference the setter owns, and the setter
					// deletes it after the call.
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredFeatures_Ljava_util_Set_, __args);
					// Same cleanup as the string setter; each set creates one local reference and
					// releases it.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Font, format and language properties below follow the RequiredFeatures pattern
			/// exactly, each with its own cached delegate and method IDs.
			/// </summary>
			static Delegate GetGetRequiredFontsHandler ()
			{
				if (cb_getRequiredFonts == null)
					cb_getRequiredFonts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFonts);
				return cb_getRequiredFonts;
			}

			/// <summary>
			/// Converts the managed font set for a Java caller; ownership of the returned local
			/// reference passes to Java.
			/// </summary>
			static IntPtr n_GetRequiredFonts (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaSet<string>.ToLocalJniHandle (__this.RequiredFonts);
			}

			static Delegate GetSetRequiredFonts_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFonts_Ljava_util_Set_ == null)
					cb_setRequiredFonts_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFonts_Ljava_util_Set_);
				return cb_setRequiredFonts_Ljava_util_Set_;
			}

			static void n_SetRequiredFonts_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFonts = p0;
			}

			/// <summary>
			/// Maps getRequiredFonts and setRequiredFonts on the wrapped Java object, both with the
			/// ()Ljava/util/Set; shape.
			/// </summary>
			public unsafe ICollection<string> RequiredFonts {
				get {
					if (id_getRequiredFonts == IntPtr.Zero)
						id_getRequiredFonts = JNIEnv.GetMethodID (class_ref, "getRequiredFonts", "()Ljava/util/Set;");
					return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredFonts), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_setRequiredFonts_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFonts_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFonts", "(Ljava/util/Set;)V");
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredFonts_Ljava_util_Set_, __args);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static Delegate GetGetRequiredFormatsHandler ()
			{
				if (cb_getRequiredFormats == null)
					cb_getRequiredFormats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFormats);
				return cb_getRequiredFormats;
			}

			static IntPtr n_GetRequiredFormats (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaSet<string>.ToLocalJniHandle (__this.RequiredFormats);
			}

			static Delegate GetSetRequiredFormats_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFormats_Ljava_util_Set_ == null)
					cb_setRequiredFormats_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFormats_Ljava_util_Set_);
				return cb_setRequiredFormats_Ljava_util_Set_;
			}

			static void n_SetRequiredFormats_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFormats = p0;
			}

			/// <summary>
			/// Maps getRequiredFormats and setRequiredFormats, using the same set conversion and
			/// reference cleanup as RequiredFeatures.
			/// </summary>
			public unsafe ICollection<string> RequiredFormats {
				get {
					if (id_getRequiredFormats == IntPtr.Zero)
						id_getRequiredFormats = JNIEnv.GetMethodID (class_ref, "getRequiredFormats", "()Ljava/util/Set;");
					return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredFormats), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_setRequiredFormats_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFormats_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFormats", "(Ljava/util/Set;)V");
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredFormats_Ljava_util_Set_, __args);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static Delegate GetGetSystemLanguageHandler ()
			{
				if (cb_getSystemLanguage == null)
					cb_getSystemLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSystemLanguage);
				return cb_getSystemLanguage;
			}

			static IntPtr n_GetSystemLanguage (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaSet<string>.ToLocalJniHandle (__this.SystemLanguage);
			}

			static Delegate GetSetSystemLanguage_Ljava_util_Set_Handler ()
			{
				if (cb_setSystemLanguage_Ljava_util_Set_ == null)
					cb_setSystemLanguage_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSystemLanguage_Ljava_util_Set_);
				return cb_setSystemLanguage_Ljava_util_Set_;
			}

			static void n_SetSystemLanguage_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<ISvgConditional> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SystemLanguage = p0;
			}

			/// <summary>
			/// SystemLanguage is exposed as a string collection backed by a Java Set, so duplicate
			/// entries follow Java Set rules once they reach the Java side.
			/// </summary>
			public unsafe ICollection<string> SystemLanguage {
				get {
					if (id_getSystemLanguage == IntPtr.Zero)
						id_getSystemLanguage = JNIEnv.GetMethodID (class_ref, "getSystemLanguage", "()Ljava/util/Set;");
					return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getSystemLanguage), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (id_setSystemLanguage_Ljava_util_Set_ == IntPtr.Zero)
						id_setSystemLanguage_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setSystemLanguage", "(Ljava/util/Set;)V");
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					JNIEnv.CallVoidMethod (((Object) this).Handle, id_setSystemLanguage_Ljava_util_Set_, __args);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Resolved once, when the type's static fields are initialized, by name lookup of the
			/// nested Java interface.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgConditional");
		}

		/// <summary>
		/// An element that can have child nodes and conditional processing attributes.
		/// </summary>
		[Register ("com/callenia/androidsvg/SVG$SvgConditionalContainer", DoNotGenerateAcw=true)]
		public partial class SvgConditionalContainer : SvgElement, ISvgConditional, ISvgContainer
		{
			/// <summary>
			/// Filled by FindClass through class_ref on first access; zero until then.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// ID of the no-argument Java constructor. It is used only when the exact bound type is
			/// being created, not a managed subclass.
			/// </summary>
			static IntPtr id_ctor;
			/// <summary>
			/// Each cb_ field caches a delegate handed to Java, and each id_ field caches a method
			/// ID. A null or zero value means it has not been created yet.
			/// </summary>
			static Delegate cb_getChildren;
			static IntPtr id_getChildren;
			static Delegate cb_getRequiredExtensions;
			static Delegate cb_setRequiredExtensions_Ljava_lang_String_;
			static IntPtr id_getRequiredExtensions;
			static IntPtr id_setRequiredExtensions_Ljava_lang_String_;
			static Delegate cb_getRequiredFeatures;
			static Delegate cb_setRequiredFeatures_Ljava_util_Set_;
			static IntPtr id_getRequiredFeatures;
			static IntPtr id_setRequiredFeatures_Ljava_util_Set_;
			static Delegate cb_getRequiredFonts;
			static Delegate cb_setRequiredFonts_Ljava_util_Set_;
			static IntPtr id_getRequiredFonts;
			static IntPtr id_setRequiredFonts_Ljava_util_Set_;
			static Delegate cb_getRequiredFormats;
			static Delegate cb_setRequiredFormats_Ljava_util_Set_;
			static IntPtr id_getRequiredFormats;
			static IntPtr id_setRequiredFormats_Ljava_util_Set_;
			static Delegate cb_getSystemLanguage;
			static Delegate cb_setSystemLanguage_Ljava_util_Set_;
			static IntPtr id_getSystemLanguage;
			static IntPtr id_setSystemLanguage_Ljava_util_Set_;
			static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			static IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;

			/// <summary>
			/// FindClass with a ref argument fills java_class_handle on the first call and returns
			/// the cached value after that, so repeated accesses are cheap.
			/// </summary>
			internal static IntPtr class_ref {
				get { return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgConditionalContainer", ref java_class_handle); }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType give the Java class and .NET type this binding
			/// maps. The accessors compare GetType() against ThresholdType to tell whether the
			/// object is a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override System.Type ThresholdType {
				get { return typeof (SvgConditionalContainer); }
			}

			/// <summary>
			/// The runtime uses this to wrap a Java object that already exists; transfer says
			/// whether the wrapper takes over the given reference.
			/// </summary>
			protected SvgConditionalContainer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Creates a new Java object for a managed construction; the base call starts with no
			/// handle.
			/// </summary>
			[Register (".ctor", "()V", "")]
			protected SvgConditionalContainer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already present when Java created the object and the runtime is
				// activating this managed peer. In that case no second Java object may be made.
				if (((Object) this).Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the Java object must be an instance of the subclass's
				// own Java type so its overrides are reachable. Creation is therefore keyed on
				// GetType() rather than on this class's class_ref.
				if (GetType () != typeof (SvgConditionalContainer)) {
					// Creation is split in two. StartCreateInstance allocates the object and
					// SetHandle binds the managed peer before FinishCreateInstance runs the Java
					// constructor, so callbacks made during construction can find this instance.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", System.Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (((Object) this).Handle, "()V", System.Array.Empty<JValue> ());
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Exact-type path: the cached constructor ID on this class is used, and the new
				// local reference is handed to SetHandle.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, System.Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (((Object) this).Handle, class_ref, id_ctor, System.Array.Empty<JValue> ());
			}

            #region Public Properties

			/// <summary>
			/// Named by the Register attribute on Children, so a managed subclass's override can be
			/// reached from Java's getChildren.
			/// </summary>
			static Delegate GetGetChildrenHandler ()
			{
				if (cb_getChildren == null)
					cb_getChildren = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChildren);
				return cb_getChildren;
			}

			/// <summary>
			/// Converts the managed Children list into a Java list handle returned as a local
			/// reference.
			/// </summary>
			static IntPtr n_GetChildren (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaList<SvgObject>.ToLocalJniHandle (__this.Children);
			}

			/// <summary>
			/// Only a getter is bound here. The result is a JavaList&lt;SvgObject&gt; built from
			/// the Java List handle.
			/// </summary>
			public virtual IList<SvgObject> Children {
				[Register ("getChildren", "()Ljava/util/List;", "GetGetChildrenHandler")]
				get {
					if (id_getChildren == IntPtr.Zero)
						id_getChildren = JNIEnv.GetMethodID (class_ref, "getChildren", "()Ljava/util/List;");

					// When the runtime type is exactly this class, a virtual Java call is correct.
					// For a managed subclass, a virtual call would dispatch to the subclass's Java
					// type, then back through n_GetChildren into the managed override; if that
					// override calls base, it would recurse forever.
					if (GetType () == ThresholdType)
						return JavaList<SvgObject>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getChildren), JniHandleOwnership.TransferLocalRef);
					// The nonvirtual call runs this class's Java implementation directly. Its
					// method ID is looked up on every call rather than cached.
					return JavaList<SvgObject>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChildren", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			static Delegate GetGetRequiredExtensionsHandler ()
			{
				if (cb_getRequiredExtensions == null)
					cb_getRequiredExtensions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredExtensions);
				return cb_getRequiredExtensions;
			}

			/// <summary>
			/// JNIEnv.NewString gives Java a fresh local reference, which Java owns after the
			/// callback returns.
			/// </summary>
			static IntPtr n_GetRequiredExtensions (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.RequiredExtensions);
			}

			static Delegate GetSetRequiredExtensions_Ljava_lang_String_Handler ()
			{
				if (cb_setRequiredExtensions_Ljava_lang_String_ == null)
					cb_setRequiredExtensions_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredExtensions_Ljava_lang_String_);
				return cb_setRequiredExtensions_Ljava_lang_String_;
			}

			static void n_SetRequiredExtensions_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Java string is read into managed text without releasing the caller's
				// reference.
				var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredExtensions = p0;
			}

			/// <summary>
			/// Unlike the invoker, these accessors are virtual and choose between virtual and
			/// nonvirtual Java calls, so managed subclasses can override them and still call base.
			/// </summary>
			public virtual unsafe string RequiredExtensions {
				[Register ("getRequiredExtensions", "()Ljava/lang/String;", "GetGetRequiredExtensionsHandler")]
				get {
					if (id_getRequiredExtensions == IntPtr.Zero)
						id_getRequiredExtensions = JNIEnv.GetMethodID (class_ref, "getRequiredExtensions", "()Ljava/lang/String;");

					// Same split as in Children: a virtual call for the exact type and a
					// nonvirtual call for subclasses, to avoid re-entering a managed override.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredExtensions), JniHandleOwnership.TransferLocalRef);
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredExtensions", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				}
				[Register ("setRequiredExtensions", "(Ljava/lang/String;)V", "GetSetRequiredExtensions_Ljava_lang_String_Handler")]
				set {
					if (id_setRequiredExtensions_Ljava_lang_String_ == IntPtr.Zero)
						id_setRequiredExtensions_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setRequiredExtensions", "(Ljava/lang/String;)V");
					IntPtr native_value = JNIEnv.NewString (value);
					// The try/finally frees the local string reference even when the Java call
					// throws.
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);
						// The argument array is built before the branch, so both call paths pass
						// the same single string reference.
						if (GetType () == ThresholdType) {
							JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredExtensions_Ljava_lang_String_, __args);
							return;
						}
						// Calls this class's Java setter directly, bypassing any override on the
						// subclass's Java type.
						JNIEnv.CallNonvirtualVoidMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredExtensions", "(Ljava/lang/String;)V"), __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			static Delegate GetGetRequiredFeaturesHandler ()
			{
				if (cb_getRequiredFeatures == null)
					cb_getRequiredFeatures = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFeatures);
				return cb_getRequiredFeatures;
			}

			static IntPtr n_GetRequiredFeatures (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed collection is converted to a Java set handle for the Java caller;
				// ownership moves to Java on return.
				return JavaSet<string>.ToLocalJniHandle (__this.RequiredFeatures);
			}

			static Delegate GetSetRequiredFeatures_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFeatures_Ljava_util_Set_ == null)
					cb_setRequiredFeatures_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFeatures_Ljava_util_Set_);
				return cb_setRequiredFeatures_Ljava_util_Set_;
			}

			static void n_SetRequiredFeatures_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFeatures = p0;
			}

			/// <summary>
			/// Same threshold pattern as RequiredExtensions, with the value carried as a Java Set.
			/// </summary>
			public virtual unsafe ICollection<string> RequiredFeatures {
				[Register ("getRequiredFeatures", "()Ljava/util/Set;", "GetGetRequiredFeaturesHandler")]
				get {
					if (id_getRequiredFeatures == IntPtr.Zero)
						id_getRequiredFeatures = JNIEnv.GetMethodID (class_ref, "getRequiredFeatures", "()Ljava/util/Set;");

					if (GetType () == ThresholdType)
						return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredFeatures), JniHandleOwnership.TransferLocalRef);
					return JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFeatures", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[Register ("setRequiredFeatures", "(Ljava/util/Set;)V", "GetSetRequiredFeatures_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFeatures_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFeatures_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFeatures", "(Ljava/util/Set;)V");
					// The conversion happens before the try block, so the finally block always has
					// a handle to release.
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);
						if (GetType () == ThresholdType) {
							JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredFeatures_Ljava_util_Set_, __args);
							return;
						}
						JNIEnv.CallNonvirtualVoidMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFeatures", "(Ljava/util/Set;)V"), __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
						// KeepAlive keeps the managed collection reachable until the Java call has
						// returned and its handle has been deleted.
						global::System.GC.KeepAlive (value);
					}
				}
			}

			static Delegate GetGetRequiredFontsHandler ()
			{
				if (cb_getRequiredFonts == null)
					cb_getRequiredFonts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFonts);
				return cb_getRequiredFonts;
			}

			static IntPtr n_GetRequiredFonts (IntPtr jnienv, IntPtr native__this)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Same conversion as n_GetRequiredFeatures, applied to the font set.
				return JavaSet<string>.ToLocalJniHandle (__this.RequiredFonts);
			}

			static Delegate GetSetRequiredFonts_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFonts_Ljava_util_Set_ == null)
					cb_setRequiredFonts_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFonts_Ljava_util_Set_);
				return cb_setRequiredFonts_Ljava_util_Set_;
			}

			static void n_SetRequiredFonts_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFonts = p0;
			}

			/// <summary>
			/// The font set uses the same getter and setter scheme as RequiredFeatures.
			/// </summary>
			public virtual unsafe ICollection<string> RequiredFonts {
				[Register ("getRequiredFonts", "()Ljava/util/Set;", "GetGetRequiredFontsHandler")]
				get {
					if (id_getRequiredFonts == IntPtr.Zero)
						id_getRequiredFonts = JNIEnv.GetMethodID (class_ref, "getRequiredFonts", "()Ljava/util/Set;");

					if (GetType () == ThresholdType)
						return JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (((Object) this).Handle, id_getRequiredFonts), JniHandleOwnership.TransferLocalRef);
					return JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFonts", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[Register ("setRequiredFonts", "(Ljava/util/Set;)V", "GetSetRequiredFonts_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFonts_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFonts_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFonts", "(Ljava/util/Set;)V");
					// The local set reference made here is deleted in the finally block whichever
					// branch runs.
					IntPtr native_value = JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);
						if (GetType () == ThresholdType) {
							JNIEnv.CallVoidMethod (((Object) this).Handle, id_setRequiredFonts_Ljava_util_Set_, __args);
							return;
						}
						JNIEnv.CallNonvirtualVoidMethod (((Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFonts", "(Ljava/util/Set;)V"), __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
						// Keeps the font collection reachable until the Java setter has finished.
						global::System.GC.KeepAlive (value);
					}
				}
			}

			/// <summary>
			/// Builds the delegate around n_GetRequiredFormats on the first request and caches it
			/// in cb_getRequiredFormats; the runtime calls this when binding the Java getter.
			/// </summary>
			static Delegate GetGetRequiredFormatsHandler ()
			{
				if (cb_getRequiredFormats == null)
					cb_getRequiredFormats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFormats);
				return cb_getRequiredFormats;
			}

            #endregion
        }
    }
}
