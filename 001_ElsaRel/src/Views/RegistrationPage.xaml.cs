using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using XFX = Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{

	[XFX.XamlCompilation(XFX.XamlCompilationOptions.Compile)]
	public partial class RegistrationPage : ContentPage
	{
		private readonly RegistrationPageViewModel _viewModel;

		public RegistrationPage()
		{
			BindingContext = _viewModel = App.Container.Resolve<RegistrationPageViewModel>();
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			App.BlockBack = false;
			_viewModel.OnAppearing();
		}

	}
}
