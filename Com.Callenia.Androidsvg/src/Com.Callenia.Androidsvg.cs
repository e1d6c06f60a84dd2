/*
 * Exposes five Java classes nested in the Java SVG class to .NET through JNI: Polygon, Rect,
 * SolidColor, Stop and Style. Each wrapper finds its Java class through class_ref and keeps field
 * and method IDs in static fields, filled on first use. Every property get or set goes straight to
 * the live Java field by ID. Constructors either adopt a handle they are given or create the Java
 * object, using the subclass's own Java type when the managed type is derived. SolidColor and Stop
 * also register callbacks so Java calls to getChildren and addChild reach managed overrides, and
 * pick virtual or nonvirtual JNI dispatch by comparing the runtime type with ThresholdType.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {
	public partial class SVG : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Polygon']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Polygon", DoNotGenerateAcw=true)]
		protected internal class Polygon : global::Com.Callenia.Androidsvg.SVG.PolyLine {
			/// <summary>
			/// Declared with new to hide the base class's slot, so Polygon keeps its own Java class
			/// reference instead of reusing PolyLine's. FindClass fills it on the first class_ref
			/// read, and later reads reuse the stored value.
			/// </summary>
			internal new static IntPtr java_class_handle;
			/// <summary>
			/// Every field, method and constructor lookup in this class resolves against this Java
			/// class, so its name string must match the Register attribute above.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Polygon", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType name the exact Java and .NET types this wrapper
			/// binds. The binding base and the dispatch checks compare a runtime type against them
			/// to tell a plain instance from a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Polygon); }
			}

			/// <summary>
			/// Used when the runtime wraps an already existing Java object. transfer says whether
			/// this wrapper takes over the incoming reference or leaves it with the caller.
			/// </summary>
			protected Polygon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// ID of the Java no-argument constructor. It is looked up only when a plain Polygon is
			/// built directly, and the result is reused by every later construction.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Polygon']/constructor[@name='SVG.Polygon' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Polygon () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle means a Java object is already bound to this peer, so creating
				// a second Java object is skipped.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass needs a Java object of its own Java type so that
					// Java-side virtual calls come back to its overrides. StartCreateInstance is
					// therefore given the managed type and the ()V signature rather than the
					// cached constructor ID.
					if (GetType () != typeof (Polygon)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						// The Java constructor runs here, after SetHandle has bound the allocated
						// object. Any callback made during construction can then find this peer.
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					// Only the exact Polygon type reaches this point, so the cached ID always
					// belongs to class_ref itself.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// TransferLocalRef hands the local reference returned by StartCreateInstance
					// to this wrapper, which then owns it.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Rect", DoNotGenerateAcw=true)]
		protected internal class Rect : global::Com.Callenia.Androidsvg.SVG.GraphicsElement {

			/// <summary>
			/// Java field ID for height, resolved on the first get or set and shared by all Rect
			/// instances.
			/// </summary>
			static IntPtr height_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='height']"
			[Register ("height")]
			public global::Com.Callenia.Androidsvg.SVG.Length Height {
				// Reads the Java field on every access, so a change made on the Java side is seen
				// at once. TransferLocalRef lets the wrapper take over the local reference that
				// GetObjectField returns.
				get {
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, height_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Shares the lazily filled field ID with the getter, so whichever accessor
					// runs first does the lookup.
					if (height_jfieldId == IntPtr.Zero)
						height_jfieldId = JNIEnv.GetFieldID (class_ref, "height", "Lcom/callenia/androidsvg/SVG$Length;");
					// Makes a temporary local reference to the value for SetField.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, height_jfieldId, native_value);
					} finally {
						// Frees the temporary reference even if SetField throws. The Java field
						// holds the object through its own reference, so deleting this one does
						// not clear the field.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for rx, filled on first use like the other Rect IDs.
			/// </summary>
			static IntPtr rx_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='rx']"
			[Register ("rx")]
			public global::Com.Callenia.Androidsvg.SVG.Length Rx {
				// Fetches rx from the Java object on each read and wraps the returned local
				// reference.
				get {
					if (rx_jfieldId == IntPtr.Zero)
						rx_jfieldId = JNIEnv.GetFieldID (class_ref, "rx", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, rx_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Same order as the height setter: resolve the ID, make a local reference, set
					// the field, then delete the reference in finally.
					if (rx_jfieldId == IntPtr.Zero)
						rx_jfieldId = JNIEnv.GetFieldID (class_ref, "rx", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, rx_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for ry, filled on first use.
			/// </summary>
			static IntPtr ry_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='ry']"
			[Register ("ry")]
			public global::Com.Callenia.Androidsvg.SVG.Length Ry {
				// Fetches ry live from Java on each read.
				get {
					if (ry_jfieldId == IntPtr.Zero)
						ry_jfieldId = JNIEnv.GetFieldID (class_ref, "ry", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, ry_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// The try/finally ensures the local reference is released on the failure path
					// too, so repeated failed sets do not pile up local references.
					if (ry_jfieldId == IntPtr.Zero)
						ry_jfieldId = JNIEnv.GetFieldID (class_ref, "ry", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, ry_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for width, filled on first use.
			/// </summary>
			static IntPtr width_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='width']"
			[Register ("width")]
			public global::Com.Callenia.Androidsvg.SVG.Length Width {
				// Fetches width live from Java on each read.
				get {
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, width_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Writes width through the same temporary-reference pattern as the other
					// setters.
					if (width_jfieldId == IntPtr.Zero)
						width_jfieldId = JNIEnv.GetFieldID (class_ref, "width", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, width_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for x, filled on first use.
			/// </summary>
			static IntPtr x_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='x']"
			[Register ("x")]
			public global::Com.Callenia.Androidsvg.SVG.Length X {
				// Fetches x live from Java on each read.
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, x_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Writes x through a temporary local reference that is released in finally.
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, x_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for y, filled on first use.
			/// </summary>
			static IntPtr y_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/field[@name='y']"
			[Register ("y")]
			public global::Com.Callenia.Androidsvg.SVG.Length Y {
				// Fetches y live from Java on each read.
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, y_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Writes y through a temporary local reference that is released in finally.
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, y_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Rect's own cached class reference, separate from GraphicsElement's. All the field
			/// IDs above are looked up against it.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Rect", ref java_class_handle);
				}
			}

			/// <summary>
			/// Used by the binding base to decide whether this instance is a plain Rect or a
			/// managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Rect); }
			}

			/// <summary>
			/// Wraps an existing Java Rect. transfer decides who owns the incoming reference.
			/// </summary>
			protected Rect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID, used only when the managed type is exactly Rect.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Rect']/constructor[@name='SVG.Rect' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Rect () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java object is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A derived managed type gets a Java object of its own Java type, so Java-side
					// virtual calls reach its overrides.
					if (GetType () != typeof (Rect)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "()V"),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "()V");
						return;
					}

					// Looks up the constructor ID once and reuses it for every later plain Rect.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				} finally {
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$SolidColor", DoNotGenerateAcw=true)]
		protected internal class SolidColor : global::Com.Callenia.Androidsvg.SVG.SvgElementBase, global::Com.Callenia.Androidsvg.SVG.ISvgContainer {

			/// <summary>
			/// Field ID for the Java field Current, resolved on first access and shared by all
			/// SolidColor instances.
			/// </summary>
			static IntPtr Current_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']/field[@name='Current']"
			[Register ("Current")]
			public global::Com.Callenia.Androidsvg.SVG.Length Current {
				// Reads Current live from Java and takes over the local reference it returns.
				get {
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, Current_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Resolves the ID if needed, then writes through a temporary local reference.
					if (Current_jfieldId == IntPtr.Zero)
						Current_jfieldId = JNIEnv.GetFieldID (class_ref, "Current", "Lcom/callenia/androidsvg/SVG$Length;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, Current_jfieldId, native_value);
					} finally {
						// Released in finally so a failing SetField does not leak the reference.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Field ID for solidOpacity, filled on first use.
			/// </summary>
			static IntPtr solidOpacity_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']/field[@name='solidOpacity']"
			[Register ("solidOpacity")]
			public global::Com.Callenia.Androidsvg.SVG.Length SolidOpacity {
				// Reads solidOpacity from the Java object on each access.
				get {
					if (solidOpacity_jfieldId == IntPtr.Zero)
						solidOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "solidOpacity", "Lcom/callenia/androidsvg/SVG$Length;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Length> (JNIEnv.GetObjectField (Handle, solidOpacity_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					if (solidOpacity_jfieldId == IntPtr.Zero)
						solidOpacity_jfieldId = JNIEnv.GetFieldID (class_ref, "solidOpacity", "Lcom/callenia/androidsvg/SVG$Length;");
					// Temporary local reference for the new value, deleted after SetField whether
					// or not it succeeds.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, solidOpacity_jfieldId, native_value);
					} finally {
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// SolidColor's own Java class reference, hiding the base class's slot.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$SolidColor", ref java_class_handle);
				}
			}

			/// <summary>
			/// Marks SolidColor as the type whose Java methods are called directly. Children and
			/// AddChild compare GetType() against ThresholdType to choose their dispatch.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (SolidColor); }
			}

			/// <summary>
			/// Wraps an existing Java SolidColor without creating a new one.
			/// </summary>
			protected SolidColor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID used only for plain SolidColor instances.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']/constructor[@name='SVG.SolidColor' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected SolidColor () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the Java object exists, so none is created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass is created as its own Java type so getChildren and
					// addChild calls from Java route back to its overrides.
					if (GetType () != typeof (SolidColor)) {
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
			/// Delegate that Java invokes for getChildren on a managed subclass. Keeping it in a
			/// static field stops it from being collected after registration.
			/// </summary>
			static Delegate cb_getChildren;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on Children. It is called when native methods are
			/// registered for a subclass, and it builds the delegate only once.
			/// </summary>
			static Delegate GetGetChildrenHandler ()
			{
				if (cb_getChildren == null)
					cb_getChildren = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChildren);
				return cb_getChildren;
			}

			/// <summary>
			/// Entry point from Java. DoNotTransfer is used because the this reference belongs to
			/// the JNI call. The call goes through the virtual Children, so a managed override
			/// supplies the list, which is then turned into a local reference returned to Java.
			/// </summary>
			static IntPtr n_GetChildren (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.SolidColor __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SolidColor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.ToLocalJniHandle (__this.Children);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for getChildren on SolidColor, used only on the virtual call path.
			/// </summary>
			static IntPtr id_getChildren;
			/// <summary>
			/// Each read calls into Java and wraps the returned java.util.List. Changes to the
			/// returned list therefore act on that Java list, not on a copy held here.
			/// </summary>
			public virtual unsafe global::System.Collections.Generic.IList<global::Com.Callenia.Androidsvg.SVG.SvgObject> Children {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']/method[@name='getChildren' and count(parameter)=0]"
				[Register ("getChildren", "()Ljava/util/List;", "GetGetChildrenHandler")]
				get {
					if (id_getChildren == IntPtr.Zero)
						id_getChildren = JNIEnv.GetMethodID (class_ref, "getChildren", "()Ljava/util/List;");

					// For an exact SolidColor, a normal virtual call is made. For a subclass, the
					// call is nonvirtual on ThresholdClass, so a base call from an override runs
					// the Java method instead of looping back through n_GetChildren into the
					// override. That branch looks up the method ID on every call.
					if (GetType () == ThresholdType)
						return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getChildren), JniHandleOwnership.TransferLocalRef);
					else
						return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChildren", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Delegate for Java-side addChild calls on managed subclasses, held statically for the
			/// same reason as cb_getChildren.
			/// </summary>
			static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on AddChild and built on first request.
			/// </summary>
			static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
			{
				if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
					cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
				return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			}

			/// <summary>
			/// Both this and the argument are wrapped with DoNotTransfer, because the references
			/// belong to the Java caller. Calling the virtual AddChild lets a managed override
			/// handle the child.
			/// </summary>
			static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.SolidColor __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SolidColor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddChild (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for addChild, resolved against class_ref on first call.
			/// </summary>
			static IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$SolidColor']/method[@name='addChild' and count(parameter)=1 and parameter[1][@type='com.callenia.androidsvg.SVG.SvgObject']]"
			[Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler")]
			public virtual unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0)
			{
				// The ID is filled even when the nonvirtual branch below is taken, and that branch
				// does not use it.
				if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
					id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");

				// The one JNI argument is packed on the stack, so no heap array is allocated per
				// call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Same dispatch rule as Children. A subclass gets the nonvirtual Java call so its
				// override can call base without recursing.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V"), __args);
				// Keeps the p0 wrapper alive until the JNI call returns, so its Java reference
				// stays valid while __args points at it.
				GC.KeepAlive (p0);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Stop']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Stop", DoNotGenerateAcw=true)]
		protected internal class Stop : global::Com.Callenia.Androidsvg.SVG.SvgElementBase, global::Com.Callenia.Androidsvg.SVG.ISvgContainer {

			/// <summary>
			/// Field ID for offset, resolved on first access and shared by all Stop instances.
			/// </summary>
			static IntPtr offset_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Stop']/field[@name='offset']"
			[Register ("offset")]
			public global::Java.Lang.Float Offset {
				// The field is a boxed java.lang.Float, so it is returned as a Java.Lang.Float
				// wrapper rather than a .NET float.
				get {
					if (offset_jfieldId == IntPtr.Zero)
						offset_jfieldId = JNIEnv.GetFieldID (class_ref, "offset", "Ljava/lang/Float;");
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (JNIEnv.GetObjectField (Handle, offset_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// Writes the boxed value through a temporary local reference.
					if (offset_jfieldId == IntPtr.Zero)
						offset_jfieldId = JNIEnv.GetFieldID (class_ref, "offset", "Ljava/lang/Float;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, offset_jfieldId, native_value);
					} finally {
						// Deleted in finally so a failing SetField does not leak the reference.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Stop's own Java class reference, hiding the base class's slot.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/callenia/androidsvg/SVG$Stop", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType let Children and AddChild tell a plain Stop from a
			/// managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Stop); }
			}

			/// <summary>
			/// Wraps an existing Java Stop. transfer decides who owns the incoming reference.
			/// </summary>
			protected Stop (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID, used only when the managed type is exactly Stop.
			/// </summary>
			static IntPtr id_ctor;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Stop']/constructor[@name='SVG.Stop' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			protected Stop () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a Java object is already bound to this peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// Subclasses are created as their own Java type so Java-side virtual calls
					// come back to managed overrides.
					if (GetType () != typeof (Stop)) {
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
			/// Callback delegate for getChildren on managed subclasses of Stop, kept in a static so
			/// it outlives registration.
			/// </summary>
			static Delegate cb_getChildren;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on Children and created once.
			/// </summary>
			static Delegate GetGetChildrenHandler ()
			{
				if (cb_getChildren == null)
					cb_getChildren = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChildren);
				return cb_getChildren;
			}

			/// <summary>
			/// Wraps the caller's reference without taking ownership, asks the possibly overridden
			/// Children for the list, and returns it to Java as a local reference.
			/// </summary>
			static IntPtr n_GetChildren (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Callenia.Androidsvg.SVG.Stop __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Stop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.ToLocalJniHandle (__this.Children);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for Stop.getChildren, filled on first read of Children.
			/// </summary>
			static IntPtr id_getChildren;
			public virtual unsafe global::System.Collections.Generic.IList<global::Com.Callenia.Androidsvg.SVG.SvgObject> Children {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Stop']/method[@name='getChildren' and count(parameter)=0]"
				[Register ("getChildren", "()Ljava/util/List;", "GetGetChildrenHandler")]
				get {
					// Resolved even when the subclass branch below builds its own ID.
					if (id_getChildren == IntPtr.Zero)
						id_getChildren = JNIEnv.GetMethodID (class_ref, "getChildren", "()Ljava/util/List;");

					// For an exact Stop, a virtual call is made. For a subclass, the call is
					// nonvirtual on ThresholdClass, so a base call from an override does not come
					// back into the override through n_GetChildren.
					if (GetType () == ThresholdType)
						return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getChildren), JniHandleOwnership.TransferLocalRef);
					else
						return JavaList<global::Com.Callenia.Androidsvg.SVG.SvgObject>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChildren", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Callback delegate for Java-side addChild on subclasses, kept in a static so it stays
			/// alive.
			/// </summary>
			static Delegate cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on AddChild and built on first request.
			/// </summary>
			static Delegate GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler ()
			{
				if (cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == null)
					cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_);
				return cb_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			}

			/// <summary>
			/// Wraps both incoming references without owning them, then calls the virtual AddChild
			/// so an override can take part.
			/// </summary>
			static void n_AddChild_Lcom_callenia_androidsvg_SVG_SvgObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Callenia.Androidsvg.SVG.Stop __this = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.Stop> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Callenia.Androidsvg.SVG.SvgObject p0 = global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.SvgObject> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.AddChild (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for Stop.addChild, resolved on first use.
			/// </summary>
			static IntPtr id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Stop']/method[@name='addChild' and count(parameter)=1 and parameter[1][@type='com.callenia.androidsvg.SVG.SvgObject']]"
			[Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler")]
			public virtual unsafe void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0)
			{
				if (id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ == IntPtr.Zero)
					id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_ = JNIEnv.GetMethodID (class_ref, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V");

				// One JNI argument, held in stack memory for the length of the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Same dispatch rule as Children, which keeps base calls from overrides out of a
				// loop.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_addChild_Lcom_callenia_androidsvg_SVG_SvgObject_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V"), __args);
				// Holds p0 until the JNI call completes so the reference in __args is not released
				// early.
				GC.KeepAlive (p0);
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$Style", DoNotGenerateAcw=true)]
		public partial class Style : global::Java.Lang.Object, global::Java.Lang.ICloneable {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']/field[@name='FONT_WEIGHT_BOLD']"
			[Register ("FONT_WEIGHT_BOLD")]
			public const int FontWeightBold = 700;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']/field[@name='FONT_WEIGHT_BOLDER']"
			[Register ("FONT_WEIGHT_BOLDER")]
			public const int FontWeightBolder = 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']/field[@name='FONT_WEIGHT_LIGHTER']"
			[Register ("FONT_WEIGHT_LIGHTER")]
			public const int FontWeightLighter = -1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']/field[@name='FONT_WEIGHT_NORMAL']"
			[Register ("FONT_WEIGHT_NORMAL")]
			public const int FontWeightNormal = 400;

			/// <summary>
			/// One slot per Java member of Style: field IDs for the properties, the class
			/// reference, the constructor ID, and IDs and delegates for methods. Each slot stays
			/// zero or null until its first lookup fills it, and it is then shared by all Style
			/// instances.
			/// </summary>
			static IntPtr clip_jfieldId;
			static IntPtr clipPath_jfieldId;
			static IntPtr clipRule_jfieldId;
			static IntPtr color_jfieldId;
			static IntPtr direction_jfieldId;
			static IntPtr display_jfieldId;
			static IntPtr fill_jfieldId;
			static IntPtr fillOpacity_jfieldId;
			static IntPtr fontFamily_jfieldId;
			static IntPtr fontSize_jfieldId;
			static IntPtr fontWeight_jfieldId;
			static IntPtr markerEnd_jfieldId;
			static IntPtr markerMid_jfieldId;
			static IntPtr markerStart_jfieldId;
			static IntPtr mask_jfieldId;
			static IntPtr opacity_jfieldId;
			static IntPtr overflow_jfieldId;
			static IntPtr solidColor_jfieldId;
			static IntPtr solidOpacity_jfieldId;
			static IntPtr specifiedFlags_jfieldId;
			static IntPtr stopColor_jfieldId;
			static IntPtr stopOpacity_jfieldId;
			static IntPtr stroke_jfieldId;
			static IntPtr strokeDashArray_jfieldId;
			static IntPtr strokeDashOffset_jfieldId;
			static IntPtr strokeLineCap_jfieldId;
			static IntPtr strokeLineJoin_jfieldId;
			static IntPtr strokeMiterLimit_jfieldId;
			static IntPtr strokeOpacity_jfieldId;
			static IntPtr strokeWidth_jfieldId;
			static IntPtr viewportFill_jfieldId;
			static IntPtr viewportFillOpacity_jfieldId;
			static IntPtr visibility_jfieldId;
			/// <summary>
			/// Style's own Java class reference, which class_ref fills on first use.
			/// </summary>
			internal new static IntPtr java_class_handle;
			static IntPtr id_ctor;
			static IntPtr id_getDefaultStyle;
			static Delegate cb_resetNonInheritingProperties;
			static IntPtr id_resetNonInheritingProperties;
			static Delegate cb_resetNonInheritingProperties_Z;
			static IntPtr id_resetNonInheritingProperties_Z;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.callenia.androidsvg']/class[@name='SVG$Style']/field[@name='clip']"
			[Register ("clip")]
			public global::Com.Callenia.Androidsvg.SVG.CSSClipRect Clip {
				// Reads the Java clip field on every access and wraps it as a CSSClipRect, taking
				// over the returned local reference.
				get {
					if (clip_jfieldId == IntPtr.Zero)
						clip_jfieldId = JNIEnv.GetFieldID (class_ref, "clip", "Lcom/callenia/androidsvg/SVG$CSSClipRect;");
					return global::Java.Lang.Object.GetObject<global::Com.Callenia.Androidsvg.SVG.CSSClipRect> (JNIEnv.GetObjectField (Handle, clip_jfieldId), JniHandleOwnership.TransferLocalRef);
				} set {
					// The setter uses the same lazily filled ID as the getter, so whichever runs
					// first does the lookup.
					if (clip_jfieldId == IntPtr.Zero)
						clip_jfieldId = JNIEnv.GetFieldID (class_ref, "clip", "Lcom/callenia/androidsvg/SVG$CSSClipRect;");
					// Makes a temporary local reference to the new value for SetField.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					try {
						JNIEnv.SetField (Handle, clip_jfieldId, native_value);
					} finally {
						// Released in finally so the temporary reference is freed even if SetField
						// throws.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}
		}
	}
}
