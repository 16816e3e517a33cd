using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace ElsaRel.Views
{
    /// <summary>
    /// Vehicle detail page
    /// </summary>
    public partial class VehicleDetailPage : ContentPage
    {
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
                image.SetBinding(CachedImage.SourceProperty, ".");
                return image;
            });
        }
    }
}
