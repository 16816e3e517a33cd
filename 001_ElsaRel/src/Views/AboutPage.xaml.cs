/*
 * Code-behind for the about page; it resolves its view model from App.Container, so the container
 * must exist before the page is built.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            BindingContext = App.Container.Resolve<AboutPageViewModel>();
        }
    }
}
