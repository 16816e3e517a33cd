/*
 * Supplies the busy flag, title and QR code command shared by the page view models, with change
 * notification through SetProperty, plus a helper that ranks yards by distance from a point.
 */
using ElsaRel.Views;
using ElsaRel.Common;
using ElsaRel.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ElsaRel.Helpers;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        private readonly INavigation _navigation;
        private bool _isBusy;
        private string _title = string.Empty;

        public BaseViewModel(INavigation navigation)
        {
            _navigation = navigation;
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ICommand QrCodeCommand
        {
            // A new Command is created on every read.
            get { return new Command(GoToQrCode); }
        }

        /// <summary>
        /// Writes each yard's great-circle distance in kilometres into DistanceFromUser, floored to
        /// whole kilometres when asked (12.7 becomes 12). It returns the yards as a new list sorted
        /// nearest first; the input yards themselves are changed.
        /// </summary>
        protected static IEnumerable<Yard> AssociateRelativeDistances(IReadOnlyList<Yard> newYards, double latitude, double longitude, bool inWholeKilometers = false)
        {
            foreach (var y in newYards)
            {
                y.DistanceFromUser = Haversine.GetDistanceKm(new LatLon(latitude, longitude), new LatLon(y.Latitude, y.Longitude));

                if (inWholeKilometers)
                    y.DistanceFromUser = Math.Floor(y.DistanceFromUser);
            }

            return newYards.OrderBy(y => y.DistanceFromUser).ToList();
        }

        private async void GoToQrCode(object obj)
        {
            await _navigation.PushAsync(new QrCodePage());
        }
    }
}
