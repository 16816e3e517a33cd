using ElsaRel.Objects;
using ElsaRel.ViewModels;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationDetailPage : ContentPage
    {
        private readonly LocationDetailPageViewModel _viewModel;
        public LocationDetailPage(Yard selectedYard)
        {
            InitializeComponent();

            _viewModel = App.Container.Resolve<LocationDetailPageViewModel>();
            _viewModel.Yard = selectedYard;
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            _viewModel.Init();
        }
    }
}
