/*
 * Drives the signed-in app through its Locations pages with the test Device, sending text commands
 * and checking the screen text or log output each step returns. The tests cover the nearby list,
 * address search, the permission alert, the yard detail actions and saving a favorite. Each test
 * uses its own Device, which is disposed at the end.
 */
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    public class LocationTests
    {
        /// <summary>
        /// Signs in, waits for the rewards page that signing in lands on, then opens Locations from
        /// the menu.
        /// </summary>
        private static Device InLocations()
        {
            var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            device.Open("Locations");
            return device;
        }

        [Fact]
        public void J14_LocationsListsNearbyYardsFiltersFavoritesAndLooksUpAddresses()
        {
            using var device = InLocations();
            var nearby = device.Screen;
            // Nearby yards appear in this order, and a yard in another city stays off the list.
            Assert.Contains("item 0: Atlanta - Moreland Ave", nearby);
            Assert.Contains("item 1: Marietta - Cobb Pkwy", nearby);
            Assert.DoesNotContain("Jacksonville", nearby);

            // Item 1 opens the address search page; an address that matches nothing raises an
            // alert, which must be answered before typing again.
            device.Do("tap 1", "(LocationSelectionPage)");
            device.Do("type LocationSelectionPage_Address_Entry Nowhere Town");
            Assert.Contains("!! alert", device.Do("tap LocationSelectionPage_Go_Button", "!! alert"));
            device.Do("answer OK");
            // A known city sends the app back to the Locations page and lists that city's yards.
            device.Do("type LocationSelectionPage_Address_Entry Nashville TN");
            device.Do("tap LocationSelectionPage_Go_Button", "(LocationsPage)");
            var nashville = device.Do("wait Nashville");
            Assert.Contains("Nashville - Dickerson Pike", nashville);
            Assert.DoesNotContain("Charlotte", nashville);

            // With item 0 toggled, tapping Location drops the Nashville yards and shows Marietta
            // again.
            device.Do("toggle 0");
            Assert.DoesNotContain("Nashville", device.Do("tap Location"));
            Assert.Contains("Marietta - Cobb Pkwy", device.Screen);
        }

        [Fact]
        public void J14_LocationNeededAlertWhenPermissionIsDenied()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            // Location permission is denied before the page opens, so opening Locations raises the
            // alert instead of a list.
            device.Do("permission denied");
            Assert.Contains("!! alert \"Location Needed\"", device.Open("Locations"));
        }

        [Fact]
        public void J15_LocationDetailCallsDirectsLinksSearchesAndSavesTheFavorite()
        {
            using var device = InLocations();
            // Selecting, going back and selecting again checks that the detail page opens a second
            // time.
            device.Do("select 1");
            device.Do("back");
            var detail = device.Do("select 1");
            Assert.Contains("label \"2250 Cobb Pkwy SE\"", detail);

            // The dialed number keeps only the digits, so 770-555-0102 becomes 7705550102; the
            // address opens as a geo query.
            device.Do("tap 770-555-0102");
            Assert.Contains("[log] PhoneDialer: call 7705550102", device.Output);
            device.Do("tap 2250 Cobb Pkwy SE");
            Assert.Contains("[log] Launcher: open geo:0,0?q=2250 Cobb Pkwy SE", device.Output);

            device.Do("tap LocationDetailPage_FavoriteToggle_ToolbarItem");
            Assert.Contains("webview https://", device.Do("tap LocationDetailPage_InventoryLink_Label", "(WebViewPage)"));
            device.Do("back");
            Assert.Contains("Searching parts at Marietta - Cobb Pkwy", device.Do("tap LocationDetailPage_SearchByPart_Label", "(PartSearchPage)"));

            // The favorite set before logging out is checked after a fresh sign-in: with item 0
            // toggled, tapping Location leaves Marietta out.
            device.Open("Log Out");
            device.SignIn();
            device.Do("wait (RewardsPage)");
            device.Open("Locations");
            device.Do("toggle 0");
            Assert.DoesNotContain("Marietta", device.Do("tap Location"));
        }
    }
}
