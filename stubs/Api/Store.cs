// Stand-in for the company's Garage, Rosie and CarBuy servers: the seed data (seed.json) and the state kept in memory.
// Property names follow the app's types (ElsaRel.Objects), which Newtonsoft reads and writes in PascalCase.
using System.Text.Json;

namespace ElsaRel.Stubs.Api
{
    public class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { PropertyNamingPolicy = null };

        public DateTime Start { get; } = DateTime.Now;
        public List<Member> Members { get; set; }
        public List<Yard> Yards { get; set; }
        public List<Fit> Catalogue { get; set; }
        public List<VehiclePart> Parts { get; set; }
        public List<Interchange> Interchange { get; set; }
        public List<StockVehicle> Inventory { get; set; }
        public Dictionary<string, Member> Tokens { get; } = new Dictionary<string, Member>();

        public static Store Load(string path)
        {
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Json);
        }

        public Member Find(string userName)
        {
            return Members.FirstOrDefault(m => Same(m.UserName, userName));
        }

        public string NewToken(Member member)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = member;
            return token;
        }

        public int NextVehicleId()
        {
            return Members.SelectMany(m => m.Vehicles).Select(v => v.Id).DefaultIfEmpty(500).Max() + 1;
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    // The shape of ElsaRel.Objects.User as the server answers it.
    public class Profile
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string Token { get; set; }
        public string AvailablePoints { get; set; }
        public string LifetimePoints { get; set; }
        public string UsedPoints { get; set; }
        public string HoldPoints { get; set; }
        public int HomeYardLocationCode { get; set; }
        public bool CanMarketingText { get; set; }
        public bool CanMarketingEmail { get; set; }
        public bool CanMarketingMail { get; set; }
        public bool ForceChangePassword { get; set; }
        public string AlertPostalCode { get; set; }
        public string EmailVerificationStatus { get; set; }
        public string PhoneNumberVerificationStatus { get; set; }
        public bool? AgreedToTermsAndConditions { get; set; }
        public List<Reward> RewardDetails { get; set; } = new List<Reward>();
        public List<int> AlertLocations { get; set; } = new List<int>();
        public List<GarageVehicle> Vehicles { get; set; } = new List<GarageVehicle>();
    }

    public class Member : Profile
    {
        public string Password { get; set; }
        public List<AlertSeed> Alerts { get; set; } = new List<AlertSeed>();
        public Dictionary<string, Device> Devices { get; set; } = new Dictionary<string, Device>();
    }

    // The body of User/Register (ElsaRel.Objects.User as the app sends it).
    public class Registration : Member
    {
        public string ConfirmPassword { get; set; }
    }

    public class Reward
    {
        public string RewardId { get; set; }
        public string RewardName { get; set; }
        public string EarnedPointsRequired { get; set; }
        public string DeductAmount { get; set; }
        public string IsCampaign { get; set; }
        public string Quantity { get; set; }
    }

    // GetVehiclesResponse / GarageVehicle / AddVehicleRequest.
    public class GarageVehicle
    {
        public int Id { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public long BeginYear { get; set; }
        public long EndYear { get; set; }
        public bool TextNotification { get; set; }
        public bool EmailNotification { get; set; }
        public bool PushNotification { get; set; }
    }

    public class AlertSeed
    {
        public int Id { get; set; }
        public int DaysAgo { get; set; }
        public string Time { get; set; }
        public string AlertType { get; set; }
        public string MessageType { get; set; }
        public int? VehicleId { get; set; }
        public string StockNumber { get; set; }
        public bool? IsRead { get; set; }
        public string Body { get; set; }
    }

    // ElsaRel.Objects.Alert as the server answers it.
    public record Alert(int Id, DateTime CreateTimestamp, string AlertType, string Body, string StockNumber,
        GarageVehicle Vehicle, string MessageType, bool? IsRead);

    // ElsaRel.Objects.UserDevice as the app sends it.
    public class Device
    {
        public string InstallationId { get; set; }
        public string PlatformString { get; set; }
        public string PushChannel { get; set; }
        public string OsVersion { get; set; }
        public string Model { get; set; }
        public string AppVersion { get; set; }
        public bool? ArePushNotificationsEnabled { get; set; }
        public string DeviceId { get; set; }
    }

    public class Yard
    {
        public int LocationCode { get; set; }
        public string Name { get; set; }
        public string DisplayTitle { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsActive { get; set; }
        public string PhoneNumber { get; set; }
        public string WebsiteURL { get; set; }
        public string HoursOfOperation { get; set; }
        public string Note { get; set; }
    }

    // A catalogue entry (make and model built from BeginYear to EndYear); also an interchange part's fitment.
    public class Fit
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public int BeginYear { get; set; }
        public int EndYear { get; set; }

        public bool Covers(int year, string make, string model)
        {
            return BeginYear <= year && year <= EndYear && Store.Same(Make, make) && Store.Same(Model, model);
        }
    }

    public class VehiclePart
    {
        public string Part { get; set; }
        public string PartNumber { get; set; }
        public string Active { get; set; }
        public int OrderSequence { get; set; }
    }

    public class Interchange
    {
        public string PartCode { get; set; }
        public string InterchangeNumber { get; set; }
        public string FitmentNote { get; set; }
        public List<Fit> Fits { get; set; } = new List<Fit>();
    }

    public class StockVehicle
    {
        public string StockNumber { get; set; }
        public int YardCode { get; set; }
        public int Year { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Color { get; set; }
        public string Vin { get; set; }
        public string Section { get; set; }
        public string Row { get; set; }
        public string Space { get; set; }
        public int DaysInYard { get; set; }
        public List<Photo> Photos { get; set; } = new List<Photo>();
    }

    public class Photo
    {
        public string Url { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsInternal { get; set; }
    }
}
