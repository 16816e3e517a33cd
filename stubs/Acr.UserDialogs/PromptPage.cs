// Stand-in for the prompt dialog of Acr.UserDialogs (Acr.UserDialogs package): a modal Forms page with the title,
// an entry and OK/Cancel; OnTextChanged decides whether OK is enabled, OnAction gets the result once the page has closed.
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    /// <summary>
    /// On Android the library shows the prompt as a native alert dialog, whereas this stub pushes a
    /// Forms page, so the prompt sits on the modal navigation stack and is removed by any code that
    /// pops that stack.
    /// </summary>
    internal class PromptPage : ContentPage
    {
        private readonly PromptConfig _config;
        private readonly Entry _entry;
        private readonly Button _ok;
        private bool _closed;

        public PromptPage(PromptConfig config)
        {
            _config = config;
            Title = config.Title;
            _entry = new Entry
            {
                AutomationId = "PromptEntry",
                Placeholder = config.Placeholder,
                Keyboard = config.InputType == InputType.Email ? Keyboard.Email : Keyboard.Default,
                MaxLength = config.MaxLength > 0 ? config.MaxLength : int.MaxValue
            };
            _ok = new Button { AutomationId = "PromptOk", Text = config.OkText };
            var cancel = new Button { AutomationId = "PromptCancel", Text = config.CancelText, IsVisible = config.IsCancellable };
            _entry.TextChanged += (s, e) => CheckText();
            _ok.Clicked += (s, e) => Close(true);
            cancel.Clicked += (s, e) => Close(false);
            Content = new StackLayout
            {
                Padding = 20,
                Children =
                {
                    new Label { Text = config.Title, FontAttributes = FontAttributes.Bold },
                    _entry,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { cancel, _ok } }
                }
            };
            CheckText();
        }

        protected override bool OnBackButtonPressed()
        {
            if (_config.IsCancellable) Close(false);
            return true;
        }

        private void CheckText()
        {
            var args = new PromptTextChangedArgs { Value = _entry.Text ?? string.Empty };
            _config.OnTextChanged?.Invoke(args);
            _ok.IsEnabled = args.IsValid;
        }

        private async void Close(bool ok)
        {
            if (_closed) return;

            _closed = true;
            await Navigation.PopModalAsync();
            _config.OnAction?.Invoke(new PromptResult(ok, _entry.Text ?? string.Empty));
        }
    }
}
