/*
 * Alert and push-message journeys for the signed-in default member. They check the alerts page,
 * the unread count the menu shows beside Alerts, and what a push token and a pushed message leave
 * behind.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    public class AlertTests
    {
        [Fact]
        public void J16_AlertsAreGroupedByDayAndReadingThemLowersTheBadge()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            var alerts = device.Open("Alerts");
            // Section headings must come in the order Today, Yesterday, Past Week, Older. The
            // menu's seventh item shows 3 before any alert is opened.
            Assert.True(alerts.IndexOf("label \"Today\"") < alerts.IndexOf("label \"Yesterday\""));
            Assert.True(alerts.IndexOf("label \"Yesterday\"") < alerts.IndexOf("label \"Past Week\""));
            Assert.True(alerts.IndexOf("label \"Past Week\"") < alerts.IndexOf("label \"Older\""));
            Assert.Contains("item 6: 3 | Alerts", device.Do("menu"));
            device.Do("back");

            // Opening the first alert shows its inventory and lowers the count to 2. After Mark
            // All As Read the item shows no number.
            Assert.Contains("item 0: 2006 | Honda | Accord", device.Do("select AlertsPage_Alerts_ListView 0", "(InventorySearchPage)"));
            Assert.Contains("item 6: 2 | Alerts", device.Do("menu"));
            device.Do("back");
            device.Do("back");

            device.Do("tap AlertsPage_MarkAllAsRead_Button");
            Assert.Contains("item 6: Alerts", device.Do("menu"));
        }

        [Fact]
        public void J22_PushTokenRegistersTheDeviceAndAMessageOpensItsPage()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");

            device.Do("token new-token-1");
            device.Restart();
            device.Do("wait (RewardsPage)");
            var preferences = JObject.Parse(File.ReadAllText(Path.Combine(device.DataDir, "preferences.json")));
            // The stored value keeps the token's quotes, so the string read is "new-token-1" with
            // its quote marks.
            Assert.Equal("\"new-token-1\"", (string)preferences["gcm_registration_id"]);

            device.Do("push {\"navigate\":\"AlertsPage\",\"title\":\"New arrival\",\"message\":\"A Honda Accord arrived\"}");
            Assert.Contains("New arrival", device.Do("notifications"));
            Assert.Contains("(AlertsPage)", device.Do("open 0", "(AlertsPage)"));
        }
    }
}
