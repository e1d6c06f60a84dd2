using System;
using Android.Runtime;

namespace Com.Callenia.Androidsvg {

	public partial class SVG {
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.callenia.androidsvg']/interface[@name='SVG.NotDirectlyRendered']"
		[global::Android.Runtime.Register ("com/callenia/androidsvg/SVG$NotDirectlyRendered")]
		protected internal partial interface INotDirectlyRendered : global::Android.Runtime.IJavaObject {
		}
	}
}
