/*
 * Android renderer for the ReadonlyEntry control, registered through the assembly ExportRenderer
 * attribute, that keeps the standard entry behaviour but forces the native text color to black.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ElsaRel.MarkupExtensions.ReadonlyEntry), typeof(ElsaRel.Droid.CustomRenderers.ReadonlyEntryRenderer))]

namespace ElsaRel.Droid.CustomRenderers
{
    public class ReadonlyEntryRenderer : EntryRenderer
    {
        public ReadonlyEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is the native EditText and exists only after the base call has created it,
            // so the color is set after that call.
            if (Control != null)
            {
                Control.SetTextColor(Android.Graphics.Color.Black);
            }
        }
    }
}
