/*
 * Shows the given address in the page's web view under the given title. `InitializeComponent` must
 * run first so that `webView` exists.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(string url, string title)
        {

            InitializeComponent();
            this.Title = title;
            webView.Source = url;
        }
    }
}
