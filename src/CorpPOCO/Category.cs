/*
 * A category owns an observable collection of items, and that collection's change events set or
 * clear each item's Category reference. Changing CategoryID rewrites CategoryID on every item
 * held. Items is created on first read with the handler attached, so reading it never returns
 * null.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using POCO;

namespace CorpPOCO
{
    public class Category : POCO.StateTracker
    {
        #region Primitive Properties
    
        private string _categoryID;

        public string CategoryID
        {
            get { return _categoryID; }
            set
            {
                if (_categoryID != value)
                {
                    // The field is updated before the loop, so while each item's CategoryID is
                    // rewritten this category already reports the new ID. Reading Items here
                    // creates the empty collection if none exists yet.
                    _categoryID = value;
                    foreach (var item in Items)
                    {
                        item.CategoryID = value;
                    }
                }
            }
        }
    
        public string Name { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property Items for the one-to-many relationship from CategoryID (Category) to CategoryID (Item).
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
                // Assigning a different collection only moves the handler. Items already inside
                // the new one raise no event, so their Category is not set here, and items left in
                // the old collection keep pointing at this category. Assigning null makes the next
                // read build a fresh empty list.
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
                    // Runs for every Add, including the one an item triggers itself when it joins
                    // this category; an item already pointing here makes this assignment a no-op.
                    item.Category = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Item item in e.OldItems)
                {
                    // An item moved to another category may already point there, so only a link to
                    // this category is cleared.
                    if (ReferenceEquals(item.Category, this))
                    {
                        item.Category = null;
                    }
                }
            }
        }

        #endregion
    }
}
