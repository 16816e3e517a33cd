/*
 * Garage entry for a saved vehicle, with display text derived from make, years and id. GetCopy
 * clones it by a JSON round trip, so edits to the copy leave the original untouched.
 */
using System;
using Newtonsoft.Json;
using ElsaRel.Helpers;

namespace ElsaRel.Objects
{
    public class GarageVehicle : ObservableObject
    {
        public string Id { get; set; }
        public string BeginYear { get; set; }
        public string EndYear { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public bool TextNotification { get; set; }
        public bool EmailNotification { get; set; }
        private bool _pushNotification;
        public bool PushNotification 
        {
            get
            {
                return _pushNotification;
            }
            set
            {
                // Only this property goes through the base SetProperty. The other values are plain
                // auto-properties.
                SetProperty(ref _pushNotification, value);
            }   
        }
        public string BrandImage => BuildVehicleBrandImageUrl(Make);
        public string YearRange => BeginYear + " - " + EndYear;
        public string AutomationId => "GarageVehicle_" + Id + "_GarageVehicle";
        public GarageVehicle GetCopy()
        {
            return JsonConvert.DeserializeObject<GarageVehicle>(JsonConvert.SerializeObject(this));
        }
        static string BuildVehicleBrandImageUrl(string make)
        {
            // Throws if Make is null. For example, " Land Rover " becomes "land-rover" before it
            // is placed in the image URL.
            make = make.Trim().ToLower().Replace(' ', '-');
            return $"https://media.example/carlogos/{make}.png?404=/404/clear.png&w=100";
        }
    }
}
