/*
 * Implements three HTTP client interfaces, ICarBuyApi, IGarageApi and IRosieApi, as private
 * classes nested in the static Generated class. Each class is built with an HttpClient and a Refit
 * IRequestBuilder. Every method packs its parameters into an object array and asks the builder for
 * a request function keyed by the interface method's name and parameter types. It runs that
 * function against the stored client and casts the returned object to the declared Task type.
 * Beyond those two references the classes hold no state, so calls need no set-up order once an
 * instance exists. Warnings are switched off here for the whole file and restored after the last
 * brace.
 */
#pragma warning disable
#nullable enable
namespace Refit.Implementation
{
    /// <summary>
    /// Static holder whose only members are the three client classes. Because those classes are
    /// private, nothing outside Generated can name them, so instances must be created by code
    /// inside Generated or through reflection, and callers use them through their interface type.
    /// The attributes hide the type from editor completion, exclude it from coverage and make the
    /// debugger treat it as non-user code.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::ElsaRelRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated
    {
    /// <summary>
    /// Client for ICarBuyApi, which has a single operation written twice. The explicit
    /// implementation runs when the call goes through an ICarBuyApi reference; the public method
    /// with the same body is reached only through the class type.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::ElsaRelRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    private class ElsaRelServicesICarBuyApi : global::ElsaRel.Services.ICarBuyApi
    {
        /// <summary>
        /// Supplies the request function for each call. It is readonly and set once in the
        /// constructor, so every call on this instance uses the same builder and whatever settings
        /// it was created with.
        /// </summary>
        private readonly global::Refit.IRequestBuilder requestBuilder;
        /// <summary>
        /// Getter-only, so the HttpClient cannot be swapped after construction. Its base address
        /// and handlers decide where each request goes, because the request function receives this
        /// client on every call.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Stores both references without checking them for null. A null builder surfaces only on
        /// the first method call, as a NullReferenceException when the builder is asked for a
        /// function; a null client fails inside the request function.
        /// </summary>
        public ElsaRelServicesICarBuyApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
        {
            // Kept as a public property so the underlying HttpClient stays reachable from the
            // instance.
            Client = client;
            // The field name shadows the parameter, hence the this qualifier; without it the
            // assignment would write the parameter to itself and leave the field null.
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.ZalmeRa.TORRORAResponse>> GetInventory(ElsaRel.Objects.ZalmeRa.TORRORAVehicleSearchRequest searchParams)
        {
            // Positions in this array must match the parameter order of the interface method,
            // because the request function binds values by position against the parameter list it
            // found for the name and types passed next.
            var arguments = new object[] { searchParams };
            // The builder finds the interface method named GetInventory whose parameter types
            // equal the one-element type array, returns a function of (HttpClient, object[]), and
            // that function is invoked at once. Its object result is then cast to the declared
            // Task type, so a builder returning another task type would throw InvalidCastException
            // here, before any await.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.ZalmeRa.TORRORAResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetInventory", new System.Type[] { typeof(ElsaRel.Objects.ZalmeRa.TORRORAVehicleSearchRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.ZalmeRa.TORRORAResponse>> global::ElsaRel.Services.ICarBuyApi.GetInventory(ElsaRel.Objects.ZalmeRa.TORRORAVehicleSearchRequest searchParams)
        {
            // Same argument packing as the public GetInventory; a single-element array holding the
            // search request, null included.
            var arguments = new object[] { searchParams };
            // Keeping the method name string and type array identical in both copies is what makes
            // the two entry points send the same request.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.ZalmeRa.TORRORAResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetInventory", new System.Type[] { typeof(ElsaRel.Objects.ZalmeRa.TORRORAVehicleSearchRequest) })(Client, arguments);
        }
    }

    /// <summary>
    /// Client for IGarageApi, the largest of the three interfaces, with twenty-one operations, each
    /// written as a public method and as an explicit implementation. Most results are wrapped in
    /// ObrenexApiResponse&lt;T&gt;; GetAllYards returns a bare list and MarkRead a plain Task.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::ElsaRelRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    private class ElsaRelServicesIGarageApi : global::ElsaRel.Services.IGarageApi
    {
        /// <summary>
        /// One builder serves all twenty-one operations. Each call asks it again for the matching
        /// request function, since this class caches nothing.
        /// </summary>
        private readonly global::Refit.IRequestBuilder requestBuilder;
        /// <summary>
        /// Every operation sends through this one client, so changing its default request headers
        /// affects all of them.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Same constructor shape as the other two clients; the builder should be the one made for
        /// IGarageApi, since every lookup below names an IGarageApi method.
        /// </summary>
        public ElsaRelServicesIGarageApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
        {
            Client = client;
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> LogIn(ElsaRel.Objects.Transfers.Requests.LogInRequest request)
        {
            // The request object is stored as is; whatever the request function does with it
            // happens inside the builder's function, not here.
            var arguments = new object[] { request };
            // The type array holds LogInRequest, matching the declared parameter; the result is
            // cast to a task of ObrenexApiResponse<User>.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("LogIn", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.LogInRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> ForgotPassword(ElsaRel.Objects.Transfers.Requests.ForgotPasswordRequest request)
        {
            // One-element array, mirroring the single ForgotPasswordRequest parameter.
            var arguments = new object[] { request };
            // The result type differs from LogIn's (bool inside the wrapper), and the cast must
            // match exactly what the function returns or an InvalidCastException follows.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("ForgotPassword", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.ForgotPasswordRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> GetProfile()
        {
            // An empty value array and an empty type array together select the parameterless
            // GetProfile. Lookup is by name plus types, so an overload that took parameters would
            // not be chosen.
            var arguments = new object[] {  };
            // The function is still invoked with the empty array, so it receives a zero-length
            // argument list rather than null.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("GetProfile", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.Yard>> GetAllYards()
        {
            // No parameters, so both arrays stay empty, as for GetProfile.
            var arguments = new object[] {  };
            // The result here is a bare List<Yard> rather than the response wrapper used by most
            // operations, so the cast expects Task<List<Yard>>.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.Yard>>)requestBuilder.BuildRestResultFuncForMethod("GetAllYards", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> CreateProfile(ElsaRel.Objects.User user)
        {
            // The User object is passed whole as the only argument.
            var arguments = new object[] { user };
            // typeof(User) must match the declared parameter type exactly for the lookup to find
            // CreateProfile.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("CreateProfile", new System.Type[] { typeof(ElsaRel.Objects.User) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> UpdateProfile(ElsaRel.Objects.UserProfileRequest user)
        {
            // The parameter type is UserProfileRequest while the result carries a User, so request
            // and response types differ for this operation.
            var arguments = new object[] { user };
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("UpdateProfile", new System.Type[] { typeof(ElsaRel.Objects.UserProfileRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.GetVehiclesResponse>>> GetVehicles()
        {
            // Parameterless like GetProfile; the empty type array is what selects this method.
            var arguments = new object[] {  };
            // The cast expects a wrapper around a list of GetVehiclesResponse, so the returned
            // function must produce exactly that task type.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.GetVehiclesResponse>>>)requestBuilder.BuildRestResultFuncForMethod("GetVehicles", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<int>>> GetYears()
        {
            // IRosieApi also declares a GetYears with no parameters but a different result type.
            // The name is looked up on the builder's own interface, so if this class were handed
            // the IRosieApi builder, the cast on the next line would fail.
            var arguments = new object[] {  };
            // Cast to a task of ObrenexApiResponse<List<int>>, matching the IGarageApi
            // declaration.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<int>>>)requestBuilder.BuildRestResultFuncForMethod("GetYears", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>> GetMakesByYear(int year)
        {
            // The int year is boxed into the object array; the value itself is not checked here,
            // so zero or negative years pass straight through.
            var arguments = new object[] { year };
            // typeof(int) matters for the lookup: a declaration taking long or string would not
            // match.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetMakesByYear", new System.Type[] { typeof(int) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>> GetModelsByYearAndMake(int year, string make)
        {
            // Two-argument case: for year 2010 and make "X" the value array is {2010, "X"} and the
            // type array is {int, string}. Swapping the order in either array would break the
            // positional match.
            var arguments = new object[] { year, make };
            // A null make still matches, because only the declared string type takes part in the
            // lookup.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetModelsByYearAndMake", new System.Type[] { typeof(int), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> AddVehicle(ElsaRel.Objects.AddVehicleRequest vehicle)
        {
            // The vehicle request is the only argument.
            var arguments = new object[] { vehicle };
            // Resolved by the name AddVehicle and the single AddVehicleRequest type.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddVehicle", new System.Type[] { typeof(ElsaRel.Objects.AddVehicleRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> RemoveVehicle(ElsaRel.Objects.Transfers.Requests.RemoveVehicleRequest request)
        {
            // Same single-argument pattern with a RemoveVehicleRequest.
            var arguments = new object[] { request };
            // The bool inside the wrapper is whatever the request function deserializes; nothing
            // here inspects it.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RemoveVehicle", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.RemoveVehicleRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> UpdateMobileAlert(ElsaRel.Objects.UpdateMobileAlertRequest request)
        {
            // Single-argument call carrying an UpdateMobileAlertRequest.
            var arguments = new object[] { request };
            // The method name string must match the interface member exactly, including case, for
            // the lookup to succeed.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdateMobileAlert", new System.Type[] { typeof(ElsaRel.Objects.UpdateMobileAlertRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> UpdateAlertLocations(ElsaRel.Objects.UpdateAlertLocationRequest request)
        {
            // Single-argument call carrying an UpdateAlertLocationRequest.
            var arguments = new object[] { request };
            // The string is the plural UpdateAlertLocations; it must match the interface name, not
            // the parameter type name.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdateAlertLocations", new System.Type[] { typeof(ElsaRel.Objects.UpdateAlertLocationRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.CreateUserDeviceResponse>> CreateDevice(ElsaRel.Objects.UserDevice request)
        {
            // A UserDevice goes in, and a CreateUserDeviceResponse comes back inside the wrapper.
            var arguments = new object[] { request };
            // Cast target differs from the other single-argument calls, so the wrapper's type
            // argument must match the interface declaration.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.CreateUserDeviceResponse>>)requestBuilder.BuildRestResultFuncForMethod("CreateDevice", new System.Type[] { typeof(ElsaRel.Objects.UserDevice) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> AddRemoveAlertLocation(ElsaRel.Objects.AddRemoveAlertLocationViewModel model)
        {
            // The argument is a view model type, passed as the only value.
            var arguments = new object[] { model };
            // Looked up with typeof(AddRemoveAlertLocationViewModel), the declared type of the
            // parameter.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddRemoveAlertLocation", new System.Type[] { typeof(ElsaRel.Objects.AddRemoveAlertLocationViewModel) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.Alert>>> GetAlerts(string alertType)
        {
            // A null alertType is still placed in the array. Only the declared string type is used
            // for the lookup, so null does not change which method is chosen.
            var arguments = new object[] { alertType };
            // Returns a wrapper around a list of Alert objects.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.Alert>>>)requestBuilder.BuildRestResultFuncForMethod("GetAlerts", new System.Type[] { typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>> UserNameAvailableForUse(object request)
        {
            // The parameter is declared as object, so the type array carries typeof(object)
            // whatever runtime type the caller passes. The lookup depends on the declaration, not
            // on the argument's actual type.
            var arguments = new object[] { request };
            // Returns a string inside the wrapper rather than a bool.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UserNameAvailableForUse", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>> EmailAvailableForUse(object request)
        {
            // Same object-typed pattern as UserNameAvailableForUse.
            var arguments = new object[] { request };
            // typeof(object) again, keyed by the EmailAvailableForUse name.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("EmailAvailableForUse", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> UpdatePassword(object request)
        {
            // Object-typed argument again, so any value, including an anonymous object or null,
            // fits the array.
            var arguments = new object[] { request };
            // Returns a bool inside the wrapper.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdatePassword", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task MarkRead(object request)
        {
            // Object-typed argument like the three methods above.
            var arguments = new object[] { request };
            // Cast to the non-generic Task, so no response body is handed back; awaiting it only
            // signals completion or failure.
            return (System.Threading.Tasks.Task)requestBuilder.BuildRestResultFuncForMethod("MarkRead", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> global::ElsaRel.Services.IGarageApi.LogIn(ElsaRel.Objects.Transfers.Requests.LogInRequest request)
        {
            // This body runs when LogIn is called through an IGarageApi reference, because an
            // explicit implementation takes precedence over the public method for interface calls.
            var arguments = new object[] { request };
            // Identical to the public LogIn; if one copy's name or type array changed, interface
            // callers and class-type callers would reach different declarations.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("LogIn", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.LogInRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.ForgotPassword(ElsaRel.Objects.Transfers.Requests.ForgotPasswordRequest request)
        {
            // Explicit counterpart of ForgotPassword, with the same single argument.
            var arguments = new object[] { request };
            // Same lookup key and cast as the public version.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("ForgotPassword", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.ForgotPasswordRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> global::ElsaRel.Services.IGarageApi.GetProfile()
        {
            // Parameterless explicit version; both arrays stay empty.
            var arguments = new object[] {  };
            // The same parameterless lookup as the public GetProfile.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("GetProfile", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.Yard>> global::ElsaRel.Services.IGarageApi.GetAllYards()
        {
            // Explicit counterpart of GetAllYards, again with no arguments.
            var arguments = new object[] {  };
            // The bare-list cast is repeated here; the wrapper is not used for this operation in
            // either copy.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.Yard>>)requestBuilder.BuildRestResultFuncForMethod("GetAllYards", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.CreateProfile(ElsaRel.Objects.User user)
        {
            // The User instance is the only value, as in the public CreateProfile.
            var arguments = new object[] { user };
            // Same name and type key as the public version.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("CreateProfile", new System.Type[] { typeof(ElsaRel.Objects.User) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>> global::ElsaRel.Services.IGarageApi.UpdateProfile(ElsaRel.Objects.UserProfileRequest user)
        {
            // Explicit UpdateProfile, taking a UserProfileRequest.
            var arguments = new object[] { user };
            // The result is cast to a wrapped User, the same as in the public copy.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.User>>)requestBuilder.BuildRestResultFuncForMethod("UpdateProfile", new System.Type[] { typeof(ElsaRel.Objects.UserProfileRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.GetVehiclesResponse>>> global::ElsaRel.Services.IGarageApi.GetVehicles()
        {
            // Explicit GetVehicles with an empty argument list.
            var arguments = new object[] {  };
            // Same list-of-GetVehiclesResponse cast as the public method.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.GetVehiclesResponse>>>)requestBuilder.BuildRestResultFuncForMethod("GetVehicles", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<int>>> global::ElsaRel.Services.IGarageApi.GetYears()
        {
            // Explicit IGarageApi.GetYears; the qualified name keeps it apart from
            // IRosieApi.GetYears, which lives on another class.
            var arguments = new object[] {  };
            // The cast matches the IGarageApi result type, not the ApiResponse type of the
            // IRosieApi version.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<int>>>)requestBuilder.BuildRestResultFuncForMethod("GetYears", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>> global::ElsaRel.Services.IGarageApi.GetMakesByYear(int year)
        {
            // The year is boxed exactly as in the public copy.
            var arguments = new object[] { year };
            // typeof(int) again selects the one-int overload named GetMakesByYear.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetMakesByYear", new System.Type[] { typeof(int) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>> global::ElsaRel.Services.IGarageApi.GetModelsByYearAndMake(int year, string make)
        {
            // Order {year, make} mirrors the type array {int, string}.
            var arguments = new object[] { year, make };
            // Same two-type key as the public GetModelsByYearAndMake.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetModelsByYearAndMake", new System.Type[] { typeof(int), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.AddVehicle(ElsaRel.Objects.AddVehicleRequest vehicle)
        {
            // The vehicle request is passed through unchanged.
            var arguments = new object[] { vehicle };
            // The lookup key matches the public AddVehicle.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddVehicle", new System.Type[] { typeof(ElsaRel.Objects.AddVehicleRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.RemoveVehicle(ElsaRel.Objects.Transfers.Requests.RemoveVehicleRequest request)
        {
            // Explicit RemoveVehicle with its single request.
            var arguments = new object[] { request };
            // The cast and key are identical to the public copy.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RemoveVehicle", new System.Type[] { typeof(ElsaRel.Objects.Transfers.Requests.RemoveVehicleRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.UpdateMobileAlert(ElsaRel.Objects.UpdateMobileAlertRequest request)
        {
            // Explicit UpdateMobileAlert with its single request.
            var arguments = new object[] { request };
            // The same name string and type as the public copy.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdateMobileAlert", new System.Type[] { typeof(ElsaRel.Objects.UpdateMobileAlertRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.UpdateAlertLocations(ElsaRel.Objects.UpdateAlertLocationRequest request)
        {
            // Explicit UpdateAlertLocations with its single request.
            var arguments = new object[] { request };
            // The key uses the plural method name, as in the public copy.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdateAlertLocations", new System.Type[] { typeof(ElsaRel.Objects.UpdateAlertLocationRequest) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.CreateUserDeviceResponse>> global::ElsaRel.Services.IGarageApi.CreateDevice(ElsaRel.Objects.UserDevice request)
        {
            // Explicit CreateDevice, taking a UserDevice.
            var arguments = new object[] { request };
            // It returns the wrapped CreateUserDeviceResponse, as the public copy does.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<ElsaRel.Objects.CreateUserDeviceResponse>>)requestBuilder.BuildRestResultFuncForMethod("CreateDevice", new System.Type[] { typeof(ElsaRel.Objects.UserDevice) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.AddRemoveAlertLocation(ElsaRel.Objects.AddRemoveAlertLocationViewModel model)
        {
            // Explicit AddRemoveAlertLocation; the view model is the only value.
            var arguments = new object[] { model };
            // Same lookup by the view model type.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("AddRemoveAlertLocation", new System.Type[] { typeof(ElsaRel.Objects.AddRemoveAlertLocationViewModel) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.Alert>>> global::ElsaRel.Services.IGarageApi.GetAlerts(string alertType)
        {
            // A null alertType is passed through here too without affecting the lookup.
            var arguments = new object[] { alertType };
            // Same wrapped list-of-Alert cast as the public version.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<System.Collections.Generic.List<ElsaRel.Objects.Alert>>>)requestBuilder.BuildRestResultFuncForMethod("GetAlerts", new System.Type[] { typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>> global::ElsaRel.Services.IGarageApi.UserNameAvailableForUse(object request)
        {
            // Object-typed argument; any value fits.
            var arguments = new object[] { request };
            // The key pairs the UserNameAvailableForUse name with typeof(object).
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UserNameAvailableForUse", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>> global::ElsaRel.Services.IGarageApi.EmailAvailableForUse(object request)
        {
            // Object-typed argument, as in the public EmailAvailableForUse.
            var arguments = new object[] { request };
            // Same key and string-wrapper cast as the public copy.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("EmailAvailableForUse", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>> global::ElsaRel.Services.IGarageApi.UpdatePassword(object request)
        {
            // Object-typed argument for UpdatePassword.
            var arguments = new object[] { request };
            // It returns the wrapped bool, as the public copy does.
            return (System.Threading.Tasks.Task<ElsaRel.Objects.Transfers.Responses.ObrenexApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("UpdatePassword", new System.Type[] { typeof(object) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task global::ElsaRel.Services.IGarageApi.MarkRead(object request)
        {
            // Last IGarageApi operation; object-typed like the three before it.
            var arguments = new object[] { request };
            // The non-generic Task cast again; interface callers get no result value from
            // MarkRead.
            return (System.Threading.Tasks.Task)requestBuilder.BuildRestResultFuncForMethod("MarkRead", new System.Type[] { typeof(object) })(Client, arguments);
        }
    }

    /// <summary>
    /// Client for IRosieApi, with seven operations written twice. GetYears returns Refit's
    /// ApiResponse&lt;T&gt;; the other six return bare lists.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::ElsaRelRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    private class ElsaRelServicesIRosieApi : global::ElsaRel.Services.IRosieApi
    {
        /// <summary>
        /// Same role as in the other clients; its lookups must resolve against IRosieApi
        /// declarations.
        /// </summary>
        private readonly global::Refit.IRequestBuilder requestBuilder;
        /// <summary>
        /// Every Rosie operation sends through this client.
        /// </summary>
        public System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Same construction as the other two clients, with no null checks.
        /// </summary>
        public ElsaRelServicesIRosieApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
        {
            // Stored as the public Client property.
            Client = client;
            // Readonly assignment; the builder cannot be replaced after this point.
            this.requestBuilder = requestBuilder;
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<global::Refit.ApiResponse<System.Collections.Generic.List<int>>> GetYears()
        {
            // No arguments, so both arrays are empty.
            var arguments = new object[] {  };
            // Wrapping the list in Refit's ApiResponse means a non-success status comes back as a
            // response object carrying the status and error, not as a thrown ApiException, so
            // callers must check it. The bare-list methods below throw instead.
            return (System.Threading.Tasks.Task<global::Refit.ApiResponse<System.Collections.Generic.List<int>>>)requestBuilder.BuildRestResultFuncForMethod("GetYears", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieMake>> GetMakes(int year)
        {
            // The year is boxed as the only value.
            var arguments = new object[] { year };
            // Returns List<RosieMake> directly, with no wrapper.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieMake>>)requestBuilder.BuildRestResultFuncForMethod("GetMakes", new System.Type[] { typeof(int) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieModel>> GetModelsByYearAndMake(int year, string make)
        {
            // Same parameter shape as the IGarageApi method of this name, but the result is a bare
            // List<RosieModel>, so the cast differs.
            var arguments = new object[] { year, make };
            // The {int, string} key is looked up on the builder's interface, which must be
            // IRosieApi for this cast to hold.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieModel>>)requestBuilder.BuildRestResultFuncForMethod("GetModelsByYearAndMake", new System.Type[] { typeof(int), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.VehiclePart>> GetParts()
        {
            // Parameterless; the empty type array selects GetParts.
            var arguments = new object[] {  };
            // Returns a bare list of VehiclePart.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.VehiclePart>>)requestBuilder.BuildRestResultFuncForMethod("GetParts", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangePart>> GetInterchangeParts(int year, string make, string model, string partCode)
        {
            // Four values in declared order: year, make, model, partCode.
            var arguments = new object[] { year, make, model, partCode };
            // The type array {int, string, string, string} must line up slot by slot with those
            // values.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangePart>>)requestBuilder.BuildRestResultFuncForMethod("GetInterchangeParts", new System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangeInventory>> GetInterchangeVehicleTypes(string interchangePartIds, string yardLocationCodes, int year, string make, string model, string submodel)
        {
            // Six values with the int in the third slot. The type array {string, string, int,
            // string, string, string} must line up with them, so moving year anywhere else in
            // either array breaks the match.
            var arguments = new object[] { interchangePartIds, yardLocationCodes, year, make, model, submodel };
            // Returns a bare list of InterchangeInventory.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangeInventory>>)requestBuilder.BuildRestResultFuncForMethod("GetInterchangeVehicleTypes", new System.Type[] { typeof(string), typeof(string), typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InventoryDetail>> GetInventory(int year, string make, string model, string yardLocationCodes)
        {
            // ICarBuyApi also has a GetInventory, but with one parameter and a different result.
            // This lookup uses these four types against the builder's interface, so the two do not
            // collide.
            var arguments = new object[] { year, make, model, yardLocationCodes };
            // The cast expects a bare list of InventoryDetail.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InventoryDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetInventory", new System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<global::Refit.ApiResponse<System.Collections.Generic.List<int>>> global::ElsaRel.Services.IRosieApi.GetYears()
        {
            // Explicit GetYears for IRosieApi, with empty arrays.
            var arguments = new object[] {  };
            // The ApiResponse cast is kept identical to the public copy, so interface callers get
            // the same non-throwing result.
            return (System.Threading.Tasks.Task<global::Refit.ApiResponse<System.Collections.Generic.List<int>>>)requestBuilder.BuildRestResultFuncForMethod("GetYears", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieMake>> global::ElsaRel.Services.IRosieApi.GetMakes(int year)
        {
            // Explicit GetMakes with the boxed year.
            var arguments = new object[] { year };
            // Same one-int key as the public version.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieMake>>)requestBuilder.BuildRestResultFuncForMethod("GetMakes", new System.Type[] { typeof(int) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieModel>> global::ElsaRel.Services.IRosieApi.GetModelsByYearAndMake(int year, string make)
        {
            // Explicit GetModelsByYearAndMake; order {year, make} as before.
            var arguments = new object[] { year, make };
            // The RosieModel list cast matches the public copy.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.RosieModel>>)requestBuilder.BuildRestResultFuncForMethod("GetModelsByYearAndMake", new System.Type[] { typeof(int), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.VehiclePart>> global::ElsaRel.Services.IRosieApi.GetParts()
        {
            // Explicit GetParts with no arguments.
            var arguments = new object[] {  };
            // Same bare VehiclePart list cast.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.VehiclePart>>)requestBuilder.BuildRestResultFuncForMethod("GetParts", new System.Type[] {  })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangePart>> global::ElsaRel.Services.IRosieApi.GetInterchangeParts(int year, string make, string model, string partCode)
        {
            // Four values in the same order as the public GetInterchangeParts.
            var arguments = new object[] { year, make, model, partCode };
            // The same four-type key as the public copy.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangePart>>)requestBuilder.BuildRestResultFuncForMethod("GetInterchangeParts", new System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangeInventory>> global::ElsaRel.Services.IRosieApi.GetInterchangeVehicleTypes(string interchangePartIds, string yardLocationCodes, int year, string make, string model, string submodel)
        {
            // Six values with year third, matching the public version.
            var arguments = new object[] { interchangePartIds, yardLocationCodes, year, make, model, submodel };
            // Same six-type key and InterchangeInventory list cast.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InterchangeInventory>>)requestBuilder.BuildRestResultFuncForMethod("GetInterchangeVehicleTypes", new System.Type[] { typeof(string), typeof(string), typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }

        /// <inheritdoc />
        System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InventoryDetail>> global::ElsaRel.Services.IRosieApi.GetInventory(int year, string make, string model, string yardLocationCodes)
        {
            // Explicit GetInventory with year, make, model and yardLocationCodes in that order.
            var arguments = new object[] { year, make, model, yardLocationCodes };
            // Last method in the file: same four-type key and InventoryDetail list cast as the
            // public copy.
            return (System.Threading.Tasks.Task<System.Collections.Generic.List<ElsaRel.Objects.InventoryDetail>>)requestBuilder.BuildRestResultFuncForMethod("GetInventory", new System.Type[] { typeof(int), typeof(string), typeof(string), typeof(string) })(Client, arguments);
        }
    }
    }
}
#pragma warning restore
