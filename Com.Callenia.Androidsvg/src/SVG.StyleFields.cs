/*
 * Exposes the public fields of a Java style object to managed code as C# properties, one property
 * per Java field, each reading or writing that field through JNI on the wrapped instance's Handle.
 * Every accessor resolves the Java field's ID by name and type descriptor on first use and keeps
 * it in a per-field cache, so later accesses skip the lookup. Reference-typed values cross the
 * boundary as JNI local references. Getters pass the returned reference to a wrapping helper with
 * ownership transferred. Setters build a local reference from the managed value, store it with
 * SetField and delete it in a finally block. The one primitive field, a long, is read and written
 * directly with no reference handling.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Callenia.Androidsvg {
	/// <java-name>
	/// com/callenia/androidsvg/SVG
	/// </java-name>
	public partial class SVG : global::Java.Lang.Object {

		/// <java-name>
		/// com/callenia/androidsvg/SVG$Style
		/// </java-name>
		public partial class Style : global::Java.Lang.Object, global::Java.Lang.ICloneable {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='clipPath']"
			[Android.Runtime.Register ("clipPath")]
			public string ClipPath {
				// The cached field ID starts as IntPtr.Zero and is filled on the first access from
				// either the getter or the setter, since both test and assign the same variable.
				// The order of first use therefore does not matter. If two threads race here, both
				// look up the same field on the same class and store an identical ID.
				get {
					if (clipPath_jfieldId == IntPtr.Zero)
						clipPath_jfieldId = JNIEnv.GetFieldID (class_ref, "clipPath", "Ljava/lang/String;");
					// GetObjectField returns a new local reference. TransferLocalRef gives
					// ownership of it to GetString, which releases it after reading the characters
					// into a managed string, so this getter needs no DeleteLocalRef of its own.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, clipPath_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				// The setter re-checks the cache because it may run before the getter ever has,
				// and SetField needs a valid field ID.
				set {
					if (clipPath_jfieldId == IntPtr.Zero)
						clipPath_jfieldId = JNIEnv.GetFieldID (class_ref, "clipPath", "Ljava/lang/String;");
					// NewString creates a Java string with the managed text as a local reference
					// owned by this setter. It is the string counterpart of ToLocalJniHandle used
					// by the object-typed setters below.
					var __v = JNIEnv.NewString (value);
					// The try/finally pairs every local reference created here with exactly one
					// DeleteLocalRef. Without it, an exception from SetField would leave the
					// reference in the thread's local reference table.
					try {
						JNIEnv.SetField (Handle, clipPath_jfieldId, __v);
					} finally {
						// Deleting the local reference does not drop the stored value, because
						// once SetField has run the Java field holds its own reference to the
						// string.
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='clipRule']"
			[Android.Runtime.Register ("clipRule")]
			public global::Com.Callenia.Androidsvg.SVG.Style.FillRule ClipRule {
				// The `$` separators in the descriptor name the nested Java classes SVG, Style and
				// FillRule. The descriptor must match the Java field's declared type exactly, or
				// the lookup fails with a Java no-such-field error instead of returning an ID.
				get {
					if (clipRule_jfieldId == IntPtr.Zero)
						clipRule_jfieldId = JNIEnv.GetFieldID (class_ref, "clipRule", "Lcom/callenia/androidsvg/SVG$Style$FillRule;");
					// GetObject returns a managed wrapper of type FillRule for the Java object and
					// takes ownership of the local reference through TransferLocalRef. A Java null
					// field gives a null wrapper.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.FillRule> (JNIEnv.GetObjectField (Handle, clipRule_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (clipRule_jfieldId == IntPtr.Zero)
						clipRule_jfieldId = JNIEnv.GetFieldID (class_ref, "clipRule", "Lcom/callenia/androidsvg/SVG$Style$FillRule;");
					// ToLocalJniHandle makes a separate local reference to the Java object behind
					// the managed value. That reference must be deleted afterwards even though the
					// value itself stays alive in managed code.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, clipRule_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='color']"
			[Android.Runtime.Register ("color")]
			public global::Com.Callenia.Androidsvg.SVG.Colour Color {
				// The name passed to GetFieldID is the Java field name "color", while the
				// descriptor's class is spelled Colour. Both strings must match the Java
				// declaration character for character, whatever the C# property is called.
				get {
					if (color_jfieldId == IntPtr.Zero)
						color_jfieldId = JNIEnv.GetFieldID (class_ref, "color", "Lcom/callenia/androidsvg/SVG$Colour;");
					// The getter reads the field on each call rather than keeping a managed copy.
					// A change made on the Java side is visible on the next read.
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Colour> (JNIEnv.GetObjectField (Handle, color_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (color_jfieldId == IntPtr.Zero)
						color_jfieldId = JNIEnv.GetFieldID (class_ref, "color", "Lcom/callenia/androidsvg/SVG$Colour;");
					// This uses the same reference-conversion path as every other object-typed
					// setter in this class. Only the cached ID and the descriptor differ.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, color_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='direction']"
			[Android.Runtime.Register ("direction")]
			public global::Com.Callenia.Androidsvg.SVG.Style.TextDirection Direction {
				// The lookup is guarded by the same IntPtr.Zero test in both accessors, so
				// GetFieldID runs at most once per field unless two first accesses overlap.
				get {
					if (direction_jfieldId == IntPtr.Zero)
						direction_jfieldId = JNIEnv.GetFieldID (class_ref, "direction", "Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.TextDirection> (JNIEnv.GetObjectField (Handle, direction_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (direction_jfieldId == IntPtr.Zero)
						direction_jfieldId = JNIEnv.GetFieldID (class_ref, "direction", "Lcom/callenia/androidsvg/SVG$Style$TextDirection;");
					// The local reference from ToLocalJniHandle lives only for the duration of
					// this setter and is released in the finally below.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, direction_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='display']"
			[Android.Runtime.Register ("display")]
			public global::Java.Lang.Boolean Display {
				// The Java field is a boxed java.lang.Boolean, not a primitive. It can hold null
				// as well as true and false, so callers must check for null before unboxing.
				get {
					if (display_jfieldId == IntPtr.Zero)
						display_jfieldId = JNIEnv.GetFieldID (class_ref, "display", "Ljava/lang/Boolean;");
					// The Ljava/lang/Boolean; descriptor is the reason this getter goes through
					// GetObjectField and a wrapper rather than a primitive boolean read.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.GetObjectField (Handle, display_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (display_jfieldId == IntPtr.Zero)
						display_jfieldId = JNIEnv.GetFieldID (class_ref, "display", "Ljava/lang/Boolean;");
					// The setter stores the managed Java.Lang.Boolean object's Java peer as it is,
					// so the three-state nature of the field is kept on write.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, display_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='fill']"
			[Android.Runtime.Register ("fill")]
			public global::Com.Callenia.Androidsvg.SVG.SvgPaint Fill {
				// The type is SvgPaint, the same paint type used by the stroke, solid-colour and
				// stop-colour fields further down. Each of those has its own cached ID and
				// descriptor.
				get {
					if (fill_jfieldId == IntPtr.Zero)
						fill_jfieldId = JNIEnv.GetFieldID (class_ref, "fill", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgPaint> (JNIEnv.GetObjectField (Handle, fill_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fill_jfieldId == IntPtr.Zero)
						fill_jfieldId = JNIEnv.GetFieldID (class_ref, "fill", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					// Assigning a paint here changes only the field's reference. The SvgPaint
					// object itself may still be shared by other code that holds it.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, fill_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='fillOpacity']"
			[Android.Runtime.Register ("fillOpacity")]
			public global::Java.Lang.Float FillOpacity {
				// The field is a boxed java.lang.Float. The getter can therefore return null, and
				// callers read the number through the wrapper rather than as a C# float.
				get {
					if (fillOpacity_jfieldId == IntPtr.Zero)
						fillOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "fillOpacity", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, fillOpacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fillOpacity_jfieldId == IntPtr.Zero)
						fillOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "fillOpacity", "Ljava/lang/Float;");
					// Writing a Java.Lang.Float stores a reference to that boxed object, not a
					// primitive float copy inside the style.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, fillOpacity_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='fontFamily']"
			[Android.Runtime.Register ("fontFamily")]
			public global::System.Collections.IList FontFamily {
				// The descriptor is the raw java.util.List interface type, so the property is a
				// non-generic IList whose elements come back as untyped objects.
				get {
					if (fontFamily_jfieldId == IntPtr.Zero)
						fontFamily_jfieldId = JNIEnv.GetFieldID (class_ref, "fontFamily", "Ljava/util/List;");
					// JavaList.FromJniHandle, not GetObject, wraps the returned reference. It
					// produces an IList over the Java list and takes ownership of the local
					// reference through TransferLocalRef.
					return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, fontFamily_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fontFamily_jfieldId == IntPtr.Zero)
						fontFamily_jfieldId = JNIEnv.GetFieldID (class_ref, "fontFamily", "Ljava/util/List;");
					// The value is a managed IList and has to become a java.util.List reference,
					// so JavaList.ToLocalJniHandle does the conversion instead of
					// JNIEnv.ToLocalJniHandle.
					var __v = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
					try {
						// SetField stores whatever list reference was produced. The finally then
						// removes only the local reference, not the list now held by the field.
						JNIEnv.SetField (Handle, fontFamily_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='fontSize']"
			[Android.Runtime.Register ("fontSize")]
			public global::Com.Callenia.Androidsvg.SVG.Length FontSize {
				// Length is the nested Java type SVG$Length. It is also the element type of the
				// dash array and the type of the dash offset.
				get {
					if (fontSize_jfieldId == IntPtr.Zero)
						fontSize_jfieldId = JNIEnv.GetFieldID (class_ref, "fontSize", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, fontSize_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fontSize_jfieldId == IntPtr.Zero)
						fontSize_jfieldId = JNIEnv.GetFieldID (class_ref, "fontSize", "Lcom/callenia/androidsvg/SVG$Length;");
					// The local reference from ToLocalJniHandle is released in the finally whether
					// or not SetField succeeds.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, fontSize_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='fontWeight']"
			[Android.Runtime.Register ("fontWeight")]
			public global::Java.Lang.Integer FontWeight {
				// The field is a boxed java.lang.Integer rather than a primitive int, so reading
				// it can yield null.
				get {
					if (fontWeight_jfieldId == IntPtr.Zero)
						fontWeight_jfieldId = JNIEnv.GetFieldID (class_ref, "fontWeight", "Ljava/lang/Integer;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.GetObjectField (Handle, fontWeight_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fontWeight_jfieldId == IntPtr.Zero)
						fontWeight_jfieldId = JNIEnv.GetFieldID (class_ref, "fontWeight", "Ljava/lang/Integer;");
					// Storing the Integer wrapper keeps the value boxed on the Java side, matching
					// the Ljava/lang/Integer; descriptor used in the lookup.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, fontWeight_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='markerEnd']"
			[Android.Runtime.Register ("markerEnd")]
			public string MarkerEnd {
				// This property and the next three string properties follow the same
				// NewString/GetString pattern as ClipPath. Each has its own cached field ID.
				get {
					if (markerEnd_jfieldId == IntPtr.Zero)
						markerEnd_jfieldId = JNIEnv.GetFieldID (class_ref, "markerEnd", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, markerEnd_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (markerEnd_jfieldId == IntPtr.Zero)
						markerEnd_jfieldId = JNIEnv.GetFieldID (class_ref, "markerEnd", "Ljava/lang/String;");
					// NewString makes a local reference that is freed in the finally once the
					// field holds the string.
					var __v = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, markerEnd_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='markerMid']"
			[Android.Runtime.Register ("markerMid")]
			public string MarkerMid {
				// The field name "markerMid" in the lookup is case-sensitive and must match the
				// Java declaration.
				get {
					if (markerMid_jfieldId == IntPtr.Zero)
						markerMid_jfieldId = JNIEnv.GetFieldID (class_ref, "markerMid", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, markerMid_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (markerMid_jfieldId == IntPtr.Zero)
						markerMid_jfieldId = JNIEnv.GetFieldID (class_ref, "markerMid", "Ljava/lang/String;");
					// As with the other string setters, the newly created Java string is
					// referenced by the field after SetField, so deleting the local reference is
					// safe for the stored value.
					var __v = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, markerMid_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='markerStart']"
			[Android.Runtime.Register ("markerStart")]
			public string MarkerStart {
				// Both accessors test and fill the same cached ID, so whichever accessor runs
				// first performs the only lookup.
				get {
					if (markerStart_jfieldId == IntPtr.Zero)
						markerStart_jfieldId = JNIEnv.GetFieldID (class_ref, "markerStart", "Ljava/lang/String;");
					// TransferLocalRef hands the local reference to GetString, which frees it
					// after building the managed string.
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, markerStart_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (markerStart_jfieldId == IntPtr.Zero)
						markerStart_jfieldId = JNIEnv.GetFieldID (class_ref, "markerStart", "Ljava/lang/String;");
					var __v = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, markerStart_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='mask']"
			[Android.Runtime.Register ("mask")]
			public string Mask {
				// The mask field is a plain java.lang.String, so it is read and written with the
				// string helpers rather than object wrappers.
				get {
					if (mask_jfieldId == IntPtr.Zero)
						mask_jfieldId = JNIEnv.GetFieldID (class_ref, "mask", "Ljava/lang/String;");
					return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, mask_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (mask_jfieldId == IntPtr.Zero)
						mask_jfieldId = JNIEnv.GetFieldID (class_ref, "mask", "Ljava/lang/String;");
					// A new Java string is created on every assignment, and its local reference is
					// deleted in the finally.
					var __v = JNIEnv.NewString (value);
					try {
						JNIEnv.SetField (Handle, mask_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='opacity']"
			[Android.Runtime.Register ("opacity")]
			public global::Java.Lang.Float Opacity {
				// The field is a boxed Float like FillOpacity, but it is a separate Java field
				// with its own cached ID.
				get {
					if (opacity_jfieldId == IntPtr.Zero)
						opacity_jfieldId = JNIEnv.GetFieldID (class_ref, "opacity", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, opacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (opacity_jfieldId == IntPtr.Zero)
						opacity_jfieldId = JNIEnv.GetFieldID (class_ref, "opacity", "Ljava/lang/Float;");
					// The setter hands the boxed Float's Java peer to SetField through a temporary
					// local reference.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, opacity_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='overflow']"
			[Android.Runtime.Register ("overflow")]
			public global::Java.Lang.Boolean Overflow {
				// The field is a boxed java.lang.Boolean. It has three possible states: null, true
				// and false.
				get {
					if (overflow_jfieldId == IntPtr.Zero)
						overflow_jfieldId = JNIEnv.GetFieldID (class_ref, "overflow", "Ljava/lang/Boolean;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.GetObjectField (Handle, overflow_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (overflow_jfieldId == IntPtr.Zero)
						overflow_jfieldId = JNIEnv.GetFieldID (class_ref, "overflow", "Ljava/lang/Boolean;");
					// The temporary reference is freed after the store regardless of outcome.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, overflow_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='solidColor']"
			[Android.Runtime.Register ("solidColor")]
			public global::Com.Callenia.Androidsvg.SVG.SvgPaint SolidColor {
				// The field shares the SvgPaint type with Fill, Stroke and StopColor, but the
				// lookup names the distinct Java field "solidColor".
				get {
					if (solidColor_jfieldId == IntPtr.Zero)
						solidColor_jfieldId = JNIEnv.GetFieldID (class_ref, "solidColor", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgPaint> (JNIEnv.GetObjectField (Handle, solidColor_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (solidColor_jfieldId == IntPtr.Zero)
						solidColor_jfieldId = JNIEnv.GetFieldID (class_ref, "solidColor", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					// ToLocalJniHandle and DeleteLocalRef bracket the SetField call here exactly
					// as in the other object setters.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, solidColor_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='solidOpacity']"
			[Android.Runtime.Register ("solidOpacity")]
			public global::Java.Lang.Float SolidOpacity {
				// The field is a boxed Float that may be null when read.
				get {
					if (solidOpacity_jfieldId == IntPtr.Zero)
						solidOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "solidOpacity", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, solidOpacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (solidOpacity_jfieldId == IntPtr.Zero)
						solidOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "solidOpacity", "Ljava/lang/Float;");
					// The setter stores the boxed Float's Java object by reference through a
					// short-lived local handle.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, solidOpacity_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='specifiedFlags']"
			[Android.Runtime.Register ("specifiedFlags")]
			public long SpecifiedFlags {
				// "J" is the JNI type descriptor for a Java long. The field is therefore a
				// primitive 64-bit value that maps directly to C# long.
				get {
					if (specifiedFlags_jfieldId == IntPtr.Zero)
						specifiedFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "specifiedFlags", "J");
					// GetLongField returns the number itself, so there is no local reference to
					// transfer or delete, and a null result is impossible.
					return JNIEnv.GetLongField (Handle, specifiedFlags_jfieldId);
				}
				set {
					if (specifiedFlags_jfieldId == IntPtr.Zero)
						specifiedFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "specifiedFlags", "J");
					// A primitive is passed by value to SetField. This is the one setter in the
					// class without a try/finally for reference cleanup.
					JNIEnv.SetField (Handle, specifiedFlags_jfieldId, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='stopColor']"
			[Android.Runtime.Register ("stopColor")]
			public global::Com.Callenia.Androidsvg.SVG.SvgPaint StopColor {
				// This is another SvgPaint field with its own Java name and cached ID.
				get {
					if (stopColor_jfieldId == IntPtr.Zero)
						stopColor_jfieldId = JNIEnv.GetFieldID (class_ref, "stopColor", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgPaint> (JNIEnv.GetObjectField (Handle, stopColor_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (stopColor_jfieldId == IntPtr.Zero)
						stopColor_jfieldId = JNIEnv.GetFieldID (class_ref, "stopColor", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					// A local reference to the paint's Java object is created for the store and
					// released below.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, stopColor_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='stopOpacity']"
			[Android.Runtime.Register ("stopOpacity")]
			public global::Java.Lang.Float StopOpacity {
				// The field is a boxed Float, so reading it can return null.
				get {
					if (stopOpacity_jfieldId == IntPtr.Zero)
						stopOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "stopOpacity", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, stopOpacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (stopOpacity_jfieldId == IntPtr.Zero)
						stopOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "stopOpacity", "Ljava/lang/Float;");
					// This follows the same create, store and delete sequence for a temporary
					// local reference as the other Float setters.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, stopOpacity_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='stroke']"
			[Android.Runtime.Register ("stroke")]
			public global::Com.Callenia.Androidsvg.SVG.SvgPaint Stroke {
				// The SvgPaint type here is the same one returned by Fill.
				get {
					if (stroke_jfieldId == IntPtr.Zero)
						stroke_jfieldId = JNIEnv.GetFieldID (class_ref, "stroke", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgPaint> (JNIEnv.GetObjectField (Handle, stroke_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (stroke_jfieldId == IntPtr.Zero)
						stroke_jfieldId = JNIEnv.GetFieldID (class_ref, "stroke", "Lcom/callenia/androidsvg/SVG$SvgPaint;");
					// The finally ensures the temporary reference is deleted even when SetField
					// raises an exception.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, stroke_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='strokeDashArray']"
			[Android.Runtime.Register ("strokeDashArray")]
			public global::System.Collections.Generic.IList<global::Com.Callenia.Androidsvg.SVG.Length> StrokeDashArray {
				// The leading "[" in the descriptor marks a Java array of SVG$Length, so the field
				// holds a fixed-size Java array rather than a list.
				get {
					if (strokeDashArray_jfieldId == IntPtr.Zero)
						strokeDashArray_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeDashArray", "[Lcom/callenia/androidsvg/SVG$Length;");
					// JavaArray<Length>.FromJniHandle presents the Java array as a generic IList
					// of Length wrappers and takes ownership of the local reference.
					return global::Android.Runtime.JavaArray<global::Com.Callenia.Androidsvg.SVG.Length>.FromJniHandle (JNIEnv.GetObjectField (Handle, strokeDashArray_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeDashArray_jfieldId == IntPtr.Zero)
						strokeDashArray_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeDashArray", "[Lcom/callenia/androidsvg/SVG$Length;");
					// JavaArray<Length>.ToLocalJniHandle turns the managed IList into a Java array
					// reference of the Length element type. This is why it is used instead of
					// JNIEnv.ToLocalJniHandle.
					var __v = global::Android.Runtime.JavaArray<global::Com.Callenia.Androidsvg.SVG.Length>.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeDashArray_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='strokeDashOffset']"
			[Android.Runtime.Register ("strokeDashOffset")]
			public global::Com.Callenia.Androidsvg.SVG.Length StrokeDashOffset {
				// This Length field is looked up under "strokeDashOffset", separately from the
				// dash array and the font size.
				get {
					if (strokeDashOffset_jfieldId == IntPtr.Zero)
						strokeDashOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeDashOffset", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, strokeDashOffset_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeDashOffset_jfieldId == IntPtr.Zero)
						strokeDashOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeDashOffset", "Lcom/callenia/androidsvg/SVG$Length;");
					// A temporary local reference is made for the assignment and deleted in the
					// finally.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeDashOffset_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='strokeLineCap']"
			[Android.Runtime.Register ("strokeLineCap")]
			public global::Com.Callenia.Androidsvg.SVG.Style.LineCaps StrokeLineCap {
				// The nested Java type Style$LineCaps is named in the descriptor. It must match
				// the field's declared type for the lookup to succeed.
				get {
					if (strokeLineCap_jfieldId == IntPtr.Zero)
						strokeLineCap_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeLineCap", "Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.LineCaps> (JNIEnv.GetObjectField (Handle, strokeLineCap_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeLineCap_jfieldId == IntPtr.Zero)
						strokeLineCap_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeLineCap", "Lcom/callenia/androidsvg/SVG$Style$LineCaps;");
					// The setter stores the LineCaps object's Java peer and then releases its own
					// local handle.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeLineCap_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='strokeLineJoin']"
			[Android.Runtime.Register ("strokeLineJoin")]
			public global::Com.Callenia.Androidsvg.SVG.Style.LineJoin StrokeLineJoin {
				// The descriptor names Style$LineJoin. The getter wraps the returned reference as
				// that managed type.
				get {
					if (strokeLineJoin_jfieldId == IntPtr.Zero)
						strokeLineJoin_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeLineJoin", "Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Style.LineJoin> (JNIEnv.GetObjectField (Handle, strokeLineJoin_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeLineJoin_jfieldId == IntPtr.Zero)
						strokeLineJoin_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeLineJoin", "Lcom/callenia/androidsvg/SVG$Style$LineJoin;");
					// Same create, store and delete sequence for the temporary reference as the
					// other object setters.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeLineJoin_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG.Style']/field[@name='strokeMiterLimit']"
			[Android.Runtime.Register ("strokeMiterLimit")]
			public global::Java.Lang.Float StrokeMiterLimit {
				// The field is a boxed Float and can be null when read.
				get {
					if (strokeMiterLimit_jfieldId == IntPtr.Zero)
						strokeMiterLimit_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeMiterLimit", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, strokeMiterLimit_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (strokeMiterLimit_jfieldId == IntPtr.Zero)
						strokeMiterLimit_jfieldId = JNIEnv.GetFieldID (class_ref, "strokeMiterLimit", "Ljava/lang/Float;");
					// This is the last field setter. Like the others, it frees its local reference
					// in the finally after SetField.
					var __v = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, strokeMiterLimit_jfieldId, __v);
					} finally {
						JNIEnv.DeleteLocalRef (__v);
					}
				}
			}
		}
	}
}
