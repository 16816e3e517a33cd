/*
 * Tests check that Settings keeps values in Preferences as JSON text: a read repairs a raw string,
 * a missing key stores its default, and clearing user data spares other keys.
 */
using ElsaRel.Objects;
using ElsaRel.Services;
using Xamarin.Essentials;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class SettingsTests
    {
        [Fact]
        public void NonJsonStoredValue_IsStoredAgainAsJsonAndRead()
        {
            // Written straight to Preferences, bypassing Settings, so the stored text is not JSON.
            Preferences.Set("rules_plain", "abc");

            Assert.Equal("abc", Settings.GetValueOrDefault<string>("rules_plain"));
            // The read rewrote the stored value in place as a quoted JSON string.
            Assert.Equal("\"abc\"", Preferences.Get("rules_plain", null));
        }

        [Fact]
        public void MissingValue_StoresTheDefaultAndReturnsIt()
        {
            Settings.Remove("rules_missing");
            Settings.Remove("rules_missing_null");

            Assert.Equal(7, Settings.GetValueOrDefault("rules_missing", 7));
            // The default 7 was persisted as its JSON text.
            Assert.Equal("7", Preferences.Get("rules_missing", null));
            Assert.Null(Settings.GetValueOrDefault<string>("rules_missing_null"));
            // A null default is persisted too, as the JSON literal null, rather than left absent.
            Assert.Equal("null", Preferences.Get("rules_missing_null", null));
        }

        [Fact]
        public void RemoveUserSettings_ClearsUserTokenAndCacheStampButKeepsTheRest()
        {
            Settings.User = new User { UserName = "ann" };
            Settings.Token = "tok";
            Settings.LoginUserName = "ann";

            Settings.RemoveUserSettings();

            Assert.False(Settings.Contains("user"));
            Assert.False(Settings.Contains("user_token"));
            Assert.False(Settings.Contains("user_profile_cached_on"));
            // The login name survives RemoveUserSettings and is still JSON-quoted.
            Assert.Equal("\"ann\"", Preferences.Get("login_username", null));
            Assert.Null(Settings.User);
            Assert.Null(Settings.Token);
        }
    }
}
