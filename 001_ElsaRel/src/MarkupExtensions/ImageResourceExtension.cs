/*
 * XAML markup extension that turns a short image name into an ImageSource loaded from this
 * assembly's embedded resources.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.MarkupExtensions
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        private Assembly Assembly => typeof(ImageResourceExtension).GetTypeInfo().Assembly;

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without a Source there is nothing to look up, so the XAML property receives null.
            if (Source == null)
            {
                return null;
            }

            // Builds the resource name from the assembly name. For example, Source "logo.png" in
            // an assembly named App becomes "App.Resources.Images.logo.png".
            Source = $"{Assembly.GetName().Name}.Resources.Images.{Source}";
            return ImageSource.FromResource(Source);
        }
    }
}
