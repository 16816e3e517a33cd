/*
 * Backs the modal that picks one part option. It lists the service's options and starts on the
 * shared Settings.SelectedPartOption. On a pick it writes that shared value, which the search page
 * reads, then closes itself.
 */
using System.Collections.ObjectModel;
using ElsaRel.Objects;
using ElsaRel.Services;

namespace ElsaRel.ViewModels
{
    public class PartTrimSelectionPageViewModel : BaseViewModel
    {
        private readonly IVehicleService _vehicleService;
        private InterchangePart _selectedPart;
        private readonly INavigator _navigator;

        public PartTrimSelectionPageViewModel(IVehicleService vehicleService, INavigator navigator) : base(navigator)
        {
            _vehicleService = vehicleService;
            _navigator = navigator;

            if (Settings.SelectedPartOption != null)
                _selectedPart = Settings.SelectedPartOption;
        }

        public ReadOnlyObservableCollection<InterchangePart> PartOptions => _vehicleService.PartOptions;

        public InterchangePart SelectedPart
        {
            get => _selectedPart;
            set
            {
                // Null picks are ignored. A real pick is stored in Settings before the service's
                // selection is reset, and the modal is popped without waiting for the pop.
                if (value != null)
                {
                    Settings.SelectedPartOption = value;
                    _vehicleService.ResetPartOptionSelection();
                    SetProperty(ref _selectedPart, value);
                    OnPropertyChanged(nameof(PartOptions));
                    _navigator.PopModalAsync();
                }
            }
        }
    }
}
