/*
 * Tests PartSearchPageViewModel against a fake Rosie API. ChoosePart answers GetInterchangeParts
 * with the given trims and fills in the year, make, model and part. The checks then read the
 * offered options, CanSearch and the arguments a search passed on. Each test reads the recorded
 * call rather than any results. The last test checks that the trim page picks up the option stored
 * in Settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class PartSearchTests
    {
        private readonly Fake<IRosieApi> _rosie = Fake<IRosieApi>.Create()
            .On(nameof(IRosieApi.GetMakes), _ => Task.FromResult(new List<RosieMake> { new RosieMake { Make = "Ford" } }))
            .On(nameof(IRosieApi.GetModelsByYearAndMake), _ => Task.FromResult(new List<RosieModel> { new RosieModel { Model = "F150" } }))
            // The searches never answer, so the test sees what was asked and no results page opens.
            .On(nameof(IRosieApi.GetInterchangeVehicleTypes), _ => new TaskCompletionSource<List<InterchangeInventory>>().Task)
            .On(nameof(IRosieApi.GetInventory), _ => new TaskCompletionSource<List<InventoryDetail>>().Task);

        private readonly PartSearchPageViewModel _viewModel;

        public PartSearchTests()
        {
            _viewModel = new PartSearchPageViewModel(new VehicleService(null, _rosie.Object, null), RulesSetup.Processing(), null, null, null);
        }

        [Fact]
        public async Task OneTrim_IsChosenForTheMemberAndItsNumberSearched()
        {
            // A single trim is chosen without asking, and its number is the one searched.
            ChoosePart(Trim("4 door", "I1"));

            Assert.Equal("4 door", _viewModel.SelectedPartOptionText);
            Assert.Equal("I1", await SearchedNumbers());
        }

        [Fact]
        public async Task SeveralTrimsNoneChosen_OfferAllAndSearchEveryInterchangeNumber()
        {
            // Options are sorted by note with All first. Searching All sends every non-empty
            // number in that order, so Wagon's I3 follows 2 door's I1 and 4 door's blank is
            // dropped.
            ChoosePart(Trim("Wagon", "I3"), Trim("2 door", "I1"), Trim("4 door", ""));

            Assert.Equal(new[] { "All", "2 door", "4 door", "Wagon" }, _viewModel.AllPartOptions.Select(o => o.FitmentNote));
            Assert.True(_viewModel.CanSearch);
            Assert.Equal("I1,I3", await SearchedNumbers());
        }

        [Fact]
        public async Task MoreThanSixTrims_RequireAChoiceAndSearchOnlyIt()
        {
            // With seven trims All is not offered, and Search stays off until one is chosen.
            ChoosePart(Enumerable.Range(1, 7).Select(i => Trim($"Trim {i}", $"I{i}")).ToArray());

            Assert.DoesNotContain(_viewModel.AllPartOptions, o => o.FitmentNote == "All");
            Assert.False(_viewModel.CanSearch);
            Assert.True(_viewModel.PartTrimRequiredVisible);

            // Index 2 is Trim 3, so storing it in Settings enables Search and only I3 is searched.
            Settings.SelectedPartOption = _viewModel.AllPartOptions.ElementAt(2);

            Assert.True(_viewModel.CanSearch);
            Assert.Equal("I3", await SearchedNumbers());
        }

        [Fact]
        public async Task PartWithoutInterchange_SearchesTheModelsInventory()
        {
            // No trims means a plain inventory search, with the year as an int and an empty last
            // argument.
            ChoosePart();

            await Search();

            Assert.Equal(new object[] { 2010, "Ford", "F150", "" }, _rosie.Calls.Single(c => c.Name == nameof(IRosieApi.GetInventory)).Args);
            Assert.Equal(0, _rosie.Count(nameof(IRosieApi.GetInterchangeVehicleTypes)));
        }

        [Fact]
        public void TrimPage_OpensOnTheEarlierChoiceWithoutClosingAModal()
        {
            var navigator = Fake<INavigator>.Create();
            Settings.SelectedPartOption = Trim("4 door", "I1");

            // The stored choice is preselected and the navigator gets no calls, so no modal is
            // closed.
            var trimPage = new PartTrimSelectionPageViewModel(new VehicleService(null, _rosie.Object, null), navigator.Object);

            Assert.Equal("4 door", trimPage.SelectedPart.FitmentNote);
            Assert.Empty(navigator.Calls);
        }

        private static InterchangePart Trim(string note, string number) => new InterchangePart { FitmentNote = note, InterchangeNumber = number };

        private void ChoosePart(params InterchangePart[] trims)
        {
            _rosie.On(nameof(IRosieApi.GetInterchangeParts), _ => Task.FromResult(trims.ToList()));
            _viewModel.Year = "2010";
            _viewModel.Make = "Ford";
            _viewModel.Model = "F150";
            _viewModel.SelectedPart = new VehiclePart { Part = "Door", PartNumber = "D1" };
        }

        // Run off the test's context, which would otherwise wait for the unanswered search.
        private Task Search() => Task.Run(() => _viewModel.SearchCommand.Execute(null));

        private async Task<string> SearchedNumbers()
        {
            await Search();
            // The first argument holds the interchange numbers, comma-joined.
            return (string)_rosie.Calls.Single(c => c.Name == nameof(IRosieApi.GetInterchangeVehicleTypes)).Args[0];
        }
    }
}
