/*
 * Builds the compiled XAML layout, then uses a view model resolved from the shared Autofac
 * container as its binding context.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AddVehiclePage : ContentPage {
        public AddVehiclePage () {
            InitializeComponent ();

            // Autofac's Resolve throws if AddVehiclePageViewModel is not registered in
            // App.Container.
            BindingContext = App.Container.Resolve<AddVehiclePageViewModel> ();
        }
    }
}
