/*
 * Shows the signed-in user's rewards and points with a short count-up animation. OnAppearing runs
 * the two animations concurrently; each steps a display string every 100 ms and ends on the exact
 * value. Afterwards it raises change notices so the list and the empty-state flag are re-read.
 * Rewards is rebuilt from the user service on every read and updates HasNoRewards as a side
 * effect. RewardItem wraps one Reward with display strings for its cost and quantity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Resources;
using ElsaRel.Services;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class RewardsPageViewModel : BaseViewModel
    {
        private readonly IProcessing _processing;
        private readonly IUserService _userService;
        private bool _hasNoRewards;
        private string _availablePoints;
        private string _pointsToNextReward;

        public RewardsPageViewModel(IUserService userService, IProcessing processing, INavigator navigation) : base(navigation)
        {
            _userService = userService;
            _processing = processing;
            HasNoRewards = false;

            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Initializing RewardsPageViewModel", null);
        }

        public bool HasNoRewards
        {
            get => _hasNoRewards;
            set => SetProperty(ref _hasNoRewards, value);
        }

        public string AvailablePoints
        {
            get => _availablePoints;
            set
            {
                _availablePoints = value;
                OnPropertyChanged(nameof(AvailablePoints));
            }
        }

        public string PointsToNextReward
        {
            get => _pointsToNextReward;
            set
            {
                _pointsToNextReward = value;
                OnPropertyChanged(nameof(PointsToNextReward));
            }
        }

        public ObservableCollection<RewardItem> Rewards
        {
            get
            {
                // A missing user or reward list gives an empty list, which sets HasNoRewards to
                // true.
                var rewards = (_userService.User?.RewardDetails ?? new List<Reward>()).Select(x => new RewardItem(x)).ToList();
                HasNoRewards = !rewards.Any();

                return new ObservableCollection<RewardItem>(rewards);
            }
        }

        public async void OnAppearing()
        {
            await _processing.Process(Task.WhenAll(AnimateAvailablePoints(), AnimatePointsToNextReward()));

            OnPropertyChanged(nameof(HasNoRewards));
            OnPropertyChanged(nameof(AvailablePoints));
            OnPropertyChanged(nameof(PointsToNextReward));
            OnPropertyChanged(nameof(Rewards));
        }

        private async Task AnimateAvailablePoints()
        {
            // Points arrive as a string, parsed through double and converted to int. With no user
            // the value is 0, so the loop is skipped and "0" is shown.
            var points = Convert.ToInt32(Convert.ToDouble(_userService.User?.AvailablePoints ?? "0"));
            // Gives roughly ten steps. For example, 1234 points gives an increment of 123, showing
            // 0, 123 … 1230 and then 1,234. Totals under 20 step by 1.
            var incrementor = Math.Max(1, points / 10);
            for (var i = 0; i < points; i += incrementor)
            {
                // Values below 10,000 use group separators for the current culture. Larger values
                // are shown in whole thousands, so 25000 ends as "25k".
                AvailablePoints = i < 10000 ? $"{i:n0}" : $"{i / 1000}k";
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 100));
            }
            AvailablePoints = points < 10000 ? $"{points:n0}" : $"{points / 1000}k";
        }

        private async Task AnimatePointsToNextReward()
        {
            // With no user this defaults to 500, which counts as an exact multiple and yields 500
            // remaining.
            var userPoints = Convert.ToInt32(Convert.ToDouble(_userService.User?.AvailablePoints ?? "500"));
            var remainingPoints = userPoints;
            var remainder = 0;
            // Counts the points remaining to the next multiple of 500. For 1230 the loop counts up
            // to 1500, giving 270. An exact multiple, including 0, gives a full 500. A negative
            // value not on a multiple gives its size plus 500, so -120 gives 620.
            if (userPoints >= 0 && remainingPoints % 500 != 0)
            {
                while (remainingPoints % 500 != 0)
                {
                    remainder++;
                    remainingPoints++;
                }
            }
            else if (remainingPoints % 500 == 0)
            {
                remainder = 500;
            }
            else
            {
                remainder = Math.Abs(userPoints) + 500;
            }

            // Gives about five steps, with an increment of at least 1; for example, 270 steps by
            // 54.
            var incrementor = Math.Max(1, remainder / 5);
            for (var i = 0; i < remainder; i += incrementor)
            {
                PointsToNextReward = $"{i}";
                await Task.Delay(new TimeSpan(0, 0, 0, 0, 100));
            }
            PointsToNextReward = $"{remainder:n0}";
        }

        public class RewardItem
        {
            public RewardItem(Reward reward)
            {
                Reward = reward;
            }

            public Reward Reward { get; }

            /// <summary>
            /// Built from RewardId, so list items get distinct automation ids whenever their ids
            /// differ.
            /// </summary>
            public string AutomationId => $"Rewards_{Reward.RewardId}_RewardItem";

            public string Cost
            {
                get
                {
                    // A value that is not an integer is shown as given. 0 uses the free-reward
                    // text, 1 uses the singular text, and every other number, negatives included,
                    // uses the plural text.
                    if (!int.TryParse(Reward.EarnedPointsRequired, out var cost))
                    {
                        return Reward.EarnedPointsRequired;
                    }

                    switch (cost)
                    {
                        case 0:
                            return Lang.FreeReward;
                        case 1:
                            return string.Format(Lang.CostsXPoint, cost);
                        default:
                            return string.Format(Lang.CostsXPoints, cost);
                    }
                }
            }

            /// <summary>
            /// Only the exact string "1" picks the singular format. Both formats receive the
            /// quantity and the reward name.
            /// </summary>
            public string QuantityText => string.Format(Reward.Quantity == "1" ? Lang.RewardQuantitySingle : Lang.RewardQuantity, Reward.Quantity, Reward.RewardName);
        }
    }
}
