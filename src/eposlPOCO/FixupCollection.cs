/*
 * An ObservableCollection that never holds the same element twice and that clears by removing
 * elements one at a time. Each removal raises a Remove event listing the element in OldItems,
 * which an owning entity's fixup handler needs in order to unlink the child.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace eposlPOCO
{
    /// <summary>
    /// Represents a collection that has been preconfigured to work with the EntityFramework. Used by the CodeGenerator.
    /// The gneerated class will still need to be modified to have the <inheritedClass>StateTracker or just StateTracker 
    /// class added. This added method will provide State Tracking functionality.
    /// </summary>
    /// <typeparam name="T">
    /// The type of elements that the collection will contain.
    /// </typeparam>
    public class FixupCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The stock Clear raises one Reset event with no OldItems, so handlers could not tell
        /// which children left. Copying first avoids changing the list while enumerating it.
        /// </summary>
        protected override void ClearItems()
        {
            // We have to create a copy because base.Clear() wouldn't call the overloaded Remove() method.
            new List<T>(this).ForEach(t => base.Remove(t));
        }

        /// <summary>
        /// Add arrives here with index equal to Count. An element already present, by Equals, is
        /// ignored and raises no CollectionChanged, so a repeated Add never fires the fixup handler
        /// again.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            // Instead of allowing ObservableCollection to remove itself, the object itself removes the item from the previous collection in FixUp().
            // If the old item is removed, this logic would override the wanted index for the item at hand.
            if (!this.Contains(item))
                base.InsertItem(index, item);
        }
    }
}
