/*
 * The fixup collection of the CorpPOCO namespace, which Category, Customer, Department, GiftCard
 * and InventoryBalance use without qualification. Clearing removes elements one by one, so each
 * removal reports its element in OldItems for the owner's handler. Inserting an element that is
 * already present is skipped and raises no CollectionChanged, which stops an owner's handler and a
 * child's fixup from adding the same child twice.
 */
namespace CorpPOCO
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    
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
        /// Elements are removed in list order, and one Remove event is raised per element.
        /// </summary>
        protected override void ClearItems()
        {
            // We have to create a copy because base.Clear() wouldn't call the overloaded Remove() method.
            new List<T>(this).ForEach(t => base.Remove(t));
        }

        /// <summary>
        /// Duplicates are found with Contains, which compares with the element type's Equals.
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
