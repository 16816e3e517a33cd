/*
 * Two entry behaviors. One caps text length by restoring the previous text whenever an edit
 * exceeds `MaxLength`. The other exposes a read-only `IsValid`, true while the entry's text is
 * non-empty, for bindings and triggers to read.
 */
using Xamarin.Forms;

namespace ElsaRel.Views.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
            // Keeps the behavior's `BindingContext` in step with the entry's, so bindings set on
            // the behavior resolve against the same object.
            bindable.BindingContextChanged += (sender, _) => BindingContext = ((Entry)sender).BindingContext;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // `MaxLength` defaults to zero, so an unset limit reverts any non-empty text. With
            // `MaxLength` 5, a sixth typed or pasted character restores the previous
            // five-character text.
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                // The handler is detached during the revert so the restoring assignment's own
                // `TextChanged` does not re-enter it.
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnEntryTextChanged;
            }
        }
    }

    public class InputValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// The read-only key keeps the setter private, so other code can bind to `IsValid` but not
        /// set it.
        /// </summary>
        static readonly BindablePropertyKey IsValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(InputValidatorBehavior), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        /// <summary>
        /// Starts valid so an untouched empty entry is not flagged before the first edit.
        /// </summary>
        public InputValidatorBehavior() => IsValid = true;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }

        protected override void OnAttachedTo(Entry bindable) => bindable.TextChanged += HandleTextChanged;

        /// <summary>
        /// Updated only on text changes, so the value reflects the latest edit.
        /// </summary>
        void HandleTextChanged(object sender, TextChangedEventArgs e) => IsValid = !string.IsNullOrEmpty(e.NewTextValue);

        protected override void OnDetachingFrom(Entry bindable) => bindable.TextChanged -= HandleTextChanged;

    }
}
