/*
 * Transfer header that owns its StoreTransferItems and a one-to-one StoreTransferAssociation.
 * Changing StoreTransferID pushes the new value to every item already in the collection. The items
 * collection is created on first read, and its handler sets or clears each item's StoreTransfer.
 * Setting the association points it back at this transfer and unlinks the previous one if it still
 * pointed here. Source and Destination are plain strings, not Store links.
 */
using System;
using POCO;
using System.Collections.Specialized;
using System.Data.Entity.Core.Objects.DataClasses;

namespace CorpPOCO
{
    public class StoreTransfer : StateTracker
    {
        private int _storeTransferID;

        public int StoreTransferID
        {
            get { return _storeTransferID; }
            set 
            { 
                if (_storeTransferID != value) 
                { 
                     _storeTransferID = value; 
                     // Reading StoreTransferItems here creates an empty collection if none exists
                     // yet. Only items present at this moment receive the new ID from this loop.
                     foreach(var item in StoreTransferItems)
                     {
                         item.StoreTransferID = value;
                     }
                }
            }
        }

        public string Source { get; set; }

        public string Destination { get; set; }

        public DateTime? DateCompleted { get; set; }

        public DateTime? DateFilled { get; set; }

        public DateTime? DateReceived { get; set; }

        private StoreTransferAssociation _storeTransferAssociation;

        public StoreTransferAssociation StoreTransferAssociation
        {
            get { return _storeTransferAssociation; }
            set
            {
                if (!ReferenceEquals(_storeTransferAssociation, value))
                {
                    var previousValue = _storeTransferAssociation;
                    _storeTransferAssociation = value;
                    FixupStoreTransferAssociation(previousValue);
                }
            }
        }

        private FixupCollection<StoreTransferItem> _storeTransferItems;

        public FixupCollection<StoreTransferItem> StoreTransferItems
        {
            get
            {
                if (_storeTransferItems == null)
                {
                    // Built on first read so the handler is attached before items are added
                    // through the property.
                    _storeTransferItems = new FixupCollection<StoreTransferItem>();
                    _storeTransferItems.CollectionChanged += FixupStoreTransferItems;
                }
                return _storeTransferItems;
            }
            set
            {
                // Swapping collections moves the handler; items already in the assigned collection
                // are not pointed at this transfer by the setter.
                if (!ReferenceEquals(_storeTransferItems, value))
                {
                    if (_storeTransferItems != null)
                    {
                        _storeTransferItems.CollectionChanged -= FixupStoreTransferItems;
                    }
                    _storeTransferItems = value;
                    if (_storeTransferItems != null)
                    {
                        _storeTransferItems.CollectionChanged += FixupStoreTransferItems;
                    }
                }
            }
        }

        private void FixupStoreTransferAssociation(StoreTransferAssociation previousValue)
        {
            // The previous association is unlinked only if it still refers to this transfer, so
            // one already moved elsewhere keeps its new link.
            if (previousValue != null && ReferenceEquals(previousValue.StoreTransfer, this))
            {
                previousValue.StoreTransfer = null;
            }

            if (StoreTransferAssociation != null)
            {
                StoreTransferAssociation.StoreTransfer = this;
            }
        }

        private void FixupStoreTransferItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (StoreTransferItem item in e.NewItems)
                {
                    item.StoreTransfer = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (StoreTransferItem item in e.OldItems)
                {
                    // A removed item is cleared only while it still points here, so one already
                    // reassigned to another transfer keeps that link.
                    if (ReferenceEquals(item.StoreTransfer, this))
                    {
                        item.StoreTransfer = null;
                    }
                }
            }
        }
    }
}
