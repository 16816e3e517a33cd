/*
 * Checks that choosing a start year on the add-vehicle page rebuilds the end-year choices and
 * moves the end year back to the start year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class AddVehicleTests
    {
        [Fact]
        public void StartYear_OffersEndYearsFromNextYearDownToItAndResetsTheEndYear()
        {
            // The view model's service is backed by a fake that answers GetMakes with an empty
            // list.
            var rosie = Fake<IRosieApi>.Create().On(nameof(IRosieApi.GetMakes), _ => Task.FromResult(new List<RosieMake>()));
            var viewModel = new AddVehiclePageViewModel(null, new VehicleService(null, rosie.Object, null), null, RulesSetup.Processing());
            var year = DateTime.Now.Year;
            viewModel.YearTo = (year + 1).ToString();

            viewModel.YearFrom = (year - 2).ToString();

            // With a start two years back, the choices run from next year down to it: four years,
            // newest first.
            Assert.Equal(new[] { year + 1, year, year - 1, year - 2 }.Select(y => y.ToString()), viewModel.ToYears);
            Assert.Equal((year - 2).ToString(), viewModel.YearTo);
        }
    }
}
