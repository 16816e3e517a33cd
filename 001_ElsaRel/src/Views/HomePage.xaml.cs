/*
 * Flyout shell whose detail follows HomePageViewModel.CurrentPage. Whenever that property changes,
 * the new page is wrapped in a NavigationPage, the shared navigator is pointed at that page's
 * navigation, and the flyout closes. The menu closes the flyout on every pick.
 */
using System.ComponentModel;
using Autofac;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : FlyoutPage
    {
        private readonly HomePageViewModel _viewModel;

        public HomePage()
        {
            InitializeComponent();

            BindingContext = _viewModel = App.Container.Resolve<HomePageViewModel>();
            _viewModel.PropertyChanged += ViewModelPropertyChanged;
            MenuPage.ListView.ItemSelected += (s, e) =>
            {
                IsPresented = false;
                // Cleared afterwards, so that the same menu item can be chosen again.
                if (e.SelectedItem != null)
                    Device.BeginInvokeOnMainThread(() => MenuPage.ListView.SelectedItem = null);
            };

            // This is set after the PropertyChanged handler is attached, so when the view model
            // reports the change, the first detail page is shown through ShowCurrentPage.
            _viewModel.CurrentPage = new RewardsPage();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HomePageViewModel.CurrentPage))
                ShowCurrentPage();
        }

        /// <summary>
        /// Shows the view model's current page as the detail, and points the navigator at it.
        /// </summary>
        private void ShowCurrentPage()
        {
            var detail = new NavigationPage(_viewModel.CurrentPage);
            // The navigator must follow the new detail; otherwise its pushes would land on the
            // stack of a page that is no longer shown.
            App.Container.Resolve<INavigator>().Nav = detail.Navigation;
            Detail = detail;
            IsPresented = false;
        }
    }
}
