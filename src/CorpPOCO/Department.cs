/*
 * A department owns an observable collection of items whose change events keep each item's
 * Department reference pointing back here. Renaming DepartmentID writes the new value into
 * DepartmentID on every item held. Items is created on first read with the handler already
 * subscribed, so a read never returns null.
 */
using System.Collections.Specialized;
using System.Linq;
using POCO;

namespace CorpPOCO
{
    public class Department : POCO.StateTracker
    {
        #region Primitive Properties
    
        private string _departmentID;

        public string DepartmentID
        {
            get { return _departmentID; }
            set
            {
                if (_departmentID != value)
                {
                    // The department's own field changes first, so each item whose DepartmentID is
                    // rewritten in the loop finds this department already carrying the new value.
                    // Writing the current value skips the loop.
                    _departmentID = value;
                    foreach (var item in Items)
                    {
                        item.DepartmentID = value;
                    }
                }
            }
        }
    
        public string Name { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property Items for the one-to-many relationship from DepartmentID (Department) to DepartmentID (Item).
        /// </summary>
    
        private FixupCollection<Item> _items;

        public FixupCollection<Item> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new FixupCollection<Item>();
                    _items.CollectionChanged += FixupItems;
                }
                return _items;
            }
            set
            {
                // Only the event subscription moves between lists. Items already inside a newly
                // assigned list keep their old Department, and those in the replaced list still
                // reference this department.
                if (!ReferenceEquals(_items, value))
                {
                    if (_items != null)
                    {
                        _items.CollectionChanged -= FixupItems;
                    }
                    _items = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupItems;
                    }
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Item item in e.NewItems)
                {
                    // Each added item is pointed at this department, which also covers items added
                    // through the item's own Department setter.
                    item.Department = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Item item in e.OldItems)
                {
                    // Clearing only the items that still reference this department leaves an item
                    // that was reassigned elsewhere intact.
                    if (ReferenceEquals(item.Department, this))
                    {
                        item.Department = null;
                    }
                }
            }
        }

        #endregion
    }
}
