// Stand-in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity (hosts the Forms Application on the device),
// the renderer base classes the app's renderers derive from, and Color.ToAndroid.
using System.ComponentModel;
using Android.Content;
using Android.Support.V7.App;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        bool _started;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        internal Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application;
            FormsHost.Load(application);
        }

        public override void OnBackPressed()
        {
            if (!FormsHost.SendBackButtonPressed(Application)) base.OnBackPressed();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_started) Application?.SendResume();
            else Application?.SendStart();
            _started = true;
            FormsHost.Refresh();
        }

        protected override void OnStop()
        {
            base.OnStop();
            Application?.SendSleep();
            FormsHost.Refresh();
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public class ElementChangedEventArgs<TElement> : System.EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.View where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        /// <summary>
        /// This stub only subscribes the new element's PropertyChanged. Xamarin.Forms also unhooks
        /// the previous element, so here a replaced element keeps its handler.
        /// </summary>
        public void SetElement(TElement element)
        {
            TElement old = Element;
            Element = element;
            element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// This stub only stores the control. Xamarin.Forms also adds it as a child view of the
        /// renderer.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null) SetNativeControl(new EditText(Context));
            base.OnElementChanged(e);
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context)
        {
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null) SetNativeControl(new global::Android.Webkit.WebView(Context));
            base.OnElementChanged(e);
        }
    }
}
