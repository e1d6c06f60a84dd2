using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.callenia.androidsvg']/interface[@name='SVG.TextRoot']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$TextRoot", "", "Com.Callenia.Androidsvg.SVG/ITextRootInvoker")]
		protected internal partial interface ITextRoot : global::Android.Runtime.IJavaObject {
		}
	}
}
