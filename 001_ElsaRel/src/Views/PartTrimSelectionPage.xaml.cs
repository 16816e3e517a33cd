/*
 * Builds the compiled XAML page, then takes its view model from the app's Autofac container and
 * binds the page to it.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartTrimSelectionPage : ContentPage
    {
        readonly PartTrimSelectionPageViewModel _viewModel;
        public PartTrimSelectionPage()
        {
            InitializeComponent();
            _viewModel = App.Container.Resolve<PartTrimSelectionPageViewModel>();
            // Bindings declared in the XAML read from this view model.
            BindingContext = _viewModel;
        }
    }
}
