/*
 * Holds one side menu entry: an icon resource, a label, an automation id and an alert count.
 * DisplayBadge is derived from BadgeValue being above zero and raises no change notification of
 * its own.
 */
using ElsaRel.Helpers;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class MenuItem : ObservableObject
    {
        public string ImageResourceLocation { get; set; }
        public string MenuText { get; set; }

        private int _badgeValue;
        public int BadgeValue
        {
            get
            {
                return _badgeValue;
            }
            set
            {
                SetProperty(ref _badgeValue, value);
            }
        }

        public bool DisplayBadge
        {
            get
            {
                return BadgeValue > 0;
            }
        }

        public string AutomationId { get; set; }
    }
}
