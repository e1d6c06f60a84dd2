/*
 * Exposes two nested Java SVG classes to .NET: a container that takes child objects and an element
 * that carries string sets for required features, fonts, formats and system language, plus a
 * required-extensions string. Each managed accessor looks up its Java method ID once, turns the
 * managed value into a JNI handle, and calls Java either virtually or non-virtually depending on
 * whether the instance is a managed subclass. It then releases the local reference it created. In
 * the other direction, static n_ callbacks let Java calls reach managed overrides. Java reaches
 * them through delegates that are built on first request and cached in static fields, and each of
 * those delegate methods is named in a Register attribute. Method-ID and delegate caches are
 * per-class static state, shared by all instances and filled on first use.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG']"
	public partial class SVG : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgConditionalContainer']"
		public partial class SvgConditionalContainer : global::Com.Callenia.Androidsvg.SVG.SvgElement, global::Com.Callenia.Androidsvg.SVG.ISvgConditional, global::Com.Callenia.Androidsvg.SVG.ISvgContainer {

			/// <summary>
			/// Runs when Java calls getRequiredFormats on a container whose managed peer overrides
			/// it. GetObject finds the managed wrapper for the borrowed receiver handle without
			/// taking ownership. The property, possibly a managed override, is read, and
			/// ToLocalJniHandle turns the collection into a new local reference that becomes Java's
			/// return value.
			/// </summary>
			static IntPtr n_GetRequiredFormats (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequiredFormats);
			}

#pragma warning disable 0169
			/// <summary>
			/// Builds the setter callback delegate on the first request and returns the cached one
			/// afterwards. The Register attribute on the setter names this method, so it is located
			/// by name, not called directly.
			/// </summary>
			static Delegate GetSetRequiredFormats_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFormats_Ljava_util_Set_ == null)
					cb_setRequiredFormats_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFormats_Ljava_util_Set_);
				return cb_setRequiredFormats_Ljava_util_Set_;
			}

			/// <summary>
			/// Both the receiver and the incoming set are references owned by the JNI caller, hence
			/// DoNotTransfer. The set is wrapped as an ICollection&lt;string&gt; and assigned
			/// through the property, so a managed override of the setter is the code that runs.
			/// </summary>
			static void n_SetRequiredFormats_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<string> p0 = Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFormats = p0;
			}
#pragma warning restore 0169

			public virtual unsafe global::System.Collections.Generic.ICollection<string> RequiredFormats {
				[global::Android.Runtime.Register ("getRequiredFormats", "()Ljava/util/Set;", "GetGetRequiredFormatsHandler")]
				get {
					// The method ID is resolved against class_ref only while the static field is
					// still IntPtr.Zero. Every later call reuses the cached ID.
					if (id_getRequiredFormats == IntPtr.Zero)
						id_getRequiredFormats = JNIEnv.GetMethodID (class_ref, "getRequiredFormats", "()Ljava/util/Set;");

					// If the runtime type is exactly ThresholdType, a normal virtual Java call
					// lets any Java override run. For a managed subclass, the call is made
					// non-virtually on ThresholdClass. A virtual call there would re-enter the
					// managed override through the n_ callback and recurse. TransferLocalRef hands
					// the returned local reference to the wrapper, which releases it.
					if (GetType () == ThresholdType)
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getRequiredFormats), JniHandleOwnership.TransferLocalRef);
					else
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFormats", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setRequiredFormats", "(Ljava/util/Set;)V", "GetSetRequiredFormats_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFormats_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFormats_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFormats", "(Ljava/util/Set;)V");
					// Converts the managed collection into a Java set held by a local reference.
					// That reference is owned here and must be deleted in the finally block.
					IntPtr native_value = Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						// Holds one argument slot, matching the single Set parameter in the JNI
						// signature.
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						// Uses the same virtual versus non-virtual rule as the getter, for the
						// same reason.
						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setRequiredFormats_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFormats", "(Ljava/util/Set;)V"), __args);
					} finally {
						// The local reference is deleted even if the Java call throws. Without
						// this, every setter call would leave one more reference in the current
						// JNI frame.
						JNIEnv.DeleteLocalRef (native_value);
						// Keeps the managed collection reachable until after the Java call has
						// returned.
						GC.KeepAlive (value);
					}
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Caches the delegate that routes Java's getSystemLanguage into n_GetSystemLanguage.
			/// The delegate is created only on the first request.
			/// </summary>
			static Delegate GetGetSystemLanguageHandler ()
			{
				if (cb_getSystemLanguage == null)
					cb_getSystemLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSystemLanguage);
				return cb_getSystemLanguage;
			}

			/// <summary>
			/// Same pattern as the formats getter callback: the managed peer is found from the
			/// borrowed handle, SystemLanguage is read, and the result goes back to Java as a new
			/// local reference.
			/// </summary>
			static IntPtr n_GetSystemLanguage (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SystemLanguage);
			}
#pragma warning restore 0169

#pragma warning disable 0169
			static Delegate GetSetSystemLanguage_Ljava_util_Set_Handler ()
			{
				if (cb_setSystemLanguage_Ljava_util_Set_ == null)
					cb_setSystemLanguage_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSystemLanguage_Ljava_util_Set_);
				return cb_setSystemLanguage_Ljava_util_Set_;
			}

			/// <summary>
			/// Wraps the borrowed Java set without taking ownership, then assigns it through the
			/// property so that managed overrides observe the change.
			/// </summary>
			static void n_SetSystemLanguage_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<string> p0 = Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SystemLanguage = p0;
			}
#pragma warning restore 0169

			public virtual unsafe global::System.Collections.Generic.ICollection<string> SystemLanguage {
				[global::Android.Runtime.Register ("getSystemLanguage", "()Ljava/util/Set;", "GetGetSystemLanguageHandler")]
				get {
					// The lookup happens once per process and is shared by every instance, because
					// the ID lives in a static field.
					if (id_getSystemLanguage == IntPtr.Zero)
						id_getSystemLanguage = JNIEnv.GetMethodID (class_ref, "getSystemLanguage", "()Ljava/util/Set;");

					// Exact-type instances dispatch virtually, and managed subclasses call the
					// Java base method directly to avoid recursing into their own override. The
					// returned set's local reference is transferred to the wrapper.
					if (GetType () == ThresholdType)
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getSystemLanguage), JniHandleOwnership.TransferLocalRef);
					else
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSystemLanguage", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setSystemLanguage", "(Ljava/util/Set;)V", "GetSetSystemLanguage_Ljava_util_Set_Handler")]
				set {
					if (id_setSystemLanguage_Ljava_util_Set_ == IntPtr.Zero)
						id_setSystemLanguage_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setSystemLanguage", "(Ljava/util/Set;)V");
					// The local reference created here is owned by this setter and is released in
					// finally.
					IntPtr native_value = Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						// A managed subclass reaches the Java base setter non-virtually; otherwise
						// Java's own dispatch is used.
						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setSystemLanguage_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSystemLanguage", "(Ljava/util/Set;)V"), __args);
					} finally {
						// Deleting the local reference and keeping the value alive happen
						// regardless of whether the Java call succeeded.
						JNIEnv.DeleteLocalRef (native_value);
						GC.KeepAlive (value);
					}
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Provides the delegate for Java's addChild(SvgObject) callback, creating it once and
			/// caching it in a static field.
			/// </summary>
			static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
			{
				if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
					cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
				return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			}

			/// <summary>
			/// Finds the managed peers of both the container and the child from borrowed handles,
			/// then calls AddChild so a managed override receives the child.
			/// </summary>
			static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddChild (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Passes a child object to Java's addChild. The child's handle is read from its
			/// wrapper, and no local reference is created, so nothing is deleted afterwards.
			/// </summary>
			[global::Android.Runtime.Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler")]
			public virtual unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0)
			{
				// The addChild method ID is cached statically after the first lookup against
				// class_ref.
				if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
					id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");
				// JValue carries the child's Java handle. The order of slots must follow the
				// "(Lcom/callenia/androidsvg/SVG$SvgObject;)V" signature.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// For an instance whose type is exactly ThresholdType, the call dispatches
				// virtually and the method returns at once.
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
					return;
				}
				// For a managed subclass, the Java base addChild is called non-virtually so it
				// does not loop back into the managed override.
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V"), __args);
				// Keeps the child wrapper reachable until the non-virtual call has finished.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgConditionalElement']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$SvgConditionalElement", DoNotGenerateAcw=true)]
		protected internal partial class SvgConditionalElement : global::Com.Callenia.Androidsvg.SVG.SvgElement, global::Com.Callenia.Androidsvg.SVG.ISvgConditional {
			/// <summary>
			/// Caches the method ID of the no-argument Java constructor; it is looked up on first
			/// construction of an exact-type instance.
			/// </summary>
			static IntPtr id_ctor;
			/// <summary>
			/// Caches the global class handle that FindClass fills through the ref parameter, so
			/// the class is looked up only once.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Hides the base class_ref so that method lookups in this class resolve against the
			/// SvgConditionalElement Java class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SvgConditionalElement", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the class that non-virtual calls target when the instance is a managed
			/// subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Gives the type compared with GetType() to choose between virtual and non-virtual
			/// Java calls.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement); }
			}

			/// <summary>
			/// Used when a managed wrapper is built around an existing Java object. The transfer
			/// argument says whether this wrapper takes over the given reference.
			/// </summary>
			protected SvgConditionalElement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.SvgConditionalElement']/constructor[@name='SVG.SvgConditionalElement' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected SvgConditionalElement () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means a Java peer already exists, so creating another Java
				// object would give this wrapper two peers.
				if (Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the Java instance is created from the subclass type so
				// that Java callbacks reach the subclass's overrides, using the "()V" constructor
				// signature.
				if (GetType () != typeof (SvgConditionalElement)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor only after SetHandle has
					// recorded the handle on this wrapper.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Exact-type construction resolves the constructor ID once and then reuses it.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// StartCreateInstance allocates the Java object, and TransferLocalRef lets
				// SetHandle take over that local reference.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Invokes the Java constructor on the already allocated object.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}

			/// <summary>
			/// Holds the getRequiredExtensions callback delegate, which stays null until the
			/// handler is first requested.
			/// </summary>
			static Delegate cb_getRequiredExtensions;
#pragma warning disable 0169
			/// <summary>
			/// Returns the cached delegate, creating it once; the getter's Register attribute names
			/// this method.
			/// </summary>
			static Delegate GetGetRequiredExtensionsHandler ()
			{
				if (cb_getRequiredExtensions == null)
					cb_getRequiredExtensions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredExtensions);
				return cb_getRequiredExtensions;
			}

			/// <summary>
			/// Reads RequiredExtensions from the managed peer, possibly through an override.
			/// JNIEnv.NewString converts it into a new Java string local reference returned to
			/// Java.
			/// </summary>
			static IntPtr n_GetRequiredExtensions (IntPtr jnienv, IntPtr native__this)
			{
				return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequiredExtensions);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the setRequiredExtensions callback delegate for all instances of this class.
			/// </summary>
			static Delegate cb_setRequiredExtensions_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetRequiredExtensions_Ljava_lang_String_Handler ()
			{
				if (cb_setRequiredExtensions_Ljava_lang_String_ == null)
					cb_setRequiredExtensions_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredExtensions_Ljava_lang_String_);
				return cb_setRequiredExtensions_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the borrowed Java string to a managed string without taking ownership, then
			/// assigns it through the property.
			/// </summary>
			static void n_SetRequiredExtensions_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredExtensions = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// These two static IDs start as IntPtr.Zero and are filled the first time the getter
			/// or setter runs.
			/// </summary>
			static IntPtr id_getRequiredExtensions;
			static IntPtr id_setRequiredExtensions_Ljava_lang_String_;
			public virtual unsafe string RequiredExtensions {
				[global::Android.Runtime.Register ("getRequiredExtensions", "()Ljava/lang/String;", "GetGetRequiredExtensionsHandler")]
				get {
					// Looks up the getter ID only on its first use.
					if (id_getRequiredExtensions == IntPtr.Zero)
						id_getRequiredExtensions = JNIEnv.GetMethodID (class_ref, "getRequiredExtensions", "()Ljava/lang/String;");

					// Exact-type instances call virtually. Managed subclasses call the Java base
					// getter on ThresholdClass. GetString releases the returned local reference
					// because ownership is transferred.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getRequiredExtensions), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredExtensions", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setRequiredExtensions", "(Ljava/lang/String;)V", "GetSetRequiredExtensions_Ljava_lang_String_Handler")]
				set {
					if (id_setRequiredExtensions_Ljava_lang_String_ == IntPtr.Zero)
						id_setRequiredExtensions_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setRequiredExtensions", "(Ljava/lang/String;)V");
					// NewString creates a local reference that this setter owns and deletes in
					// finally.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setRequiredExtensions_Ljava_lang_String_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredExtensions", "(Ljava/lang/String;)V"), __args);
					} finally {
						// Releases the Java string's local reference even if the call throws.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Caches the getRequiredFeatures callback delegate, created on first request.
			/// </summary>
			static Delegate cb_getRequiredFeatures;
#pragma warning disable 0169
			static Delegate GetGetRequiredFeaturesHandler ()
			{
				if (cb_getRequiredFeatures == null)
					cb_getRequiredFeatures = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFeatures);
				return cb_getRequiredFeatures;
			}

			/// <summary>
			/// Reads RequiredFeatures from the managed peer and returns it to Java as a newly
			/// created local set reference.
			/// </summary>
			static IntPtr n_GetRequiredFeatures (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequiredFeatures);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the setRequiredFeatures callback delegate.
			/// </summary>
			static Delegate cb_setRequiredFeatures_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate GetSetRequiredFeatures_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFeatures_Ljava_util_Set_ == null)
					cb_setRequiredFeatures_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFeatures_Ljava_util_Set_);
				return cb_setRequiredFeatures_Ljava_util_Set_;
			}

			/// <summary>
			/// Wraps the caller-owned Java set and routes it through the managed property setter.
			/// </summary>
			static void n_SetRequiredFeatures_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<string> p0 = Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFeatures = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// The statically cached method IDs for the features accessors, filled on first use.
			/// </summary>
			static IntPtr id_getRequiredFeatures;
			static IntPtr id_setRequiredFeatures_Ljava_util_Set_;
			public virtual unsafe global::System.Collections.Generic.ICollection<string> RequiredFeatures {
				[global::Android.Runtime.Register ("getRequiredFeatures", "()Ljava/util/Set;", "GetGetRequiredFeaturesHandler")]
				get {
					if (id_getRequiredFeatures == IntPtr.Zero)
						id_getRequiredFeatures = JNIEnv.GetMethodID (class_ref, "getRequiredFeatures", "()Ljava/util/Set;");

					// Exact-type instances call virtually and subclasses call non-virtually, and
					// the result's local reference is handed to the wrapper.
					if (GetType () == ThresholdType)
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getRequiredFeatures), JniHandleOwnership.TransferLocalRef);
					else
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFeatures", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setRequiredFeatures", "(Ljava/util/Set;)V", "GetSetRequiredFeatures_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFeatures_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFeatures_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFeatures", "(Ljava/util/Set;)V");
					// The converted set's local reference belongs to this setter until finally
					// deletes it.
					IntPtr native_value = Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setRequiredFeatures_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFeatures", "(Ljava/util/Set;)V"), __args);
					} finally {
						// Cleanup runs after the Java call on success or failure, and the managed
						// collection stays reachable until that point.
						JNIEnv.DeleteLocalRef (native_value);
						GC.KeepAlive (value);
					}
				}
			}

			/// <summary>
			/// Caches the getRequiredFonts callback delegate.
			/// </summary>
			static Delegate cb_getRequiredFonts;
#pragma warning disable 0169
			static Delegate GetGetRequiredFontsHandler ()
			{
				if (cb_getRequiredFonts == null)
					cb_getRequiredFonts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFonts);
				return cb_getRequiredFonts;
			}

			/// <summary>
			/// Returns the managed peer's RequiredFonts to Java as a new local reference.
			/// </summary>
			static IntPtr n_GetRequiredFonts (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequiredFonts);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the setRequiredFonts callback delegate, which is built once.
			/// </summary>
			static Delegate cb_setRequiredFonts_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate GetSetRequiredFonts_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFonts_Ljava_util_Set_ == null)
					cb_setRequiredFonts_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFonts_Ljava_util_Set_);
				return cb_setRequiredFonts_Ljava_util_Set_;
			}

			/// <summary>
			/// Assigns the incoming caller-owned Java set through the managed property, so
			/// overrides run.
			/// </summary>
			static void n_SetRequiredFonts_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<string> p0 = Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFonts = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// The fonts accessors' method IDs, shared by all instances and resolved lazily.
			/// </summary>
			static IntPtr id_getRequiredFonts;
			static IntPtr id_setRequiredFonts_Ljava_util_Set_;
			public virtual unsafe global::System.Collections.Generic.ICollection<string> RequiredFonts {
				[global::Android.Runtime.Register ("getRequiredFonts", "()Ljava/util/Set;", "GetGetRequiredFontsHandler")]
				get {
					if (id_getRequiredFonts == IntPtr.Zero)
						id_getRequiredFonts = JNIEnv.GetMethodID (class_ref, "getRequiredFonts", "()Ljava/util/Set;");

					// A managed subclass reaches the Java base getter non-virtually to avoid
					// re-entering its own override.
					if (GetType () == ThresholdType)
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getRequiredFonts), JniHandleOwnership.TransferLocalRef);
					else
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFonts", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setRequiredFonts", "(Ljava/util/Set;)V", "GetSetRequiredFonts_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFonts_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFonts_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFonts", "(Ljava/util/Set;)V");
					// The local reference to the converted set is freed in finally.
					IntPtr native_value = Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setRequiredFonts_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFonts", "(Ljava/util/Set;)V"), __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
						GC.KeepAlive (value);
					}
				}
			}

			/// <summary>
			/// Caches the getRequiredFormats callback delegate for this class, separate from the
			/// container's cache.
			/// </summary>
			static Delegate cb_getRequiredFormats;
#pragma warning disable 0169
			static Delegate GetGetRequiredFormatsHandler ()
			{
				if (cb_getRequiredFormats == null)
					cb_getRequiredFormats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRequiredFormats);
				return cb_getRequiredFormats;
			}

			/// <summary>
			/// Looks up the managed SvgConditionalElement peer, reads RequiredFormats, and hands
			/// Java a new local reference.
			/// </summary>
			static IntPtr n_GetRequiredFormats (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequiredFormats);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the setRequiredFormats callback delegate.
			/// </summary>
			static Delegate cb_setRequiredFormats_Ljava_util_Set_;
#pragma warning disable 0169
			static Delegate GetSetRequiredFormats_Ljava_util_Set_Handler ()
			{
				if (cb_setRequiredFormats_Ljava_util_Set_ == null)
					cb_setRequiredFormats_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRequiredFormats_Ljava_util_Set_);
				return cb_setRequiredFormats_Ljava_util_Set_;
			}

			/// <summary>
			/// Wraps the borrowed Java set and stores it through the managed property.
			/// </summary>
			static void n_SetRequiredFormats_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<string> p0 = Android.Runtime.JavaSet<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RequiredFormats = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// The formats method IDs, looked up against this class's class_ref on first use.
			/// </summary>
			static IntPtr id_getRequiredFormats;
			static IntPtr id_setRequiredFormats_Ljava_util_Set_;
			public virtual unsafe global::System.Collections.Generic.ICollection<string> RequiredFormats {
				[global::Android.Runtime.Register ("getRequiredFormats", "()Ljava/util/Set;", "GetGetRequiredFormatsHandler")]
				get {
					if (id_getRequiredFormats == IntPtr.Zero)
						id_getRequiredFormats = JNIEnv.GetMethodID (class_ref, "getRequiredFormats", "()Ljava/util/Set;");

					// Exact-type instances dispatch virtually; subclasses call the Java base
					// implementation on ThresholdClass.
					if (GetType () == ThresholdType)
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getRequiredFormats), JniHandleOwnership.TransferLocalRef);
					else
						return Android.Runtime.JavaSet<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRequiredFormats", "()Ljava/util/Set;")), JniHandleOwnership.TransferLocalRef);
				}
				[global::Android.Runtime.Register ("setRequiredFormats", "(Ljava/util/Set;)V", "GetSetRequiredFormats_Ljava_util_Set_Handler")]
				set {
					if (id_setRequiredFormats_Ljava_util_Set_ == IntPtr.Zero)
						id_setRequiredFormats_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "setRequiredFormats", "(Ljava/util/Set;)V");
					// This setter owns the local reference created for the converted set and
					// releases it after the call.
					IntPtr native_value = Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_value);

						if (GetType () == ThresholdType)
							JNIEnv.CallVoidMethod (Handle, id_setRequiredFormats_Ljava_util_Set_, __args);
						else
							JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRequiredFormats", "(Ljava/util/Set;)V"), __args);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
						GC.KeepAlive (value);
					}
				}
			}

			// The following are fields from: Com.Callenia.Androidsvg.SVG.ISvgConditional
			static Delegate cb_getSystemLanguage;
#pragma warning disable 0169
			/// <summary>
			/// Creates the getSystemLanguage callback delegate on the first request and returns the
			/// cached instance on later ones.
			/// </summary>
			static Delegate GetGetSystemLanguageHandler ()
			{
				if (cb_getSystemLanguage == null)
					cb_getSystemLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSystemLanguage);
				return cb_getSystemLanguage;
			}

			/// <summary>
			/// Reads SystemLanguage from the managed peer and returns it to Java as a new local set
			/// reference.
			/// </summary>
			static IntPtr n_GetSystemLanguage (IntPtr jnienv, IntPtr native__this)
			{
				return Android.Runtime.JavaSet<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgConditionalElement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SystemLanguage);
			}
#pragma warning restore 0169

			static Delegate cb_setSystemLanguage_Ljava_util_Set_;
#pragma warning disable 0169
			/// <summary>
			/// Returns the cached setSystemLanguage callback delegate, creating it once from
			/// n_SetSystemLanguage_Ljava_util_Set_.
			/// </summary>
			static Delegate GetSetSystemLanguage_Ljava_util_Set_Handler ()
			{
				if (cb_setSystemLanguage_Ljava_util_Set_ == null)
					cb_setSystemLanguage_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSystemLanguage_Ljava_util_Set_);
				return cb_setSystemLanguage_Ljava_util_Set_;
			}
#pragma warning restore 0169

			/// <summary>
			/// The system-language method IDs, filled on first use of the corresponding accessors.
			/// </summary>
			static IntPtr id_getSystemLanguage;
			static IntPtr id_setSystemLanguage_Ljava_util_Set_;
		}
	}
}
