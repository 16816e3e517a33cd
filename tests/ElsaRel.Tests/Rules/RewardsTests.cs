/*
 * Checks the points still needed for the next reward, read once the rewards view model has loaded
 * after appearing.
 */
using System;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class RewardsTests
    {
        /// <summary>
        /// 1234 is 266 short of 1500; 1000, already a multiple, counts toward 1500, so 500; -20 is
        /// 520 short of 500.
        /// </summary>
        [Theory]
        [InlineData("1234", "266")]
        [InlineData("1000", "500")]
        [InlineData("-20", "520")]
        public async Task PointsToNextReward_AreTheDistanceToTheNextMultipleOf500(string points, string expected)
        {
            Settings.User = new User { AvailablePoints = points };
            var viewModel = new RewardsPageViewModel(new UserService(null, null, RulesSetup.Processing(), null), RulesSetup.Processing(), null);
            var shown = new TaskCompletionSource<bool>();
            // The check waits up to 10 seconds for the Rewards property change, because loading
            // finishes after OnAppearing returns.
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(RewardsPageViewModel.Rewards))
                    shown.TrySetResult(true);
            };

            viewModel.OnAppearing();
            await shown.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal(expected, viewModel.PointsToNextReward);
        }
    }
}
