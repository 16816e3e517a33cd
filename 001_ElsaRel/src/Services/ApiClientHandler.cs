/*
 * Builds the Refit clients for the app's APIs and shapes every request and every failed response.
 * For<T> connects a client to a pre-generated implementation class, to the base URL of the named
 * config entry, and to this handler. On each send the handler adds the configured headers and the
 * bearer token. ToAppError turns a non-success response into the exceptions the app handles.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ElsaRel.Objects.Exceptions;
using ElsaRel.Objects.Transfers.Responses;
using Newtonsoft.Json;
using Refit;

namespace ElsaRel.Services
{
    /// <summary>
    /// Sends the configured headers and the stored token with every API call.
    /// </summary>
    public class ApiClientHandler : DelegatingHandler
    {
        /// <summary>
        /// The config entry whose headers are added to every request sent through this handler.
        /// </summary>
        private readonly Config.Api _api;

        /// <summary>
        /// Each handler owns a new HttpClientHandler as its inner handler, so each client built by
        /// For has its own connection pool.
        /// </summary>
        public ApiClientHandler(Config.Api api) : base(new HttpClientHandler())
        {
            _api = api;
        }

        /// <summary>
        /// The Refit client of the named API in the config, built on the checked-in generated class.
        /// </summary>
        public static T For<T>(string name)
        {
            // The class name is ElsaRelServices followed by the interface name, for example
            // ElsaRelServicesIGarageApi for IGarageApi; if no nested type matches, generated is
            // null and creating the instance throws.
            var generated = typeof(Refit.Implementation.Generated).GetNestedType("ElsaRelServices" + typeof(T).Name, BindingFlags.NonPublic);
            // The factory receives the HttpClient and the request builder and returns an instance
            // of the generated class.
            RestService.RegisterGeneratedFactory<T>((client, builder) => (T)Activator.CreateInstance(generated, client, builder));

            var api = Config.Current.GetApi(name);
            // The token is not captured here; SendAsync reads it on every request, so a client
            // built at startup uses a token stored after sign-in.
            var client = new HttpClient(new ApiClientHandler(api)) { BaseAddress = new Uri(api.BaseUrl) };
            return RestService.For<T>(client, new RefitSettings(new NewtonsoftJsonContentSerializer()) { ExceptionFactory = ToAppError });
        }

        /// <summary>
        /// A failed response becomes the error Processing expects: InvalidTokenError for 401, else
        /// an AppError with the server's errors.
        /// </summary>
        public static async ValueTask<Exception> ToAppError(HttpResponseMessage response)
        {
            // Returning null tells Refit there is no error to throw.
            if (response.IsSuccessStatusCode)
            {
                return null;
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return new InvalidTokenError();
            }

            // If the body is not JSON, or its Errors are null or empty, the reason phrase of the
            // status line, such as Bad Request, becomes the only message.
            string[] errors = null;
            try
            {
                errors = JsonConvert.DeserializeObject<Response>(await response.Content.ReadAsStringAsync())?.Errors;
            }
            catch (JsonException)
            {
            }

            return new AppError(errors?.Any() == true ? errors : new[] { response.ReasonPhrase });
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // TryAddWithoutValidation accepts values that the typed header setters would reject; a
            // null Headers list adds nothing.
            foreach (var header in _api.Headers ?? new Config.Api.Header[0])
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            // No Authorization header is sent while no token is stored, as is the case before
            // sign-in.
            if (!string.IsNullOrEmpty(Settings.Token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
