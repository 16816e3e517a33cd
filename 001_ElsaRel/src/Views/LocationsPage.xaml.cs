/*
 * Shows a map page whose view model is resolved from the app's Autofac container, given the page's
 * map control, and initialized whenever the page appears.
 */
using Autofac;
using ElsaRel.ViewModels;
using System;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationsPage : ContentPage
    {
        readonly LocationsPageViewModel _viewModel;

        public LocationsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = App.Container.Resolve<LocationsPageViewModel>();
            // MyMap exists only after InitializeComponent builds the XAML, so this assignment must
            // follow it.
            _viewModel.Map = MyMap;
        }

        protected override async void OnAppearing()
        {
            await _viewModel.Init();
        }
    }
}
