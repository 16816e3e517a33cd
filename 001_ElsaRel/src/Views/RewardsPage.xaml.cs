using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElsaRel.ViewModels;
using Autofac;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsPage : ContentPage
    {
        private readonly RewardsPageViewModel _viewModel;

        public RewardsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = App.Container.Resolve<RewardsPageViewModel>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
