/*
 * An ObservableCollection that adds or replaces many items with a single notification instead of
 * one per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ElsaRel.Helpers
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            // Writing to Items bypasses the base class's per-item events; one Reset follows, and
            // it is raised even when the input is empty.
            foreach (var item in collection)
                Items.Add(item);

            RaiseReset();
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            // Clearing Items raises nothing by itself; the Reset at the end of AddRange covers
            // both the clear and the adds.
            Items.Clear();
            AddRange(collection);
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            // "Item[]" is the indexer's property name, which tells bindings that indexed values
            // have changed.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
