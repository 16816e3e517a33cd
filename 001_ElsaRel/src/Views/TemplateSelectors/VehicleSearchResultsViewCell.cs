/*
 * List cell that shows one cached image. Each time its binding context changes, it shows the first
 * photo of a bound vehicle or clears the image otherwise. It also carries an extra bindable object
 * through `ParentBindingContext`.
 */
using FFImageLoading.Forms;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.ViewModels;
using Xamarin.Forms;

namespace ElsaRel.Views.TemplateSelectors
{
    public class VehicleSearchResultsViewCell : ViewCell
    {
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(BaseViewModel));
        private readonly CachedImage cachedImage;

        public VehicleSearchResultsViewCell()
        {
            // The single image view is created once and reused across every rebinding of the cell.
            cachedImage = new CachedImage();
            View = cachedImage;
        }

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or non-vehicle context clears the image from the previous binding.
            if (!(BindingContext is TORRORAVehicle vehicle))
            {
                cachedImage.Source = null;
                return;
            }

            // Assumes the vehicle has at least one photo entry, since indexing an empty
            // `PhotosViewer` throws.
            cachedImage.Source = vehicle.PhotosViewer[0];
        }
    }
}
