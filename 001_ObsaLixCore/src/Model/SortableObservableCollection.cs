/*
 * Sorts the collection in place by moving each item to its sorted position, so listeners get move
 * notifications rather than a new list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObsaLix.Core.Model
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public enum ListSortDirections
        {
            Ascending,
            Descending
        }

        public SortableObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirections direction)
        {
            // A direction outside the two enum members matches no case, so the order stays as it
            // was.
            switch (direction)
            {
                case ListSortDirections.Ascending:
                    ApplySort(Items.OrderBy(keySelector));
                    break;

                case ListSortDirections.Descending:
                    ApplySort(Items.OrderByDescending(keySelector));
                    break;
            }
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        private void ApplySort(IEnumerable<T> sortedItems)
        {
            // The sorted order is copied to a list first, so the Move calls below cannot change
            // it. Example: [c,a,b] ascending gives [a,b,c]; a moves from 1 to 0, making [a,c,b],
            // then b moves from 2 to 1.
            var sortedItemsList = sortedItems.ToList();

            foreach (var item in sortedItemsList)
            {
                Move(IndexOf(item), sortedItemsList.IndexOf(item));
            }
        }
    }
}
