/*
 * Tests run UserService against a fake IGarageApi that counts calls, checking when RefreshUser
 * fetches the profile again and how Authenticate reports a refused login.
 */
using System;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Services;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class UserServiceTests
    {
        /// <summary>
        /// The cache stamp is set the cache time plus minutesPastCacheTime ago; with a 60-minute
        /// cache, -1 gives 59 minutes (fresh, fetched only when forced) and 1 gives 61 minutes
        /// (stale, fetched).
        /// </summary>
        [Theory]
        [InlineData(-1, false, 0)]
        [InlineData(1, false, 1)]
        [InlineData(-1, true, 1)]
        public async Task RefreshUser_FetchesTheProfileOnlyWhenTheCacheIsStaleOrForced(int minutesPastCacheTime, bool force, int fetches)
        {
            var api = Fake<IGarageApi>.Create().On(nameof(IGarageApi.GetProfile),
                _ => Task.FromResult(new ObrenexApiResponse<User> { Success = true, ResponseData = new User { AvailablePoints = "99" } }));
            // Clears any user and stamp left by other tests before seeding a cached user with 10
            // points.
            Settings.RemoveUserSettings();
            Settings.AddOrUpdateValue("user", new User { AvailablePoints = "10" });
            Settings.AddOrUpdateValue("user_profile_cached_on", DateTime.UtcNow.AddMinutes(-Config.Current.UserProfileCacheTime - minutesPastCacheTime));

            await new UserService(api.Object, null, RulesSetup.Processing(), null).RefreshUser(force);

            Assert.Equal(fetches, api.Count(nameof(IGarageApi.GetProfile)));
            // A fetch replaces the stored user with the fake's 99 points; otherwise the cached 10
            // remain.
            Assert.Equal(fetches == 1 ? "99" : "10", Settings.User.AvailablePoints);
            // Holds in every case: a fetch must renew the stamp, while an unfetched fresh stamp is
            // already inside the window.
            Assert.True(Settings.UserProfileCachedOn > DateTime.UtcNow.AddMinutes(-Config.Current.UserProfileCacheTime));
        }

        [Fact]
        public async Task Authenticate_RefusedWithoutAUser_FailsWithTheServersErrors()
        {
            var api = Fake<IGarageApi>.Create().On(nameof(IGarageApi.LogIn),
                _ => Task.FromResult(new ObrenexApiResponse<User> { Success = false, Errors = new[] { "Account locked" } }));

            var response = await RulesSetup.Processing().Process(new UserService(api.Object, null, RulesSetup.Processing(), null).Authenticate("jsmith", "Garage123"));

            Assert.False(response.Canceled);
            // The refused login passes on the server's errors unchanged and is not reported as
            // canceled.
            Assert.Equal(new[] { "Account locked" }, response.Errors);
        }
    }
}
