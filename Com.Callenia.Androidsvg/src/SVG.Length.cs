/*
 * Exposes the Java SVG$Length object's isZero, floatValue, floatValueX and floatValueY methods to
 * managed code, and lets managed subclasses override them. Each managed call looks up the Java
 * method ID once and caches it. It packs any arguments into a stack-allocated JValue array and
 * then calls into Java: virtually when the object's runtime type is exactly ThresholdType,
 * non-virtually on ThresholdClass when it is a managed subclass. The n_ methods carry calls the
 * other way: Java reaches each one through the delegate its Get...Handler builds once, and it maps
 * the raw handles back to managed objects before calling the virtual member, which reaches any
 * managed override.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		public partial class Length {
			/// <summary>
			/// The answer is fetched from Java on every read, and only the method ID is cached, so
			/// a change on the Java side is seen on the next read.
			/// </summary>
			public unsafe virtual bool IsZero {
				[global::Android.Runtime.Register ("isZero", "()Z", "GetIsZeroHandler")]
				get {
					// The method ID is resolved against class_ref on the first read and kept in
					// id_isZero, so later reads skip the lookup.
					if (id_isZero == IntPtr.Zero)
						id_isZero = JNIEnv.GetMethodID (class_ref, "isZero", "()Z");
					// For exactly the bound type, a virtual call lets Java dispatch normally. For
					// a managed subclass the base Java method is called non-virtually on
					// ThresholdClass, because a virtual call would land back in the managed
					// override that may itself be calling this base member, and it would recurse
					// without end.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isZero);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isZero", "()Z"));
				}
			}

#pragma warning disable 0169
			/// <summary>
			/// Creates the Java-callable delegate for n_FloatValue on the first request and returns
			/// the same instance afterwards; the Register attribute on FloatValue names this method
			/// so the runtime can find it when a subclass overrides floatValue.
			/// </summary>
			static Delegate GetFloatValueHandler ()
			{
				if (cb_floatValue == null)
					cb_floatValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_FloatValue);
				return cb_floatValue;
			}

			/// <summary>
			/// Called from Java. DoNotTransfer is used because native__this belongs to the calling
			/// JNI frame, so the wrapper must not delete that reference.
			/// </summary>
			static float n_FloatValue (IntPtr jnienv, IntPtr native__this)
			{
				return GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FloatValue ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Takes no reference arguments, so unlike the renderer overloads it needs no JValue
			/// array and no GC.KeepAlive.
			/// </summary>
			[global::Android.Runtime.Register ("floatValue", "()F", "GetFloatValueHandler")]
			public unsafe virtual float FloatValue ()
			{
				if (id_floatValue == IntPtr.Zero)
					id_floatValue = JNIEnv.GetMethodID (class_ref, "floatValue", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_floatValue);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValue", "()F"));
			}

#pragma warning disable 0169
			static Delegate GetFloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler ()
			{
				if (cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == null)
					cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_FloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_);
				return cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			}

			/// <summary>
			/// Both the receiver and the renderer handle are wrapped without taking ownership, and
			/// then the virtual overload is called, so a managed override receives a real renderer
			/// object.
			/// </summary>
			static float n_FloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = GetObject<global::Com.Callenia.Androidsvg.SVGAndroidRenderer> (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.FloatValue (p0);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F", "GetFloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler")]
			public unsafe virtual float FloatValue (global::Com.Callenia.Androidsvg.SVGAndroidRenderer p0)
			{
				if (id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == IntPtr.Zero)
					id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNIEnv.GetMethodID (class_ref, "floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F");
				// There is one slot, holding the renderer's JNI handle. It lives on the stack only
				// for this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				float __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallFloatMethod (Handle, id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_, __args);
				else
					__ret = JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F"), __args);
				float __retval = __ret;
				// Keeps the renderer wrapper reachable until the Java call has returned, so it
				// cannot be collected and its handle released while Java still uses it.
				GC.KeepAlive (p0);
				return __retval;
			}

#pragma warning disable 0169
			/// <summary>
			/// Same lazy, build-once delegate caching as above, for the (renderer, float) overload.
			/// </summary>
			static Delegate GetFloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_FHandler ()
			{
				if (cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F == null)
					cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float, float>) n_FloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F);
				return cb_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F;
			}

			static float n_FloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
			{
				// The float argument p1 arrives as a plain value and is passed on unchanged; only
				// the two object handles need mapping.
				var __this = GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = GetObject<global::Com.Callenia.Androidsvg.SVGAndroidRenderer> (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.FloatValue (p0, p1);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;F)F", "GetFloatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_FHandler")]
			public unsafe virtual float FloatValue (global::Com.Callenia.Androidsvg.SVGAndroidRenderer p0, float p1)
			{
				if (id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F == IntPtr.Zero)
					id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F = JNIEnv.GetMethodID (class_ref, "floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;F)F");
				// Slot 0 holds the renderer handle and slot 1 the float, matching the parameter
				// order of the (L...;F)F signature that Java reads them in.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				float __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallFloatMethod (Handle, id_floatValue_Lcom_callenia_androidsvg_SVGAndroidRenderer_F, __args);
				else
					__ret = JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValue", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;F)F"), __args);
				float __retval = __ret;
				// The float needs no such protection; only the renderer wrapper holds a handle
				// that collection could release.
				GC.KeepAlive (p0);
				return __retval;
			}

#pragma warning disable 0169
			static Delegate GetFloatValue_FHandler ()
			{
				if (cb_floatValue_F == null)
					cb_floatValue_F = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float, float>) n_FloatValue_F);
				return cb_floatValue_F;
			}

			/// <summary>
			/// The only argument is a primitive float, so only the receiver has to be turned into a
			/// managed object.
			/// </summary>
			static float n_FloatValue_F (IntPtr jnienv, IntPtr native__this, float p0)
			{
				return GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FloatValue (p0);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("floatValue", "(F)F", "GetFloatValue_FHandler")]
			public unsafe virtual float FloatValue (float p0)
			{
				if (id_floatValue_F == IntPtr.Zero)
					id_floatValue_F = JNIEnv.GetMethodID (class_ref, "floatValue", "(F)F");
				// The float is copied into the single JValue slot; with no object argument,
				// nothing has to be kept alive after the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_floatValue_F, __args);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValue", "(F)F"), __args);
			}

#pragma warning disable 0169
			static Delegate GetFloatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler ()
			{
				if (cb_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == null)
					cb_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_FloatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_);
				return cb_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			}

			/// <summary>
			/// Same mapping as the floatValue(renderer) callback, but it calls FloatValueX so that
			/// an override of that member is reached.
			/// </summary>
			static float n_FloatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = GetObject<global::Com.Callenia.Androidsvg.SVGAndroidRenderer> (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.FloatValueX (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Marshals exactly like FloatValue(renderer) but targets the Java method floatValueX;
			/// the result comes entirely from Java.
			/// </summary>
			[global::Android.Runtime.Register ("floatValueX", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F", "GetFloatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler")]
			public unsafe virtual float FloatValueX (global::Com.Callenia.Androidsvg.SVGAndroidRenderer p0)
			{
				if (id_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == IntPtr.Zero)
					id_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNIEnv.GetMethodID (class_ref, "floatValueX", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				float __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallFloatMethod (Handle, id_floatValueX_Lcom_callenia_androidsvg_SVGAndroidRenderer_, __args);
				else
					__ret = JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValueX", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F"), __args);
				float __retval = __ret;
				// Keeps the renderer reachable across the Java call.
				GC.KeepAlive (p0);
				return __retval;
			}

#pragma warning disable 0169
			static Delegate GetFloatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler ()
			{
				if (cb_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == null)
					cb_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_FloatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_);
				return cb_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_;
			}

			/// <summary>
			/// Mirror of the floatValueX callback for floatValueY.
			/// </summary>
			static float n_FloatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = GetObject<Com.Callenia.Androidsvg.SVG.Length> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = GetObject<global::Com.Callenia.Androidsvg.SVGAndroidRenderer> (native_p0, JniHandleOwnership.DoNotTransfer);
				return __this.FloatValueY (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Same pattern as FloatValueX, bound to the Java method floatValueY with its own
			/// cached method ID.
			/// </summary>
			[global::Android.Runtime.Register ("floatValueY", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F", "GetFloatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_Handler")]
			public unsafe virtual float FloatValueY (global::Com.Callenia.Androidsvg.SVGAndroidRenderer p0)
			{
				if (id_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_ == IntPtr.Zero)
					id_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_ = JNIEnv.GetMethodID (class_ref, "floatValueY", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				float __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallFloatMethod (Handle, id_floatValueY_Lcom_callenia_androidsvg_SVGAndroidRenderer_, __args);
				else
					__ret = JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "floatValueY", "(Lcom/callenia/androidsvg/SVGAndroidRenderer;)F"), __args);
				float __retval = __ret;
				// Without this the renderer wrapper could be finalized during the call once p0 is
				// no longer used in managed code.
				GC.KeepAlive (p0);
				return __retval;
			}

		}
	}
}
