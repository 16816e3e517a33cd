// Stand-in for Acr.UserDialogs' prompt types (Acr.UserDialogs package): what a prompt asks, how its text is checked, and its result.
using System;

namespace Acr.UserDialogs
{
    public class PromptConfig
    {
        public string Title { get; set; }

        public string Placeholder { get; set; }

        public string OkText { get; set; } = "OK";

        public string CancelText { get; set; } = "Cancel";

        public int MaxLength { get; set; }

        public InputType InputType { get; set; }

        public bool IsCancellable { get; set; }

        public Action<PromptTextChangedArgs> OnTextChanged { get; set; }

        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptTextChangedArgs
    {
        public string Value { get; set; }

        public bool IsValid { get; set; } = true;
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    /// <summary>
    /// This stub has only two input types; the library's InputType also has others, such as Number,
    /// Password and Phone.
    /// </summary>
    public enum InputType
    {
        Default,
        Email
    }
}
