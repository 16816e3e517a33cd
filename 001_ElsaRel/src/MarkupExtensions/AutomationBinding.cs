/*
 * Attached string property that copies its value into an element's AutomationId, so XAML can set
 * the id through a binding or style. Get and Set go through the bindable property, and the change
 * callback does the copy.
 */
using Xamarin.Forms;

namespace ElsaRel.MarkupExtensions
{
    public class AutomationBinding
    {
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.CreateAttached("AutomationIdProperty", typeof(string), typeof(AutomationBinding), string.Empty,
                propertyChanged: OnAutomationIdChanged);

        public static string GetAutomationId(BindableObject target)
        {
            return (string)target.GetValue(AutomationIdProperty);
        }

        public static void SetAutomationId(BindableObject target, string value)
        {
            target.SetValue(AutomationIdProperty, value);
        }

        private static void OnAutomationIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var automationID = (newValue ?? string.Empty).ToString();

            // The id is copied only onto an Element whose AutomationId is still null, and only
            // when the new value is non-empty. The first non-empty value therefore wins, and later
            // changes leave the id as it is.
            if (bindable is Element element && element.AutomationId == null && !string.IsNullOrEmpty(automationID))
            {
                element.AutomationId = automationID;
            }
        }
    }
}
