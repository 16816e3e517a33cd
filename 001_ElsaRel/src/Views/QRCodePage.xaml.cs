/*
 * Code-behind for a compiled XAML page whose bindings are served by a view model taken from the
 * app's Autofac container.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrCodePage : ContentPage
    {
        private readonly QrCodePageViewModel _qrCodePageViewModel;

        public QrCodePage()
        {
            InitializeComponent();
            // The resolved instance is both stored in the field and made the source for the page's
            // bindings.
            BindingContext = this._qrCodePageViewModel = App.Container.Resolve<QrCodePageViewModel>();
        }
    }
}
