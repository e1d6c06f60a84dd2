// Stand-in for Org.Xml.Sax.Ext of Mono.Android: the SAX handler base that Com.Callenia.Androidsvg's SVGParser binding extends.
using System;
using Android.Runtime;

namespace Org.Xml.Sax.Ext
{
	public class DefaultHandler2 : Java.Lang.Object
	{
		protected DefaultHandler2 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
