// Stand-in for the company's servers the app calls through Refit: the Garage API (IGarageApi, /api/...),
// the Rosie parts API (IRosieApi, /api/v1/...) and the CarBuy inventory API (ICarBuyApi, /api/TORRORA/...).
// One process listens on http://127.0.0.1:5301 (Garage), :5302 (Rosie) and :5303 (CarBuy) unless --urls says otherwise;
// every answer is computed from seed.json and the state kept in memory, so each start begins again from the seed.
using System.Text.Json;
using System.Text.RegularExpressions;
using ElsaRel.Stubs.Api;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5301", "http://127.0.0.1:5302", "http://127.0.0.1:5303");
}
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
app.UseStatusCodePages(c => c.HttpContext.Response.WriteAsJsonAsync(
    new Answer<object>(false, [$"The request to {c.HttpContext.Request.Path} failed ({c.HttpContext.Response.StatusCode})."], [], null), Store.Json));
var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));

IResult Ok<T>(T data) => Results.Json(new Answer<T>(true, [], [], data), Store.Json);
IResult Fail(string error, int status = 400) => Results.Json(new Answer<object>(false, [error], [], null), Store.Json, statusCode: status);
IResult Unauthorized() => Fail("Your session has expired. Please sign in again.", 401);
IResult Plain<T>(IEnumerable<T> items) => Results.Json(items.ToList(), Store.Json);

Member Who(HttpRequest r)
{
    var header = r.Headers.Authorization.ToString();
    return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && store.Tokens.TryGetValue(header[7..].Trim(), out var m) ? m : null;
}

void Post<T>(string route, bool member, Func<T, Member, IResult> handle) where T : class
{
    app.MapPost(route, async (HttpRequest r) =>
    {
        T body = null;
        try
        {
            body = await JsonSerializer.DeserializeAsync<T>(r.Body, Store.Json);
        }
        catch (JsonException)
        {
        }
        lock (store)
        {
            var who = Who(r);
            if (member && who == null)
            {
                return Unauthorized();
            }
            return body == null ? Fail("The request body is missing or not valid.") : handle(body, who);
        }
    });
}

void Serve(string method, string route, Func<HttpRequest, Member, IResult> handle)
{
    app.MapMethods(route, [method], (HttpRequest r) =>
    {
        lock (store)
        {
            var who = Who(r);
            return who == null ? Unauthorized() : handle(r, who);
        }
    });
}

string Taken(string userName, string email, Member self)
{
    if (!string.IsNullOrWhiteSpace(userName) && store.Members.Any(m => m != self && Store.Same(m.UserName, userName)))
    {
        return $"The user name {userName} is already in use.";
    }
    return !string.IsNullOrWhiteSpace(email) && store.Members.Any(m => m != self && Store.Same(m.Email, email)) ? $"The e-mail address {email} is already in use." : null;
}

Alert ToAlert(Member m, AlertSeed a)
{
    var at = store.Start.Date.AddDays(-a.DaysAgo) + TimeSpan.Parse(a.Time ?? "09:00");
    at = at > store.Start ? store.Start : at;
    return new Alert(a.Id, at.ToUniversalTime(), a.AlertType, a.Body, a.StockNumber, m.Vehicles.FirstOrDefault(v => v.Id == a.VehicleId), a.MessageType, a.IsRead);
}

HashSet<int> Codes(string codes) => (codes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
    .Select(c => int.TryParse(c, out var code) ? code : -1).ToHashSet();
DateTime InYard(StockVehicle v) => store.Start.Date.AddDays(-v.DaysInYard);
object Detail(StockVehicle v) => new
{
    Id = v.StockNumber, Year = v.Year.ToString(), v.Make, v.Model, PictureUrls = v.Photos, v.Section, v.Row, v.Space,
    AvailableOn = InYard(v), YardId = v.YardCode.ToString(), v.Color, v.StockNumber, v.Vin
};

// Garage API
Post<Request>("/api/User/LogIn", false, (q, _) =>
{
    var m = store.Find(q.UserName);
    if (m == null || m.Password != q.Password)
    {
        return Fail("The user name or password is incorrect.");
    }
    m.Token = store.NewToken(m);
    return Ok<Profile>(m);
});
Post<Request>("/api/User/ForgotPassword", false, (q, _) => string.IsNullOrWhiteSpace(q.Email)
    ? Fail("An e-mail address is required.")
    : Ok(store.Members.Any(m => Store.Same(m.Email, q.Email))));
Serve("POST", "/api/User/GetProfile", (_, m) => Ok<Profile>(m));
app.MapGet("/api/Yard/GetAllYards", () => Plain(store.Yards));
Post<Registration>("/api/User/Register", false, (u, _) =>
{
    var error = (u.UserName?.Trim().Length ?? 0) < 3 ? "A user name of at least 3 characters is required."
        : string.IsNullOrWhiteSpace(u.Email) ? "An e-mail address is required."
        : (u.Password?.Length ?? 0) < 6 ? "A password of at least 6 characters is required."
        : u.ConfirmPassword != null && u.ConfirmPassword != u.Password ? "The passwords do not match."
        : store.Yards.All(y => y.LocationCode != u.HomeYardLocationCode) ? "Choose a home yard."
        : Taken(u.UserName, u.Email, null);
    if (error != null)
    {
        return Fail(error);
    }
    u.UserName = u.UserName.Trim();
    u.Email = u.Email.Trim();
    u.Country ??= "US";
    u.Token = null;
    u.AvailablePoints = u.LifetimePoints = u.UsedPoints = u.HoldPoints = "0";
    u.ForceChangePassword = false;
    u.EmailVerificationStatus = u.PhoneNumberVerificationStatus = "Unverified";
    u.RewardDetails = [];
    u.AlertLocations = [];
    u.Vehicles = [];
    u.Alerts = [];
    u.Devices = new();
    store.Members.Add(u);
    return Ok(true);
});
Post<ProfileUpdate>("/api/User/UpdateProfile", true, (p, m) =>
{
    var error = Taken(p.UserName, p.Email, m)
        ?? (p.HomeYardLocationCode != 0 && store.Yards.All(y => y.LocationCode != p.HomeYardLocationCode) ? "Choose a home yard." : null);
    if (error != null)
    {
        return Fail(error);
    }
    m.UserName = string.IsNullOrWhiteSpace(p.UserName) ? m.UserName : p.UserName.Trim();
    m.Email = string.IsNullOrWhiteSpace(p.Email) ? m.Email : p.Email.Trim();
    m.FirstName = p.FirstName ?? m.FirstName;
    m.LastName = p.LastName ?? m.LastName;
    m.PhoneNumber = p.PhoneNumber ?? m.PhoneNumber;
    m.PostalCode = p.PostalCode ?? m.PostalCode;
    m.Country = p.Country ?? m.Country;
    m.Address = p.Address;
    m.City = p.City;
    m.State = p.State;
    m.CanMarketingText = p.CanMarketingText ?? m.CanMarketingText;
    m.CanMarketingEmail = p.CanMarketingEmail ?? m.CanMarketingEmail;
    m.CanMarketingMail = p.CanMarketingMail ?? m.CanMarketingMail;
    m.HomeYardLocationCode = p.HomeYardLocationCode != 0 ? p.HomeYardLocationCode : m.HomeYardLocationCode;
    m.AgreedToTermsAndConditions = p.AgreedToTermsAndConditions ?? m.AgreedToTermsAndConditions;
    return Ok<Profile>(m);
});
Post<Request>("/api/User/UserNameAvailableForUse", false, (q, who) => string.IsNullOrWhiteSpace(q.UserName)
    ? Fail("A user name is required.")
    : Taken(q.UserName, null, who) is string error ? Fail(error) : Ok($"The user name {q.UserName} is available."));
Post<Request>("/api/User/EmailAvailableForUse", false, (q, who) => string.IsNullOrWhiteSpace(q.Email)
    ? Fail("An e-mail address is required.")
    : Taken(null, q.Email, who) is string error ? Fail(error) : Ok($"The e-mail address {q.Email} is available."));
Post<Request>("/api/User/UpdatePassword", true, (q, m) =>
{
    if ((q.Password?.Length ?? 0) < 6)
    {
        return Fail("A password of at least 6 characters is required.");
    }
    m.Password = q.Password;
    m.ForceChangePassword = false;
    return Ok(true);
});
Post<Request>("/api/User/AddRemoveAlertLocation", true, (q, m) =>
{
    if (store.Yards.All(y => y.LocationCode != q.LocationCode) || q.AlertYardAction is not ("Add" or "Remove"))
    {
        return Fail($"Cannot {q.AlertYardAction} yard {q.LocationCode}: the action must be Add or Remove and the yard must exist.");
    }
    m.AlertLocations.Remove(q.LocationCode.Value);
    if (q.AlertYardAction == "Add")
    {
        m.AlertLocations.Add(q.LocationCode.Value);
    }
    return Ok(true);
});
Serve("GET", "/api/Vehicle/GetVehicles", (_, m) => Ok(m.Vehicles));
Post<GarageVehicle>("/api/Vehicle/AddVehicle", true, (v, m) =>
{
    if (string.IsNullOrWhiteSpace(v.Make) || string.IsNullOrWhiteSpace(v.Model) || v.BeginYear == 0 || v.EndYear == 0)
    {
        return Fail("A start year, end year, make and model are required.");
    }
    if (v.BeginYear > v.EndYear)
    {
        return Fail("The end year cannot be before the start year.");
    }
    v.Id = store.NextVehicleId();
    m.Vehicles.Add(v);
    return Ok(true);
});
Post<Request>("/api/Vehicle/RemoveVehicle", true, (q, m) => m.Vehicles.RemoveAll(v => v.Id == q.VehicleId) > 0
    ? Ok(true)
    : Fail($"Vehicle {q.VehicleId} is not in your garage.", 404));
Post<Request>("/api/Vehicle/UpdateVehicleAlertNotifications", true, (q, m) =>
{
    var v = m.Vehicles.FirstOrDefault(x => x.Id == q.VehicleId);
    if (v == null)
    {
        return Fail($"Vehicle {q.VehicleId} is not in your garage.", 404);
    }
    switch (q.NotificationType)
    {
        case "Push":
            v.PushNotification = q.Notification;
            break;
        case "Email":
            v.EmailNotification = q.Notification;
            break;
        default:
            return Fail($"Unknown notification type {q.NotificationType}.");
    }
    return Ok(true);
});
Post<Device>("/api/Device/Installation", true, (d, m) =>
{
    d.InstallationId = string.IsNullOrEmpty(d.InstallationId) ? Guid.NewGuid().ToString() : d.InstallationId;
    m.Devices[d.InstallationId] = d;
    return Ok(new { d.InstallationId, d.PushChannel });
});
Serve("GET", "/api/Alert/GetAlertHistory", (r, m) =>
{
    var type = r.Query["alertType"].ToString();
    return Ok(m.Alerts.Where(a => type == "" || Store.Same(a.AlertType, type)).Select(a => ToAlert(m, a))
        .OrderByDescending(a => a.CreateTimestamp).ToList());
});
Post<Request>("/api/Alert/MarkRead", true, (q, m) =>
{
    m.Alerts.Where(a => q.Ids?.Contains(a.Id) == true).ToList().ForEach(a => a.IsRead = true);
    return Ok(true);
});

// Rosie parts API
app.MapGet("/api/v1/Makes", (int year) => Plain(store.Catalogue.Where(c => c.BeginYear <= year && year <= c.EndYear)
    .Select(c => c.Make).Distinct(StringComparer.OrdinalIgnoreCase).Select(make => new { Make = make })));
app.MapGet("/api/v1/Makes/{make}/Models", (string make, int year) => Plain(store.Catalogue
    .Where(c => c.BeginYear <= year && year <= c.EndYear && Store.Same(c.Make, make)).Select(c => new { c.Model })));
app.MapGet("/api/v1/Parts", () => Plain(store.Parts));
app.MapGet("/api/v1/InterchangeParts", (int year, string make, string model, string partCode) => Plain(store.Interchange
    .Where(i => Store.Same(i.PartCode, partCode) && i.Fits.Any(f => f.Covers(year, make, model)))
    .Select(i => new { i.InterchangeNumber, i.FitmentNote })));
app.MapGet("/api/v1/InterchangeVehicleTypes", (string interchangePartIds, string yardLocationCodes) =>
{
    var ids = (interchangePartIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    var parts = store.Interchange.Where(i => ids.Contains(i.InterchangeNumber, StringComparer.OrdinalIgnoreCase)).ToList();
    var yards = Codes(yardLocationCodes);
    return ids.Length == 0 ? Fail("interchangePartIds is required.") : Plain(store.Inventory.Where(v => yards.Contains(v.YardCode))
        .Select(v => (v, codes: parts.Where(p => p.Fits.Any(f => f.Covers(v.Year, v.Make, v.Model))).Select(p => p.InterchangeNumber).ToList()))
        .Where(x => x.codes.Count > 0)
        .GroupBy(x => (x.v.Year, x.v.Make, x.v.Model))
        .Select(g => new
        {
            Year = (long)g.Key.Year, g.Key.Make, g.Key.Model, SubModel = (string)null,
            PartCodes = g.First().codes, Inventory = g.Select(x => Detail(x.v)).ToList()
        }));
});
app.MapGet("/api/v1/Inventory", (int year, string make, string model, string yardLocationCodes) => Plain(store.Inventory
    .Where(v => Codes(yardLocationCodes).Contains(v.YardCode) && v.Year == year && Store.Same(v.Make, make) && Store.Same(v.Model, model))
    .Select(Detail)));

// CarBuy inventory API: the query is the TORRORAVehicleSearchRequest flattened as model.YardCode, model.Filter, model.PageSize.
app.MapGet("/api/TORRORA/GetInventory", (HttpRequest r) =>
{
    string Query(string key) => r.Query.TryGetValue("model." + key, out var v) || r.Query.TryGetValue(key, out v) ? v.ToString() : null;
    var filter = Regex.Match(Query("Filter") ?? "", @"^\s*(\d{4})-(\d{4})\s+(.+?)\s*$");
    if (!filter.Success)
    {
        return Fail("The filter must read like 2003-2007 Honda Accord.");
    }
    int begin = int.Parse(filter.Groups[1].Value), end = int.Parse(filter.Groups[2].Value);
    var yards = Codes(Query("YardCode"));
    var pageSize = int.TryParse(Query("PageSize"), out var size) && size > 0 ? size : 25;
    var vehicles = store.Inventory
        .Where(v => yards.Contains(v.YardCode) && begin <= v.Year && v.Year <= end && Store.Same($"{v.Make} {v.Model}", filter.Groups[3].Value))
        .OrderByDescending(InYard).Take(pageSize)
        .Select(v => new
        {
            YardCode = v.YardCode.ToString(), v.Section, v.Row, SpaceNumber = v.Space, v.Color, Year = v.Year.ToString(), v.Make, v.Model,
            InYardDate = InYard(v), v.StockNumber, v.Vin, Photos = v.Photos.Select(p => new { PhotoPath = p.Url, p.IsPrimary, p.IsInternal })
        });
    return Ok(new
    {
        Vehicles = vehicles.ToList(),
        Request = new { YardCode = yards.Select(c => c.ToString()), Filter = Query("Filter"), PageSize = pageSize, PageNumber = 1 }
    });
});

app.Run();

// ObrenexApiResponse<T>: Success, Errors, Messages, ResponseData.
record Answer<T>(bool Success, string[] Errors, string[] Messages, T ResponseData);

// The small request bodies the app sends (LogInRequest, ForgotPasswordRequest, RemoveVehicleRequest, UpdateMobileAlertRequest,
// AddRemoveAlertLocationViewModel, and the anonymous { UserName }, { Email }, { Password }, { Ids }).
class Request
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string Email { get; set; }
    public int VehicleId { get; set; }
    public bool Notification { get; set; }
    public string NotificationType { get; set; }
    public int? LocationCode { get; set; }
    public string AlertYardAction { get; set; }
    public List<int> Ids { get; set; }
}

// UserProfileRequest.
class ProfileUpdate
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
    public bool? CanMarketingText { get; set; }
    public bool? CanMarketingEmail { get; set; }
    public bool? CanMarketingMail { get; set; }
    public int HomeYardLocationCode { get; set; }
    public bool? AgreedToTermsAndConditions { get; set; }
}
