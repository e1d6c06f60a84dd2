/*
 * Exposes the Java SVG style object and its nested Java enums to C# through JNI. Each property and
 * method resolves its Java field or method ID the first time it is used and caches it in a static,
 * then reads, writes or calls through the wrapper's Handle. Object references that come back from
 * Java are wrapped with GetObject using TransferLocalRef, so the wrapper takes over the local
 * reference. Style's methods use a virtual call for an exact Style and a nonvirtual call for a
 * managed subclass. Static n_ callbacks, returned by handler methods, let Java calls reach C#
 * overrides. The nested enum wrappers expose their constants as static field reads, plus ValueOf
 * and Values.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {
	public partial class SVG : global::Java.Lang.Object {

		public partial class Style : global::Java.Lang.Object, global::Java.Lang.ICloneable {


			/// <summary>
			/// Typed as a boxed Java Float rather than a C# float, so the getter returns null when
			/// the Java field holds null, and a null can be assigned.
			/// </summary>
			[global::Android.Runtime.Register ("strokeOpacity")]
			public global::Java.Lang.Float StrokeOpacity {
				get {
					// The field ID is looked up once and then reused from the static. The
					// descriptor must match the Java field's declared type exactly, or the lookup
					// fails.
					if (strokeOpacity_jfieldId == IntPtr.Zero)
						strokeOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeOpacity", "Ljava/lang/Float;");
					// GetObjectField yields a new local reference. TransferLocalRef hands it to
					// the returned wrapper, which keeps repeated reads from piling up local
					// references in the current JNI frame.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, strokeOpacity_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeOpacity_jfieldId == IntPtr.Zero)
						strokeOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeOpacity", "Ljava/lang/Float;");
					// A temporary local reference for the managed value is needed only for the
					// SetField call. The finally block deletes it even if SetField throws, because
					// the Java field holds its own reference once assigned.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeOpacity_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// This property follows the same get/set pattern as StrokeOpacity, but for a Length
			/// object. The $ in the descriptor is how JNI names a nested Java class.
			/// </summary>
			[global::Android.Runtime.Register ("strokeWidth")]
			public global::Com.Callenia.Androidsvg.SVG.Length StrokeWidth {
				get {
					if (strokeWidth_jfieldId == IntPtr.Zero)
						strokeWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeWidth", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, strokeWidth_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeWidth_jfieldId == IntPtr.Zero)
						strokeWidth_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeWidth", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeWidth_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Reads and writes the Java field through a cached field ID, in the same pattern as
			/// the properties above. The value is an SvgPaint object reference.
			/// </summary>
			[global::Android.Runtime.Register ("viewportFill")]
			public global::Com.Callenia.Androidsvg.SVG.SvgPaint ViewportFill {
				get {
					if (viewportFill_jfieldId == IntPtr.Zero)
						viewportFill_jfieldId = JNIEnv.GetFieldID (class_ref, "viewportFill", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, viewportFill_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgPaint> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (viewportFill_jfieldId == IntPtr.Zero)
						viewportFill_jfieldId = JNIEnv.GetFieldID (class_ref, "viewportFill", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, viewportFill_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// A boxed Java Float like StrokeOpacity, so null passes through in both directions.
			/// </summary>
			[global::Android.Runtime.Register ("viewportFillOpacity")]
			public global::Java.Lang.Float ViewportFillOpacity {
				get {
					if (viewportFillOpacity_jfieldId == IntPtr.Zero)
						viewportFillOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "viewportFillOpacity", "Ljava/lang/Float;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, viewportFillOpacity_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (viewportFillOpacity_jfieldId == IntPtr.Zero)
						viewportFillOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "viewportFillOpacity", "Ljava/lang/Float;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, viewportFillOpacity_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// A boxed Java Boolean, so there are three states: true, false and null. Code that
			/// reads it must handle null before unboxing.
			/// </summary>
			[global::Android.Runtime.Register ("visibility")]
			public global::Java.Lang.Boolean Visibility {
				get {
					if (visibility_jfieldId == IntPtr.Zero)
						visibility_jfieldId = JNIEnv.GetFieldID (class_ref, "visibility", "Ljava/lang/Boolean;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, visibility_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (visibility_jfieldId == IntPtr.Zero)
						visibility_jfieldId = JNIEnv.GetFieldID (class_ref, "visibility", "Ljava/lang/Boolean;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, visibility_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// FindClass stores the class reference in java_class_handle on the first call and
			/// returns the stored value after that. Every field and method ID lookup in Style goes
			/// through this property.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style", ref java_class_handle);
				}
			}

			/// <summary>
			/// The base class uses this to tell the Java class bound here apart from Java classes
			/// created for managed subclasses.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// The methods below compare the runtime type against this to choose between a virtual
			/// and a nonvirtual JNI call.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (Style); }
			}

			/// <summary>
			/// Wraps a Java object that already exists. The transfer value decides whether this
			/// wrapper takes over the given reference or leaves it with the caller.
			/// </summary>
			protected Style (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register (".ctor", "()V", "")]
			protected Style ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// When a handle is already attached, the constructor returns without creating a
				// second Java instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a managed subclass, the Java instance is created from the subclass's own
					// Java type, found through GetType(). This lets Java calls reach the C#
					// overrides. The subclass path returns before the cached-constructor path is
					// used.
					if (GetType () != typeof (Style)) {
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					// This path runs only for an exact Style. It looks up the no-argument
					// constructor ID once and then creates the Java object with it.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

			/// <summary>
			/// Calls the static Java getDefaultStyle on every access and wraps whatever object it
			/// returns. Nothing is cached on the C# side, so repeated reads each make a JNI call.
			/// </summary>
			public static global::Com.Callenia.Androidsvg.SVG.Style DefaultStyle {
				[global::Android.Runtime.Register ("getDefaultStyle", "()Lcom/callenia/androidsvg/SVG$Style;", "GetGetDefaultStyleHandler")]
				get {
					if (id_getDefaultStyle == IntPtr.Zero)
						id_getDefaultStyle = JNIEnv.GetStaticMethodID (class_ref, "getDefaultStyle", "()Lcom/callenia/androidsvg/SVG$Style;");
					try {

						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getDefaultStyle), JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
			}

			/// <summary>
			/// Calls the Java method of the same name. Subclasses can override it, and Java callers
			/// reach the override through n_ResetNonInheritingProperties.
			/// </summary>
			[global::Android.Runtime.Register ("resetNonInheritingProperties", "()V", "GetResetNonInheritingPropertiesHandler")]
			public virtual unsafe void ResetNonInheritingProperties ()
			{
				if (id_resetNonInheritingProperties == IntPtr.Zero)
					id_resetNonInheritingProperties = JNIEnv.GetMethodID (class_ref, "resetNonInheritingProperties", "()V");
				try {
					// A virtual JNI call on a managed subclass would go to the subclass's Java
					// type, which calls back into the C# override, which would loop. Using a
					// nonvirtual call against the bound class runs the Java implementation
					// instead. On that branch the method ID is looked up on every call and is not
					// cached.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_resetNonInheritingProperties);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetNonInheritingProperties", "()V"));
				} finally {
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Returns a delegate that the Register attribute on the bound method names. The
			/// delegate is created once and then reused from cb_resetNonInheritingProperties.
			/// </summary>
			static Delegate GetResetNonInheritingPropertiesHandler ()
			{
				if (cb_resetNonInheritingProperties == null)
					cb_resetNonInheritingProperties = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetNonInheritingProperties);
				return cb_resetNonInheritingProperties;
			}

			/// <summary>
			/// Java calls this entry point. DoNotTransfer is used because native__this belongs to
			/// the calling JNI frame. The call then goes to the virtual C# method, so any override
			/// runs.
			/// </summary>
			static void n_ResetNonInheritingProperties (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.Style __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.ResetNonInheritingProperties ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Same dispatch rules as the overload with no arguments. The bool is passed as the
			/// single JNI argument that matches the (Z)V signature.
			/// </summary>
			[global::Android.Runtime.Register ("resetNonInheritingProperties", "(Z)V", "GetResetNonInheritingProperties_ZHandler")]
			public virtual unsafe void ResetNonInheritingProperties (bool p0)
			{
				if (id_resetNonInheritingProperties_Z == IntPtr.Zero)
					id_resetNonInheritingProperties_Z = JNIEnv.GetMethodID (class_ref, "resetNonInheritingProperties", "(Z)V");
				try {
					// The one-element argument buffer lives on the stack and lasts only for this
					// call. Both dispatch branches read it.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (p0);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_resetNonInheritingProperties_Z, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetNonInheritingProperties", "(Z)V"), __args);
				} finally {
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Same caching scheme as GetResetNonInheritingPropertiesHandler, but the delegate also
			/// takes the bool argument.
			/// </summary>
			static Delegate GetResetNonInheritingProperties_ZHandler ()
			{
				if (cb_resetNonInheritingProperties_Z == null)
					cb_resetNonInheritingProperties_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_ResetNonInheritingProperties_Z);
				return cb_resetNonInheritingProperties_Z;
			}

			/// <summary>
			/// Unwraps the Java receiver without taking ownership, then forwards p0 to the virtual
			/// overload taking a bool, so any override runs.
			/// </summary>
			static void n_ResetNonInheritingProperties_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Callenia.Androidsvg.SVG.Style __this = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.ResetNonInheritingProperties (p0);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style$FillRule", DoNotGenerateAcw=true)]
			public sealed partial class FillRule : global::Java.Lang.Enum {


				/// <summary>
				/// Caches the static field ID of the EvenOdd constant after its first lookup.
				/// </summary>
				static IntPtr EvenOdd_jfieldId;

				/// <summary>
				/// Each access reads the Java enum constant again and wraps the reference that
				/// comes back. Only the field ID is cached.
				/// </summary>
				[global::Android.Runtime.Register ("EvenOdd")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.FillRule EvenOdd {
					get {
						if (EvenOdd_jfieldId == IntPtr.Zero)
							EvenOdd_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EvenOdd", "Lcom/callenia/androidsvg/SVG$Style$FillRule;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, EvenOdd_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FillRule> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// Caches the field ID of the NonZero constant in the same way as EvenOdd_jfieldId.
				/// </summary>
				static IntPtr NonZero_jfieldId;

				[global::Android.Runtime.Register ("NonZero")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.FillRule NonZero {
					get {
						if (NonZero_jfieldId == IntPtr.Zero)
							NonZero_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NonZero", "Lcom/callenia/androidsvg/SVG$Style$FillRule;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NonZero_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FillRule> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// The new modifier hides an inherited member of the same name, so this enum has
				/// its own slot for its class reference.
				/// </summary>
				internal static new IntPtr java_class_handle;
				/// <summary>
				/// Resolves FillRule's own Java class. Its static field and method lookups use
				/// this, not Style's class_ref.
				/// </summary>
				internal static IntPtr class_ref {
					get {
						return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$FillRule", ref java_class_handle);
					}
				}

				protected override IntPtr ThresholdClass {
					get { return class_ref; }
				}

				protected override global::System.Type ThresholdType {
					get { return typeof (FillRule); }
				}

				/// <summary>
				/// The constructor is internal and the class is sealed, so C# code outside this
				/// assembly only gets FillRule instances wrapped from Java references.
				/// </summary>
				internal FillRule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				static IntPtr id_valueOf_Ljava_lang_String_;
				[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$FillRule;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.FillRule ValueOf (string p0)
				{
					// Caches the method ID of the static valueOf after the first lookup.
					if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
						id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$FillRule;");
					// The Java string is a local reference that the finally block always deletes.
					// A name that matches no constant, or a null name, is rejected by Java's enum
					// valueOf with an exception that reaches the caller.
					IntPtr native_p0 = JNIEnv.NewString (p0);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_p0);
						var __rm = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FillRule> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
						return __rm;
					} finally {
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}

				static IntPtr id_values;
				[global::Android.Runtime.Register ("values", "()[Lcom/callenia/androidsvg/SVG$Style$FillRule;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.FillRule[] Values ()
				{
					// GetArray turns the returned Java array into a managed FillRule[] and
					// releases the array's local reference because of TransferLocalRef. Each call
					// returns a new managed array.
					if (id_values == IntPtr.Zero)
						id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$FillRule;");
					return (global::Com.Callenia.Androidsvg.SVG.Style.FillRule[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.FillRule));
				}
			}

			[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style$FontStyle", DoNotGenerateAcw=true)]
			public sealed partial class FontStyle : global::Java.Lang.Enum {


				/// <summary>
				/// FontStyle uses the same static-constant, ValueOf and Values pattern as FillRule.
				/// Here the field ID of Italic is cached on first use.
				/// </summary>
				static IntPtr Italic_jfieldId;

				/// <summary>
				/// Reads the Italic constant through the cached static field ID on each access.
				/// </summary>
				[global::Android.Runtime.Register ("Italic")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.FontStyle Italic {
					get {
						if (Italic_jfieldId == IntPtr.Zero)
							Italic_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Italic", "Lcom/callenia/androidsvg/SVG$Style$FontStyle;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Italic_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FontStyle> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Normal_jfieldId;

				[global::Android.Runtime.Register ("Normal")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.FontStyle Normal {
					get {
						if (Normal_jfieldId == IntPtr.Zero)
							Normal_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Normal", "Lcom/callenia/androidsvg/SVG$Style$FontStyle;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Normal_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FontStyle> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Oblique_jfieldId;

				[global::Android.Runtime.Register ("Oblique")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.FontStyle Oblique {
					get {
						if (Oblique_jfieldId == IntPtr.Zero)
							Oblique_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Oblique", "Lcom/callenia/androidsvg/SVG$Style$FontStyle;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Oblique_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FontStyle> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// Hides the inherited member so FontStyle keeps its own class reference cache.
				/// </summary>
				internal static new IntPtr java_class_handle;
				internal static IntPtr class_ref {
					get {
						return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$FontStyle", ref java_class_handle);
					}
				}

				protected override IntPtr ThresholdClass {
					get { return class_ref; }
				}

				protected override global::System.Type ThresholdType {
					get { return typeof (FontStyle); }
				}

				/// <summary>
				/// Internal, so C# code outside this assembly only gets FontStyle values wrapped
				/// from Java.
				/// </summary>
				internal FontStyle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				static IntPtr id_valueOf_Ljava_lang_String_;
				[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$FontStyle;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.FontStyle ValueOf (string p0)
				{
					if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
						id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$FontStyle;");
					// The finally block always deletes the temporary Java string, whether valueOf
					// succeeds or throws for an unknown name.
					IntPtr native_p0 = JNIEnv.NewString (p0);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_p0);
						var __rm = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.FontStyle> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
						return __rm;
					} finally {
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}

				static IntPtr id_values;
				[global::Android.Runtime.Register ("values", "()[Lcom/callenia/androidsvg/SVG$Style$FontStyle;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.FontStyle[] Values ()
				{
					if (id_values == IntPtr.Zero)
						id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$FontStyle;");
					// The conversion uses FontStyle as the element type, so the managed array is
					// typed to match.
					return (global::Com.Callenia.Androidsvg.SVG.Style.FontStyle[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.FontStyle));
				}
			}

			[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style$LineCaps", DoNotGenerateAcw=true)]
			public sealed partial class LineCaps : global::Java.Lang.Enum {


				/// <summary>
				/// LineCaps follows the same enum-wrapper pattern. This is the cached static field
				/// ID for Butt.
				/// </summary>
				static IntPtr Butt_jfieldId;

				[global::Android.Runtime.Register ("Butt")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineCaps Butt {
					get {
						if (Butt_jfieldId == IntPtr.Zero)
							Butt_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Butt", "Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Butt_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineCaps> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Round_jfieldId;

				/// <summary>
				/// This Round belongs to LineCaps. LineJoin's Round is a separate constant with its
				/// own field ID and class reference.
				/// </summary>
				[global::Android.Runtime.Register ("Round")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineCaps Round {
					get {
						if (Round_jfieldId == IntPtr.Zero)
							Round_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Round", "Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Round_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineCaps> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Square_jfieldId;

				[global::Android.Runtime.Register ("Square")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineCaps Square {
					get {
						if (Square_jfieldId == IntPtr.Zero)
							Square_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Square", "Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Square_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineCaps> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// Hides the inherited member so LineCaps caches its own class reference.
				/// </summary>
				internal static new IntPtr java_class_handle;
				internal static IntPtr class_ref {
					get {
						return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$LineCaps", ref java_class_handle);
					}
				}

				protected override IntPtr ThresholdClass {
					get { return class_ref; }
				}

				protected override global::System.Type ThresholdType {
					get { return typeof (LineCaps); }
				}

				internal LineCaps (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				static IntPtr id_valueOf_Ljava_lang_String_;
				[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$LineCaps;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.LineCaps ValueOf (string p0)
				{
					if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
						id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
					// Converts the name to a temporary Java string and deletes it in the finally
					// block once valueOf returns or throws.
					IntPtr native_p0 = JNIEnv.NewString (p0);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_p0);
						var __rm = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineCaps> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
						return __rm;
					} finally {
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}

				static IntPtr id_values;
				[global::Android.Runtime.Register ("values", "()[Lcom/callenia/androidsvg/SVG$Style$LineCaps;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.LineCaps[] Values ()
				{
					if (id_values == IntPtr.Zero)
						id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
					// Returns a new managed LineCaps[] built from the Java array, and releases
					// that array's local reference.
					return (global::Com.Callenia.Androidsvg.SVG.Style.LineCaps[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.LineCaps));
				}
			}

			[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style$LineJoin", DoNotGenerateAcw=true)]
			public sealed partial class LineJoin : global::Java.Lang.Enum {


				/// <summary>
				/// LineJoin follows the same enum-wrapper pattern. This is the cached static field
				/// ID for Bevel.
				/// </summary>
				static IntPtr Bevel_jfieldId;

				[global::Android.Runtime.Register ("Bevel")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineJoin Bevel {
					get {
						if (Bevel_jfieldId == IntPtr.Zero)
							Bevel_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Bevel", "Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Bevel_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineJoin> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Miter_jfieldId;

				[global::Android.Runtime.Register ("Miter")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineJoin Miter {
					get {
						if (Miter_jfieldId == IntPtr.Zero)
							Miter_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Miter", "Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Miter_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineJoin> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				static IntPtr Round_jfieldId;

				/// <summary>
				/// Looks up LineJoin's class, not LineCaps's, so the field ID resolves against
				/// LineJoin.
				/// </summary>
				[global::Android.Runtime.Register ("Round")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.LineJoin Round {
					get {
						if (Round_jfieldId == IntPtr.Zero)
							Round_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Round", "Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, Round_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineJoin> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}

				/// <summary>
				/// Hides the inherited member so LineJoin caches its own class reference.
				/// </summary>
				internal static new IntPtr java_class_handle;
				internal static IntPtr class_ref {
					get {
						return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Style$LineJoin", ref java_class_handle);
					}
				}

				protected override IntPtr ThresholdClass {
					get { return class_ref; }
				}

				protected override global::System.Type ThresholdType {
					get { return typeof (LineJoin); }
				}

				internal LineJoin (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

				static IntPtr id_valueOf_Ljava_lang_String_;
				[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$LineJoin;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.LineJoin ValueOf (string p0)
				{
					if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
						id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
					// Deletes the temporary Java string in the finally block whether the lookup
					// succeeds or throws.
					IntPtr native_p0 = JNIEnv.NewString (p0);
					try {
						JValue* __args = stackalloc JValue [1];
						__args [0] = new JValue (native_p0);
						var __rm = global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.LineJoin> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
						return __rm;
					} finally {
						JNIEnv.DeleteLocalRef (native_p0);
					}
				}

				static IntPtr id_values;
				[global::Android.Runtime.Register ("values", "()[Lcom/callenia/androidsvg/SVG$Style$LineJoin;", "")]
				public static unsafe global::Com.Callenia.Androidsvg.SVG.Style.LineJoin[] Values ()
				{
					if (id_values == IntPtr.Zero)
						id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
					// Returns a managed LineJoin[] built from the Java array that values()
					// returns.
					return (global::Com.Callenia.Androidsvg.SVG.Style.LineJoin[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Callenia.Androidsvg.SVG.Style.LineJoin));
				}
			}

			[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style$TextAnchor", DoNotGenerateAcw=true)]
			public sealed partial class TextAnchor : global::Java.Lang.Enum {


				/// <summary>
				/// TextAnchor declares its ID caches together at the top, but each is still filled
				/// in on first use as in the other enums.
				/// </summary>
				static IntPtr End_jfieldId;
				static IntPtr Middle_jfieldId;
				static IntPtr Start_jfieldId;
				/// <summary>
				/// Hides the inherited member so TextAnchor has its own slot for its class
				/// reference.
				/// </summary>
				internal static new IntPtr java_class_handle;
				static IntPtr id_valueOf_Ljava_lang_String_;
				static IntPtr id_values;

				/// <summary>
				/// Reads the End constant on each access. Only its static field ID is cached in
				/// End_jfieldId.
				/// </summary>
				[global::Android.Runtime.Register ("End")]
				public static global::Com.Callenia.Androidsvg.SVG.Style.TextAnchor End {
					get {
						if (End_jfieldId == IntPtr.Zero)
							End_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "End", "Lcom/callenia/androidsvg/SVG$Style$TextAnchor;");
						IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, End_jfieldId);
						return global::Java.Lang.Object.GetObject<Com.Callenia.Androidsvg.SVG.Style.TextAnchor> (__ret, JniHandleOwnership.TransferLocalRef);
					}
				}
			}
		}
	}
}
