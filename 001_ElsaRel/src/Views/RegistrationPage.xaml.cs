/*
 * Builds the registration form in code: username, email and two password entries bound to a view
 * model taken from the app container, with red error labels whose visibility follows flags on that
 * view model. Both password entries take their style from the validator behavior on the first
 * entry. While the view model is busy, the buttons are hidden and the activity indicator shows.
 */
using Autofac;
using ElsaRel.Converters;
using ElsaRel.MarkupExtensions;
using ElsaRel.Resources;
using ElsaRel.ViewModels;
using ElsaRel.Views.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Xamarin.Forms.MenuItem;

namespace ElsaRel.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationPage : ContentPage
	{
		private readonly RegistrationPageViewModel _viewModel;

		public RegistrationPage()
		{
			// The view model becomes the binding context before any control is built, so every
			// path-only binding below resolves against it.
			BindingContext = _viewModel = App.Container.Resolve<RegistrationPageViewModel>();
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			App.BlockBack = false;
			_viewModel.OnAppearing();
		}

		/// <summary>
		/// Created at the start of InitializeComponent, which must happen before
		/// CreatePasswordStyleBinding uses it as a binding source.
		/// </summary>
		InputValidatorBehavior passwordInputValidator;

		void InitializeComponent()
		{
			passwordInputValidator = new InputValidatorBehavior();

			Resources = new ResourceDictionary
			{
				{ "boolToStyleInput", new BooleanToObjectConverter<Style> { FalseObject = new Style(typeof(Entry)) } }
			};

			this.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("White"), (Color)FindResource("DarkGrey"));

			ToolbarItems.Add(CreateToolbarItem("RegistrationPage_Cancel_ToolbarItem", "CancelCommand", Lang.Cancel));
			ToolbarItems.Add(CreateToolbarItem("RegistrationPage_Next_ToolbarItem", "NextCommand", Lang.Next));

			// Logo
			var logoLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(0, 0, 0, 20),
				HeightRequest = new OnIdiom<double> { Phone = 150, Tablet = 200 }
			};
			logoLayout.Children.Add(new Image
			{
				WidthRequest = 250,
				Source = ImageFromResource("GarageLogo.png"),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			});

			// User name
			var userNameLayout = new StackLayout { Spacing = 2 };
			userNameLayout.Children.Add(CreateFormLabel(Lang.Username));
			var userNameEntry = new Entry
			{
				AutomationId = "RegistrationPage_UserName_Entry",
				FontSize = 16,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = Lang.UsernameRequirements
			};
			userNameEntry.SetBinding(Entry.TextProperty, "UserName");
			ApplyThemeColors(userNameEntry);
			userNameEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 50 });
			userNameLayout.Children.Add(userNameEntry);
			userNameLayout.Children.Add(CreateErrorLabel(Lang.UsernameRequirements, "UserNameInvalid"));
			userNameLayout.Children.Add(CreateErrorLabel(Lang.UserNameUnavailable, "UserNameUnavailable"));

			// E-mail
			var emailLayout = new StackLayout { Style = (Style)FindResource("FormStackLayoutEntry") };
			emailLayout.Children.Add(CreateFormLabel(Lang.Email));
			var emailEntry = new Entry
			{
				AutomationId = "RegistrationPage_Email_Entry",
				Keyboard = Keyboard.Email,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = Lang.EmailRequirements
			};
			emailEntry.SetBinding(Entry.TextProperty, "Email");
			ApplyThemeColors(emailEntry);
			emailLayout.Children.Add(emailEntry);
			emailLayout.Children.Add(CreateErrorLabel(Lang.EmailRequirements, "EmailInvalid"));
			emailLayout.Children.Add(CreateErrorLabel(Lang.EmailUnavailable, "EmailUnavailable"));

			// Password
			var passwordLayout = new StackLayout();
			passwordLayout.Children.Add(CreateFormLabel(Lang.Password));
			var passwordEntry = new Entry
			{
				AutomationId = "RegistrationPage_Password_Entry",
				Placeholder = Lang.PasswordRequirements,
				IsPassword = true
			};
			passwordEntry.SetBinding(Entry.TextProperty, "Password");
			ApplyThemeColors(passwordEntry);
			passwordEntry.SetBinding(VisualElement.StyleProperty, CreatePasswordStyleBinding());
			passwordEntry.Behaviors.Add(passwordInputValidator);
			passwordEntry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 100 });
			passwordLayout.Children.Add(passwordEntry);
			passwordLayout.Children.Add(CreateErrorLabel(Lang.PasswordRequirements, "PasswordInvalid"));

			var passwordVerificationEntry = new Entry
			{
				AutomationId = "RegistrationPage_PasswordVerification_Entry",
				Placeholder = Lang.PasswordReentry,
				IsPassword = true
			};
			passwordVerificationEntry.SetBinding(Entry.TextProperty, "PasswordVerification");
			ApplyThemeColors(passwordVerificationEntry);
			passwordVerificationEntry.SetBinding(VisualElement.StyleProperty, CreatePasswordStyleBinding());
			passwordLayout.Children.Add(passwordVerificationEntry);
			passwordLayout.Children.Add(CreateErrorLabel(Lang.PasswordMatchRequirement, "PasswordsDontMatch"));

			var formLayout = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };
			formLayout.Children.Add(logoLayout);
			formLayout.Children.Add(userNameLayout);
			formLayout.Children.Add(emailLayout);
			formLayout.Children.Add(passwordLayout);

			// Busy indicator and buttons
			var busyIndicator = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

			var buttonLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			buttonLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)FindResource("NotConverter")));
			buttonLayout.Children.Add(CreateFooterButton("RegistrationPage_Cancel_Button", "CancelCommand", Lang.Cancel));
			buttonLayout.Children.Add(CreateFooterButton("RegistrationPage_Next_Button", "NextCommand", Lang.Next));

			var actionLayout = new StackLayout();
			actionLayout.Children.Add(busyIndicator);
			actionLayout.Children.Add(buttonLayout);

			var contentLayout = new StackLayout
			{
				Padding = new Thickness(50, 25, 50, 250),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			contentLayout.Children.Add(formLayout);
			contentLayout.Children.Add(actionLayout);

			var scrollView = new ScrollView
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				Content = contentLayout
			};

			// Footer
			var footerLayout = new StackLayout { VerticalOptions = LayoutOptions.End };
			footerLayout.Children.Add(new Image { Source = ImageFromResource("footer.png") });

			var rootLayout = new StackLayout();
			rootLayout.Children.Add(scrollView);
			rootLayout.Children.Add(footerLayout);

			Content = rootLayout;
		}

		object FindResource(string key)
		{
			// Page resources are checked first, then application resources. A key missing from
			// both throws from the dictionary indexer.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		static ImageSource ImageFromResource(string name)
			=> (ImageSource)new ImageResourceExtension { Source = name }.ProvideValue(null);

		static ToolbarItem CreateToolbarItem(string automationId, string commandPath, string text)
		{
			var item = new ToolbarItem { Text = text, AutomationId = automationId };
			item.SetBinding(MenuItem.CommandProperty, commandPath);
			return item;
		}

		Button CreateFooterButton(string automationId, string commandPath, string text)
		{
			var button = new Button
			{
				AutomationId = automationId,
				Text = text,
				TextColor = Color.White,
				BackgroundColor = (Color)FindResource("Primary"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			button.SetBinding(Button.CommandProperty, commandPath);
			return button;
		}

		Label CreateFormLabel(string text)
			=> new Label { Text = text, Style = (Style)FindResource("FormLabel") };

		Label CreateErrorLabel(string text, string visibilityPath)
		{
			var label = new Label { Text = text, TextColor = (Color)FindResource("Red") };
			label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			return label;
		}

		void ApplyThemeColors(Entry entry)
		{
			entry.SetAppThemeColor(Entry.TextColorProperty, (Color)FindResource("DarkestTextColor"), (Color)FindResource("White"));
			entry.SetAppThemeColor(Entry.PlaceholderColorProperty, Color.Default, (Color)FindResource("DarkestBackgroundColor"));
		}

		/// <summary>
		/// Both password entries bind to the same validator's IsValid through the page's
		/// boolToStyleInput converter, so they restyle together.
		/// </summary>
		Binding CreatePasswordStyleBinding()
			=> new Binding("IsValid", converter: (IValueConverter)FindResource("boolToStyleInput"), source: passwordInputValidator);
	}
}
