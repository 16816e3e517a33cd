/*
 * Android renderer for RoundedBox that draws the box as one anti-aliased rounded rectangle filled
 * with the element's background color, and redraws it whenever the corner radius changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using ElsaRel.Objects.Badge;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(RoundedBox), typeof(ElsaRel.Droid.CustomRenderers.RoundedBoxRenderer))]

namespace ElsaRel.Droid.CustomRenderers
{
    public class RoundedBoxRenderer : BoxRenderer
    {
        public RoundedBoxRenderer(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            var element = (RoundedBox)Element;
            Rect rect = new Rect();
            Paint paint = new Paint()
            {
                Color = element.BackgroundColor.ToAndroid(),
                AntiAlias = true
            };
            GetDrawingRect(rect);
            // CornerRadius is in Forms units, so it is scaled by the ratio of native pixel width
            // to element width; for example, a 300 px rect for a 100-unit-wide box with radius 10
            // gives a 30 px radius.
            float roundingValue = (float)((rect.Width() / element.Width) * element.CornerRadius);
            RectF rectF = new RectF(rect);
            canvas.DrawRoundRect(rectF, roundingValue, roundingValue, paint);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);
            // Clearing the will-not-draw flag lets Android draw this view itself, and Invalidate
            // requests the first pass.
            SetWillNotDraw(false);
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only a corner radius change needs a redraw here, and other properties are left to
            // the base renderer.
            if (e.PropertyName == RoundedBox.CornerRadiusProperty.PropertyName)
            {
                this.Invalidate();
            }
        }
    }
}
