/*
 * Builds a small count badge from an AbsoluteLayout holding a RoundedBox background and a centred
 * white Label. Both children, plus the badge's own width and visibility, are bound to Text, so
 * setting Text is the only call needed to update the badge. Empty text hides it, and longer text
 * widens it through BadgeWidthConverter. BoxColor reaches the background through a binding made in
 * the constructor.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ElsaRel.Objects.Badge
{
    /// <summary>
    /// An overlay to be used on the corners of different tab bar icons.
    /// </summary>
    public class Badge : AbsoluteLayout
    {
        /// <summary>
        /// The empty default means the converters below report IsVisible false and the base width
        /// until Text is set.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(Badge),
            defaultValue: ""); // By default, the badge won't display anything
        /// <summary>
        /// Color.Default is replaced by red at the end of the constructor, so every new Badge
        /// starts red.
        /// </summary>
        public static readonly BindableProperty BoxColorProperty = BindableProperty.Create(
            nameof(BoxColor), typeof(Color), typeof(Badge),
            defaultValue: Color.Default);

        /// <summary>
        /// Protected so subclasses can restyle the background and text views created in the
        /// constructor.
        /// </summary>
        protected RoundedBox Box;
        protected Label Label;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color BoxColor
        {
            get => (Color)GetValue(BoxColorProperty);
            set => SetValue(BoxColorProperty, value);
        }

        /// <summary>
        /// size sets the height and the starting width, and fontSize goes to the label. The width
        /// converter receives the starting width as a fixed base, so widths produced by the binding
        /// never feed back into later calculations.
        /// </summary>
        public Badge(double size, double fontSize)
        {
            HeightRequest = size;
            WidthRequest = HeightRequest;

            // The corner radius is half the height, e.g. 10 for size 20, which is the largest
            // radius that fits the short side.
            Box = new RoundedBox()
            {
                CornerRadius = HeightRequest / 2,
            };
            // Binds the box's background colour to this badge's BoxColor, so changing BoxColor
            // recolours the box.
            Box.SetBinding(BackgroundColorProperty, new Binding(nameof(BoxColor), source: this));
            // Uses proportional bounds: x and y are 0, and the box is 1.2 times the layout's width
            // and its full height. The box therefore starts at the left edge and extends a fifth
            // of the width past the right edge.
            Children.Add(Box, new Rectangle(0, 0, 1.2, 1), AbsoluteLayoutFlags.All);

            Label = new Label()
            {
                TextColor = Color.White,
                FontSize = fontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Label.SetBinding(Label.TextProperty, new Binding(nameof(Text), BindingMode.OneWay, source: this));
            // Uses the same bounds as the box, so the centred text sits in the middle of the
            // background.
            Children.Add(Label, new Rectangle(0, 0, 1.2, 1), AbsoluteLayoutFlags.All);

            // Bind it's width and visibility to this.Text.
            SetBinding(WidthRequestProperty, new Binding(
                nameof(Text),
                BindingMode.OneWay,
                source: this,
                converter: new BadgeWidthConverter(WidthRequest)));
            // Hides the whole badge whenever Text is null or empty.
            SetBinding(IsVisibleProperty, new Binding(
                nameof(Text),
                BindingMode.OneWay,
                source: this,
                converter: new BadgeVisibleValueConverter()));

            // Defaults.
            BoxColor = Color.Red;
        }
    }

    /// <summary>
    /// One-way converter that maps any non-empty string to true, and null, empty or non-string
    /// values to false.
    /// </summary>
    class BadgeVisibleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>
    /// Maps Text to a width: the base width for up to one character, plus a third of the base for
    /// each extra character.
    /// </summary>
    class BadgeWidthConverter : IValueConverter
    {
        private readonly double baseWidth;
        /// <summary>
        /// Fraction of the base width added for each character beyond the first.
        /// </summary>
        private const double widthRatio = 0.33;

        public BadgeWidthConverter(double baseWidth)
        {
            this.baseWidth = baseWidth;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;

            // Add extra width as we have extra characters.
            if (text != null && text.Length > 1)
            {
                // Example: a base of 20 with text "123" gives 20 * (1 + 0.33 * 2) = 33.2.
                return baseWidth * (1 + widthRatio * (text.Length - 1));
            }

            // Null, non-string, empty and one-character text all keep the base width. Empty text
            // is hidden anyway by the visibility binding.
            return baseWidth;
        }

        /// <summary>
        /// The badge's bindings are OneWay, so they never call this path.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>Rounded corner version of BoxView.</summary>
    public class RoundedBox : BoxView
    {
        /// <summary>
        /// Holds the corner radius as a double, 0 by default. Badge sets it once to half its size.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(double), typeof(RoundedBox), 0.0);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
