using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationDetailPage : ContentPage
    {
        private LocationDetailPageViewModel _viewModel { get; set; }

        public LocationDetailPage(LocationDetailPageViewModel model)
        {
            BindingContext = _viewModel = model ?? App.Container.Resolve<LocationDetailPageViewModel>();
            InitializeComponent();
        }
    }
}
