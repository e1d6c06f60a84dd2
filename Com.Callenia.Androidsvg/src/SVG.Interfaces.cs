/*
 * Exposes nested Java types of the SVG class to C#: a View container class and several interfaces
 * for transforms, path building, conditional attributes, child containers and text children. Each
 * Register attribute ties a C# member to a Java name and JNI signature, and the interface
 * attributes also name a handler on a matching invoker type in the AndroidSVG assembly. View
 * creates or wraps its Java peer through JNIEnv, and it inherits from SvgViewBoxContainer while
 * implementing INotDirectlyRendered.
 */
using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {
	public partial class SVG {
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$View", DoNotGenerateAcw=true)]
		protected internal partial class View : global::Com.Callenia.Androidsvg.SVG.SvgViewBoxContainer, global::Com.Callenia.Androidsvg.SVG.INotDirectlyRendered {
			/// <summary>
			/// Returns View as the boundary type, so the Android runtime can tell calls on this
			/// exact class from calls on managed subclasses of it.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (View); }
			}

			/// <summary>
			/// Wraps a Java object that already exists, and transfer states whether this wrapper
			/// takes ownership of the JNI reference.
			/// </summary>
			protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Runs when C# code creates a View. Zero is passed to the base, so no Java object is
			/// wrapped until the body creates one.
			/// </summary>
			[Register (".ctor", "()V", "")]
			protected View () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle may already be set by this point, and returning here keeps a second
				// Java object from being created.
				if (Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the Java object is created from the runtime type with
				// the "()V" signature, so the subclass's own Java peer is built and not a plain
				// SVG$View.
				if (GetType () != typeof (View)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Looks up the no-argument constructor ID only while id_ctor is still Zero and
				// caches it, so later constructions skip the lookup.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// The new local reference is handed to the wrapper before FinishCreateInstance, so
				// Handle is already valid when the Java constructor is run on it.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$HasTransform", "", "Com.Callenia.Androidsvg.SVG/IHasTransformInvoker")]
		protected internal partial interface IHasTransform : global::Android.Runtime.IJavaObject {
			/// <summary>
			/// Maps setTransform to a Java method that takes one android.graphics.Matrix and
			/// returns nothing.
			/// </summary>
			[global::Android.Runtime.Register ("setTransform", "(Landroid/graphics/Matrix;)V", "GetSetTransform_Landroid_graphics_Matrix_Handler:Com.Callenia.Androidsvg.SVG/IHasTransformInvoker, AndroidSVG")]
			void SetTransform (global::Android.Graphics.Matrix p0);
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$PathInterface", "", "Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker")]
		public partial interface IPathInterface : global::Android.Runtime.IJavaObject {
			/// <summary>
			/// The JNI signature (FFFZZFF)V means three floats, two booleans and two floats, in the
			/// same order as p0 to p6.
			/// </summary>
			[global::Android.Runtime.Register ("arcTo", "(FFFZZFF)V", "GetArcTo_FFFZZFFHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void ArcTo (float p0, float p1, float p2, bool p3, bool p4, float p5, float p6);

			/// <summary>
			/// Takes no arguments and returns nothing, as the ()V signature states.
			/// </summary>
			[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void Close ();

			/// <summary>
			/// Six float arguments, matching the (FFFFFF)V signature.
			/// </summary>
			[global::Android.Runtime.Register ("cubicTo", "(FFFFFF)V", "GetCubicTo_FFFFFFHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void CubicTo (float p0, float p1, float p2, float p3, float p4, float p5);

			/// <summary>
			/// Two floats, like MoveTo below, and only the Java method name differs between them.
			/// </summary>
			[global::Android.Runtime.Register ("lineTo", "(FF)V", "GetLineTo_FFHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void LineTo (float p0, float p1);

			[global::Android.Runtime.Register ("moveTo", "(FF)V", "GetMoveTo_FFHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void MoveTo (float p0, float p1);

			/// <summary>
			/// Four float arguments, matching the (FFFF)V signature.
			/// </summary>
			[global::Android.Runtime.Register ("quadTo", "(FFFF)V", "GetQuadTo_FFFFHandler:Com.Callenia.Androidsvg.SVG/IPathInterfaceInvoker, AndroidSVG")]
			void QuadTo (float p0, float p1, float p2, float p3);
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$SvgConditional", "", "Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker")]
		protected internal partial interface ISvgConditional : global::Android.Runtime.IJavaObject {
			/// <summary>
			/// This one is a single Java String, while the four properties below are Java Sets.
			/// </summary>
			string RequiredExtensions { [global::Android.Runtime.Register ("getRequiredExtensions", "()Ljava/lang/String;", "GetGetRequiredExtensionsHandler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setRequiredExtensions", "(Ljava/lang/String;)V", "GetSetRequiredExtensions_Ljava_lang_String_Handler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] set; }

			/// <summary>
			/// The Java Set returned by getRequiredFeatures is exposed as
			/// ICollection&lt;string&gt;, and the setter takes a Set in return.
			/// </summary>
			global::System.Collections.Generic.ICollection<string> RequiredFeatures { [global::Android.Runtime.Register ("getRequiredFeatures", "()Ljava/util/Set;", "GetGetRequiredFeaturesHandler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setRequiredFeatures", "(Ljava/util/Set;)V", "GetSetRequiredFeatures_Ljava_util_Set_Handler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] set; }

			global::System.Collections.Generic.ICollection<string> RequiredFonts { [global::Android.Runtime.Register ("getRequiredFonts", "()Ljava/util/Set;", "GetGetRequiredFontsHandler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setRequiredFonts", "(Ljava/util/Set;)V", "GetSetRequiredFonts_Ljava_util_Set_Handler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] set; }

			global::System.Collections.Generic.ICollection<string> RequiredFormats { [global::Android.Runtime.Register ("getRequiredFormats", "()Ljava/util/Set;", "GetGetRequiredFormatsHandler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setRequiredFormats", "(Ljava/util/Set;)V", "GetSetRequiredFormats_Ljava_util_Set_Handler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] set; }

			global::System.Collections.Generic.ICollection<string> SystemLanguage { [global::Android.Runtime.Register ("getSystemLanguage", "()Ljava/util/Set;", "GetGetSystemLanguageHandler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setSystemLanguage", "(Ljava/util/Set;)V", "GetSetSystemLanguage_Ljava_util_Set_Handler:Com.Callenia.Androidsvg.SVG/ISvgConditionalInvoker, AndroidSVG")] set; }

		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$SvgContainer", "", "Com.Callenia.Androidsvg.SVG/ISvgContainerInvoker")]
		public partial interface ISvgContainer : global::Android.Runtime.IJavaObject {
			/// <summary>
			/// The interface gives Children only a getter, so AddChild is the interface's only way
			/// to add a child.
			/// </summary>
			global::System.Collections.Generic.IList<global::Com.Callenia.Androidsvg.SVG.SvgObject> Children { [global::Android.Runtime.Register ("getChildren", "()Ljava/util/List;", "GetGetChildrenHandler:Com.Callenia.Androidsvg.SVG/ISvgContainerInvoker, AndroidSVG")] get; }

			[global::Android.Runtime.Register ("addChild", "(Lcom/callenia/androidsvg/SVG$SvgObject;)V", "GetAddChild_Lcom_callenia_androidsvg_SVG_SvgObject_Handler:Com.Callenia.Androidsvg.SVG/ISvgContainerInvoker, AndroidSVG")]
			void AddChild (global::Com.Callenia.Androidsvg.SVG.SvgObject p0);
		}

		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextChild", "", "Com.Callenia.Androidsvg.SVG/ITextChildInvoker")]
		protected internal partial interface ITextChild : global::Android.Runtime.IJavaObject {
			/// <summary>
			/// Gets and sets the TextRoot through Java getTextRoot and setTextRoot, which pass an
			/// SVG$TextRoot object.
			/// </summary>
			global::Com.Callenia.Androidsvg.SVG.ITextRoot TextRoot { [global::Android.Runtime.Register ("getTextRoot", "()Lcom/callenia/androidsvg/SVG$TextRoot;", "GetGetTextRootHandler:Com.Callenia.Androidsvg.SVG/ITextChildInvoker, AndroidSVG")] get; [global::Android.Runtime.Register ("setTextRoot", "(Lcom/callenia/androidsvg/SVG$TextRoot;)V", "GetSetTextRoot_Lcom_callenia_androidsvg_SVG_TextRoot_Handler:Com.Callenia.Androidsvg.SVG/ITextChildInvoker, AndroidSVG")] set; }

		}
	}
}
