/*
 * Exposes the Java classes LibConfig and PreserveAspectRatio, and the Java enums nested in
 * PreserveAspectRatio, to managed code through JNI. Each wrapper finds its Java class lazily
 * through class_ref. It caches field and method IDs in static IntPtr fields on first use, so each
 * accessor resolves its own ID before calling into JNIEnv. Static properties read Java static
 * fields and wrap the returned local reference with GetObject, and constructors create the Java
 * object and bind it to the wrapper's Handle. For the overridable getters, a delegate handler lets
 * Java call into managed overrides, and the managed getter chooses virtual or nonvirtual dispatch
 * so it does not re-enter that override.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='LibConfig']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/LibConfig", DoNotGenerateAcw=true)]
	public class LibConfig : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='LibConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const bool Debug = (bool) false;

		/// <summary>
		/// Class reference cache that JNIEnv.FindClass fills through its ref parameter; it stays
		/// zero until class_ref is first read.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Every JNI lookup in LibConfig starts here. Passing java_class_handle by ref lets the
		/// first call store the found class so later calls reuse it instead of searching again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/LibConfig", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and which
		/// managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Returns the exact managed type. A subclass inherits this value, so a GetType() result
		/// that differs from it marks a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (LibConfig); }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a Java object; transfer says
		/// whether the wrapper takes ownership of that reference or leaves it with the caller.
		/// </summary>
		protected LibConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the Java no-argument constructor, looked up only when an exact
		/// LibConfig is first constructed.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public LibConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so a nonzero Handle here means a Java peer is
			// already bound, and a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs a Java instance of its own registered Java type. Creation
			// therefore goes by the managed type and the constructor signature, not by LibConfig's
			// cached constructor ID.
			if (GetType () != typeof (LibConfig)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Exact LibConfig: resolve the constructor ID once and reuse it for every later
			// instance.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Allocation and the constructor call are split, so the new local reference is bound
			// to this wrapper, with ownership transferred, before FinishCreateInstance runs the
			// Java constructor.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']"
	[global::Android.Runtime.Register ("com/callenia/androidsvg/PreserveAspectRatio", DoNotGenerateAcw=true)]
	public class PreserveAspectRatio : global::Java.Lang.Object {

		/// <summary>
		/// Per-field JNI ID caches for the nine static PreserveAspectRatio fields; each stays zero
		/// until its property is first read.
		/// </summary>
		private static IntPtr BOTTOM_jfieldId;
		private static IntPtr END_jfieldId;
		private static IntPtr FULLSCREEN_jfieldId;
		private static IntPtr FULLSCREEN_START_jfieldId;
		private static IntPtr LETTERBOX_jfieldId;
		private static IntPtr START_jfieldId;
		private static IntPtr STRETCH_jfieldId;
		private static IntPtr TOP_jfieldId;
		private static IntPtr UNSCALED_jfieldId;
		/// <summary>
		/// Class reference cache filled by class_ref below.
		/// </summary>
		internal static IntPtr java_class_handle;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='BOTTOM']"
		[Register ("BOTTOM")]
		public static PreserveAspectRatio Bottom {
			// The field ID is resolved once from the field name and its JNI type signature. The
			// field value is read from Java on every access, so each call wraps a fresh local
			// reference.
			get {
				if (BOTTOM_jfieldId == IntPtr.Zero)
					BOTTOM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BOTTOM", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				// TransferLocalRef hands the local reference to GetObject, which then owns it; the
				// result is whatever object the Java field holds at that moment.
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, BOTTOM_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='END']"
		[Register ("END")]
		public static PreserveAspectRatio End {
			// Same lazy-ID pattern as Bottom, applied to the END field.
			get {
				if (END_jfieldId == IntPtr.Zero)
					END_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "END", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, END_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='FULLSCREEN']"
		[Register ("FULLSCREEN")]
		public static PreserveAspectRatio Fullscreen {
			// A wrong name or signature in this lookup string would only show up on first access,
			// when GetStaticFieldID fails to find the field.
			get {
				if (FULLSCREEN_jfieldId == IntPtr.Zero)
					FULLSCREEN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FULLSCREEN", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, FULLSCREEN_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='FULLSCREEN_START']"
		[Register ("FULLSCREEN_START")]
		public static PreserveAspectRatio FullscreenStart {
			// The Java field name keeps its underscore while the managed property drops it, so
			// renaming either side means keeping the lookup string in step.
			get {
				if (FULLSCREEN_START_jfieldId == IntPtr.Zero)
					FULLSCREEN_START_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FULLSCREEN_START", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, FULLSCREEN_START_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='LETTERBOX']"
		[Register ("LETTERBOX")]
		public static PreserveAspectRatio Letterbox {
			// Reading LETTERBOX goes through the shared class_ref, which performs the class lookup
			// if no other member has done so yet.
			get {
				if (LETTERBOX_jfieldId == IntPtr.Zero)
					LETTERBOX_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LETTERBOX", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, LETTERBOX_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='START']"
		[Register ("START")]
		public static PreserveAspectRatio Start {
			// START has its own ID cache, independent of End's, even though both fields hold
			// PreserveAspectRatio values.
			get {
				if (START_jfieldId == IntPtr.Zero)
					START_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "START", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, START_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='STRETCH']"
		[Register ("STRETCH")]
		public static PreserveAspectRatio Stretch {
			get {
				if (STRETCH_jfieldId == IntPtr.Zero)
					STRETCH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STRETCH", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, STRETCH_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='TOP']"
		[Register ("TOP")]
		public static PreserveAspectRatio Top {
			get {
				if (TOP_jfieldId == IntPtr.Zero)
					TOP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TOP", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, TOP_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/field[@name='UNSCALED']"
		[Register ("UNSCALED")]
		public static PreserveAspectRatio Unscaled {
			get {
				if (UNSCALED_jfieldId == IntPtr.Zero)
					UNSCALED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNSCALED", "Lcom/callenia/androidsvg/PreserveAspectRatio;");
				return GetObject<PreserveAspectRatio> (JNIEnv.GetStaticObjectField (class_ref, UNSCALED_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared entry point for every JNI lookup in PreserveAspectRatio. The static getters above
		/// call it before any instance exists, so it depends only on static state.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/callenia/androidsvg/PreserveAspectRatio", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (PreserveAspectRatio); }
		}

		/// <summary>
		/// Lets GetObject wrap an existing Java PreserveAspectRatio, such as a value returned by
		/// the static field getters, without creating a new Java object.
		/// </summary>
		protected PreserveAspectRatio (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the two-argument Java constructor that takes an Alignment and a Scale.
		/// </summary>
		static IntPtr id_ctor_Lcom_callenia_androidsvg_PreserveAspectRatio_Alignment_Lcom_callenia_androidsvg_PreserveAspectRatio_Scale_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/constructor[@name='PreserveAspectRatio' and count(parameter)=2 and parameter[1][@type='com.callenia.androidsvg.PreserveAspectRatio.Alignment'] and parameter[2][@type='com.callenia.androidsvg.PreserveAspectRatio.Scale']]"
		[Register (".ctor", "(Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;)V", "")]
		public unsafe PreserveAspectRatio (global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment p0, global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// As in LibConfig, a Handle already set means a Java peer exists, so no second object
			// is created.
			if (Handle != IntPtr.Zero)
				return;

			// Both arguments are passed as JValue entries holding their Java handles. stackalloc
			// keeps the array on the stack for the duration of the JNI calls, so nothing needs
			// freeing.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A managed subclass is created by its own type with the same signature and arguments,
			// so its Java instance matches the subclass's registered Java type.
			if (GetType () != typeof (PreserveAspectRatio)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;)V", __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;)V", __args);
				return;
			}

			// Exact type: resolve the constructor ID once, then reuse it.
			if (id_ctor_Lcom_callenia_androidsvg_PreserveAspectRatio_Alignment_Lcom_callenia_androidsvg_PreserveAspectRatio_Scale_ == IntPtr.Zero)
				id_ctor_Lcom_callenia_androidsvg_PreserveAspectRatio_Alignment_Lcom_callenia_androidsvg_PreserveAspectRatio_Scale_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;)V");
			// The handle is bound to this wrapper before the Java constructor runs in
			// FinishCreateInstance.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_callenia_androidsvg_PreserveAspectRatio_Alignment_Lcom_callenia_androidsvg_PreserveAspectRatio_Scale_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_callenia_androidsvg_PreserveAspectRatio_Alignment_Lcom_callenia_androidsvg_PreserveAspectRatio_Scale_, __args);
			// JValue holds only the handles, so p0 and p1 are kept reachable until both JNI calls
			// finish. Otherwise the collector could finalize a wrapper and release its Java
			// reference while the constructor still uses it.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate built once and reused whenever the getAlignment handler is requested.
		/// </summary>
		static Delegate cb_getAlignment;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of GetAlignment. The runtime asks it for the native
		/// entry point when a managed subclass overrides getAlignment, so that Java calls reach
		/// n_GetAlignment.
		/// </summary>
		static Delegate GetGetAlignmentHandler ()
		{
			if (cb_getAlignment == null)
				cb_getAlignment = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAlignment);
			return cb_getAlignment;
		}

		/// <summary>
		/// Java-to-managed entry point. It finds the managed peer for native__this without taking
		/// ownership of the caller's reference, calls the virtual GetAlignment so a managed
		/// override runs, and returns the result to Java as a new local handle.
		/// </summary>
		static IntPtr n_GetAlignment (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle ( GetObject<PreserveAspectRatio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetAlignment ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID used for virtual calls on exact PreserveAspectRatio instances.
		/// </summary>
		static IntPtr id_getAlignment;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/method[@name='getAlignment' and count(parameter)=0]"
		[Register ("getAlignment", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;", "GetGetAlignmentHandler")]
		public virtual unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment GetAlignment ()
		{
			if (id_getAlignment == IntPtr.Zero)
				id_getAlignment = JNIEnv.GetMethodID (class_ref, "getAlignment", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
			// For the exact type, this is a normal virtual Java call. For a managed subclass, it
			// is a nonvirtual call into PreserveAspectRatio's own Java method. A virtual call
			// would dispatch to the subclass's Java override, re-enter n_GetAlignment and loop
			// back into the managed override that called base.
			if (GetType () == ThresholdType)
				return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.CallObjectMethod (Handle, id_getAlignment), JniHandleOwnership.TransferLocalRef);
			else
				return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAlignment", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Same handler scheme as getAlignment, applied to getScale.
		/// </summary>
		static Delegate cb_getScale;
#pragma warning disable 0169
		static Delegate GetGetScaleHandler ()
		{
			if (cb_getScale == null)
				cb_getScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetScale);
			return cb_getScale;
		}

		/// <summary>
		/// Mirrors n_GetAlignment: the managed override, if there is one, produces the Scale
		/// returned to Java.
		/// </summary>
		static IntPtr n_GetScale (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle ( GetObject<PreserveAspectRatio> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetScale ());
		}
#pragma warning restore 0169

		static IntPtr id_getScale;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio']/method[@name='getScale' and count(parameter)=0]"
		[Register ("getScale", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;", "GetGetScaleHandler")]
		public virtual unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale GetScale ()
		{
			if (id_getScale == IntPtr.Zero)
				id_getScale = JNIEnv.GetMethodID (class_ref, "getScale", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;");
			// Same dispatch choice as GetAlignment; in both branches GetObject takes ownership of
			// the returned local reference.
			if (GetType () == ThresholdType)
				return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale> (JNIEnv.CallObjectMethod (Handle, id_getScale), JniHandleOwnership.TransferLocalRef);
			else
				return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScale", "()Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;")), JniHandleOwnership.TransferLocalRef);
		}
		
		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/PreserveAspectRatio$Alignment", DoNotGenerateAcw=true)]
		public sealed class Alignment : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID caches for the ten Alignment constants, each filled on first read of its
			/// property.
			/// </summary>
			static IntPtr None_jfieldId;
			static IntPtr XMaxYMax_jfieldId;
			static IntPtr XMaxYMid_jfieldId;
			static IntPtr XMaxYMin_jfieldId;
			static IntPtr XMidYMax_jfieldId;
			static IntPtr XMidYMid_jfieldId;
			static IntPtr XMidYMin_jfieldId;
			static IntPtr XMinYMax_jfieldId;
			static IntPtr XMinYMid_jfieldId;
			static IntPtr XMinYMin_jfieldId;
			/// <summary>
			/// new hides an inherited member of the same name, so Alignment keeps its own class
			/// cache rather than sharing one with its base.
			/// </summary>
			internal new static IntPtr java_class_handle;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='None']"
			[Register ("None")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment None {
				// Each constant getter resolves its field ID once and then reads the Java enum
				// constant. Java enum constants are single instances, so repeated reads refer to
				// the same Java object.
				get {
					if (None_jfieldId == IntPtr.Zero)
						None_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "None", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, None_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMaxYMax']"
			[Register ("XMaxYMax")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMaxYMax {
				get {
					if (XMaxYMax_jfieldId == IntPtr.Zero)
						XMaxYMax_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMaxYMax", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMaxYMax_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMaxYMid']"
			[Register ("XMaxYMid")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMaxYMid {
				get {
					if (XMaxYMid_jfieldId == IntPtr.Zero)
						XMaxYMid_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMaxYMid", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMaxYMid_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMaxYMin']"
			[Register ("XMaxYMin")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMaxYMin {
				get {
					if (XMaxYMin_jfieldId == IntPtr.Zero)
						XMaxYMin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMaxYMin", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMaxYMin_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMidYMax']"
			[Register ("XMidYMax")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMidYMax {
				get {
					if (XMidYMax_jfieldId == IntPtr.Zero)
						XMidYMax_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMidYMax", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMidYMax_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMidYMid']"
			[Register ("XMidYMid")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMidYMid {
				// Read the same way as None above; only the field name in the lookup differs.
				get {
					if (XMidYMid_jfieldId == IntPtr.Zero)
						XMidYMid_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMidYMid", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMidYMid_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMidYMin']"
			[Register ("XMidYMin")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMidYMin {
				get {
					if (XMidYMin_jfieldId == IntPtr.Zero)
						XMidYMin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMidYMin", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMidYMin_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMinYMax']"
			[Register ("XMinYMax")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMinYMax {
				get {
					if (XMinYMax_jfieldId == IntPtr.Zero)
						XMinYMax_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMinYMax", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMinYMax_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMinYMid']"
			[Register ("XMinYMid")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMinYMid {
				get {
					if (XMinYMid_jfieldId == IntPtr.Zero)
						XMinYMid_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMinYMid", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMinYMid_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/field[@name='XMinYMin']"
			[Register ("XMinYMin")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment XMinYMin {
				get {
					if (XMinYMin_jfieldId == IntPtr.Zero)
						XMinYMin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "XMinYMin", "Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.GetStaticObjectField (class_ref, XMinYMin_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// JNI class strings name a nested class as the outer name, a dollar sign and the inner
			/// name.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/PreserveAspectRatio$Alignment", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (PreserveAspectRatio.Alignment); }
			}

			/// <summary>
			/// Internal, so outside code obtains Alignment values only from Java, through the
			/// constant getters, ValueOf or Values.
			/// </summary>
			internal Alignment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the static valueOf(String) method.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
				// Copies the managed string into a new Java string whose local reference this
				// method must delete.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// The finally deletes that reference whether the call returns or throws, for
				// example when Java's valueOf rejects a name that matches no constant.
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Lookup is by exact constant name, for example "XMidYMid"; a name that
					// differs only in case does not match.
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached ID of the static values() method.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Alignment']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/PreserveAspectRatio$Alignment;");
				// values() returns a new Java array of all constants in declaration order.
				// GetArray takes ownership of that array's reference and converts it into a
				// managed array of Alignment wrappers.
				return (global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.PreserveAspectRatio.Alignment));
			}
		}
		
		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Scale']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/PreserveAspectRatio$Scale", DoNotGenerateAcw=true)]
		public sealed class Scale : global::Java.Lang.Enum {

			/// <summary>
			/// Field ID caches for the two Scale constants, Meet and Slice.
			/// </summary>
			static IntPtr Meet_jfieldId;
			static IntPtr Slice_jfieldId;
			/// <summary>
			/// Hides the inherited member of the same name so Scale keeps its own class cache,
			/// separate from Alignment's.
			/// </summary>
			internal new static IntPtr java_class_handle;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Scale']/field[@name='Meet']"
			[Register ("Meet")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale Meet {
				// Reads Meet with the same lazy field-ID pattern as the Alignment constants.
				get {
					if (Meet_jfieldId == IntPtr.Zero)
						Meet_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Meet", "Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale> (JNIEnv.GetStaticObjectField (class_ref, Meet_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Scale']/field[@name='Slice']"
			[Register ("Slice")]
			public static global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale Slice {
				get {
					if (Slice_jfieldId == IntPtr.Zero)
						Slice_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Slice", "Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;");
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale> (JNIEnv.GetStaticObjectField (class_ref, Slice_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// JNI name of the nested Scale enum, written with the dollar-sign separator.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/PreserveAspectRatio$Scale", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (PreserveAspectRatio.Scale); }
			}

			/// <summary>
			/// Internal, so Scale values come only from Java, through Meet, Slice, ValueOf or
			/// Values.
			/// </summary>
			internal Scale (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Separate from Alignment's field of the same name, because each nested class holds
			/// its own statics.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Scale']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;");
				// The Java string made here is released in the finally below, even when valueOf
				// throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Only "Meet" or "Slice" match; Java's valueOf throws for any other name.
					return GetObject<global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='PreserveAspectRatio.Scale']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;", "")]
			public static unsafe global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale[] Values ()
			{
				// Cached ID of Scale's static values() method.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/PreserveAspectRatio$Scale;");
				// The returned managed array holds both constants in declaration order, with the
				// Java array's reference owned by GetArray.
				return (global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.PreserveAspectRatio.Scale));
			}
		}
		
	}
}
