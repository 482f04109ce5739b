/*
 * Holds one item's NewQuantity, NewCost, UsedQuantity and UsedCost values for one store, linked to
 * an Item and a Store. It uses the same pairing as ItemMinMax. Reference setters store the new
 * parent, and a Fixup method then moves this row between the parents' ItemStoreInformations and
 * copies the parent's key. Key setters drop a parent whose key no longer matches. Neither Fixup
 * clears a key when its reference is set to null.
 */
using System;
using POCO;
using System.Collections.Generic;

namespace CorpPOCO
{
    public class ItemStoreInformation : StateTracker
    {
        private string _storeID;

        public string StoreID
        {
            get { return _storeID; }
            set
            {
                if (_storeID != value)
                {
                    if (Store != null && Store.StoreID != value)
                    {
                        Store = null;
                    }
                    _storeID = value;
                }
            }
        }

        private string _itemID;

        public string ItemID
        {
            get { return _itemID; }
            set
            {
                if (_itemID != value)
                {
                    // The held Item is kept when it already carries the new key, as when FixupItem
                    // copies Item.ItemID through this setter.
                    if (Item != null && Item.ItemID != value)
                    {
                        Item = null;
                    }
                    _itemID = value;
                }
            }
        }

        public decimal NewQuantity { get; set; }

        public decimal NewCost { get; set; }

        public decimal UsedQuantity { get; set; }

        public decimal UsedCost { get; set; }

        private Item _item;

        public Item Item
        {
            get { return _item; }
            set
            {
                if (!ReferenceEquals(_item, value))
                {
                    // Storing the new value before FixupItem runs lets the previous item's removal
                    // handler see that this row now points elsewhere and leave it linked.
                    var previousValue = _item;
                    _item = value;
                    FixupItem(previousValue);
                }
            }
        }

        private Store _store;

        public Store Store
        {
            get { return _store; }
            set
            {
                if (!ReferenceEquals(_store, value))
                {
                    var previousValue = _store;
                    _store = value;
                    FixupStore(previousValue);
                }
            }
        }

        private void FixupItem(Item previousValue)
        {
            if (previousValue != null && previousValue.ItemStoreInformations.Contains(this))
            {
                previousValue.ItemStoreInformations.Remove(this);
            }

            if (Item != null)
            {
                // Item's collection handler sets Item back to this same object, and the setter's
                // identity check turns that into a no-op.
                if (!Item.ItemStoreInformations.Contains(this))
                {
                    Item.ItemStoreInformations.Add(this);
                }
                if (ItemID != Item.ItemID)
                {
                    ItemID = Item.ItemID;
                }
            }
        }

        private void FixupStore(Store previousValue)
        {
            if (previousValue != null && previousValue.ItemStoreInformations.Contains(this))
            {
                previousValue.ItemStoreInformations.Remove(this);
            }

            if (Store != null)
            {
                if (!Store.ItemStoreInformations.Contains(this))
                {
                    Store.ItemStoreInformations.Add(this);
                }
                if (StoreID != Store.StoreID)
                {
                    StoreID = Store.StoreID;
                }
            }
        }
    }
}
