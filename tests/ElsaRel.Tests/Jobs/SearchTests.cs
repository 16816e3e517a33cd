/*
 * Walks the Search by Part flow from start to finish: picking a vehicle and part, choosing a trim
 * when the part has too many options, choosing yards, searching, opening a result and resetting.
 */
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    public class SearchTests
    {
        [Fact]
        public void J13_SearchByPartNeedsATrimPastSixOptionsAndFindsVehiclesInTheChosenYards()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            Assert.Contains("Searching parts at Atlanta - Moreland Ave", device.Open("Search by Part"));
            device.Do("pick PartSearchPage_Year_Picker 2005");
            device.Do("pick PartSearchPage_Make_Picker Honda");
            device.Do("pick PartSearchPage_Model_Picker Accord");
            // Transmission needs a trim choice, so Search stays disabled until one is made.
            var required = device.Do("pick PartSearchPage_Part_Picker Transmission");
            Assert.Contains("Please select a part option.", required);
            Assert.Contains("button \"Search\" (disabled)", required);

            // An item at index 7 means the trim page lists at least eight entries.
            Assert.Contains("item 7:", device.Do("tap Select Trim", "(PartTrimSelectionPage)"));
            // After a trim is chosen, the Search button text is followed straight by a newline, so
            // it no longer shows as disabled.
            Assert.Contains("button \"Search\"\n", device.Do("select 1"));

            device.Do("pick PartSearchPage_Part_Picker Alternator");
            // Toggling yards 0 and 2 puts both yard codes, comma-joined, into the search seen in
            // the log.
            var yards = device.Do("toggle 0");
            Assert.Contains("item 1: Marietta - Cobb Pkwy", yards);
            Assert.DoesNotContain("Charlotte", yards);
            device.Do("toggle 2");
            device.Do("tap Search", "(PartSearchResultsPage)");
            Assert.Contains("\"yardLocationCodes\":\"1101,1102\"", device.Output);

            var detail = device.Do("select 0");
            Assert.Contains("label \"2006\" [#VehicleDetailPage_Year_Label]", detail);
            Assert.Contains("label \"Honda\" [#VehicleDetailPage_Make_Label]", detail);
            device.Do("back");
            Assert.Contains("(VehicleDetailPage)", device.Do("select 0"));

            device.Do("back");
            device.Do("back");
            // Reset empties the model picker back to no items.
            Assert.Contains("picker \"\" (0 items) [#PartSearchPage_Model_Picker]", device.Do("tap Reset"));
        }
    }
}
