/*
 * Garage journeys that start on My Garage after the default member signs in. The garage lists a
 * 2003 - 2007 Honda Accord first and a 1999 - 2004 Jeep Grand Cherokee third. Restarts check that
 * deletions, additions and alert settings were saved in the device's data directory.
 */
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    public class GarageTests
    {
        /// <summary>
        /// Returns the device undisposed; each test owns it through using.
        /// </summary>
        private static Device InGarage()
        {
            var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            device.Open("My Garage");
            return device;
        }

        [Fact]
        public void J09_GarageListsVehiclesDeletesAndOpensInventory()
        {
            using var device = InGarage();
            var garage = device.Screen;
            Assert.Contains("item 0: 2003 - 2007 | Honda | Accord", garage);
            Assert.Contains("item 2: 1999 - 2004 | Jeep | Grand Cherokee", garage);

            // Deleting row 2 removes the Jeep at once, and after a restart the garage still lacks
            // it.
            Assert.DoesNotContain("Grand Cherokee", device.Do("tap GarageVehicle_VehicleDelete_Button 2"));
            device.Restart();
            Assert.DoesNotContain("Grand Cherokee", device.Open("My Garage"));

            Assert.Contains("(InventorySearchPage)", device.Do("select GaragePage_Vehicles_ListView 0"));
        }

        [Fact]
        public void J10_AddVehicleOffersEndYearsMakesAndModelsAndSaves()
        {
            using var device = InGarage();
            device.Do("tap GaragePage_Save_ToolbarItem", "(AddVehiclePage)");
            device.Do("pick AddVehiclePage_YearFrom_Picker 2016");
            // Model choices depend on the make and the year range. Honda from 2016 offers 3
            // models. From 2010 it offers 4, while the end-year picker shows 2010 with 18 choices.
            Assert.Contains("picker \"\" (3 items) [#AddVehiclePage_Model_Picker]", device.Do("pick AddVehiclePage_Make_Picker Honda"));
            var year2010 = device.Do("pick AddVehiclePage_YearFrom_Picker 2010");
            Assert.Contains("picker \"2010\" (18 items) [#AddVehiclePage_YearTo_Picker]", year2010);
            Assert.Contains("picker \"\" (4 items) [#AddVehiclePage_Model_Picker]", year2010);
            device.Do("pick AddVehiclePage_YearTo_Picker 2012");
            // With the range 2010 - 2012, Toyota offers 3 models. The saved Camry becomes the
            // fourth row and survives a restart.
            Assert.Contains("picker \"\" (3 items) [#AddVehiclePage_Model_Picker]", device.Do("pick AddVehiclePage_Make_Picker Toyota"));
            device.Do("pick AddVehiclePage_Model_Picker Camry");

            Assert.Contains("item 3: 2010 - 2012 | Toyota | Camry", device.Do("tap AddVehiclePage_Save_ToolbarItem", "(GaragePage)"));
            device.Restart();
            Assert.Contains("2010 - 2012 | Toyota | Camry", device.Open("My Garage"));
        }

        [Fact]
        public void J11_InventoryMatchesTheVehicleSavesAlertsAndOpensDetailAndYard()
        {
            using var device = InGarage();
            var inventory = device.Do("select GaragePage_Vehicles_ListView 0");
            // The inventory for the 2003 - 2007 Accord lists a 2006 Accord and no Ford, and its
            // e-mail alert switch starts off.
            Assert.Contains("item 0: 2006 | Honda | Accord", inventory);
            Assert.DoesNotContain("Ford", inventory);
            Assert.Contains("switch off [#InventorySearchPage_EmailAlert_Switch]", inventory);

            device.Do("toggle InventorySearchPage_EmailAlert_Switch");
            device.Restart();
            device.Open("My Garage");
            // The switch turned on must still be on when the same vehicle is opened after a
            // restart.
            Assert.Contains("switch on [#InventorySearchPage_EmailAlert_Switch]", device.Do("select GaragePage_Vehicles_ListView 0"));

            Assert.Contains("(LocationDetailPage)", device.Do("tap InventorySearchPage_VehicleYardLink_Label", "(LocationDetailPage)"));
            device.Do("back");
            // The same result is opened twice: once to find the expected text on its detail
            // screen, once to check that the page is VehicleDetailPage.
            Assert.Contains("1HGCM56406A012345", device.Do("select InventorySearchPage_VehicleSearchResults_ListView 0"));
            device.Do("back");
            Assert.Contains("(VehicleDetailPage)", device.Do("select InventorySearchPage_VehicleSearchResults_ListView 0"));
            device.Do("back");

            // The delete toolbar item removes the searched vehicle and returns to a garage without
            // it.
            Assert.DoesNotContain("Honda | Accord", device.Do("tap InventorySearchPage_Delete_ToolbarItem", "(GaragePage)"));
        }

        [Fact]
        public void J12_VehicleDetailShowsTheFactsAndOpensTheYard()
        {
            using var device = InGarage();
            device.Do("select GaragePage_Vehicles_ListView 0");
            var detail = device.Do("select InventorySearchPage_VehicleSearchResults_ListView 0");
            // The first result's detail shows its year, section and stock number, and its yard
            // link opens that yard's page.
            Assert.Contains("label \"2006\" [#VehicleDetailPage_Year_Label]", detail);
            Assert.Contains("label \"Import\" [#VehicleDetailPage_Section_Label]", detail);
            Assert.Contains("label \"1101-24817\" [#VehicleDetailPage_StockNumber_Label]", detail);

            Assert.Contains("label \"Atlanta - Moreland Ave\"", device.Do("tap VehicleDetailPage_YardLink_Label", "(LocationDetailPage)"));
        }
    }
}
