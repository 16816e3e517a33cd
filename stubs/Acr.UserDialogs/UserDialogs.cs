// Stand-in for Acr.UserDialogs.UserDialogs (Acr.UserDialogs package): Prompt shows a Forms dialog page modally over the app.
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public partial class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Prompt(PromptConfig config)
        {
            Application.Current.MainPage.Navigation.PushModalAsync(new PromptPage(config));
        }
    }
}
