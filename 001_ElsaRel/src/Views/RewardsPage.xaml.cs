/*
 * Code-behind for a rewards list page. The constructor takes the view model from the app's Autofac
 * container, makes it the binding context and gives lvRewards a cell template built in code. Each
 * cell binds to properties of its list item and gets colors and styles through GetResource, which
 * checks the page's resources before the application's. OnAppearing passes to the view model each
 * time the page shows.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElsaRel.MarkupExtensions;
using ElsaRel.Resources;
using ElsaRel.ViewModels;
using Autofac;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsPage : ContentPage
    {
        private readonly RewardsPageViewModel _viewModel;

        public RewardsPage()
        {
            InitializeComponent();
            // The chained assignment makes the field and BindingContext the same instance, and
            // App.Container must have RewardsPageViewModel registered before the page is created.
            BindingContext = _viewModel = App.Container.Resolve<RewardsPageViewModel>();
            // A DataTemplate built from a factory calls CreateRewardCell for each cell it makes,
            // so every row gets its own controls bound to its own item.
            lvRewards.ItemTemplate = new DataTemplate(CreateRewardCell);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        private ViewCell CreateRewardCell () {
            var cellLayout = new StackLayout ();
            cellLayout.SetBinding (AutomationBinding.AutomationIdProperty, "AutomationId");

            var rewardLayout = new StackLayout {
                Margin = new Thickness (10),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // SetOnAppTheme uses the first value in the light theme and the second in the dark
            // theme.
            rewardLayout.SetOnAppTheme<object> (VisualElement.BackgroundColorProperty, GetResource ("White"), GetResource ("DarkerBackgroundColor"));

            var nameLabel = new Label {
                FontAttributes = FontAttributes.Bold,
                FontSize = 45,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)GetResource ("Primary")
            };
            nameLabel.SetBinding (Label.TextProperty, "Reward.RewardName");
            rewardLayout.Children.Add (nameLabel);

            var costLabel = new Label {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center
            };
            costLabel.SetBinding (Label.TextProperty, "Cost");
            costLabel.SetOnAppTheme<object> (Label.TextColorProperty, GetResource ("MediumGrayTextColor"), GetResource ("DarkestTextColor"));
            rewardLayout.Children.Add (costLabel);

            var quantityLabel = new Label {
                FontSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label)),
                HorizontalTextAlignment = TextAlignment.Center
            };
            quantityLabel.SetBinding (Label.TextProperty, "QuantityText");
            quantityLabel.SetOnAppTheme<object> (Label.TextColorProperty, GetResource ("MediumGrayTextColor"), GetResource ("DarkestTextColor"));
            rewardLayout.Children.Add (quantityLabel);

            var onePerVisitLabel = new Label {
                Text = Lang.OnePerVisit,
                FontSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label)),
                HorizontalTextAlignment = TextAlignment.Center
            };
            onePerVisitLabel.SetOnAppTheme<object> (Label.TextColorProperty, GetResource ("MediumGrayTextColor"), GetResource ("DarkestTextColor"));
            rewardLayout.Children.Add (onePerVisitLabel);

            cellLayout.Children.Add (rewardLayout);

            var dividerLayout = new StackLayout ();
            dividerLayout.Children.Add (new BoxView {
                Style = (Style)GetResource ("ListDividerLine")
            });
            cellLayout.Children.Add (dividerLayout);

            return new ViewCell {
                View = cellLayout
            };
        }

        /// <summary>
        /// When the key is missing from both dictionaries, the application ResourceDictionary
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private object GetResource (string key) {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
