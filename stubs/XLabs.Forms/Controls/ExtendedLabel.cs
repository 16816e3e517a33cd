// Stand-in for XLabs.Forms.Controls.ExtendedLabel (XLabs.Forms package): a label that can be underlined.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Sets TextDecorations directly; XLabs underlines in its platform renderer.
    /// </summary>
    public class ExtendedLabel : Label
    {
        public static readonly BindableProperty IsUnderlineProperty = BindableProperty.Create(nameof(IsUnderline), typeof(bool), typeof(ExtendedLabel), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Label)bindable).TextDecorations = (bool)newValue ? TextDecorations.Underline : TextDecorations.None);

        public bool IsUnderline
        {
            get => (bool)GetValue(IsUnderlineProperty);
            set => SetValue(IsUnderlineProperty, value);
        }
    }
}
