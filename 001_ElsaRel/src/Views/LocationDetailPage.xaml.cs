/*
 * Builds the location detail screen in code, with a toolbar, an optional note banner, a map, and
 * address, phone, hours and link rows inside a scroll view. Every dynamic value and tap is a
 * string-path binding resolved against the LocationDetailPageViewModel set as BindingContext, so
 * those paths must match that view model's properties. The constructors supply the view model, and
 * OnAppearing calls its Init each time the page shows. Static helpers build the repeated icon,
 * themed-label and link rows.
 */
using ElsaRel.Objects;
using ElsaRel.ViewModels;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;
using MenuItem = Xamarin.Forms.MenuItem;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationDetailPage : ContentPage
    {
        private readonly LocationDetailPageViewModel _viewModel;
        public LocationDetailPage(Yard selectedYard)
        {
            // Bindings are declared here only by path and resolve once BindingContext is assigned
            // below, so building the tree before the view model exists is fine.
            InitializeComponent();

            _viewModel = App.Container.Resolve<LocationDetailPageViewModel>();
            _viewModel.Yard = selectedYard;
            BindingContext = _viewModel;
        }

        public LocationDetailPage(LocationDetailPageViewModel model)
        {
            // A null model falls back to one resolved from the container.
            BindingContext = _viewModel = model ?? App.Container.Resolve<LocationDetailPageViewModel>();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, including a return from another page, and before the base
            // handler.
            _viewModel.Init();
            base.OnAppearing();
        }

        private TK.CustomMap.TKCustomMap StreetMap;

        public LocationDetailPageViewModel ViewModel
        {
            get
            {
                // Yields null if BindingContext was later replaced with an object of another type.
                return BindingContext as LocationDetailPageViewModel;
            }
        }

        private void InitializeComponent()
        {
            Title = "Location";
            this.SetAppThemeColor(BackgroundColorProperty, (Color)FindResource("White"), (Color)FindResource("DarkGrey"));

            var favoriteToolbarItem = new ToolbarItem { AutomationId = "LocationDetailPage_FavoriteToggle_ToolbarItem" };
            favoriteToolbarItem.SetBinding(MenuItem.CommandProperty, "ToggleFavoriteCommand");
            favoriteToolbarItem.SetBinding(MenuItem.IconProperty, "ToggleFavoriteIcon");
            ToolbarItems.Add(favoriteToolbarItem);

            var qrCodeToolbarItem = new ToolbarItem { AutomationId = "GaragePage_QRCode_ToolbarItem" };
            qrCodeToolbarItem.SetBinding(MenuItem.CommandProperty, "QrCodeCommand");
            qrCodeToolbarItem.SetValue(MenuItem.IconProperty, (FileImageSource)"ic_qrcode_white_36dp.png");
            ToolbarItems.Add(qrCodeToolbarItem);

            var rootLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var headerLayout = new StackLayout();
            headerLayout.Children.Add(new BoxView { Style = (Style)FindResource("HeaderLine") });
            rootLayout.Children.Add(headerLayout);

            var noteLayout = new StackLayout
            {
                BackgroundColor = (Color)FindResource("Accent"),
                Padding = new Thickness(0, 0, 0, 5)
            };
            noteLayout.SetBinding(IsVisibleProperty, "Yard.IsNoteProvided");
            var noteLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = (Color)FindResource("White"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            noteLabel.SetBinding(Label.TextProperty, "Yard.Note");
            noteLayout.Children.Add(noteLabel);
            rootLayout.Children.Add(noteLayout);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var scrollLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var mapLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mapLayout.SetBinding(HeightRequestProperty, "MapDisplayHeight");
            StreetMap = new TK.CustomMap.TKCustomMap
            {
                StyleId = "StreetMap",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            StreetMap.SetValue(TK.CustomMap.TKCustomMap.MapTypeProperty, TK.CustomMap.MapType.Street);
            StreetMap.SetBinding(TK.CustomMap.TKCustomMap.MapRegionProperty, "Map.MapRegion");
            StreetMap.SetValue(TK.CustomMap.TKCustomMap.IsShowingUserProperty, false);
            StreetMap.SetBinding(TK.CustomMap.TKCustomMap.PinsProperty, "PinCollection");
            StreetMap.SetValue(TK.CustomMap.TKCustomMap.IsClusteringEnabledProperty, false);
            mapLayout.Children.Add(StreetMap);
            scrollLayout.Children.Add(mapLayout);

            var detailsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Address
            var addressGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                AutomationId = "LocationDetailPage_Address_Grid"
            };
            var addressTap = new TapGestureRecognizer();
            addressTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddressTappedCommand");
            addressGrid.GestureRecognizers.Add(addressTap);
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var addressIconLayout = CreateIconLayout("ic_directions_black.png", "ic_directions_white.png");
            Grid.SetColumn(addressIconLayout, 0);
            addressGrid.Children.Add(addressIconLayout);

            var addressTextLayout = new StackLayout
            {
                Spacing = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 20)
            };
            Grid.SetColumn(addressTextLayout, 1);
            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = (Color)FindResource("Orange")
            };
            titleLabel.SetBinding(Label.TextProperty, "Yard.DisplayTitle");
            addressTextLayout.Children.Add(titleLabel);
            addressTextLayout.Children.Add(CreateThemedLabel(NamedSize.Medium, "Yard.Address"));
            addressTextLayout.Children.Add(CreateThemedLabel(NamedSize.Medium, "Yard.CityStateZip"));
            addressGrid.Children.Add(addressTextLayout);

            var distanceLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(distanceLayout, 2);
            var distanceLabel = CreateThemedLabel(NamedSize.Small, "DistanceToUserInMiles");
            distanceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            distanceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            distanceLayout.Children.Add(distanceLabel);
            addressGrid.Children.Add(distanceLayout);
            detailsLayout.Children.Add(addressGrid);

            detailsLayout.Children.Add(new BoxView { Style = (Style)FindResource("ListDividerLine") });

            // Phone number
            var phoneGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                AutomationId = "LocationDetailPage_PhoneNumber_Grid"
            };
            var phoneTap = new TapGestureRecognizer();
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, "PhoneNumberTappedCommand");
            phoneGrid.GestureRecognizers.Add(phoneTap);
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var phoneIconLayout = CreateIconLayout("ic_phone_black.png", "ic_phone_white.png");
            Grid.SetColumn(phoneIconLayout, 0);
            phoneGrid.Children.Add(phoneIconLayout);

            var phoneTextLayout = new StackLayout
            {
                Spacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 20)
            };
            Grid.SetColumn(phoneTextLayout, 1);
            phoneTextLayout.Children.Add(CreateThemedLabel(NamedSize.Medium, "Yard.PhoneNumber"));
            phoneGrid.Children.Add(phoneTextLayout);
            detailsLayout.Children.Add(phoneGrid);

            // Hours of operation
            var hoursLayout = new StackLayout();
            hoursLayout.SetBinding(IsVisibleProperty, "Yard.AreHoursProvided");
            hoursLayout.Children.Add(new BoxView { Style = (Style)FindResource("ListDividerLine") });

            var hoursGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            hoursGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            hoursGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var hoursIconLayout = CreateIconLayout("ic_access_time_black.png", "ic_access_time_white.png");
            hoursIconLayout.Padding = new Thickness(0, 20, 0, 0);
            Grid.SetColumn(hoursIconLayout, 0);
            hoursGrid.Children.Add(hoursIconLayout);

            var hoursTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 20)
            };
            Grid.SetColumn(hoursTextLayout, 1);
            var hoursHeaderLayout = new StackLayout { Padding = new Thickness(0, 0, 0, 10) };
            hoursHeaderLayout.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = "Hours of Operation",
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            hoursTextLayout.Children.Add(hoursHeaderLayout);
            hoursTextLayout.Children.Add(CreateThemedLabel(NamedSize.Small, "Yard.HoursOfOperation"));
            hoursGrid.Children.Add(hoursTextLayout);
            hoursLayout.Children.Add(hoursGrid);
            detailsLayout.Children.Add(hoursLayout);

            detailsLayout.Children.Add(new BoxView { Style = (Style)FindResource("ListDividerLine") });

            // Links
            var linksGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            linksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            linksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var infoIconLayout = CreateIconLayout("ic_info_black.png", "ic_info_white.png");
            Grid.SetColumn(infoIconLayout, 0);
            linksGrid.Children.Add(infoIconLayout);

            var linksLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0, 20, 0, 20)
            };
            Grid.SetColumn(linksLayout, 1);

            var searchByPartLayout = new StackLayout();
            var searchByPartLabel = new XLabs.Forms.Controls.ExtendedLabel
            {
                AutomationId = "LocationDetailPage_SearchByPart_Label",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(XLabs.Forms.Controls.ExtendedLabel)),
                IsUnderline = true,
                Text = ElsaRel.Resources.Lang.SearchByPart,
                TextColor = (Color)FindResource("Orange")
            };
            var searchByPartTap = new TapGestureRecognizer();
            searchByPartTap.SetBinding(TapGestureRecognizer.CommandProperty, "SearchByPartCommand");
            searchByPartLabel.GestureRecognizers.Add(searchByPartTap);
            searchByPartLayout.Children.Add(searchByPartLabel);
            linksLayout.Children.Add(searchByPartLayout);

            linksLayout.Children.Add(CreateLinkLayout("LocationDetailPage_InventoryLink_Label", "InventoryLink"));
            linksLayout.Children.Add(CreateLinkLayout("LocationDetailPage_PartsLink_Label", "PartsLink"));
            linksLayout.Children.Add(CreateLinkLayout("LocationDetailPage_SellCarLink_Label", "SellCarLink"));
            linksGrid.Children.Add(linksLayout);
            detailsLayout.Children.Add(linksGrid);

            scrollLayout.Children.Add(detailsLayout);
            scrollView.Content = scrollLayout;
            rootLayout.Children.Add(scrollView);

            var footerLayout = new StackLayout { VerticalOptions = LayoutOptions.End };
            footerLayout.Children.Add(new Image
            {
                Source = (ImageSource)new ElsaRel.MarkupExtensions.ImageResourceExtension { Source = "footer.png" }.ProvideValue(null)
            });
            rootLayout.Children.Add(footerLayout);

            Content = rootLayout;
        }

        private static object FindResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static StackLayout CreateIconLayout(string lightSource, string darkSource)
        {
            var iconLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var icon = new Image
            {
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Plain file names convert to image sources, and the first argument is the light-theme
            // icon.
            icon.SetOnAppTheme<ImageSource>(Image.SourceProperty, lightSource, darkSource);
            iconLayout.Children.Add(icon);
            return iconLayout;
        }

        private static Label CreateThemedLabel(NamedSize size, string textPath)
        {
            var label = new Label { FontSize = Device.GetNamedSize(size, typeof(Label)) };
            label.SetBinding(Label.TextProperty, textPath);
            label.SetAppThemeColor(Label.TextColorProperty, Color.Default, (Color)FindResource("White"));
            return label;
        }

        private static StackLayout CreateLinkLayout(string automationId, string linkPath)
        {
            var linkLayout = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };
            var linkLabel = new XLabs.Forms.Controls.ExtendedLabel
            {
                AutomationId = automationId,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(XLabs.Forms.Controls.ExtendedLabel)),
                IsUnderline = true,
                TextColor = (Color)FindResource("Orange")
            };
            // The link object is used twice: its Text property feeds the label, as in
            // InventoryLink.Text, and the whole object becomes the parameter of the shared
            // LinkTappedCommand.
            linkLabel.SetBinding(Label.TextProperty, linkPath + ".Text");
            var linkTap = new TapGestureRecognizer();
            linkTap.SetBinding(TapGestureRecognizer.CommandProperty, "LinkTappedCommand");
            linkTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, linkPath);
            linkLabel.GestureRecognizers.Add(linkTap);
            linkLayout.Children.Add(linkLabel);
            return linkLayout;
        }
    }
}
