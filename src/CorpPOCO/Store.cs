/*
 * Store entity owning ItemMinMaxes and ItemStoreInformations, and keeping each child's Store
 * reference pointing at it. Both collections are created on first read with a change handler
 * attached. Adding a child sets its Store, and the child's own fixup then copies StoreID. Removing
 * a child clears its Store only if it still points here. StoreID is a plain value whose changes
 * are not pushed to children.
 */
using System.Collections.Specialized;
using POCO;

namespace CorpPOCO
{
    public class Store : StateTracker
    {
        private string _storeID;

        public string StoreID
        {
            get { return _storeID; }
            set 
            { 
                if (_storeID != value) 
                { 
                     // Children keep their own StoreID copies; changing this key does not update
                     // them.
                     _storeID = value; 
                }
            }
        }

        public string Description { get; set; }

        private FixupCollection<ItemMinMax> _itemMinMaxes;

        public FixupCollection<ItemMinMax> ItemMinMaxes
        {
            get
            {
                // Built on first read so the handler is attached before anything is added through
                // the property.
                if (_itemMinMaxes == null)
                {
                    _itemMinMaxes = new FixupCollection<ItemMinMax>();
                    _itemMinMaxes.CollectionChanged += FixupItemMinMaxes;
                }
                return _itemMinMaxes;
            }
            set
            {
                // Swapping collections moves the handler; children already in the assigned
                // collection are not given this Store by the setter.
                if (!ReferenceEquals(_itemMinMaxes, value))
                {
                    if (_itemMinMaxes != null)
                    {
                        _itemMinMaxes.CollectionChanged -= FixupItemMinMaxes;
                    }
                    _itemMinMaxes = value;
                    if (_itemMinMaxes != null)
                    {
                        _itemMinMaxes.CollectionChanged += FixupItemMinMaxes;
                    }
                }
            }
        }

        private FixupCollection<ItemStoreInformation> _itemStoreInformations;

        public FixupCollection<ItemStoreInformation> ItemStoreInformations
        {
            get
            {
                if (_itemStoreInformations == null)
                {
                    _itemStoreInformations = new FixupCollection<ItemStoreInformation>();
                    _itemStoreInformations.CollectionChanged += FixupItemStoreInformations;
                }
                return _itemStoreInformations;
            }
            set
            {
                if (!ReferenceEquals(_itemStoreInformations, value))
                {
                    if (_itemStoreInformations != null)
                    {
                        _itemStoreInformations.CollectionChanged -= FixupItemStoreInformations;
                    }
                    _itemStoreInformations = value;
                    if (_itemStoreInformations != null)
                    {
                        _itemStoreInformations.CollectionChanged += FixupItemStoreInformations;
                    }
                }
            }
        }

        /// <summary>
        /// Added rows are pointed at this store, and their FixupStore copies StoreID. An event with
        /// neither list changes nothing.
        /// </summary>
        private void FixupItemMinMaxes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ItemMinMax item in e.NewItems)
                {
                    item.Store = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ItemMinMax item in e.OldItems)
                {
                    // A row reassigned to another store is removed from this list during its own
                    // FixupStore, after its _store already holds the new store. This check keeps
                    // that new link from being cleared.
                    if (ReferenceEquals(item.Store, this))
                    {
                        item.Store = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as FixupItemMinMaxes, applied to ItemStoreInformation rows.
        /// </summary>
        private void FixupItemStoreInformations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ItemStoreInformation item in e.NewItems)
                {
                    item.Store = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ItemStoreInformation item in e.OldItems)
                {
                    if (ReferenceEquals(item.Store, this))
                    {
                        item.Store = null;
                    }
                }
            }
        }
    }
}
