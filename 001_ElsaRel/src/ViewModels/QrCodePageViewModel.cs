/*
 * Shows the current user's phone number as a 700 by 700 barcode image from the barcode service.
 * Disposing this view model disposes that service.
 */
using System;
using ElsaRel.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class QrCodePageViewModel : IDisposable
    {
        private readonly IBarcodeService _barcodeService;

        public QrCodePageViewModel(IUserService userService)
        {
            _barcodeService = DependencyService.Get<IBarcodeService>();
            // The stream factory runs when the image is loaded, so the phone number is read from
            // the user service at that time rather than here.
            PhoneBarcode = ImageSource.FromStream(() =>  _barcodeService.ConvertImageStream(userService.User.PhoneNumber, 700, 700));

            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Initializing QrCodePageViewModel", null);
        }

        public ImageSource PhoneBarcode { get; set; }

        public void Dispose()
        {
            _barcodeService.Dispose();
        }
    }
}
