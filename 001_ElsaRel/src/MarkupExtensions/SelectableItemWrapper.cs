/*
 * Wraps an item with selection and enable flags kept apart from the item itself. IsEnabled starts
 * true and IsSelected starts false.
 */
namespace ElsaRel.MarkupExtensions
{
    public class SelectableItemWrapper<T>
    {
        public bool IsSelected { get; set; }
        public bool IsEnabled { get; set; } = true;
        public T Item { get; set; }
    }
}
