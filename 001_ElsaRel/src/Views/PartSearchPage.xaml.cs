/*
 * Shows a part search screen for a given yard, taking its view model from the Autofac container
 * and binding to it. It also steps keyboard focus through the make, model and part pickers as the
 * view model reports new lists or selections. Loading starts in OnAppearing, and the focus changes
 * come only through the PropertyChanged subscription.
 */
using Autofac;
using ElsaRel.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElsaRel.Objects;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartSearchPage : ContentPage
    {
        private readonly PartSearchPageViewModel _viewModel;

        public PartSearchPage(Yard yard)
        {
            InitializeComponent();

            _viewModel = App.Container.Resolve<PartSearchPageViewModel>();
            BindingContext = _viewModel;

            _viewModel.Yard = yard;

            // The picker focus steps below depend on this subscription.
            _viewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await _viewModel.OnAppearing();
        }

        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PartSearchPageViewModel.AllMakes):
                    // Opens the make picker only when a year is set, makes were loaded and none is
                    // chosen yet, so a list reload doesn't pull focus away from a make already
                    // picked.
                    if (!string.IsNullOrWhiteSpace(_viewModel.Year) &&
                        _viewModel.AllMakes != null && _viewModel.AllMakes.Any() &&
                        string.IsNullOrEmpty(_viewModel.Make))
                    {
                        // Queued on the main thread because the handler runs on whatever thread
                        // raised the event.
                        Device.BeginInvokeOnMainThread(() => MakePicker.Focus());
                    }
                    break;
                case nameof(PartSearchPageViewModel.AllModels):
                    if (!string.IsNullOrWhiteSpace(_viewModel.Make) &&
                        _viewModel.AllModels != null && _viewModel.AllModels.Any() &&
                        string.IsNullOrEmpty(_viewModel.Model))
                    {
                        Device.BeginInvokeOnMainThread(() => ModelPicker.Focus());
                    }
                    break;
                // Keyed on the Model selection rather than AllParts. A null SelectedPart counts as
                // no part chosen through the ?. check.
                case nameof(PartSearchPageViewModel.Model):
                    if (!string.IsNullOrWhiteSpace(_viewModel.Model) &&
                        _viewModel.AllParts != null && _viewModel.AllParts.Any())
                    {
                        if (string.IsNullOrWhiteSpace(_viewModel.SelectedPart?.Part))
                        {
                            Device.BeginInvokeOnMainThread(() => PartPicker.Focus());
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
