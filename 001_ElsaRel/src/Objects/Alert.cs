/*
 * Holds one received alert and derives the values a list row binds to: a short time or date label,
 * an icon file name that follows the theme, bold text for unread alerts, and a navigation target.
 * MessageType drives both the icon choice and whether a target exists, by comparison with the
 * three constants below. Any other value, null included, gets the generic message icon and no
 * target.
 */
using System;
using Xamarin.Forms;
using ElsaRel.Helpers;
namespace ElsaRel.Objects
{
    public class Alert: ObservableObject
    {
        const string VehicleMessageType = "Vehicle";
        const string AnnouncementMessageType = "Announcement";
        const string PromotionMessageType = "Promotion";
        
        public int Id { get; set; }
        public DateTime CreateTimestamp { get; set; } 
        public string AlertType { get; set; }
        public string Body { get; set; }
        public string StockNumber { get; set; }
        public GarageVehicle Vehicle { get; set; }
        public string MessageType { get; set; }
        public bool? IsRead { get; set; }

        public string DateTimeDisplay
        {
            get
            {
                // Alerts from today or yesterday show only the short time, such as 15:30. Older
                // ones fall through to the short date.
                if (CreateTimestamp.Date == DateTime.Now.Date)
                {
                    return CreateTimestamp.ToString("t");
                }

                if (CreateTimestamp.Date == DateTime.Now.AddDays(-1).Date)
                {
                    return CreateTimestamp.ToString("t");
                }

                return CreateTimestamp.ToString("d");
            }
        }

        public bool DisplayNavIcon
        {
            get
            {
                // True only when the message type is Vehicle and Vehicle itself is set.
                return NavParameterObject != null;
            }
        }

        public object NavParameterObject
        {
            get
            {
                if(MessageType == VehicleMessageType)
                {
                    return Vehicle;
                }

                return null;
            }
        }

        public string AlertIconName
        {
            get
            {
                // Needs Application.Current to exist. The dark theme picks white icons and any
                // other theme picks black.
                var iconColor = Application.Current.RequestedTheme == OSAppTheme.Dark ? "white" : "black";

                switch (MessageType)
                {
                    case VehicleMessageType:
                        return $"ic_directions_car_{iconColor}.png";
                    case AnnouncementMessageType:
                        return $"ic_notifications_{iconColor}_36dp.png";
                    case PromotionMessageType:
                        return $"ic_attach_money_{iconColor}_36dp.png";
                    default:
                        return $"ic_message_{iconColor}.png";
                }
            }
        }

        public FontAttributes FontWeightByIsRead
        {
            get
            {
                // Only an explicit false is bold, so a null IsRead renders like a read alert.
                return IsRead == false ? FontAttributes.Bold : FontAttributes.None;
            }
        }
    }
}
