using Xamarin.Forms;
using ElsaRel.ViewModels;
using Xamarin.Forms.Xaml;
using Autofac;
using ElsaRel.Objects.ZalmeRa;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDetailPage : ContentPage
    {
        public VehicleDetailPage(TORRORAVehicle vehicle)
        {
            InitializeComponent();
            var viewModel = App.Container.Resolve<VehicleDetailPageViewModel>();
            viewModel.Vehicle = vehicle;
            BindingContext = viewModel;
        }
    }
}
