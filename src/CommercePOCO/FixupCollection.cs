/*
 * ObservableCollection that skips inserting an item it already holds and clears by single
 * removals, so handlers receive each removed item rather than a Reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CommercePOCO
{
    public class FixupCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!this.Contains(item))
                base.InsertItem(index, item);
        }
    }
}
