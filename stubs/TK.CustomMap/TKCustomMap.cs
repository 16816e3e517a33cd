// Stand-in for TK.CustomMap.TKCustomMap (TK.CustomMap package): a Forms view holding the map's type, region, pins
// and options; region moves and fits are computed from the positions and the view's size.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TK.CustomMap
{
    public class TKCustomMap : View
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(TKCustomMap), MapType.Street);
        public static readonly BindableProperty MapRegionProperty = BindableProperty.Create(nameof(MapRegion), typeof(MapSpan), typeof(TKCustomMap), null, BindingMode.TwoWay);
        public static readonly BindableProperty PinsProperty = BindableProperty.Create(nameof(Pins), typeof(IEnumerable<TKCustomMapPin>), typeof(TKCustomMap));
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(TKCustomMap), false);
        public static readonly BindableProperty IsClusteringEnabledProperty = BindableProperty.Create(nameof(IsClusteringEnabled), typeof(bool), typeof(TKCustomMap), false);

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public MapSpan MapRegion
        {
            get => (MapSpan)GetValue(MapRegionProperty);
            set => SetValue(MapRegionProperty, value);
        }

        public IEnumerable<TKCustomMapPin> Pins
        {
            get => (IEnumerable<TKCustomMapPin>)GetValue(PinsProperty);
            set => SetValue(PinsProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public bool IsClusteringEnabled
        {
            get => (bool)GetValue(IsClusteringEnabledProperty);
            set => SetValue(IsClusteringEnabledProperty, value);
        }

        public void MoveToMapRegion(MapSpan region, bool animate)
        {
            MapRegion = region;
        }

        /// <summary>Moves the region to the smallest one holding every position, leaving padding (in view units) at each side.</summary>
        public void FitMapRegionToPositions(IEnumerable<Position> positions, bool animate, int padding)
        {
            var list = positions.ToList();
            if (list.Count == 0) return;

            double minLatitude = list.Min(p => p.Latitude), maxLatitude = list.Max(p => p.Latitude);
            double minLongitude = list.Min(p => p.Longitude), maxLongitude = list.Max(p => p.Longitude);
            var latitudeDegrees = maxLatitude - minLatitude;
            var longitudeDegrees = maxLongitude - minLongitude;
            // A map that has not been laid out yet pads as on a phone-sized view.
            double height = Height > 0 ? Height : 300, width = Width > 0 ? Width : 360;
            if (height > 2 * padding) latitudeDegrees *= height / (height - 2 * padding);
            if (width > 2 * padding) longitudeDegrees *= width / (width - 2 * padding);

            MapRegion = new MapSpan(new Position((minLatitude + maxLatitude) / 2, (minLongitude + maxLongitude) / 2), latitudeDegrees, longitudeDegrees);
        }
    }

    public enum MapType
    {
        Street
    }
}
