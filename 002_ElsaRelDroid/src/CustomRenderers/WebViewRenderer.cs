/*
 * Android renderer for WebViewExtension. Once the native WebView exists, it installs delegates on
 * the shared element so cross-platform code can reload the page, go back, and ask whether going
 * back is possible.
 */
using System;
using Android.Content;
using ElsaRel.MarkupExtensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WebViewExtension), typeof(ElsaRel.Droid.CustomRenderers.WebViewRenderer))]

namespace ElsaRel.Droid.CustomRenderers
{
    public class WebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // Delegates are wired only when both the native view and a new element exist, so
            // detaching an element does nothing here.
            if (Control != null && e.NewElement != null)
            {
                InitializeCommands((WebViewExtension)e.NewElement);
            }
        }

        /// <summary>
        /// Each delegate reads Control when it is called rather than capturing it, so it does
        /// nothing or returns false once the native view is gone.
        /// </summary>
        void InitializeCommands(WebViewExtension element)
        {
            element.RefreshCommand = () => Control?.Reload();

            element.GoBackCommand = () =>
            {
                var webView = Control;

                if (webView == null) return;

                if (webView.CanGoBack())
                {
                    webView.GoBack();
                }
            };

            element.CanGoBackFunction = () =>
            {
                var webView = Control;
                return webView != null && webView.CanGoBack();
            };
        }
    }
}
