/*
 * Shows one vehicle's details: the constructor resolves a view model from the app's Autofac
 * container, gives it the vehicle, makes it the binding context, then gives the Photos list a
 * template that renders each item as a cached image.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Xamarin.Forms;
using ElsaRel.ViewModels;
using Xamarin.Forms.Xaml;
using Autofac;
using ElsaRel.Objects.ZalmeRa;

namespace ElsaRel.Views
{
    /// <summary>
    /// Vehicle detail page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDetailPage : ContentPage
    {
        public VehicleDetailPage(TORRORAVehicle vehicle)
        {
            InitializeComponent();
            var viewModel = App.Container.Resolve<VehicleDetailPageViewModel>();
            viewModel.Vehicle = vehicle;
            BindingContext = viewModel;
            // This runs after InitializeComponent because the Photos element is only assigned once
            // the XAML has loaded.
            Photos.ItemTemplate = CreatePhotoTemplate();
        }

        private DataTemplate CreatePhotoTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CacheType = CacheType.All,
                    LoadingPlaceholder = ImageSource.FromUri(new Uri("http://mediacdn.parts-media.example/selfserve/app/loading.png"))
                };
                // The "." path binds the image source to the whole list item, so each item must
                // itself work as an image source.
                image.SetBinding(CachedImage.SourceProperty, ".");
                return image;
            });
        }
    }
}
