/*
 * Attached bool property. When set to true on a ListView, it subscribes a handler that resets
 * SelectedItem to null after every selection; setting it to false removes that handler, and on any
 * other kind of view it does nothing.
 */
using Xamarin.Forms;

namespace ElsaRel.Views.Behaviors
{
    /// <summary>
    /// NoBackgroundSelection clears a list's selection as soon as an item is selected, so no
    /// selected background stays on the item.
    /// </summary>
    public static class ListViewBehavior
    {
        public static readonly BindableProperty NoBackgroundSelectionProperty =
            BindableProperty.CreateAttached("NoBackgroundSelection", typeof(bool), typeof(ListViewBehavior), false,
                propertyChanged: OnNoBackgroundSelectionChanged);

        public static bool GetNoBackgroundSelection(BindableObject view)
        {
            return (bool)view.GetValue(NoBackgroundSelectionProperty);
        }

        public static void SetNoBackgroundSelection(BindableObject view, bool value)
        {
            view.SetValue(NoBackgroundSelectionProperty, value);
        }

        private static void OnNoBackgroundSelectionChanged(BindableObject view, object oldValue, object newValue)
        {
            if (!(view is ListView listView))
                return;

            // Unsubscribing first stops a second true from adding the handler twice; removing a
            // handler that was never added does nothing.
            listView.ItemSelected -= ClearSelection;
            if ((bool)newValue)
                listView.ItemSelected += ClearSelection;
        }

        private static void ClearSelection(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null raises ItemSelected again with a null item, and this
            // check ends that second call.
            if (e.SelectedItem != null)
                ((ListView)sender).SelectedItem = null;
        }
    }
}
