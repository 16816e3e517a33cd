/*
 * Code-behind for a page that takes its view model from the app's Autofac container and sets the
 * shared App.BlockBack flag while it is on screen.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePasswordPage : ContentPage
    {
        UpdatePasswordPageViewModel _viewModel;
        public UpdatePasswordPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = App.Container.Resolve<UpdatePasswordPageViewModel>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.BlockBack = true;
        }

        protected override void OnDisappearing()
        {
            // Undoes the flag set in OnAppearing, so it is true only while this page is showing.
            App.BlockBack = false;
            base.OnDisappearing();
        }
    }
}
