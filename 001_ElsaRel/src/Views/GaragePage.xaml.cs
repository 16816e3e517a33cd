/*
 * Page that resolves its view model from the app's Autofac container, binds to it, and forwards
 * each appearance to it.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaragePage : ContentPage
    {
        GaragePageViewModel _garagePageViewModel;

        public GaragePage ()
		{
			InitializeComponent ();
            // The same instance is bound and kept, so OnAppearing reaches the bound view model.
            BindingContext = _garagePageViewModel = App.Container.Resolve<GaragePageViewModel>();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await _garagePageViewModel.OnAppearing();
        }
    }
}
