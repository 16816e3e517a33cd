/*
 * Tests Processing, which runs work and turns its outcome into a response, with fake navigator and
 * reporting objects recording what it does. The tests cover the offline case and the handling of
 * AppError, InvalidTokenError and other exceptions, including whether login is shown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ElsaRel.Objects.Exceptions;
using ElsaRel.Services;
using Xamarin.Essentials;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class ProcessingTests
    {
        private readonly Fake<INavigator> _navigator = Fake<INavigator>.Create();
        private readonly Fake<IReporting> _reporting = Fake<IReporting>.Create();

        /// <summary>
        /// Each use builds a new Processing over the same two fakes, so their recorded calls add up
        /// across a test.
        /// </summary>
        private Processing Processing => new Processing(_navigator.Object, _reporting.Object);

        [Fact]
        public async Task Offline_ShowsLoginCancelsWithoutRunningTheWorkAndReportsAStartedTasksFailure()
        {
            // Network access is set to none and put back in finally, since other tests share it.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                var ran = false;
                var error = new AppError("x");
                // Offline, the action never runs, and each of the three Process calls shows the
                // login page once.
                Assert.True(Processing.Process(() => ran = true).Canceled);
                Assert.True((await Processing.Process(Task.CompletedTask)).Canceled);
                var response = await Processing.Process(Task.FromException<int>(error));
                Assert.True(response.Canceled);
                Assert.False(response.Succeed);
                Assert.False(ran);
                Assert.Equal(3, _navigator.Count(nameof(INavigator.ShowLogin)));
                // The started task's failure is reported later, so the test waits up to 5 seconds
                // for exactly one report.
                Assert.True(SpinWait.SpinUntil(() => _reporting.Calls.Count == 1, 5000));
                Assert.Same(error, _reporting.Calls[0].Args[0]);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void AppError_IsReportedAndBecomesAFailureCarryingItsErrors()
        {
            var error = new AppError("Name taken");

            // An AppError does not cancel: the response fails with its messages, the error is
            // reported, and navigation is left alone.
            var response = Processing.Process(() => throw error);

            Assert.False(response.Succeed);
            Assert.False(response.Canceled);
            Assert.Equal(new[] { "Name taken" }, response.Errors);
            Assert.Same(error, Assert.Single(_reporting.Calls).Args[0]);
            Assert.Empty(_navigator.Calls);
        }

        [Fact]
        public async Task InvalidToken_IsReportedShowsLoginAndCancels()
        {
            var response = await Processing.Process(Task.FromException(new InvalidTokenError()));

            Assert.True(response.Canceled);
            Assert.Null(response.Errors);
            Assert.Single(_reporting.Calls);
            Assert.Equal(1, _navigator.Count(nameof(INavigator.ShowLogin)));
        }

        [Fact]
        public async Task OtherException_IsReportedAndCancelsWithoutLogin()
        {
            // Any other exception is reported and cancels, but does not show login.
            var response = await Processing.Process(Task.FromException<int>(new TimeoutException()));

            Assert.True(response.Canceled);
            Assert.False(response.Succeed);
            Assert.IsType<TimeoutException>(Assert.Single(_reporting.Calls).Args[0]);
            Assert.Empty(_navigator.Calls);
        }
    }
}
