/*
 * An inventory balance run owns an observable list of store transfer associations linked by
 * InventoryBalanceID. The list's change handler sets each added association's InventoryBalance to
 * this run and clears it on removal when it still points here. Changing InventoryBalanceID
 * rewrites the key on every association held. The list is created on first read with the handler
 * attached, so it is never null when read.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using POCO;

namespace CorpPOCO
{
    public class InventoryBalance : POCO.StateTracker
    {
        #region Primitive Properties
    
        private int _inventoryBalanceID;

        public int InventoryBalanceID
        {
            get { return _inventoryBalanceID; }
            set
            {
                if (_inventoryBalanceID != value)
                {
                    // Assigned before the loop, so when an ID of 0 becomes 15 each association is
                    // rewritten while this run already reports 15. Writing the same number skips
                    // the loop entirely.
                    _inventoryBalanceID = value;
                    foreach (var storeTransferAssociation in StoreTransferAssociations)
                    {
                        storeTransferAssociation.InventoryBalanceID = value;
                    }
                }
            }
        }
    
        public System.DateTime DateRun { get; set; }
        public Nullable<System.DateTime> DateCompleted { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property StoreTransferAssociations for the one-to-many relationship from InventoryBalanceID (InventoryBalance) to InventoryBalanceID (StoreTransferAssociation).
        /// </summary>
    
        private FixupCollection<StoreTransferAssociation> _storeTransferAssociations;

        public FixupCollection<StoreTransferAssociation> StoreTransferAssociations
        {
            get
            {
                if (_storeTransferAssociations == null)
                {
                    // The handler is attached as soon as the list is created, so the very first
                    // Add is already linked back to this run.
                    _storeTransferAssociations = new FixupCollection<StoreTransferAssociation>();
                    _storeTransferAssociations.CollectionChanged += FixupStoreTransferAssociations;
                }
                return _storeTransferAssociations;
            }
            set
            {
                // A replacement list gets the handler, but associations already in it raise no
                // event and keep their previous InventoryBalance, and associations in the old list
                // still reference this run.
                if (!ReferenceEquals(_storeTransferAssociations, value))
                {
                    if (_storeTransferAssociations != null)
                    {
                        _storeTransferAssociations.CollectionChanged -= FixupStoreTransferAssociations;
                    }
                    _storeTransferAssociations = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupStoreTransferAssociations;
                    }
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupStoreTransferAssociations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (StoreTransferAssociation item in e.NewItems)
                {
                    // Every association added, however it arrives, is pointed at this run.
                    item.InventoryBalance = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (StoreTransferAssociation item in e.OldItems)
                {
                    // An association that has since been assigned to a different run is left
                    // alone; only a reference to this run is cleared.
                    if (ReferenceEquals(item.InventoryBalance, this))
                    {
                        item.InventoryBalance = null;
                    }
                }
            }
        }

        #endregion
    }
}
