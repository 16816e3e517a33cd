// Stand-in for TK.CustomMap.TKCustomMapPin (TK.CustomMap package): a pin shown on the map.
using Xamarin.Forms;

namespace TK.CustomMap
{
    public class TKCustomMapPin
    {
        public string Title { get; set; }

        public string Subtitle { get; set; }

        public Position Position { get; set; }

        public Color DefaultPinColor { get; set; }

        public bool ShowCallout { get; set; }

        public bool IsCalloutClickable { get; set; }
    }
}
