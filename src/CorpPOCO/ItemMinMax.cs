/*
 * Holds one item's NewMin, NewMax, UsedMin and UsedMax values for one store, linked to both an
 * Item and a Store. Setting Item or Store stores the reference first. Its Fixup method then moves
 * this row between the old and new parent's ItemMinMaxes and copies the parent's key into ItemID
 * or StoreID. Writing a key that differs from the held parent's key drops that parent. Clearing a
 * reference leaves the key as it was.
 */
using System;
using POCO;
using System.Collections.Generic;

namespace CorpPOCO
{
    public class ItemMinMax : StateTracker
    {
        private string _storeID;

        public string StoreID
        {
            get { return _storeID; }
            set
            {
                if (_storeID != value)
                {
                    // A Store that already has this key, as when FixupStore copies it, is kept.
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
                    if (Item != null && Item.ItemID != value)
                    {
                        Item = null;
                    }
                    _itemID = value;
                }
            }
        }

        public decimal NewMin { get; set; }

        public decimal NewMax { get; set; }

        public decimal UsedMin { get; set; }

        public decimal UsedMax { get; set; }

        private Item _item;

        public Item Item
        {
            get { return _item; }
            set
            {
                if (!ReferenceEquals(_item, value))
                {
                    // Example: moving from item A to item B. _item is already B when FixupItem
                    // runs, so A's collection handler, fired by the Remove, finds B in Item and
                    // does not null it. The Add to B's collection makes B's handler assign B
                    // again, which the identity check ignores.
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
            // The Contains checks make the remove and add happen at most once, whichever side
            // started the change.
            if (previousValue != null && previousValue.ItemMinMaxes.Contains(this))
            {
                previousValue.ItemMinMaxes.Remove(this);
            }

            if (Item != null)
            {
                if (!Item.ItemMinMaxes.Contains(this))
                {
                    Item.ItemMinMaxes.Add(this);
                }
                if (ItemID != Item.ItemID)
                {
                    ItemID = Item.ItemID;
                }
            }
        }

        private void FixupStore(Store previousValue)
        {
            if (previousValue != null && previousValue.ItemMinMaxes.Contains(this))
            {
                previousValue.ItemMinMaxes.Remove(this);
            }

            if (Store != null)
            {
                if (!Store.ItemMinMaxes.Contains(this))
                {
                    Store.ItemMinMaxes.Add(this);
                }
                if (StoreID != Store.StoreID)
                {
                    StoreID = Store.StoreID;
                }
            }
        }
    }
}
