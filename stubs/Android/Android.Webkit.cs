// Stand-in for Android.Webkit and Android.Print of Mono.Android: a web view keeps the page it is given (the host
// prints its text); printing is the printer's work, which this machine has no printer for: the print manager says what
// it was asked to print.
using System;
using Android.Content;
using Android.StandIn;
using Android.Views;

namespace Android.Webkit
{
	public enum CacheModes
	{
		NoCache = 2,
	}

	public class WebView : ViewGroup
	{
		public WebView (Context context) : base (context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings ();
		public string Html { get; private set; }
		WebViewClient client;

		public void SetWebViewClient (WebViewClient client) => this.client = client;

		// As on a device, the page is loaded after the call returns, and then its client is told.
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Html = data;
			UiLoop.Post (() => client?.OnPageFinished (this, baseUrl));
		}
		public void SetInitialScale (int scaleInPercent) { }
		public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter () => new Android.Print.PrintDocumentAdapter (this);
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished (WebView view, string url) { }
	}

	public class WebSettings : Java.Lang.Object
	{
		public CacheModes CacheMode { get; set; }
		public bool JavaScriptEnabled { get; set; }
		public ZoomDensity DefaultZoom { get; set; }
		public bool DatabaseEnabled { get; set; }
		public bool DisplayZoomControls { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool LightTouchEnabled { get; set; }
		public bool LoadsImagesAutomatically { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool MediaPlaybackRequiresUserGesture { get; set; }
		public bool OffscreenPreRaster { get; set; }
		public bool PluginsEnabled { get; set; }
		public bool UseWideViewPort { get; set; }
		public void SetAppCacheEnabled (bool flag) { }
		public void SetLayoutAlgorithm (LayoutAlgorithm l) { }
		public void SetEnableSmoothTransition (bool enable) { }
		public void SetGeolocationEnabled (bool flag) { }
		public void SetRenderPriority (RenderPriority priority) { }
		public void SetSupportMultipleWindows (bool support) { }
		public void SetSupportZoom (bool support) { }

		public enum LayoutAlgorithm
		{
			Normal = 0,
			SingleColumn = 1,
		}

		public enum ZoomDensity
		{
			Far = 0,
		}

		public enum RenderPriority
		{
			High = 1,
		}
	}
}

namespace Android.Print
{
	public class PrintDocumentAdapter : Java.Lang.Object
	{
		internal readonly Android.Webkit.WebView view;

		internal PrintDocumentAdapter (Android.Webkit.WebView view)
		{
			this.view = view;
		}
	}

	public class PrintAttributes : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			public PrintAttributes Build () => new PrintAttributes ();
		}
	}

	public class PrintJob : Java.Lang.Object
	{
	}

	public class PrintManager : Java.Lang.Object
	{
		public PrintJob Print (string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
		{
			Screen.Say ("asked to print \"" + printJobName + "\": " + (documentAdapter.view.Html?.Length ?? 0) + " characters of HTML");
			return new PrintJob ();
		}
	}
}
