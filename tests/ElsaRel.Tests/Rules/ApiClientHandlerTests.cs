/*
 * Checks how ApiClientHandler turns HTTP failures into AppError values. It also checks that a real
 * client call, sent to a local HttpListener, carries the bearer token and yields the server's
 * errors through Processing.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ElsaRel.Objects.Exceptions;
using ElsaRel.Services;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class ApiClientHandlerTests
    {
        /// <summary>
        /// 200 gives no error; 401 gives an InvalidTokenError with no messages; 400 with a JSON
        /// Errors list passes the list on; 500 with an HTML body falls back to the status reason
        /// phrase.
        /// </summary>
        [Theory]
        [InlineData(200, "{}", null)]
        [InlineData(401, "{}", "")]
        [InlineData(400, "{\"Errors\":[\"Name taken\"]}", "Name taken")]
        [InlineData(500, "<html>oops</html>", "Internal Server Error")]
        public async Task ToAppError_TurnsAFailedResponseIntoTheErrorProcessingExpects(int status, string body, string errors)
        {
            var error = await ApiClientHandler.ToAppError(new HttpResponseMessage((HttpStatusCode)status) { Content = new StringContent(body) });

            if (errors == null)
            {
                Assert.Null(error);
                return;
            }
            var appError = Assert.IsAssignableFrom<AppError>(error);
            Assert.Equal(status == 401, appError is InvalidTokenError);
            Assert.Equal(errors, string.Join(",", appError.Errors));
        }

        [Fact]
        public async Task GarageClient_SendsTheTokenAndHandsTheServersErrorsToProcessing()
        {
            // Binding to port 0 lets the system pick a free port, which is released and then taken
            // by the HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The shared config's base URL and the token are swapped in and put back in finally,
            // so other tests see the usual values.
            var api = Config.Current.GetApi("GarageApi");
            var baseUrl = api.BaseUrl;
            api.BaseUrl = $"http://127.0.0.1:{port}";
            Settings.Token = "tok";
            try
            {
                // The server answers a single request with 400 and a JSON error, and returns the
                // Authorization header it received.
                var served = Task.Run(async () =>
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = 400;
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"Errors\":[\"Bad profile\"]}"));
                    context.Response.Close();
                    return context.Request.Headers["Authorization"];
                });

                var response = await RulesSetup.Processing().Process(ApiClientHandler.For<IGarageApi>("GarageApi").GetProfile());

                Assert.Equal(new[] { "Bad profile" }, response.Errors);
                Assert.Equal("Bearer tok", await served);
            }
            finally
            {
                api.BaseUrl = baseUrl;
                Settings.Token = null;
            }
        }
    }
}
