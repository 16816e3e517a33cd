/*
 * Menu page that exposes its XAML menu list and takes its view model from the app-wide Autofac
 * container when built.
 */
using ElsaRel.ViewModels;
using Autofac;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageMaster : ContentPage
    {
        public ListView ListView
        {
            get { return ListViewMenuItems; }
        }

        public HomePageMasterViewModel _viewModel;

        public HomePageMaster()
        {
            InitializeComponent();

            // The same resolved instance is both the binding context and the public field, so
            // outside code reaches the object the XAML binds to.
            BindingContext = _viewModel = App.Container.Resolve<HomePageMasterViewModel>();
        }
    }
}
