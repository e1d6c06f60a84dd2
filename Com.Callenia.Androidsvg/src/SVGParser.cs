/*
 * Gives .NET code access to a Java SVG parser, which is a SAX DefaultHandler2 subclass that turns
 * a stream into an SVG object. It also covers a nested scanner built over a string, whose methods
 * return the next flag, float, integer, token, length or unit, and an enum with one constant per
 * attribute name. Members keep their Java class, field and method IDs in static IntPtr fields and
 * forward each call through JNIEnv, converting strings, arrays, streams and wrappers to JNI
 * references and back. Overridable members also have cached callbacks through which Java reaches a
 * managed override.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']"
[global::Android.Runtime.Register("com/callenia/androidsvg/SVGParser", DoNotGenerateAcw=true)]
	public class SVGParser : global::Org.Xml.Sax.Ext.DefaultHandler2 {
		/// <summary>
		/// Holds the JNI class reference once FindClass has resolved it through class_ref. The
		/// 'new' modifier hides DefaultHandler2's field of the same name, so this class and its
		/// base each cache their own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Every field and method ID in SVGParser is resolved against this reference, so it must
		/// name the same Java class that the Register attribute above gives.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// FindClass receives the cache field by ref, so it only searches for the class
				// while java_class_handle is still IntPtr.Zero and returns the stored reference on
				// every later access.
				return JNIEnv.FindClass ("com/callenia/androidsvg/SVGParser", ref java_class_handle);
			}
		}

		/// <summary>
		/// This is the Java class whose own implementation a managed subclass falls back to. Each
		/// virtual member compares GetType() with ThresholdType and, for a subclass, calls this
		/// class's method nonvirtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Only an object whose runtime type is exactly SVGParser takes the plain virtual-call
		/// branch in the members below. Any derived .NET type takes the nonvirtual branch instead.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (SVGParser); }
		}

		/// <summary>
		/// Wraps a Java SVGParser that already exists, for example one returned from a Java call.
		/// The transfer argument decides whether this wrapper takes over the incoming reference or
		/// leaves it with the caller.
		/// </summary>
		protected SVGParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// IntPtr.Zero means the static field ID for supportedFeatures has not been looked up yet.
		/// Both accessors below fill it on their first use and reuse it afterwards.
		/// </summary>
		static IntPtr supportedFeatures_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/field[@name='supportedFeatures']"
		[Register ("supportedFeatures")]
		protected static global::Java.Util.HashSet SupportedFeatures {
			// Reads the Java static field on every access, so the set is shared by every parser in
			// the process and changes made from Java show up here at once. TransferLocalRef hands
			// the returned local reference to the HashSet wrapper, which releases it.
			get {
				if (supportedFeatures_jfieldId == IntPtr.Zero)
					supportedFeatures_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "supportedFeatures", "Ljava/util/HashSet;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.HashSet> (JNIEnv.GetStaticObjectField (class_ref, supportedFeatures_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// Replaces the static field for the whole Java class, not for one parser, so every
			// SVGParser instance and any Java code that reads supportedFeatures see the new set.
			set {
				if (supportedFeatures_jfieldId == IntPtr.Zero)
					supportedFeatures_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "supportedFeatures", "Ljava/util/HashSet;");
				// ToLocalJniHandle gives a local reference to the value's Java object so that JNI
				// can store it. After SetStaticField the Java field holds its own reference, so
				// the temporary one can be dropped.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetStaticField (class_ref, supportedFeatures_jfieldId, local_value);
				} finally {
					// This runs in finally, so the local reference is released even if
					// SetStaticField throws, and repeated assignments do not fill the JNI local
					// reference table.
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Caches the method ID of the Java no-argument constructor. It is used only when the
		/// object being built is exactly SVGParser and not a managed subclass.
		/// </summary>
		static IntPtr id_ctor;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/constructor[@name='SVGParser' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public SVGParser ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passed IntPtr.Zero, so a non-zero Handle here means a Java peer was
			// attached before this body ran, as when Java itself created the object. Returning
			// early keeps one Java object per wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs a Java object of its own Java type, not a plain SVGParser,
			// so that Java calls to overridden methods route back into .NET. The Type-based
			// overload of StartCreateInstance chooses that class from GetType().
			if (GetType () != typeof (SVGParser)) {
				// StartCreateInstance only allocates the Java object. Attaching the handle first
				// means a callback made from inside the Java constructor can already find this
				// managed object.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the "()V" constructor on the object that was just
				// allocated, which completes the two-step creation that the subclass path needs.
				JNIEnv.FinishCreateInstance (Handle, "()V");
				// The return skips the exact-type path below, which would otherwise build a second
				// Java object of the base class.
				return;
			}

			// This is the exact-type path: the constructor ID is resolved once, and a plain Java
			// SVGParser is allocated and then initialised in the same two steps.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Caches the ID of parse(InputStream) on class_ref. It is used only on the direct
		/// virtual-call branch of Parse.
		/// </summary>
		static IntPtr id_parse_Ljava_io_InputStream_;
		/// <summary>
		/// Holds the callback delegate so that it is built once and stays reachable for as long as
		/// Java may call through it.
		/// </summary>
		static Delegate cb_parse_Ljava_io_InputStream_;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the native callback that Java uses when a managed subclass overrides Parse.
		/// JNINativeWrapper.CreateDelegate wraps n_Parse so that a .NET exception is passed back to
		/// Java instead of escaping across the JNI boundary.
		/// </summary>
		static Delegate GetParse_Ljava_io_InputStream_Handler ()
		{
			// The delegate is built lazily on first request and then reused. Renaming this method
			// or n_Parse without updating the Register string breaks the override callback.
			if (cb_parse_Ljava_io_InputStream_ == null)
				cb_parse_Ljava_io_InputStream_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Parse_Ljava_io_InputStream_);
			return cb_parse_Ljava_io_InputStream_;
		}

		/// <summary>
		/// This is the entry point from Java. Both handles belong to the JNI caller, so both
		/// conversions use DoNotTransfer, and the result has to be returned as a new local
		/// reference that Java then owns.
		/// </summary>
		static IntPtr n_Parse_Ljava_io_InputStream_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// This finds the managed wrapper, which is the subclass instance whose Parse override
			// should run, for the Java object that received the call.
			SVGParser __this = global::Java.Lang.Object.GetObject<SVGParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// InputStreamInvoker presents the Java InputStream as a System.IO.Stream, so an
			// override reads the Java stream through ordinary Stream calls.
			global::System.IO.Stream p0 = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			// This calls the managed override. If that override calls base.Parse, control comes
			// back through the nonvirtual branch of Parse and does not loop.
			return JNIEnv.ToLocalJniHandle (__this.Parse (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/method[@name='parse' and count(parameter)=1 and parameter[1][@type='java.io.InputStream']]"
		[Register ("parse", "(Ljava/io/InputStream;)Lcom/callenia/androidsvg/SVG;", "GetParse_Ljava_io_InputStream_Handler")]
		protected virtual unsafe global::Com.Callenia.Androidsvg.SVG Parse (global::System.IO.Stream p0)
		{
			// Parse forwards to the Java parse method with the stream adapted to a Java
			// InputStream and wraps the returned SVG. The cached ID serves only exact SVGParser
			// instances.
			if (id_parse_Ljava_io_InputStream_ == IntPtr.Zero)
				id_parse_Ljava_io_InputStream_ = JNIEnv.GetMethodID (class_ref, "parse", "(Ljava/io/InputStream;)Lcom/callenia/androidsvg/SVG;");
			// InputStreamAdapter exposes the .NET stream to Java as an InputStream local
			// reference. Java reads from the caller's stream through it while parse runs.
			IntPtr native_p0 = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (p0);
			// The try block makes sure the adapter's local reference is deleted whether the Java
			// call returns normally or throws.
			try {
				// There is one JValue slot for the single Java parameter, allocated on the stack,
				// which is enough because the JNI call finishes before this frame ends.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Callenia.Androidsvg.SVG __ret;
				// For the exact type, a virtual call lets Java dispatch. For a subclass, Java
				// dispatch would return to its own override, so the branch below calls SVGParser's
				// Java method nonvirtually, which base.Parse needs. That branch looks up the
				// method ID again on each call.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG> (JNIEnv.CallObjectMethod  (Handle, id_parse_Ljava_io_InputStream_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "parse", "(Ljava/io/InputStream;)Lcom/callenia/androidsvg/SVG;"), __args), JniHandleOwnership.TransferLocalRef);
				// The SVG wrapper has already taken over the returned local reference through
				// TransferLocalRef, so deleting the argument reference in finally does not affect
				// it.
				return __ret;
			} finally {
				// Only the stream adapter's reference is released here. The .NET stream itself is
				// left open for the caller to dispose.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Caches the ID of the static Java method parseLength(String), which returns an
		/// SVG$Length.
		/// </summary>
		static IntPtr id_parseLength_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/method[@name='parseLength' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parseLength", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Length;", "")]
		protected static unsafe global::Com.Callenia.Androidsvg.SVG.Length ParseLength (string p0)
		{
			// Because the Java method is static, there is no dispatch to choose. Every call goes
			// to this class's own parseLength through class_ref, and subclasses cannot override it
			// from .NET.
			if (id_parseLength_Ljava_lang_String_ == IntPtr.Zero)
				id_parseLength_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "parseLength", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Length;");
			// NewString copies the .NET string into a new Java string local reference, and the
			// finally block releases it after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The SVG.Length wrapper takes ownership of the returned local reference, so
				// nothing else here has to free it.
				global::Com.Callenia.Androidsvg.SVG.Length __ret = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.CallStaticObjectMethod (class_ref, id_parseLength_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Caches the ID of the static method processStyleProperty(Style, String, String). Its
		/// signature ends in "V", so it returns nothing.
		/// </summary>
		static IntPtr id_processStyleProperty_Lcom_callenia_androidsvg_SVG_Style_Ljava_lang_String_Ljava_lang_String_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/method[@name='processStyleProperty' and count(parameter)=3 and parameter[1][@type='com.callenia.androidsvg.SVG.Style'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("processStyleProperty", "(Lcom/callenia/androidsvg/SVG$Style;Ljava/lang/String;Ljava/lang/String;)V", "")]
		protected static unsafe void ProcessStyleProperty (global::Com.Callenia.Androidsvg.SVG.Style p0, string p1, string p2)
		{
			// The method is static and void, so the call goes straight to class_ref and there is
			// no result to convert. Any outcome lives in the Java objects it was given.
			if (id_processStyleProperty_Lcom_callenia_androidsvg_SVG_Style_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_processStyleProperty_Lcom_callenia_androidsvg_SVG_Style_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "processStyleProperty", "(Lcom/callenia/androidsvg/SVG$Style;Ljava/lang/String;Ljava/lang/String;)V");
			// Both strings become Java local references before the try. If the second NewString
			// throws, the first reference is not covered by the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JValue* __args = stackalloc JValue [3];
				// The Style wrapper is passed by its existing handle and not as a new reference,
				// so there is nothing of its own to delete afterwards.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				// The three JValue slots follow the Java parameter order of Style, then p1, then
				// p2, so they must stay in step with the signature string above.
				JNIEnv.CallStaticVoidMethod  (class_ref, id_processStyleProperty_Lcom_callenia_androidsvg_SVG_Style_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				// This keeps the Style wrapper from being collected until the Java call has
				// returned. Only its raw handle sits in the JValue, and the garbage collector does
				// not track that.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Caches the ID of setSupportedFormats(String[]). It is used on the exact-type branch of
		/// SetSupportedFormats.
		/// </summary>
		static IntPtr id_setSupportedFormats_arrayLjava_lang_String_;
		/// <summary>
		/// Caches the delegate that lets Java call a managed override of SetSupportedFormats.
		/// </summary>
		static Delegate cb_setSupportedFormats_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this through the connector name in SetSupportedFormats' Register
		/// attribute. It creates the wrapped callback once.
		/// </summary>
		static Delegate GetSetSupportedFormats_arrayLjava_lang_String_Handler ()
		{
			if (cb_setSupportedFormats_arrayLjava_lang_String_ == null)
				cb_setSupportedFormats_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSupportedFormats_arrayLjava_lang_String_);
			return cb_setSupportedFormats_arrayLjava_lang_String_;
		}

		/// <summary>
		/// This is the path from Java into .NET. It copies the Java String[] into a new .NET array,
		/// runs the managed override, and then writes the array back so that changes the override
		/// made to elements reach the caller's Java array.
		/// </summary>
		static void n_SetSupportedFormats_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			SVGParser __this = global::Java.Lang.Object.GetObject<SVGParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray builds a separate managed copy of the elements. The Java array reference
			// stays with the caller because of DoNotTransfer.
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			// The override works on the managed copy. Nothing reaches Java until the CopyArray
			// below runs.
			__this.SetSupportedFormats (p0);
			// The copy-back is attempted only when GetArray produced an array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser']/method[@name='setSupportedFormats' and count(parameter)=1 and parameter[1][@type='java.lang.String...']]"
		[Register ("setSupportedFormats", "([Ljava/lang/String;)V", "GetSetSupportedFormats_arrayLjava_lang_String_Handler")]
		protected virtual unsafe void SetSupportedFormats (string[] p0)
		{
			// SetSupportedFormats passes the formats to Java as a new String[] and, after the
			// call, copies that Java array back into p0. A two-element array such as {"a","b"}
			// therefore ends up holding whatever Java left in those two slots.
			if (id_setSupportedFormats_arrayLjava_lang_String_ == IntPtr.Zero)
				id_setSupportedFormats_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setSupportedFormats", "([Ljava/lang/String;)V");
			// NewArray copies each element of p0 into a fresh Java array. The two arrays are
			// separate, which is why the finally block copies back.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The exact type is called virtually. A subclass is called nonvirtually on
				// ThresholdClass so that base.SetSupportedFormats reaches the Java base method and
				// not the override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setSupportedFormats_arrayLjava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSupportedFormats", "([Ljava/lang/String;)V"), __args);
			} finally {
				// The copy-back, the release of the Java array and KeepAlive are all inside this
				// null check, so they run only when the caller supplied an array.
				if (p0 != null) {
					// CopyArray writes the Java element values back into the caller's managed
					// array, element by element.
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
					// KeepAlive marks p0 as in use up to this point, after the copy-back has
					// written into it.
					global::System.GC.KeepAlive (p0);
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVGParser$TextScanner", DoNotGenerateAcw=true)]
		public class TextScanner : global::Java.Lang.Object {
			/// <summary>
			/// This is the class-reference cache for the nested Java class. 'new' hides the outer
			/// SVGParser field of the same name, so the two classes never share a cached handle.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Every field and method ID in TextScanner resolves against this reference and not
			/// against SVGParser's.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					// In a JNI class name, '$' is how a nested Java class is written, here
					// TextScanner inside SVGParser.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVGParser$TextScanner", ref java_class_handle);
				}
			}

			/// <summary>
			/// This is the Java class used as the nonvirtual fallback when a managed subclass of
			/// TextScanner calls a base member.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Exact TextScanner instances take the virtual-call branch. Any derived managed type
			/// takes the nonvirtual branch.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (TextScanner); }
			}

			/// <summary>
			/// Wraps an existing Java TextScanner. The transfer flag decides who owns the incoming
			/// reference.
			/// </summary>
			protected TextScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// IntPtr.Zero means the instance field ID of input has not been looked up yet. Both
			/// accessors of Input fill it on first use.
			/// </summary>
			static IntPtr input_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/field[@name='input']"
			[Register ("input")]
			protected string Input {
				// This reads the Java instance field on every access, so the value reflects any
				// change the scanner's Java methods made. The Java string is copied into .NET, and
				// the local reference is freed through TransferLocalRef.
				get {
					if (input_jfieldId == IntPtr.Zero)
						input_jfieldId = JNIEnv.GetFieldID (class_ref, "input", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, input_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				// This replaces the Java field with a new Java string built from value. The field
				// keeps its own reference to the string, so only the temporary local one is
				// deleted.
				set {
					if (input_jfieldId == IntPtr.Zero)
						input_jfieldId = JNIEnv.GetFieldID (class_ref, "input", "Ljava/lang/String;");
					// Each assignment creates a new Java string. The string the field held before
					// is no longer referenced from this field.
					IntPtr local_value = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, input_jfieldId, local_value);
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			/// <summary>
			/// Caches the field ID of position. The signature "I" declares it a Java int.
			/// </summary>
			static IntPtr position_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/field[@name='position']"
			[Register ("position")]
			protected int Position {
				// There is no caching here: every read of Position is a separate JNI call on this
				// object's Java field, so a loop that reads it makes one call per pass.
				get {
					if (position_jfieldId == IntPtr.Zero)
						position_jfieldId = JNIEnv.GetFieldID (class_ref, "position", "I");
					return JNIEnv.GetIntField (Handle, position_jfieldId);
				}
				// This writes straight into the Java object. No range check is done on this side,
				// so any int, negative or past the end of Input, is stored as given.
				set {
					if (position_jfieldId == IntPtr.Zero)
						position_jfieldId = JNIEnv.GetFieldID (class_ref, "position", "I");
					JNIEnv.SetField (Handle, position_jfieldId, value);
				}
			}
			/// <summary>
			/// Caches the ID of the one-string Java constructor. Only exact TextScanner instances
			/// use it.
			/// </summary>
			static IntPtr id_ctor_Ljava_lang_String_;

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/constructor[@name='SVGParser.TextScanner' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe TextScanner (string p0)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// As in SVGParser's constructor, an existing handle means a peer is already
				// attached, and no second Java object is created.
				if (Handle != IntPtr.Zero)
					return;

				// The input text becomes a Java string before either creation path. Both paths
				// pass the same argument, and the finally block frees it even if construction
				// throws.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// The single JValue slot carries the string's handle into both creation steps
					// below.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// A managed subclass gets a Java object of its own Java type, so that Java
					// calls on this scanner can reach the subclass's overrides.
					if (GetType () != typeof (TextScanner)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", __args),
								JniHandleOwnership.TransferLocalRef);
						// Both steps receive the argument slots. This second step runs the Java
						// constructor with the input string, after the handle was attached in the
						// step above.
						JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", __args);
						return;
					}

					// This is the exact-type path: the constructor ID is cached once, and then the
					// object is allocated and initialised in two steps.
					if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
						id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, __args);
				} finally {
					// The Java constructor has finished by this point, so whatever it kept of the
					// string it holds through its own reference, and the local one can go.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Caches the ID of hasLetter(). The signature "()Z" means no arguments and a boolean
			/// result.
			/// </summary>
			static IntPtr id_hasLetter;
			/// <summary>
			/// Keeps the callback delegate alive once built, so that Java can keep invoking it.
			/// </summary>
			static Delegate cb_hasLetter;
#pragma warning disable 0169
			/// <summary>
			/// The runtime locates this by the name "GetHasLetterHandler" on the getter's Register
			/// attribute. The delegate is created on first request only.
			/// </summary>
			static Delegate GetHasLetterHandler ()
			{
				if (cb_hasLetter == null)
					cb_hasLetter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasLetter);
				return cb_hasLetter;
			}

			/// <summary>
			/// Called from Java, this reads the managed property, so Java sees an override of
			/// HasLetter. A bool crosses JNI by value and needs no reference handling.
			/// </summary>
			static bool n_HasLetter (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.HasLetter;
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='hasLetter' and count(parameter)=0]"
			public virtual bool HasLetter {
				// The Register attribute sits on the getter because the Java side is a method,
				// hasLetter(), which C# shows as a read-only property.
				[Register ("hasLetter", "()Z", "GetHasLetterHandler")]
				get {
					if (id_hasLetter == IntPtr.Zero)
						id_hasLetter = JNIEnv.GetMethodID (class_ref, "hasLetter", "()Z");

					// For the exact type, Java dispatches virtually. A subclass instead gets the
					// Java base implementation through a nonvirtual call, with the method ID
					// looked up on each such call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_hasLetter);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "hasLetter", "()Z"));
				}
			}

			/// <summary>
			/// Caches the ID of advanceChar(). The signature "()I" means it returns a Java int.
			/// </summary>
			static IntPtr id_advanceChar;
			/// <summary>
			/// This is the callback delegate for a managed override of AdvanceChar, built once.
			/// </summary>
			static Delegate cb_advanceChar;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on AdvanceChar's Register
			/// attribute.
			/// </summary>
			static Delegate GetAdvanceCharHandler ()
			{
				if (cb_advanceChar == null)
					cb_advanceChar = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_AdvanceChar);
				return cb_advanceChar;
			}

			/// <summary>
			/// Returns the managed method's int straight to Java. Because AdvanceChar is protected,
			/// only a subclass can change what this returns.
			/// </summary>
			static int n_AdvanceChar (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.AdvanceChar ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='advanceChar' and count(parameter)=0]"
			[Register ("advanceChar", "()I", "GetAdvanceCharHandler")]
			protected virtual int AdvanceChar ()
			{
				// The method is protected and virtual, so only subclasses call or override it. The
				// int result is returned as Java produced it, with no wrapper or reference
				// involved.
				if (id_advanceChar == IntPtr.Zero)
					id_advanceChar = JNIEnv.GetMethodID (class_ref, "advanceChar", "()I");

				// The subclass branch calls the Java base advanceChar nonvirtually, so an override
				// that calls base does not come back to itself.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_advanceChar);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "advanceChar", "()I"));
			}

			/// <summary>
			/// Caches the ID of ahead(), which returns a Java String.
			/// </summary>
			static IntPtr id_ahead;
			/// <summary>
			/// Holds the wrapped callback so that it is created once and is not collected while
			/// Java can call it.
			/// </summary>
			static Delegate cb_ahead;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on Ahead's Register attribute.
			/// </summary>
			static Delegate GetAheadHandler ()
			{
				if (cb_ahead == null)
					cb_ahead = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Ahead);
				return cb_ahead;
			}

			/// <summary>
			/// NewString turns the managed result into a new local reference, which Java receives
			/// as the method's return value.
			/// </summary>
			static IntPtr n_Ahead (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Whatever string the managed Ahead returns, Java receives a fresh Java copy of it
				// and not a shared object.
				return JNIEnv.NewString (__this.Ahead ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='ahead' and count(parameter)=0]"
			[Register ("ahead", "()Ljava/lang/String;", "GetAheadHandler")]
			public virtual string Ahead ()
			{
				// Ahead returns the Java result as a .NET string and takes no arguments.
				if (id_ahead == IntPtr.Zero)
					id_ahead = JNIEnv.GetMethodID (class_ref, "ahead", "()Ljava/lang/String;");

				// GetString copies the Java characters into a new .NET string and, with
				// TransferLocalRef, deletes the local reference.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ahead), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ahead", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of checkedNextFlag(Object). The descriptor shows that it takes any
			/// Java object and returns a boxed Boolean.
			/// </summary>
			static IntPtr id_checkedNextFlag_Ljava_lang_Object_;
			/// <summary>
			/// This is the delegate that lets Java reach a managed override of CheckedNextFlag.
			/// </summary>
			static Delegate cb_checkedNextFlag_Ljava_lang_Object_;
#pragma warning disable 0169
			/// <summary>
			/// It is created on first request, and its name must match the connector string in
			/// CheckedNextFlag's Register attribute.
			/// </summary>
			static Delegate GetCheckedNextFlag_Ljava_lang_Object_Handler ()
			{
				if (cb_checkedNextFlag_Ljava_lang_Object_ == null)
					cb_checkedNextFlag_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CheckedNextFlag_Ljava_lang_Object_);
				return cb_checkedNextFlag_Ljava_lang_Object_;
			}

			/// <summary>
			/// Both incoming handles are wrapped without taking ownership. The Boolean result goes
			/// back as a new local reference.
			/// </summary>
			static IntPtr n_CheckedNextFlag_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The argument may be any Java object, because the parameter is declared as
				// java.lang.Object, so it is wrapped as the general Java.Lang.Object type.
				global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.CheckedNextFlag (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='checkedNextFlag' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
			[Register ("checkedNextFlag", "(Ljava/lang/Object;)Ljava/lang/Boolean;", "GetCheckedNextFlag_Ljava_lang_Object_Handler")]
			public virtual unsafe global::Java.Lang.Boolean CheckedNextFlag (global::Java.Lang.Object p0)
			{
				// The result is a boxed Java Boolean and not a bool, so a null reference can come
				// back. Check for it before unboxing.
				if (id_checkedNextFlag_Ljava_lang_Object_ == IntPtr.Zero)
					id_checkedNextFlag_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "checkedNextFlag", "(Ljava/lang/Object;)Ljava/lang/Boolean;");
				JValue* __args = stackalloc JValue [1];
				// JValue carries p0's existing handle, which is why KeepAlive is needed further
				// down.
				__args [0] = new JValue (p0);
				global::Java.Lang.Boolean __ret;
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallObjectMethod  (Handle, id_checkedNextFlag_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "checkedNextFlag", "(Ljava/lang/Object;)Ljava/lang/Boolean;"), __args), JniHandleOwnership.TransferLocalRef);
				// This keeps p0's wrapper reachable until after the Java call on either branch,
				// because only its raw handle was placed in the JValue.
				global::System.GC.KeepAlive (p0);
				return __ret;
			}

			/// <summary>
			/// Caches the ID of checkedNextFloat(Object), which returns a boxed Float.
			/// </summary>
			static IntPtr id_checkedNextFloat_Ljava_lang_Object_;
			/// <summary>
			/// This is the callback delegate for a managed override of CheckedNextFloat, built
			/// once.
			/// </summary>
			static Delegate cb_checkedNextFloat_Ljava_lang_Object_;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name in CheckedNextFloat's Register
			/// attribute.
			/// </summary>
			static Delegate GetCheckedNextFloat_Ljava_lang_Object_Handler ()
			{
				if (cb_checkedNextFloat_Ljava_lang_Object_ == null)
					cb_checkedNextFloat_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_CheckedNextFloat_Ljava_lang_Object_);
				return cb_checkedNextFloat_Ljava_lang_Object_;
			}

			/// <summary>
			/// Java's argument and this object are both wrapped with DoNotTransfer, and the Float
			/// result is handed back as a local reference that Java owns.
			/// </summary>
			static IntPtr n_CheckedNextFloat_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.CheckedNextFloat (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='checkedNextFloat' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
			[Register ("checkedNextFloat", "(Ljava/lang/Object;)Ljava/lang/Float;", "GetCheckedNextFloat_Ljava_lang_Object_Handler")]
			public virtual unsafe global::Java.Lang.Float CheckedNextFloat (global::Java.Lang.Object p0)
			{
				// CheckedNextFloat has the same shape as CheckedNextFlag, but it wraps the result
				// as a boxed Java Float. A null reference can come back, so test it before
				// converting to float.
				if (id_checkedNextFloat_Ljava_lang_Object_ == IntPtr.Zero)
					id_checkedNextFloat_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "checkedNextFloat", "(Ljava/lang/Object;)Ljava/lang/Float;");
				JValue* __args = stackalloc JValue [1];
				// JValue holds p0's existing handle, so p0 must stay alive until the call returns,
				// which the KeepAlive below ensures.
				__args [0] = new JValue (p0);
				global::Java.Lang.Float __ret;
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallObjectMethod  (Handle, id_checkedNextFloat_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "checkedNextFloat", "(Ljava/lang/Object;)Ljava/lang/Float;"), __args), JniHandleOwnership.TransferLocalRef);
				// Placed after the branch, this keeps the argument alive for both the virtual and
				// the nonvirtual call.
				global::System.GC.KeepAlive (p0);
				return __ret;
			}

			/// <summary>
			/// Caches the ID of consume(char). "(C)Z" means a Java char in and a boolean out.
			/// </summary>
			static IntPtr id_consume_C;
			/// <summary>
			/// Each consume overload keeps its own ID and delegate because JNI tells them apart
			/// only by signature.
			/// </summary>
			static Delegate cb_consume_C;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetConsume_CHandler", which is specific to the
			/// char overload.
			/// </summary>
			static Delegate GetConsume_CHandler ()
			{
				if (cb_consume_C == null)
					cb_consume_C = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, char, bool>) n_Consume_C);
				return cb_consume_C;
			}

			/// <summary>
			/// The char and the bool both cross JNI by value, so this callback creates no
			/// references.
			/// </summary>
			static bool n_Consume_C (IntPtr jnienv, IntPtr native__this, char p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Consume (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='consume' and count(parameter)=1 and parameter[1][@type='char']]"
			[Register ("consume", "(C)Z", "GetConsume_CHandler")]
			public virtual unsafe bool Consume (char p0)
			{
				// Consume(char) passes a single UTF-16 char as a Java char, with no reference to
				// allocate or release.
				if (id_consume_C == IntPtr.Zero)
					id_consume_C = JNIEnv.GetMethodID (class_ref, "consume", "(C)Z");
				JValue* __args = stackalloc JValue [1];
				// JValue stores the char by value, so nothing needs KeepAlive afterwards.
				__args [0] = new JValue (p0);
				// A subclass falls back to the Java base consume(char) through a nonvirtual call,
				// so its override can call base safely.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_consume_C, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "consume", "(C)Z"), __args);
			}

			/// <summary>
			/// Caches the ID of consume(String), the string overload of the same Java method name.
			/// </summary>
			static IntPtr id_consume_Ljava_lang_String_;
			/// <summary>
			/// This is a separate delegate from the char overload's, matching its own connector
			/// name.
			/// </summary>
			static Delegate cb_consume_Ljava_lang_String_;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetConsume_Ljava_lang_String_Handler" on
			/// Consume(string)'s Register attribute.
			/// </summary>
			static Delegate GetConsume_Ljava_lang_String_Handler ()
			{
				if (cb_consume_Ljava_lang_String_ == null)
					cb_consume_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_Consume_Ljava_lang_String_);
				return cb_consume_Ljava_lang_String_;
			}

			/// <summary>
			/// The Java string is copied into .NET without taking ownership, because the reference
			/// belongs to the JNI caller.
			/// </summary>
			static bool n_Consume_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.Consume (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='consume' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("consume", "(Ljava/lang/String;)Z", "GetConsume_Ljava_lang_String_Handler")]
			public virtual unsafe bool Consume (string p0)
			{
				// Consume(string) passes the whole string to Java and returns Java's boolean. The
				// bool is captured in __ret so that the finally block can still free the argument.
				if (id_consume_Ljava_lang_String_ == IntPtr.Zero)
					id_consume_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "consume", "(Ljava/lang/String;)Z");
				// A new Java string is created for every call and is deleted in the finally block
				// below.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					bool __ret;
					// For the exact type the call is virtual. A subclass calls the Java base
					// consume(String) nonvirtually.
					if (GetType () == ThresholdType)
						__ret = JNIEnv.CallBooleanMethod  (Handle, id_consume_Ljava_lang_String_, __args);
					else
						__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "consume", "(Ljava/lang/String;)Z"), __args);
					return __ret;
				} finally {
					// Deleting the argument reference after the call does not change __ret, which
					// is a plain bool.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Caches the ID of empty(), which takes no arguments and returns a boolean.
			/// </summary>
			static IntPtr id_empty;
			/// <summary>
			/// This is the callback delegate for a managed override of Empty, created once.
			/// </summary>
			static Delegate cb_empty;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the connector name on Empty's Register attribute.
			/// </summary>
			static Delegate GetEmptyHandler ()
			{
				if (cb_empty == null)
					cb_empty = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Empty);
				return cb_empty;
			}

			/// <summary>
			/// This returns the managed override's bool to Java by value.
			/// </summary>
			static bool n_Empty (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Empty ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='empty' and count(parameter)=0]"
			[Register ("empty", "()Z", "GetEmptyHandler")]
			public virtual bool Empty ()
			{
				// Empty is a public virtual method with no arguments and a boolean result,
				// forwarded to Java's empty().
				if (id_empty == IntPtr.Zero)
					id_empty = JNIEnv.GetMethodID (class_ref, "empty", "()Z");

				// Dispatch follows the same rule as the other members: virtual for the exact type,
				// nonvirtual on ThresholdClass for subclasses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_empty);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "empty", "()Z"));
			}

			/// <summary>
			/// Caches the ID of isEOL(int). "(I)Z" means an int in and a boolean out.
			/// </summary>
			static IntPtr id_isEOL_I;
			/// <summary>
			/// This delegate lets Java reach a managed override of IsEOL.
			/// </summary>
			static Delegate cb_isEOL_I;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetIsEOL_IHandler".
			/// </summary>
			static Delegate GetIsEOL_IHandler ()
			{
				if (cb_isEOL_I == null)
					cb_isEOL_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_IsEOL_I);
				return cb_isEOL_I;
			}

			/// <summary>
			/// The int argument and the bool result pass by value in both directions.
			/// </summary>
			static bool n_IsEOL_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsEOL (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='isEOL' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("isEOL", "(I)Z", "GetIsEOL_IHandler")]
			protected virtual unsafe bool IsEOL (int p0)
			{
				// IsEOL is protected, so it is meant for subclasses. The int parameter goes to
				// Java as a Java int with no conversion.
				if (id_isEOL_I == IntPtr.Zero)
					id_isEOL_I = JNIEnv.GetMethodID (class_ref, "isEOL", "(I)Z");
				JValue* __args = stackalloc JValue [1];
				// The one JValue slot holds the int by value, so no reference management is
				// needed.
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isEOL_I, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isEOL", "(I)Z"), __args);
			}

			/// <summary>
			/// Caches the ID of isWhitespace(int), which has the same "(I)Z" shape as isEOL.
			/// </summary>
			static IntPtr id_isWhitespace_I;
			/// <summary>
			/// This is the callback delegate for a managed override of IsWhitespace.
			/// </summary>
			static Delegate cb_isWhitespace_I;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on IsWhitespace's Register
			/// attribute.
			/// </summary>
			static Delegate GetIsWhitespace_IHandler ()
			{
				if (cb_isWhitespace_I == null)
					cb_isWhitespace_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_IsWhitespace_I);
				return cb_isWhitespace_I;
			}

			/// <summary>
			/// Like n_IsEOL, this passes primitives only and so creates and frees no references.
			/// </summary>
			static bool n_IsWhitespace_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsWhitespace (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='isWhitespace' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("isWhitespace", "(I)Z", "GetIsWhitespace_IHandler")]
			protected virtual unsafe bool IsWhitespace (int p0)
			{
				// IsWhitespace is protected and virtual. Its int argument is sent to Java
				// unchanged, and the boolean comes back directly.
				if (id_isWhitespace_I == IntPtr.Zero)
					id_isWhitespace_I = JNIEnv.GetMethodID (class_ref, "isWhitespace", "(I)Z");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A subclass override that calls base reaches Java's isWhitespace through this
				// nonvirtual branch.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isWhitespace_I, __args);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isWhitespace", "(I)Z"), __args);
			}

			/// <summary>
			/// Caches the ID of nextChar(), which returns a boxed Java Integer.
			/// </summary>
			static IntPtr id_nextChar;
			/// <summary>
			/// This is the callback delegate for a managed override of NextChar.
			/// </summary>
			static Delegate cb_nextChar;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextCharHandler".
			/// </summary>
			static Delegate GetNextCharHandler ()
			{
				if (cb_nextChar == null)
					cb_nextChar = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextChar);
				return cb_nextChar;
			}

			/// <summary>
			/// The managed Integer is returned as a new local reference for Java to own.
			/// </summary>
			static IntPtr n_NextChar (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextChar ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextChar' and count(parameter)=0]"
			[Register ("nextChar", "()Ljava/lang/Integer;", "GetNextCharHandler")]
			public virtual global::Java.Lang.Integer NextChar ()
			{
				// The result is a boxed java.lang.Integer, so a null reference can come back as
				// well as a number. Test it before unboxing.
				if (id_nextChar == IntPtr.Zero)
					id_nextChar = JNIEnv.GetMethodID (class_ref, "nextChar", "()Ljava/lang/Integer;");

				// GetObject with TransferLocalRef hands the returned reference to the Integer
				// wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_nextChar), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextChar", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextFlag(), which returns a boxed Java Boolean.
			/// </summary>
			static IntPtr id_nextFlag;
			/// <summary>
			/// This is the callback delegate for a managed override of NextFlag.
			/// </summary>
			static Delegate cb_nextFlag;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the connector name on NextFlag's Register attribute.
			/// </summary>
			static Delegate GetNextFlagHandler ()
			{
				if (cb_nextFlag == null)
					cb_nextFlag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextFlag);
				return cb_nextFlag;
			}

			/// <summary>
			/// The Boolean result is sent back to Java as a new local reference.
			/// </summary>
			static IntPtr n_NextFlag (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextFlag ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextFlag' and count(parameter)=0]"
			[Register ("nextFlag", "()Ljava/lang/Boolean;", "GetNextFlagHandler")]
			public virtual global::Java.Lang.Boolean NextFlag ()
			{
				// NextFlag returns a boxed Boolean, not a bool, so callers must handle a null
				// reference before reading its value.
				if (id_nextFlag == IntPtr.Zero)
					id_nextFlag = JNIEnv.GetMethodID (class_ref, "nextFlag", "()Ljava/lang/Boolean;");

				// The returned local reference becomes owned by the Boolean wrapper through
				// TransferLocalRef.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallObjectMethod  (Handle, id_nextFlag), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextFlag", "()Ljava/lang/Boolean;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextFloat(), which returns a boxed Java Float.
			/// </summary>
			static IntPtr id_nextFloat;
			/// <summary>
			/// This is the callback delegate for a managed override of NextFloat.
			/// </summary>
			static Delegate cb_nextFloat;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextFloatHandler".
			/// </summary>
			static Delegate GetNextFloatHandler ()
			{
				if (cb_nextFloat == null)
					cb_nextFloat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextFloat);
				return cb_nextFloat;
			}

			/// <summary>
			/// The managed Float goes back to Java as a new local reference.
			/// </summary>
			static IntPtr n_NextFloat (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextFloat ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextFloat' and count(parameter)=0]"
			[Register ("nextFloat", "()Ljava/lang/Float;", "GetNextFloatHandler")]
			public virtual global::Java.Lang.Float NextFloat ()
			{
				// NextFloat returns a boxed Java Float, so a null reference can come back. Compare
				// with PossibleNextFloat and CheckedNextFloat, which have the same result type.
				if (id_nextFloat == IntPtr.Zero)
					id_nextFloat = JNIEnv.GetMethodID (class_ref, "nextFloat", "()Ljava/lang/Float;");

				// This wraps the returned Float and releases the local reference through
				// TransferLocalRef.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallObjectMethod  (Handle, id_nextFloat), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextFloat", "()Ljava/lang/Float;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextFunction(), which returns a Java String.
			/// </summary>
			static IntPtr id_nextFunction;
			/// <summary>
			/// This is the callback delegate for a managed override of NextFunction.
			/// </summary>
			static Delegate cb_nextFunction;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on NextFunction's Register
			/// attribute.
			/// </summary>
			static Delegate GetNextFunctionHandler ()
			{
				if (cb_nextFunction == null)
					cb_nextFunction = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextFunction);
				return cb_nextFunction;
			}

			/// <summary>
			/// The managed string is copied into a new Java string that Java receives as the
			/// result.
			/// </summary>
			static IntPtr n_NextFunction (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.NextFunction ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextFunction' and count(parameter)=0]"
			[Register ("nextFunction", "()Ljava/lang/String;", "GetNextFunctionHandler")]
			public virtual string NextFunction ()
			{
				// NextFunction returns the Java result as a .NET string copy, and the local
				// reference is freed by GetString.
				if (id_nextFunction == IntPtr.Zero)
					id_nextFunction = JNIEnv.GetMethodID (class_ref, "nextFunction", "()Ljava/lang/String;");

				// A subclass reaches the Java base nextFunction through the nonvirtual branch.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextFunction), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextFunction", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextInteger(), which returns a boxed Java Integer.
			/// </summary>
			static IntPtr id_nextInteger;
			/// <summary>
			/// This is the callback delegate for a managed override of NextInteger.
			/// </summary>
			static Delegate cb_nextInteger;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextIntegerHandler".
			/// </summary>
			static Delegate GetNextIntegerHandler ()
			{
				if (cb_nextInteger == null)
					cb_nextInteger = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextInteger);
				return cb_nextInteger;
			}

			/// <summary>
			/// The managed Integer is returned to Java as a new local reference.
			/// </summary>
			static IntPtr n_NextInteger (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextInteger ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextInteger' and count(parameter)=0]"
			[Register ("nextInteger", "()Ljava/lang/Integer;", "GetNextIntegerHandler")]
			public virtual global::Java.Lang.Integer NextInteger ()
			{
				// NextInteger returns a boxed Integer, so a null reference can come back and
				// should be checked before unboxing.
				if (id_nextInteger == IntPtr.Zero)
					id_nextInteger = JNIEnv.GetMethodID (class_ref, "nextInteger", "()Ljava/lang/Integer;");

				// TransferLocalRef gives the returned reference to the Integer wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (Handle, id_nextInteger), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextInteger", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextLength(), whose result is the nested Java type SVG$Length.
			/// </summary>
			static IntPtr id_nextLength;
			/// <summary>
			/// This is the callback delegate for a managed override of NextLength.
			/// </summary>
			static Delegate cb_nextLength;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on NextLength's Register
			/// attribute.
			/// </summary>
			static Delegate GetNextLengthHandler ()
			{
				if (cb_nextLength == null)
					cb_nextLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextLength);
				return cb_nextLength;
			}

			/// <summary>
			/// The SVG.Length result is handed back to Java as a new local reference.
			/// </summary>
			static IntPtr n_NextLength (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextLength ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextLength' and count(parameter)=0]"
			[Register ("nextLength", "()Lcom/callenia/androidsvg/SVG$Length;", "GetNextLengthHandler")]
			public virtual global::Com.Callenia.Androidsvg.SVG.Length NextLength ()
			{
				// NextLength returns the same wrapped type as SVGParser.ParseLength, but it is
				// read from this scanner's own state instead of from a separate string.
				if (id_nextLength == IntPtr.Zero)
					id_nextLength = JNIEnv.GetMethodID (class_ref, "nextLength", "()Lcom/callenia/androidsvg/SVG$Length;");

				// The SVG.Length wrapper takes ownership of the returned local reference.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.CallObjectMethod  (Handle, id_nextLength), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextLength", "()Lcom/callenia/androidsvg/SVG$Length;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextQuotedString(), which returns a Java String.
			/// </summary>
			static IntPtr id_nextQuotedString;
			/// <summary>
			/// This is the callback delegate for a managed override of NextQuotedString.
			/// </summary>
			static Delegate cb_nextQuotedString;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextQuotedStringHandler".
			/// </summary>
			static Delegate GetNextQuotedStringHandler ()
			{
				if (cb_nextQuotedString == null)
					cb_nextQuotedString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextQuotedString);
				return cb_nextQuotedString;
			}

			/// <summary>
			/// The managed result is copied into a new Java string for the Java caller.
			/// </summary>
			static IntPtr n_NextQuotedString (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.NextQuotedString ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextQuotedString' and count(parameter)=0]"
			[Register ("nextQuotedString", "()Ljava/lang/String;", "GetNextQuotedStringHandler")]
			public virtual string NextQuotedString ()
			{
				// NextQuotedString returns the Java string as a .NET copy. Later changes on the
				// Java side do not affect the returned value.
				if (id_nextQuotedString == IntPtr.Zero)
					id_nextQuotedString = JNIEnv.GetMethodID (class_ref, "nextQuotedString", "()Ljava/lang/String;");

				// GetString with TransferLocalRef frees the Java local reference after the copy is
				// made.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextQuotedString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextQuotedString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of the no-argument nextToken(). It is kept apart from the char
			/// overload's ID further down.
			/// </summary>
			static IntPtr id_nextToken;
			/// <summary>
			/// This is the callback delegate for a managed override of NextToken().
			/// </summary>
			static Delegate cb_nextToken;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextTokenHandler". The char overload has its
			/// own handler.
			/// </summary>
			static Delegate GetNextTokenHandler ()
			{
				if (cb_nextToken == null)
					cb_nextToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextToken);
				return cb_nextToken;
			}

			/// <summary>
			/// The managed token string is copied into a new Java string for the caller.
			/// </summary>
			static IntPtr n_NextToken (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.NextToken ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextToken' and count(parameter)=0]"
			[Register ("nextToken", "()Ljava/lang/String;", "GetNextTokenHandler")]
			public virtual string NextToken ()
			{
				// NextToken() takes no arguments and returns the Java string as a .NET copy.
				if (id_nextToken == IntPtr.Zero)
					id_nextToken = JNIEnv.GetMethodID (class_ref, "nextToken", "()Ljava/lang/String;");

				// A subclass calls the Java base nextToken() nonvirtually, which avoids recursion
				// into its own override.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextToken), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextToken", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextToken(char). "(C)" separates it from the no-argument overload.
			/// </summary>
			static IntPtr id_nextToken_C;
			/// <summary>
			/// This is the callback delegate for a managed override of NextToken(char).
			/// </summary>
			static Delegate cb_nextToken_C;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetNextToken_CHandler".
			/// </summary>
			static Delegate GetNextToken_CHandler ()
			{
				if (cb_nextToken_C == null)
					cb_nextToken_C = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, char, IntPtr>) n_NextToken_C);
				return cb_nextToken_C;
			}

			/// <summary>
			/// The char arrives by value, and the managed result is turned into a new Java string
			/// for the caller.
			/// </summary>
			static IntPtr n_NextToken_C (IntPtr jnienv, IntPtr native__this, char p0)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.NextToken (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextToken' and count(parameter)=1 and parameter[1][@type='char']]"
			[Register ("nextToken", "(C)Ljava/lang/String;", "GetNextToken_CHandler")]
			public virtual unsafe string NextToken (char p0)
			{
				// NextToken(char) passes the char argument by value in a single JValue, and the
				// result comes back as a .NET string copy.
				if (id_nextToken_C == IntPtr.Zero)
					id_nextToken_C = JNIEnv.GetMethodID (class_ref, "nextToken", "(C)Ljava/lang/String;");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// For the exact type the call is virtual. A subclass calls the Java base
				// nextToken(char) nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_nextToken_C, __args), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextToken", "(C)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of nextUnit(), whose result is the nested Java type SVG$Unit.
			/// </summary>
			static IntPtr id_nextUnit;
			/// <summary>
			/// This is the callback delegate for a managed override of NextUnit.
			/// </summary>
			static Delegate cb_nextUnit;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on NextUnit's Register attribute.
			/// </summary>
			static Delegate GetNextUnitHandler ()
			{
				if (cb_nextUnit == null)
					cb_nextUnit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NextUnit);
				return cb_nextUnit;
			}

			/// <summary>
			/// The SVG.Unit result is returned to Java as a new local reference.
			/// </summary>
			static IntPtr n_NextUnit (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.NextUnit ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='nextUnit' and count(parameter)=0]"
			[Register ("nextUnit", "()Lcom/callenia/androidsvg/SVG$Unit;", "GetNextUnitHandler")]
			public virtual global::Com.Callenia.Androidsvg.SVG.Unit NextUnit ()
			{
				// NextUnit wraps the returned Java object as SVG.Unit. If Java returns null, so
				// does this method.
				if (id_nextUnit == IntPtr.Zero)
					id_nextUnit = JNIEnv.GetMethodID (class_ref, "nextUnit", "()Lcom/callenia/androidsvg/SVG$Unit;");

				// The returned local reference is transferred to the SVG.Unit wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.CallObjectMethod  (Handle, id_nextUnit), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Unit> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "nextUnit", "()Lcom/callenia/androidsvg/SVG$Unit;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of possibleNextFloat(), which returns a boxed Java Float.
			/// </summary>
			static IntPtr id_possibleNextFloat;
			/// <summary>
			/// This is the callback delegate for a managed override of PossibleNextFloat.
			/// </summary>
			static Delegate cb_possibleNextFloat;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetPossibleNextFloatHandler".
			/// </summary>
			static Delegate GetPossibleNextFloatHandler ()
			{
				if (cb_possibleNextFloat == null)
					cb_possibleNextFloat = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_PossibleNextFloat);
				return cb_possibleNextFloat;
			}

			/// <summary>
			/// The managed Float is returned to Java as a new local reference.
			/// </summary>
			static IntPtr n_PossibleNextFloat (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.PossibleNextFloat ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='possibleNextFloat' and count(parameter)=0]"
			[Register ("possibleNextFloat", "()Ljava/lang/Float;", "GetPossibleNextFloatHandler")]
			public virtual global::Java.Lang.Float PossibleNextFloat ()
			{
				// PossibleNextFloat shares NextFloat's boxed Float result type, so its result also
				// needs a null check before it is used as a number.
				if (id_possibleNextFloat == IntPtr.Zero)
					id_possibleNextFloat = JNIEnv.GetMethodID (class_ref, "possibleNextFloat", "()Ljava/lang/Float;");

				// TransferLocalRef hands the returned reference to the Float wrapper.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallObjectMethod  (Handle, id_possibleNextFloat), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "possibleNextFloat", "()Ljava/lang/Float;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of restOfText(), which returns a Java String.
			/// </summary>
			static IntPtr id_restOfText;
			/// <summary>
			/// This is the callback delegate for a managed override of RestOfText.
			/// </summary>
			static Delegate cb_restOfText;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the connector name on RestOfText's Register attribute.
			/// </summary>
			static Delegate GetRestOfTextHandler ()
			{
				if (cb_restOfText == null)
					cb_restOfText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_RestOfText);
				return cb_restOfText;
			}

			/// <summary>
			/// The managed string is copied into a new Java string that is returned to the caller.
			/// </summary>
			static IntPtr n_RestOfText (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.RestOfText ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='restOfText' and count(parameter)=0]"
			[Register ("restOfText", "()Ljava/lang/String;", "GetRestOfTextHandler")]
			public virtual string RestOfText ()
			{
				// RestOfText returns the Java result as a .NET string copy. It takes no arguments.
				if (id_restOfText == IntPtr.Zero)
					id_restOfText = JNIEnv.GetMethodID (class_ref, "restOfText", "()Ljava/lang/String;");

				// Subclasses reach the Java base restOfText through the nonvirtual branch.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_restOfText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "restOfText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Caches the ID of skipCommaWhitespace(). "()Z" means it reports a boolean result.
			/// </summary>
			static IntPtr id_skipCommaWhitespace;
			/// <summary>
			/// This is the callback delegate for a managed override of SkipCommaWhitespace.
			/// </summary>
			static Delegate cb_skipCommaWhitespace;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this by the name "GetSkipCommaWhitespaceHandler".
			/// </summary>
			static Delegate GetSkipCommaWhitespaceHandler ()
			{
				if (cb_skipCommaWhitespace == null)
					cb_skipCommaWhitespace = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_SkipCommaWhitespace);
				return cb_skipCommaWhitespace;
			}

			/// <summary>
			/// The bool result of the managed method goes back to Java by value.
			/// </summary>
			static bool n_SkipCommaWhitespace (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.SkipCommaWhitespace ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='skipCommaWhitespace' and count(parameter)=0]"
			[Register ("skipCommaWhitespace", "()Z", "GetSkipCommaWhitespaceHandler")]
			public virtual bool SkipCommaWhitespace ()
			{
				// SkipCommaWhitespace returns Java's boolean directly, with no reference to
				// manage.
				if (id_skipCommaWhitespace == IntPtr.Zero)
					id_skipCommaWhitespace = JNIEnv.GetMethodID (class_ref, "skipCommaWhitespace", "()Z");

				// For the exact type the call is virtual. A subclass calls the Java base method
				// nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_skipCommaWhitespace);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "skipCommaWhitespace", "()Z"));
			}

			/// <summary>
			/// Caches the ID of skipWhitespace(). "()V" means it returns nothing.
			/// </summary>
			static IntPtr id_skipWhitespace;
			/// <summary>
			/// This delegate is an Action and not a Func because the Java method is void.
			/// </summary>
			static Delegate cb_skipWhitespace;
#pragma warning disable 0169
			/// <summary>
			/// The runtime finds this through the connector name on SkipWhitespace's Register
			/// attribute.
			/// </summary>
			static Delegate GetSkipWhitespaceHandler ()
			{
				if (cb_skipWhitespace == null)
					cb_skipWhitespace = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SkipWhitespace);
				return cb_skipWhitespace;
			}

			/// <summary>
			/// This returns nothing to Java, so the callback just runs the managed method.
			/// </summary>
			static void n_SkipWhitespace (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVGParser.TextScanner __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.TextScanner> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SkipWhitespace ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.TextScanner']/method[@name='skipWhitespace' and count(parameter)=0]"
			[Register ("skipWhitespace", "()V", "GetSkipWhitespaceHandler")]
			public virtual void SkipWhitespace ()
			{
				// SkipWhitespace is a void call with no arguments, so nothing is converted either
				// way.
				if (id_skipWhitespace == IntPtr.Zero)
					id_skipWhitespace = JNIEnv.GetMethodID (class_ref, "skipWhitespace", "()V");

				// The exact type uses CallVoidMethod virtually. A subclass uses
				// CallNonvirtualVoidMethod on ThresholdClass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_skipWhitespace);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "skipWhitespace", "()V"));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVGParser$SVGAttr", DoNotGenerateAcw=true)]
		public sealed class SVGAttr : global::Java.Lang.Enum {
			/// <summary>
			/// This is the class-reference cache for the Java enum SVGParser$SVGAttr. 'new' keeps
			/// it apart from Java.Lang.Enum's own field.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// The '$' marks SVGAttr as nested inside the Java SVGParser class. Every
					// constant below is read from this class.
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVGParser$SVGAttr", ref java_class_handle);
				}
			}

			/// <summary>
			/// SVGAttr is sealed, so no managed subclass exists. ThresholdClass and ThresholdType
			/// are still supplied because the Java.Lang.Object base requires them.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The type is written out as global::System.Type because SVGAttr declares a static
			/// property named Type further down, which an unqualified Type here would resolve to.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (SVGAttr); }
			}

			/// <summary>
			/// The constructor is internal, so outside code cannot create new constants and gets
			/// them only from the static properties below, each of which wraps an existing Java
			/// enum value.
			/// </summary>
			internal SVGAttr (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Caches the static field ID of UNSUPPORTED. This is the only constant here whose Java
			/// name is upper case.
			/// </summary>
			static IntPtr UNSUPPORTED_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='UNSUPPORTED']"
			[Register ("UNSUPPORTED")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Unsupported {
				// Each read makes a JNI static field fetch and wraps the result. Code that tests
				// many attributes can read the constant once and reuse it.
				get {
					// The descriptor "Lcom/callenia/androidsvg/SVGParser$SVGAttr;" states that the
					// field holds a value of the enum's own type.
					if (UNSUPPORTED_jfieldId == IntPtr.Zero)
						UNSUPPORTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "UNSUPPORTED", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					// TransferLocalRef gives the returned local reference to the SVGAttr wrapper.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, UNSUPPORTED_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant named clip.
			/// </summary>
			static IntPtr clip_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='clip']"
			[Register ("clip")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Clip {
				// This reads the clip constant. Like every property here, it looks the value up in
				// Java on each access.
				get {
					if (clip_jfieldId == IntPtr.Zero)
						clip_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "clip", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, clip_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of clipPathUnits. The Java camel case becomes PascalCase in the
			/// property name.
			/// </summary>
			static IntPtr clipPathUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='clipPathUnits']"
			[Register ("clipPathUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ClipPathUnits {
				get {
					if (clipPathUnits_jfieldId == IntPtr.Zero)
						clipPathUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "clipPathUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, clipPathUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Underscored Java names become PascalCase properties. The Java constant clip_path is
			/// exposed as ClipPath.
			/// </summary>
			static IntPtr clip_path_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='clip_path']"
			[Register ("clip_path")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ClipPath {
				get {
					if (clip_path_jfieldId == IntPtr.Zero)
						clip_path_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "clip_path", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, clip_path_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant clip_rule, which is exposed as ClipRule.
			/// </summary>
			static IntPtr clip_rule_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='clip_rule']"
			[Register ("clip_rule")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ClipRule {
				get {
					if (clip_rule_jfieldId == IntPtr.Zero)
						clip_rule_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "clip_rule", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, clip_rule_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant color. The property named Color holds an SVGAttr
			/// value, not a color value.
			/// </summary>
			static IntPtr color_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='color']"
			[Register ("color")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Color {
				get {
					if (color_jfieldId == IntPtr.Zero)
						color_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "color", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, color_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant cx.
			/// </summary>
			static IntPtr cx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='cx']"
			[Register ("cx")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Cx {
				// This reads the Java static field "cx" and wraps it.
				get {
					if (cx_jfieldId == IntPtr.Zero)
						cx_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "cx", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, cx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant cy.
			/// </summary>
			static IntPtr cy_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='cy']"
			[Register ("cy")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Cy {
				get {
					if (cy_jfieldId == IntPtr.Zero)
						cy_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "cy", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, cy_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant d.
			/// </summary>
			static IntPtr d_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='d']"
			[Register ("d")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr D {
				// This reads the Java static field "d" from the SVGAttr class and returns it
				// wrapped.
				get {
					if (d_jfieldId == IntPtr.Zero)
						d_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "d", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, d_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant direction.
			/// </summary>
			static IntPtr direction_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='direction']"
			[Register ("direction")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Direction {
				get {
					if (direction_jfieldId == IntPtr.Zero)
						direction_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "direction", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, direction_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant display.
			/// </summary>
			static IntPtr display_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='display']"
			[Register ("display")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Display {
				get {
					if (display_jfieldId == IntPtr.Zero)
						display_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "display", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, display_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant dx.
			/// </summary>
			static IntPtr dx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='dx']"
			[Register ("dx")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Dx {
				get {
					if (dx_jfieldId == IntPtr.Zero)
						dx_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "dx", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, dx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant dy.
			/// </summary>
			static IntPtr dy_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='dy']"
			[Register ("dy")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Dy {
				get {
					if (dy_jfieldId == IntPtr.Zero)
						dy_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "dy", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, dy_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant fill.
			/// </summary>
			static IntPtr fill_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='fill']"
			[Register ("fill")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Fill {
				get {
					if (fill_jfieldId == IntPtr.Zero)
						fill_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "fill", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, fill_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of fill_opacity. The underscore is dropped in the property name
			/// FillOpacity.
			/// </summary>
			static IntPtr fill_opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='fill_opacity']"
			[Register ("fill_opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FillOpacity {
				get {
					if (fill_opacity_jfieldId == IntPtr.Zero)
						fill_opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "fill_opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, fill_opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of fill_rule, exposed as FillRule.
			/// </summary>
			static IntPtr fill_rule_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='fill_rule']"
			[Register ("fill_rule")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FillRule {
				get {
					if (fill_rule_jfieldId == IntPtr.Zero)
						fill_rule_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "fill_rule", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, fill_rule_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant font.
			/// </summary>
			static IntPtr font_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='font']"
			[Register ("font")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Font {
				get {
					if (font_jfieldId == IntPtr.Zero)
						font_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "font", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, font_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of font_family, exposed as FontFamily.
			/// </summary>
			static IntPtr font_family_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='font_family']"
			[Register ("font_family")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FontFamily {
				get {
					if (font_family_jfieldId == IntPtr.Zero)
						font_family_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "font_family", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, font_family_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of font_size, exposed as FontSize.
			/// </summary>
			static IntPtr font_size_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='font_size']"
			[Register ("font_size")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FontSize {
				get {
					if (font_size_jfieldId == IntPtr.Zero)
						font_size_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "font_size", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, font_size_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of font_style, exposed as FontStyle.
			/// </summary>
			static IntPtr font_style_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='font_style']"
			[Register ("font_style")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FontStyle {
				get {
					if (font_style_jfieldId == IntPtr.Zero)
						font_style_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "font_style", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, font_style_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of font_weight, exposed as FontWeight.
			/// </summary>
			static IntPtr font_weight_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='font_weight']"
			[Register ("font_weight")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr FontWeight {
				get {
					if (font_weight_jfieldId == IntPtr.Zero)
						font_weight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "font_weight", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, font_weight_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant fx.
			/// </summary>
			static IntPtr fx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='fx']"
			[Register ("fx")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Fx {
				get {
					if (fx_jfieldId == IntPtr.Zero)
						fx_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "fx", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, fx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant fy.
			/// </summary>
			static IntPtr fy_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='fy']"
			[Register ("fy")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Fy {
				get {
					if (fy_jfieldId == IntPtr.Zero)
						fy_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "fy", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, fy_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of gradientTransform, a camel-case Java name kept apart from the
			/// separate transform constant.
			/// </summary>
			static IntPtr gradientTransform_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='gradientTransform']"
			[Register ("gradientTransform")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr GradientTransform {
				get {
					if (gradientTransform_jfieldId == IntPtr.Zero)
						gradientTransform_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "gradientTransform", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, gradientTransform_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant gradientUnits.
			/// </summary>
			static IntPtr gradientUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='gradientUnits']"
			[Register ("gradientUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr GradientUnits {
				get {
					if (gradientUnits_jfieldId == IntPtr.Zero)
						gradientUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "gradientUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, gradientUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant height.
			/// </summary>
			static IntPtr height_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='height']"
			[Register ("height")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Height {
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, height_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant href.
			/// </summary>
			static IntPtr href_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='href']"
			[Register ("href")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Href {
				get {
					if (href_jfieldId == IntPtr.Zero)
						href_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "href", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, href_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// This holds a field ID for the Java constant named id, even though method-ID fields
			/// elsewhere in this file also start with "id_".
			/// </summary>
			static IntPtr id_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='id']"
			[Register ("id")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Id {
				// The property Id returns the SVGAttr constant id. It is not an identifier of this
				// object.
				get {
					if (id_jfieldId == IntPtr.Zero)
						id_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "id", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, id_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant marker, which is separate from marker_start,
			/// marker_mid and marker_end below.
			/// </summary>
			static IntPtr marker_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='marker']"
			[Register ("marker")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Marker {
				get {
					if (marker_jfieldId == IntPtr.Zero)
						marker_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "marker", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, marker_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of markerHeight.
			/// </summary>
			static IntPtr markerHeight_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='markerHeight']"
			[Register ("markerHeight")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerHeight {
				get {
					if (markerHeight_jfieldId == IntPtr.Zero)
						markerHeight_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "markerHeight", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, markerHeight_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of markerUnits.
			/// </summary>
			static IntPtr markerUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='markerUnits']"
			[Register ("markerUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerUnits {
				get {
					if (markerUnits_jfieldId == IntPtr.Zero)
						markerUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "markerUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, markerUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of markerWidth.
			/// </summary>
			static IntPtr markerWidth_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='markerWidth']"
			[Register ("markerWidth")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerWidth {
				get {
					if (markerWidth_jfieldId == IntPtr.Zero)
						markerWidth_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "markerWidth", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, markerWidth_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of marker_end, exposed as MarkerEnd.
			/// </summary>
			static IntPtr marker_end_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='marker_end']"
			[Register ("marker_end")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerEnd {
				get {
					if (marker_end_jfieldId == IntPtr.Zero)
						marker_end_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "marker_end", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, marker_end_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of marker_mid, exposed as MarkerMid.
			/// </summary>
			static IntPtr marker_mid_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='marker_mid']"
			[Register ("marker_mid")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerMid {
				get {
					if (marker_mid_jfieldId == IntPtr.Zero)
						marker_mid_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "marker_mid", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, marker_mid_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of marker_start, exposed as MarkerStart.
			/// </summary>
			static IntPtr marker_start_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='marker_start']"
			[Register ("marker_start")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MarkerStart {
				get {
					if (marker_start_jfieldId == IntPtr.Zero)
						marker_start_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "marker_start", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, marker_start_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant mask.
			/// </summary>
			static IntPtr mask_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='mask']"
			[Register ("mask")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Mask {
				get {
					if (mask_jfieldId == IntPtr.Zero)
						mask_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mask", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, mask_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of maskContentUnits.
			/// </summary>
			static IntPtr maskContentUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='maskContentUnits']"
			[Register ("maskContentUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MaskContentUnits {
				get {
					if (maskContentUnits_jfieldId == IntPtr.Zero)
						maskContentUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "maskContentUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, maskContentUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of maskUnits.
			/// </summary>
			static IntPtr maskUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='maskUnits']"
			[Register ("maskUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr MaskUnits {
				get {
					if (maskUnits_jfieldId == IntPtr.Zero)
						maskUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "maskUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, maskUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant media.
			/// </summary>
			static IntPtr media_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='media']"
			[Register ("media")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Media {
				get {
					if (media_jfieldId == IntPtr.Zero)
						media_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "media", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, media_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant offset.
			/// </summary>
			static IntPtr offset_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='offset']"
			[Register ("offset")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Offset {
				get {
					if (offset_jfieldId == IntPtr.Zero)
						offset_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "offset", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, offset_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant opacity.
			/// </summary>
			static IntPtr opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='opacity']"
			[Register ("opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Opacity {
				get {
					if (opacity_jfieldId == IntPtr.Zero)
						opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant orient.
			/// </summary>
			static IntPtr orient_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='orient']"
			[Register ("orient")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Orient {
				get {
					if (orient_jfieldId == IntPtr.Zero)
						orient_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "orient", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, orient_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant overflow.
			/// </summary>
			static IntPtr overflow_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='overflow']"
			[Register ("overflow")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Overflow {
				get {
					if (overflow_jfieldId == IntPtr.Zero)
						overflow_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "overflow", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, overflow_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of pathLength.
			/// </summary>
			static IntPtr pathLength_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='pathLength']"
			[Register ("pathLength")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr PathLength {
				get {
					if (pathLength_jfieldId == IntPtr.Zero)
						pathLength_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "pathLength", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, pathLength_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of patternContentUnits.
			/// </summary>
			static IntPtr patternContentUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='patternContentUnits']"
			[Register ("patternContentUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr PatternContentUnits {
				get {
					if (patternContentUnits_jfieldId == IntPtr.Zero)
						patternContentUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "patternContentUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, patternContentUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of patternTransform.
			/// </summary>
			static IntPtr patternTransform_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='patternTransform']"
			[Register ("patternTransform")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr PatternTransform {
				get {
					if (patternTransform_jfieldId == IntPtr.Zero)
						patternTransform_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "patternTransform", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, patternTransform_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of patternUnits.
			/// </summary>
			static IntPtr patternUnits_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='patternUnits']"
			[Register ("patternUnits")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr PatternUnits {
				get {
					if (patternUnits_jfieldId == IntPtr.Zero)
						patternUnits_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "patternUnits", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, patternUnits_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant points.
			/// </summary>
			static IntPtr points_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='points']"
			[Register ("points")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Points {
				get {
					if (points_jfieldId == IntPtr.Zero)
						points_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "points", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, points_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of preserveAspectRatio.
			/// </summary>
			static IntPtr preserveAspectRatio_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='preserveAspectRatio']"
			[Register ("preserveAspectRatio")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr PreserveAspectRatio {
				get {
					if (preserveAspectRatio_jfieldId == IntPtr.Zero)
						preserveAspectRatio_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "preserveAspectRatio", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, preserveAspectRatio_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant r.
			/// </summary>
			static IntPtr r_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='r']"
			[Register ("r")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr R {
				// This reads the Java static field "r" and wraps it as an SVGAttr.
				get {
					if (r_jfieldId == IntPtr.Zero)
						r_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "r", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, r_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of refX.
			/// </summary>
			static IntPtr refX_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='refX']"
			[Register ("refX")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RefX {
				get {
					if (refX_jfieldId == IntPtr.Zero)
						refX_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "refX", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, refX_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of refY.
			/// </summary>
			static IntPtr refY_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='refY']"
			[Register ("refY")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RefY {
				get {
					if (refY_jfieldId == IntPtr.Zero)
						refY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "refY", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, refY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of requiredExtensions.
			/// </summary>
			static IntPtr requiredExtensions_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='requiredExtensions']"
			[Register ("requiredExtensions")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RequiredExtensions {
				get {
					if (requiredExtensions_jfieldId == IntPtr.Zero)
						requiredExtensions_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "requiredExtensions", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, requiredExtensions_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of requiredFeatures. It is an enum constant and is unrelated to
			/// SVGParser's SupportedFeatures set, which is a different field on a different class.
			/// </summary>
			static IntPtr requiredFeatures_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='requiredFeatures']"
			[Register ("requiredFeatures")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RequiredFeatures {
				get {
					if (requiredFeatures_jfieldId == IntPtr.Zero)
						requiredFeatures_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "requiredFeatures", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, requiredFeatures_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of requiredFonts.
			/// </summary>
			static IntPtr requiredFonts_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='requiredFonts']"
			[Register ("requiredFonts")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RequiredFonts {
				get {
					if (requiredFonts_jfieldId == IntPtr.Zero)
						requiredFonts_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "requiredFonts", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, requiredFonts_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of requiredFormats. It is a constant and not a link to
			/// SVGParser.SetSupportedFormats.
			/// </summary>
			static IntPtr requiredFormats_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='requiredFormats']"
			[Register ("requiredFormats")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr RequiredFormats {
				get {
					if (requiredFormats_jfieldId == IntPtr.Zero)
						requiredFormats_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "requiredFormats", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, requiredFormats_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant rx.
			/// </summary>
			static IntPtr rx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='rx']"
			[Register ("rx")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Rx {
				get {
					if (rx_jfieldId == IntPtr.Zero)
						rx_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "rx", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, rx_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant ry.
			/// </summary>
			static IntPtr ry_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='ry']"
			[Register ("ry")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Ry {
				get {
					if (ry_jfieldId == IntPtr.Zero)
						ry_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ry", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, ry_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of solid_color, exposed as SolidColor.
			/// </summary>
			static IntPtr solid_color_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='solid_color']"
			[Register ("solid_color")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr SolidColor {
				get {
					if (solid_color_jfieldId == IntPtr.Zero)
						solid_color_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "solid_color", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, solid_color_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of solid_opacity, exposed as SolidOpacity.
			/// </summary>
			static IntPtr solid_opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='solid_opacity']"
			[Register ("solid_opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr SolidOpacity {
				get {
					if (solid_opacity_jfieldId == IntPtr.Zero)
						solid_opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "solid_opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, solid_opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of spreadMethod.
			/// </summary>
			static IntPtr spreadMethod_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='spreadMethod']"
			[Register ("spreadMethod")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr SpreadMethod {
				get {
					if (spreadMethod_jfieldId == IntPtr.Zero)
						spreadMethod_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "spreadMethod", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, spreadMethod_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of startOffset.
			/// </summary>
			static IntPtr startOffset_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='startOffset']"
			[Register ("startOffset")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StartOffset {
				get {
					if (startOffset_jfieldId == IntPtr.Zero)
						startOffset_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "startOffset", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, startOffset_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stop_color, exposed as StopColor.
			/// </summary>
			static IntPtr stop_color_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stop_color']"
			[Register ("stop_color")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StopColor {
				get {
					if (stop_color_jfieldId == IntPtr.Zero)
						stop_color_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stop_color", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stop_color_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stop_opacity, exposed as StopOpacity.
			/// </summary>
			static IntPtr stop_opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stop_opacity']"
			[Register ("stop_opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StopOpacity {
				get {
					if (stop_opacity_jfieldId == IntPtr.Zero)
						stop_opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stop_opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stop_opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant stroke. The stroke_ constants that follow are
			/// separate fields with their own IDs.
			/// </summary>
			static IntPtr stroke_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke']"
			[Register ("stroke")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Stroke {
				get {
					if (stroke_jfieldId == IntPtr.Zero)
						stroke_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_dasharray. Only the first letter after the underscore
			/// is capitalised, which gives StrokeDasharray.
			/// </summary>
			static IntPtr stroke_dasharray_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_dasharray']"
			[Register ("stroke_dasharray")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeDasharray {
				get {
					if (stroke_dasharray_jfieldId == IntPtr.Zero)
						stroke_dasharray_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_dasharray", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_dasharray_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_dashoffset, exposed as StrokeDashoffset.
			/// </summary>
			static IntPtr stroke_dashoffset_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_dashoffset']"
			[Register ("stroke_dashoffset")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeDashoffset {
				get {
					if (stroke_dashoffset_jfieldId == IntPtr.Zero)
						stroke_dashoffset_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_dashoffset", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_dashoffset_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_linecap, exposed as StrokeLinecap.
			/// </summary>
			static IntPtr stroke_linecap_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_linecap']"
			[Register ("stroke_linecap")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeLinecap {
				get {
					if (stroke_linecap_jfieldId == IntPtr.Zero)
						stroke_linecap_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_linecap", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_linecap_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_linejoin, exposed as StrokeLinejoin.
			/// </summary>
			static IntPtr stroke_linejoin_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_linejoin']"
			[Register ("stroke_linejoin")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeLinejoin {
				get {
					if (stroke_linejoin_jfieldId == IntPtr.Zero)
						stroke_linejoin_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_linejoin", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_linejoin_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_miterlimit, exposed as StrokeMiterlimit.
			/// </summary>
			static IntPtr stroke_miterlimit_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_miterlimit']"
			[Register ("stroke_miterlimit")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeMiterlimit {
				get {
					if (stroke_miterlimit_jfieldId == IntPtr.Zero)
						stroke_miterlimit_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_miterlimit", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_miterlimit_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_opacity, exposed as StrokeOpacity.
			/// </summary>
			static IntPtr stroke_opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_opacity']"
			[Register ("stroke_opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeOpacity {
				get {
					if (stroke_opacity_jfieldId == IntPtr.Zero)
						stroke_opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of stroke_width, exposed as StrokeWidth.
			/// </summary>
			static IntPtr stroke_width_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='stroke_width']"
			[Register ("stroke_width")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr StrokeWidth {
				get {
					if (stroke_width_jfieldId == IntPtr.Zero)
						stroke_width_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "stroke_width", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, stroke_width_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant style.
			/// </summary>
			static IntPtr style_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='style']"
			[Register ("style")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Style {
				// The Style property returns an SVGAttr constant. It is not the SVG.Style type
				// that ProcessStyleProperty takes.
				get {
					if (style_jfieldId == IntPtr.Zero)
						style_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "style", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, style_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of systemLanguage.
			/// </summary>
			static IntPtr systemLanguage_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='systemLanguage']"
			[Register ("systemLanguage")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr SystemLanguage {
				get {
					if (systemLanguage_jfieldId == IntPtr.Zero)
						systemLanguage_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "systemLanguage", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, systemLanguage_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of text_anchor, exposed as TextAnchor.
			/// </summary>
			static IntPtr text_anchor_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='text_anchor']"
			[Register ("text_anchor")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr TextAnchor {
				get {
					if (text_anchor_jfieldId == IntPtr.Zero)
						text_anchor_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "text_anchor", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, text_anchor_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of text_decoration, exposed as TextDecoration.
			/// </summary>
			static IntPtr text_decoration_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='text_decoration']"
			[Register ("text_decoration")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr TextDecoration {
				get {
					if (text_decoration_jfieldId == IntPtr.Zero)
						text_decoration_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "text_decoration", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, text_decoration_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant transform.
			/// </summary>
			static IntPtr transform_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='transform']"
			[Register ("transform")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Transform {
				get {
					if (transform_jfieldId == IntPtr.Zero)
						transform_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "transform", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, transform_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant type.
			/// </summary>
			static IntPtr type_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='type']"
			[Register ("type")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Type {
				// This static property named Type is why the class qualifies global::System.Type
				// in ThresholdType. Inside SVGAttr, a bare Type refers to this property.
				get {
					if (type_jfieldId == IntPtr.Zero)
						type_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "type", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, type_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of vector_effect, exposed as VectorEffect.
			/// </summary>
			static IntPtr vector_effect_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='vector_effect']"
			[Register ("vector_effect")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr VectorEffect {
				get {
					if (vector_effect_jfieldId == IntPtr.Zero)
						vector_effect_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "vector_effect", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, vector_effect_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant version.
			/// </summary>
			static IntPtr version_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='version']"
			[Register ("version")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Version {
				get {
					if (version_jfieldId == IntPtr.Zero)
						version_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "version", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, version_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of viewBox.
			/// </summary>
			static IntPtr viewBox_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='viewBox']"
			[Register ("viewBox")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ViewBox {
				get {
					if (viewBox_jfieldId == IntPtr.Zero)
						viewBox_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "viewBox", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, viewBox_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of viewport_fill, exposed as ViewportFill.
			/// </summary>
			static IntPtr viewport_fill_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='viewport_fill']"
			[Register ("viewport_fill")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ViewportFill {
				get {
					if (viewport_fill_jfieldId == IntPtr.Zero)
						viewport_fill_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "viewport_fill", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, viewport_fill_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of viewport_fill_opacity. Both underscores are dropped in
			/// ViewportFillOpacity.
			/// </summary>
			static IntPtr viewport_fill_opacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='viewport_fill_opacity']"
			[Register ("viewport_fill_opacity")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr ViewportFillOpacity {
				get {
					if (viewport_fill_opacity_jfieldId == IntPtr.Zero)
						viewport_fill_opacity_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "viewport_fill_opacity", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, viewport_fill_opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant visibility.
			/// </summary>
			static IntPtr visibility_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='visibility']"
			[Register ("visibility")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Visibility {
				get {
					if (visibility_jfieldId == IntPtr.Zero)
						visibility_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "visibility", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, visibility_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the constant width.
			/// </summary>
			static IntPtr width_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='width']"
			[Register ("width")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Width {
				get {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, width_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant x.
			/// </summary>
			static IntPtr x_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='x']"
			[Register ("x")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr X {
				// This reads the Java static field "x" and wraps it.
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, x_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant x1.
			/// </summary>
			static IntPtr x1_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='x1']"
			[Register ("x1")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr X1 {
				get {
					if (x1_jfieldId == IntPtr.Zero)
						x1_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "x1", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, x1_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant x2.
			/// </summary>
			static IntPtr x2_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='x2']"
			[Register ("x2")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr X2 {
				get {
					if (x2_jfieldId == IntPtr.Zero)
						x2_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "x2", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, x2_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant y.
			/// </summary>
			static IntPtr y_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='y']"
			[Register ("y")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Y {
				// This reads the Java static field "y" and wraps it.
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, y_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant y1.
			/// </summary>
			static IntPtr y1_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='y1']"
			[Register ("y1")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Y1 {
				get {
					if (y1_jfieldId == IntPtr.Zero)
						y1_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "y1", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, y1_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Caches the field ID of the Java constant y2, the last SVGAttr constant in this
			/// class.
			/// </summary>
			static IntPtr y2_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVGParser.SVGAttr']/field[@name='y2']"
			[Register ("y2")]
			public static global::Com.Callenia.Androidsvg.SVGParser.SVGAttr Y2 {
				// Like every getter here, this makes one JNI static field read and one wrapper per
				// access, and has no setter because enum constants are fixed.
				get {
					if (y2_jfieldId == IntPtr.Zero)
						y2_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "y2", "Lcom/callenia/androidsvg/SVGParser$SVGAttr;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVGParser.SVGAttr> (JNIEnv.GetStaticObjectField (class_ref, y2_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}
}
