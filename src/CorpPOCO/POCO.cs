/*
 * Defines entity classes deriving from StateTracker whose navigation references, child collections
 * and foreign-key properties keep each other consistent in memory. Setting a reference on a child
 * runs a Fixup method. That method removes the child from the old parent's collection, adds it to
 * the new parent's collection and copies the parent's key values into the child. Parent
 * collections raise CollectionChanged, and their handlers point added children at the parent and
 * release removed children that still point at it. The ReferenceEquals guards in the reference
 * setters stop the two sides from calling each other without end. Changing a parent's key pushes
 * the value into its children, while changing a child's key to a value its parent does not hold
 * detaches that parent; a few classes are plain property holders with no fixup.
 */
namespace CorpPOCO
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data.Entity;
    using System.Linq;
    using POCO;

    /// <summary>
    /// Links one StoreTransfer to an optional StoreTransferGroup, InventoryBalance and
    /// TransferRequest, the last matched on two key parts (TransferRequestID plus
    /// TransferRequestLocation). Its nullable keys can be nulled by fixup, which _settingFK holds
    /// back while a key setter is running.
    /// </summary>
    public class StoreTransferAssociation : StateTracker
    {
        /// <summary>
        /// Key fields mirror the keys of the referenced entities. The Fixup methods copy into them,
        /// and the key setters drop a reference whose key no longer matches.
        /// </summary>
        private Int32 _storeTransferID;
        private Nullable<Int32> _storeTransferGroupID;
        private Nullable<Int32> _transferRequestID;
        private String _transferRequestLocation;
        private Nullable<Int32> _inventoryBalanceID;
        private InventoryBalance _inventoryBalance;
        private StoreTransferGroup _storeTransferGroup;
        private StoreTransfer _storeTransfer;
        private TransferRequest _transferRequest;
        /// <summary>
        /// True while any key setter runs. A setter that drops a mismatched reference triggers a
        /// fixup, and this flag stops that fixup from writing null into the key being changed. Each
        /// setter resets it in a finally block, so it is cleared even if the fixup throws.
        /// </summary>
        private bool _settingFK = false;

        public Int32 StoreTransferID
        {
            get
            {
                return _storeTransferID;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    // Equal values do nothing. Example: attached transfer has StoreTransferID 4
                    // and value is 9, so the reference is set to null, FixupStoreTransfer clears
                    // the old transfer's back-reference, and the key becomes 9.
                    if (_storeTransferID != value)
                    {
                        if (this.StoreTransfer != null && this.StoreTransfer.StoreTransferID != value)
                        {
                            this.StoreTransfer = null;
                        }
                        _storeTransferID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public Nullable<Int32> StoreTransferGroupID
        {
            get
            {
                return _storeTransferGroupID;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    // Dropping the group removes this association from the old group's collection.
                    // Because _settingFK is true, FixupStoreTransferGroup skips its null branch,
                    // and the new key value is what remains.
                    if (_storeTransferGroupID != value)
                    {
                        if (this.StoreTransferGroup != null && this.StoreTransferGroup.StoreTransferGroupID != value)
                        {
                            this.StoreTransferGroup = null;
                        }
                        _storeTransferGroupID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public Nullable<Int32> TransferRequestID
        {
            get
            {
                return _transferRequestID;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    // Only the ID half of the request key changes here; the location half is left
                    // as it was.
                    if (_transferRequestID != value)
                    {
                        if (this.TransferRequest != null && this.TransferRequest.TransferRequestID != value)
                        {
                            // The field is cleared before the fixup, so the removal event from the
                            // old request's collection finds this association no longer pointing
                            // at that request and does not reassign it. skipKeys, together with
                            // _settingFK, keeps the fixup from nulling both key parts. Example:
                            // linked to request 5 at location A, setting 7 detaches the request,
                            // keeps location A and stores 7.
                            var previousTransferRequest = _transferRequest;
                            _transferRequest = null;
                            FixupTransferRequest(previousTransferRequest, skipKeys: true);
                        }
                        _transferRequestID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public String TransferRequestLocation
        {
            get
            {
                return _transferRequestLocation;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_transferRequestLocation != value)
                    {
                        // Same detach as in TransferRequestID, triggered when the new location
                        // differs from the attached request's LocationCreated; the stored
                        // TransferRequestID is left unchanged.
                        if (this.TransferRequest != null && this.TransferRequest.LocationCreated != value)
                        {
                            var previousTransferRequest = _transferRequest;
                            _transferRequest = null;
                            FixupTransferRequest(previousTransferRequest, skipKeys: true);
                        }
                        _transferRequestLocation = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public Nullable<Int32> InventoryBalanceID
        {
            get
            {
                return _inventoryBalanceID;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_inventoryBalanceID != value)
                    {
                        // Example: attached balance has key 12 and value is 20, so the reference
                        // is cleared, the association leaves that balance's collection, and the
                        // key becomes 20 rather than null.
                        if (this.InventoryBalance != null && this.InventoryBalance.InventoryBalanceID != value)
                        {
                            this.InventoryBalance = null;
                        }
                        _inventoryBalanceID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public InventoryBalance InventoryBalance
        {
            get
            {
                return _inventoryBalance;
            }
            set
            {
                // Only a different object starts a fixup. Reassigning the same balance, or null
                // when already null, returns here without touching any collection.
                if (!ReferenceEquals(_inventoryBalance, value))
                {
                    // The previous value is captured before the field changes so the fixup can
                    // detach from it after the new value is in place.
                    var previousValue = _inventoryBalance;
                    _inventoryBalance = value;
                    FixupInventoryBalance(previousValue);
                }
            }
        }

        public StoreTransferGroup StoreTransferGroup
        {
            get
            {
                return _storeTransferGroup;
            }
            set
            {
                // When FixupStoreTransferGroup adds this association to the group's collection,
                // the group's CollectionChanged handler assigns StoreTransferGroup to that same
                // group. This reference check makes that nested call return at once.
                if (!ReferenceEquals(_storeTransferGroup, value))
                {
                    var previousValue = _storeTransferGroup;
                    _storeTransferGroup = value;
                    FixupStoreTransferGroup(previousValue);
                }
            }
        }

        public StoreTransfer StoreTransfer
        {
            get
            {
                return _storeTransfer;
            }
            set
            {
                // StoreTransfer points back through a single StoreTransferAssociation reference
                // rather than a collection, so the fixup sets and clears that reference.
                if (!ReferenceEquals(_storeTransfer, value))
                {
                    var previousValue = _storeTransfer;
                    _storeTransfer = value;
                    FixupStoreTransfer(previousValue);
                }
            }
        }

        public TransferRequest TransferRequest
        {
            get
            {
                return _transferRequest;
            }
            set
            {
                if (!ReferenceEquals(_transferRequest, value))
                {
                    // Setting the reference directly goes through the full fixup with skipKeys
                    // false. Assigning null therefore clears both TransferRequestID and
                    // TransferRequestLocation unless a key setter is running.
                    var previousValue = _transferRequest;
                    _transferRequest = value;
                    FixupTransferRequest(previousValue);
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Detaches from the previous balance's collection, attaches to the current balance and
        /// copies its InventoryBalanceID. When the reference is cleared directly, e.g.
        /// InventoryBalance = null with key 12, the key becomes null too. When the clear came from
        /// the InventoryBalanceID setter, _settingFK skips that step so the new key survives.
        /// </summary>
        private void FixupInventoryBalance(InventoryBalance previousValue)
        {
            if (previousValue != null && previousValue.StoreTransferAssociations.Contains(this))
            {
                previousValue.StoreTransferAssociations.Remove(this);
            }

            if (InventoryBalance != null)
            {
                // The Contains checks keep the association from being listed twice and avoid a
                // removal event for an item not present.
                if (!InventoryBalance.StoreTransferAssociations.Contains(this))
                {
                    InventoryBalance.StoreTransferAssociations.Add(this);
                }
                // Copying the key runs the InventoryBalanceID setter. It finds the attached
                // balance already holds this ID, so the reference is kept.
                if (InventoryBalanceID != InventoryBalance.InventoryBalanceID)
                {
                    InventoryBalanceID = InventoryBalance.InventoryBalanceID;
                }
            }
            else if (!_settingFK)
            {
                InventoryBalanceID = null;
            }
        }

        /// <summary>
        /// Same detach, attach, copy and conditional null steps as FixupInventoryBalance, applied
        /// to the group's StoreTransferAssociations collection and StoreTransferGroupID.
        /// </summary>
        private void FixupStoreTransferGroup(StoreTransferGroup previousValue)
        {
            if (previousValue != null && previousValue.StoreTransferAssociations.Contains(this))
            {
                previousValue.StoreTransferAssociations.Remove(this);
            }

            if (StoreTransferGroup != null)
            {
                if (!StoreTransferGroup.StoreTransferAssociations.Contains(this))
                {
                    StoreTransferGroup.StoreTransferAssociations.Add(this);
                }
                if (StoreTransferGroupID != StoreTransferGroup.StoreTransferGroupID)
                {
                    StoreTransferGroupID = StoreTransferGroup.StoreTransferGroupID;
                }
            }
            else if (!_settingFK)
            {
                StoreTransferGroupID = null;
            }
        }

        private void FixupStoreTransfer(StoreTransfer previousValue)
        {
            // The old transfer's back-reference is cleared only if it still points here, so a
            // transfer already linked to another association is left alone.
            if (previousValue != null && previousValue.StoreTransferAssociation == this)
            {
                previousValue.StoreTransferAssociation = null;
            }

            // There is no null branch: StoreTransferID is a non-nullable Int32, so detaching the
            // transfer keeps the last key value.
            if (StoreTransfer != null)
            {
                StoreTransfer.StoreTransferAssociation = this;
                if (StoreTransferID != StoreTransfer.StoreTransferID)
                {
                    StoreTransferID = StoreTransfer.StoreTransferID;
                }
            }
        }

        /// <summary>
        /// Keeps the association in the request's StoreTransferAssociations collection and copies
        /// both key parts. skipKeys lets the key setters detach a request without the else branch
        /// wiping the other key part.
        /// </summary>
        private void FixupTransferRequest(TransferRequest previousValue, bool skipKeys = false)
        {
            if (previousValue != null && previousValue.StoreTransferAssociations.Contains(this))
            {
                previousValue.StoreTransferAssociations.Remove(this);
            }

            if (TransferRequest != null)
            {
                if (!TransferRequest.StoreTransferAssociations.Contains(this))
                {
                    TransferRequest.StoreTransferAssociations.Add(this);
                }
                // The ID is copied first. The TransferRequestID setter sees that the attached
                // request already has this ID and keeps the reference; the location copy below
                // behaves the same way. Example: request (5, "B") gives TransferRequestID 5 and
                // TransferRequestLocation "B".
                if (TransferRequestID != TransferRequest.TransferRequestID)
                {
                    TransferRequestID = TransferRequest.TransferRequestID;
                }
                if (TransferRequestLocation != TransferRequest.LocationCreated)
                {
                    TransferRequestLocation = TransferRequest.LocationCreated;
                }
            }
            else if (!_settingFK && !skipKeys)
            {
                TransferRequestID = null;
                TransferRequestLocation = null;
            }
        }

        #endregion

    }

    /// <summary>
    /// Parent of StoreTransferAssociation entries. Its key is pushed into every listed association,
    /// and its collection handler sets or clears each association's group reference.
    /// </summary>
    public class StoreTransferGroup : StateTracker
    {
        private Int32 _storeTransferGroupID;
        private FixupCollection<StoreTransferAssociation> _storeTransferAssociations;

        public Int32 StoreTransferGroupID
        {
            get
            {
                return _storeTransferGroupID;
            }
            set
            {
                if (_storeTransferGroupID != value)
                {
                    // The field is set before the loop so each association's StoreTransferGroupID
                    // setter finds its group already holding the new value and keeps the link.
                    // Example: changing 3 to 8 rewrites every listed association's key to 8.
                    _storeTransferGroupID = value;
                    foreach (StoreTransferAssociation item in StoreTransferAssociations)
                    {
                        item.StoreTransferGroupID = value;
                    }
                }
            }
        }
        public String Source { get; set; }
        public Nullable<DateTime> DateCompleted { get; set; }

        public FixupCollection<StoreTransferAssociation> StoreTransferAssociations
        {
            get
            {
                // The collection is created on first read and subscribed at once, so a collection
                // returned from this getter reports its changes to FixupStoreTransferAssociations.
                if (_storeTransferAssociations == null)
                {
                    _storeTransferAssociations = new FixupCollection<StoreTransferAssociation>();
                    _storeTransferAssociations.CollectionChanged += FixupStoreTransferAssociations;
                }
                return _storeTransferAssociations;
            }
            set
            {
                // Moves the handler from the old collection to the new one. Items already inside
                // the new collection are not re-pointed here; only later change events reach the
                // handler.
                if (!ReferenceEquals(_storeTransferAssociations, value))
                {
                    if (_storeTransferAssociations != null)
                    {
                        _storeTransferAssociations.CollectionChanged -= FixupStoreTransferAssociations;
                    }
                    _storeTransferAssociations = value;
                    if (_storeTransferAssociations != null)
                    {
                        _storeTransferAssociations.CollectionChanged += FixupStoreTransferAssociations;
                    }
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Added items are pointed at this group, which runs their fixup and copies the key.
        /// Removed items are released only if they still point here, so an item already moved to
        /// another group keeps that link.
        /// </summary>
        private void FixupStoreTransferAssociations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (StoreTransferAssociation item in e.NewItems)
                {
                    item.StoreTransferGroup = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (StoreTransferAssociation item in e.OldItems)
                {
                    if (ReferenceEquals(item.StoreTransferGroup, this))
                    {
                        item.StoreTransferGroup = null;
                    }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Child of StoreTransfer through StoreTransferItems. Its key is a non-nullable Int32, so it
    /// has no _settingFK flag and its fixup never nulls the key.
    /// </summary>
    public class StoreTransferItem : StateTracker
    {
        private Int32 _storeTransferID;
        private StoreTransfer _storeTransfer;

        public Int32 StoreTransferID
        {
            get
            {
                return _storeTransferID;
            }
            set
            {
                if (_storeTransferID != value)
                {
                    // A key that no longer matches the attached transfer drops the reference. The
                    // fixup then removes this item from that transfer's StoreTransferItems and the
                    // new key is stored.
                    if (this.StoreTransfer != null && this.StoreTransfer.StoreTransferID != value)
                    {
                        this.StoreTransfer = null;
                    }
                    _storeTransferID = value;
                }
            }
        }
        public String ItemID { get; set; }
        public Decimal NewQuantity { get; set; }
        public Decimal UsedQuantity { get; set; }
        public Decimal NewCost { get; set; }
        public Decimal UsedCost { get; set; }
        public Decimal NewQuantityRequested { get; set; }
        public Decimal UsedQuantityRequested { get; set; }
        public Decimal NewQuantityReceived { get; set; }
        public Decimal UsedQuantityReceived { get; set; }

        public StoreTransfer StoreTransfer
        {
            get
            {
                return _storeTransfer;
            }
            set
            {
                if (!ReferenceEquals(_storeTransfer, value))
                {
                    var previousValue = _storeTransfer;
                    _storeTransfer = value;
                    FixupStoreTransfer(previousValue);
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Detaches from the previous transfer's collection, joins the current one if absent and
        /// copies its StoreTransferID. After a detach the key keeps its last value.
        /// </summary>
        private void FixupStoreTransfer(StoreTransfer previousValue)
        {
            if (previousValue != null && previousValue.StoreTransferItems.Contains(this))
            {
                previousValue.StoreTransferItems.Remove(this);
            }

            if (StoreTransfer != null)
            {
                if (!StoreTransfer.StoreTransferItems.Contains(this))
                {
                    StoreTransfer.StoreTransferItems.Add(this);
                }
                if (StoreTransferID != StoreTransfer.StoreTransferID)
                {
                    StoreTransferID = StoreTransfer.StoreTransferID;
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Parent of AssignedTask entries. Both TaskID and Source are pushed into each assigned task,
    /// and the collection handler sets or clears each task's Task reference.
    /// </summary>
    public class Task : StateTracker
    {
        private Int32 _taskID;
        private String _source;
        private FixupCollection<AssignedTask> _assignedTasks;

        public Int32 TaskID
        {
            get
            {
                return _taskID;
            }
            set
            {
                if (_taskID != value)
                {
                    // The field is set before the loop, matching the other parent key setters, so
                    // each assigned task receives the value this task now holds.
                    _taskID = value;
                    foreach (AssignedTask item in AssignedTasks)
                    {
                        item.TaskID = value;
                    }
                }
            }
        }
        public String Source
        {
            get
            {
                return _source;
            }
            set
            {
                // Source is pushed to the children the same way as TaskID, so both values stay
                // aligned with the parent.
                if (_source != value)
                {
                    _source = value;
                    foreach (AssignedTask item in AssignedTasks)
                    {
                        item.Source = value;
                    }
                }
            }
        }
        public String Type { get; set; }
        public String Object { get; set; }
        public String ObjectID { get; set; }
        public DateTime Date { get; set; }

        public FixupCollection<AssignedTask> AssignedTasks
        {
            get
            {
                if (_assignedTasks == null)
                {
                    _assignedTasks = new FixupCollection<AssignedTask>();
                    _assignedTasks.CollectionChanged += FixupAssignedTasks;
                }
                return _assignedTasks;
            }
            set
            {
                if (!ReferenceEquals(_assignedTasks, value))
                {
                    if (_assignedTasks != null)
                    {
                        _assignedTasks.CollectionChanged -= FixupAssignedTasks;
                    }
                    _assignedTasks = value;
                    if (_assignedTasks != null)
                    {
                        _assignedTasks.CollectionChanged += FixupAssignedTasks;
                    }
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Added tasks are pointed at this task. Removed tasks are released only if they still
        /// reference this instance.
        /// </summary>
        private void FixupAssignedTasks(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (AssignedTask item in e.NewItems)
                {
                    item.Task = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (AssignedTask item in e.OldItems)
                {
                    if (ReferenceEquals(item.Task, this))
                    {
                        item.Task = null;
                    }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Plain property holder with no references to other entities and no fixup logic.
    /// </summary>
    public class TempCust : StateTracker
    {
        public String CustomerID { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Company { get; set; }
        public String DiscountLevel { get; set; }
        public Decimal DiscountPercent { get; set; }
        public Boolean AccountActive { get; set; }
        public Nullable<DateTime> DateOpened { get; set; }
        public Nullable<Decimal> Balance { get; set; }
        public Nullable<Decimal> CreditLimit { get; set; }
        public Boolean TaxExempt { get; set; }
        public String LocationCreated { get; set; }
        public DateTime DateCreated { get; set; }
        public String Address1 { get; set; }
        public String Address2 { get; set; }
        public String City { get; set; }
        public String State { get; set; }
        public String Zip { get; set; }
        public String ShippingFirstName { get; set; }
        public String ShippingLastName { get; set; }
        public String ShippingCompany { get; set; }
        public String ShippingAddress1 { get; set; }
        public String ShippingAddress2 { get; set; }
        public String ShippingCity { get; set; }
        public String ShippingState { get; set; }
        public String ShippingZip { get; set; }
        public String Phone1 { get; set; }
        public String Phone2 { get; set; }
        public String Phone3 { get; set; }
        public String Fax { get; set; }
        public String Email1 { get; set; }
        public String Email2 { get; set; }
        public String Website { get; set; }
        public String Notes { get; set; }
        public Boolean Active { get; set; }
        public String DCItemID { get; set; }
        public String DCNumber { get; set; }
        public Nullable<DateTime> DCExpDate { get; set; }
        public Int32 TransID { get; set; }
    }

    /// <summary>
    /// Two string columns and no fixup logic.
    /// </summary>
    public class Test : StateTracker
    {
        public String Col1 { get; set; }
        public String Col2 { get; set; }
    }

    /// <summary>
    /// Parent keyed by TransferRequestID plus LocationCreated. Both parts are pushed into its
    /// StoreTransferAssociation and TransferRequestItem children, and each collection has its own
    /// handler.
    /// </summary>
    public class TransferRequest : StateTracker
    {
        private Int32 _transferRequestID;
        private String _locationCreated;
        private FixupCollection<StoreTransferAssociation> _storeTransferAssociations;
        private FixupCollection<TransferRequestItem> _transferRequestItems;

        public Int32 TransferRequestID
        {
            get
            {
                return _transferRequestID;
            }
            set
            {
                if (_transferRequestID != value)
                {
                    // Both child sets receive the new ID after the field changes, so their key
                    // setters see a matching parent and keep the link.
                    _transferRequestID = value;
                    foreach (StoreTransferAssociation item in StoreTransferAssociations)
                    {
                        item.TransferRequestID = value;
                    }
                    foreach (TransferRequestItem item in TransferRequestItems)
                    {
                        item.TransferRequestID = value;
                    }
                }
            }
        }
        public String LocationCreated
        {
            get
            {
                return _locationCreated;
            }
            set
            {
                if (_locationCreated != value)
                {
                    // The location half of the key is pushed the same way. Associations store it
                    // as TransferRequestLocation, items as LocationCreated.
                    _locationCreated = value;
                    foreach (StoreTransferAssociation item in StoreTransferAssociations)
                    {
                        item.TransferRequestLocation = value;
                    }
                    foreach (TransferRequestItem item in TransferRequestItems)
                    {
                        item.LocationCreated = value;
                    }
                }
            }
        }
        public Nullable<DateTime> DateCompleted { get; set; }
        public Nullable<DateTime> DateFilled { get; set; }

        public FixupCollection<StoreTransferAssociation> StoreTransferAssociations
        {
            get
            {
                // Created lazily and subscribed at once. The TransferRequestItems getter below
                // follows the same pattern with its own handler.
                if (_storeTransferAssociations == null)
                {
                    _storeTransferAssociations = new FixupCollection<StoreTransferAssociation>();
                    _storeTransferAssociations.CollectionChanged += FixupStoreTransferAssociations;
                }
                return _storeTransferAssociations;
            }
            set
            {
                if (!ReferenceEquals(_storeTransferAssociations, value))
                {
                    if (_storeTransferAssociations != null)
                    {
                        _storeTransferAssociations.CollectionChanged -= FixupStoreTransferAssociations;
                    }
                    _storeTransferAssociations = value;
                    if (_storeTransferAssociations != null)
                    {
                        _storeTransferAssociations.CollectionChanged += FixupStoreTransferAssociations;
                    }
                }
            }
        }

        public FixupCollection<TransferRequestItem> TransferRequestItems
        {
            get
            {
                if (_transferRequestItems == null)
                {
                    _transferRequestItems = new FixupCollection<TransferRequestItem>();
                    _transferRequestItems.CollectionChanged += FixupTransferRequestItems;
                }
                return _transferRequestItems;
            }
            set
            {
                // Moves the handler between collections. Items already in the new collection are
                // not re-pointed by this setter.
                if (!ReferenceEquals(_transferRequestItems, value))
                {
                    if (_transferRequestItems != null)
                    {
                        _transferRequestItems.CollectionChanged -= FixupTransferRequestItems;
                    }
                    _transferRequestItems = value;
                    if (_transferRequestItems != null)
                    {
                        _transferRequestItems.CollectionChanged += FixupTransferRequestItems;
                    }
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Pointing an added association here runs its fixup, which copies both key parts. Removed
        /// ones are released only if still attached to this request, and that release nulls their
        /// keys unless a key setter is running.
        /// </summary>
        private void FixupStoreTransferAssociations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (StoreTransferAssociation item in e.NewItems)
                {
                    item.TransferRequest = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (StoreTransferAssociation item in e.OldItems)
                {
                    if (ReferenceEquals(item.TransferRequest, this))
                    {
                        item.TransferRequest = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for items. Releasing an item clears only its reference, because
        /// TransferRequestItem's fixup has no null branch.
        /// </summary>
        private void FixupTransferRequestItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TransferRequestItem item in e.NewItems)
                {
                    item.TransferRequest = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (TransferRequestItem item in e.OldItems)
                {
                    if (ReferenceEquals(item.TransferRequest, this))
                    {
                        item.TransferRequest = null;
                    }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Child of TransferRequest matched on two key parts. Changing either part to a value the
    /// attached request does not hold drops the reference.
    /// </summary>
    public class TransferRequestItem : StateTracker
    {
        private Int32 _transferRequestID;
        private String _locationCreated;
        private TransferRequest _transferRequest;

        public Int32 TransferRequestID
        {
            get
            {
                return _transferRequestID;
            }
            set
            {
                if (_transferRequestID != value)
                {
                    // The reference is dropped before the new ID is stored. Its fixup removes this
                    // item from the old request's TransferRequestItems.
                    if (this.TransferRequest != null && this.TransferRequest.TransferRequestID != value)
                    {
                        this.TransferRequest = null;
                    }
                    _transferRequestID = value;
                }
            }
        }
        public String LocationCreated
        {
            get
            {
                return _locationCreated;
            }
            set
            {
                if (_locationCreated != value)
                {
                    // Example: item linked to request (5, "A"); setting LocationCreated to "B"
                    // detaches the request, removes the item from its collection and keeps
                    // TransferRequestID 5.
                    if (this.TransferRequest != null && this.TransferRequest.LocationCreated != value)
                    {
                        this.TransferRequest = null;
                    }
                    _locationCreated = value;
                }
            }
        }
        public String ItemID { get; set; }
        public Decimal NewQuantity { get; set; }
        public Decimal UsedQuantity { get; set; }
        public Decimal NewQuantityTransferred { get; set; }
        public Decimal UsedQuantityTransferred { get; set; }

        public TransferRequest TransferRequest
        {
            get
            {
                return _transferRequest;
            }
            set
            {
                if (!ReferenceEquals(_transferRequest, value))
                {
                    var previousValue = _transferRequest;
                    _transferRequest = value;
                    FixupTransferRequest(previousValue);
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Detaches from the previous request's collection, joins the current one if absent and
        /// copies both key parts. Detaching leaves both keys at their last values.
        /// </summary>
        private void FixupTransferRequest(TransferRequest previousValue)
        {
            if (previousValue != null && previousValue.TransferRequestItems.Contains(this))
            {
                previousValue.TransferRequestItems.Remove(this);
            }

            if (TransferRequest != null)
            {
                if (!TransferRequest.TransferRequestItems.Contains(this))
                {
                    TransferRequest.TransferRequestItems.Add(this);
                }
                // The ID is copied before the location. Each key setter finds the attached request
                // already holding that value, so the reference survives both copies.
                if (TransferRequestID != TransferRequest.TransferRequestID)
                {
                    TransferRequestID = TransferRequest.TransferRequestID;
                }
                if (LocationCreated != TransferRequest.LocationCreated)
                {
                    LocationCreated = TransferRequest.LocationCreated;
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Vendor holds three separate Item collections. Items, Items1 and Items2 are tied through
    /// their handlers to Item.Vendor, Item.Vendor1 and Item.Vendor2 respectively.
    /// </summary>
    public class Vendor : StateTracker
    {
        private String _vendorID;
        private FixupCollection<Item> _items;
        private FixupCollection<Item> _items1;
        private FixupCollection<Item> _items2;

        public String VendorID
        {
            get
            {
                return _vendorID;
            }
            set
            {
                if (_vendorID != value)
                {
                    // Only entries of Items receive the new VendorID. Items1 and Items2 are not
                    // iterated here.
                    _vendorID = value;
                    foreach (Item item in Items)
                    {
                        item.VendorID = value;
                    }
                }
            }
        }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String Company { get; set; }
        public String Address { get; set; }
        public String Address2 { get; set; }
        public String City { get; set; }
        public String State { get; set; }
        public String Zip { get; set; }
        public String Phone { get; set; }
        public String Phone2 { get; set; }
        public String Phone3 { get; set; }
        public String Fax { get; set; }
        public String Email { get; set; }
        public String Email2 { get; set; }
        public String TaxID { get; set; }
        public String Terms { get; set; }
        public Nullable<Decimal> Commission { get; set; }
        public Nullable<Decimal> Rent { get; set; }
        public Decimal DefaultDiscount { get; set; }
        public Boolean UseDiscount { get; set; }

        public FixupCollection<Item> Items
        {
            get
            {
                // Created lazily and subscribed at once. Items1 and Items2 follow the same
                // pattern, each with its own handler.
                if (_items == null)
                {
                    _items = new FixupCollection<Item>();
                    _items.CollectionChanged += FixupItems;
                }
                return _items;
            }
            set
            {
                // Moves the handler between collections. Entries already in the new collection are
                // not re-pointed by this setter.
                if (!ReferenceEquals(_items, value))
                {
                    if (_items != null)
                    {
                        _items.CollectionChanged -= FixupItems;
                    }
                    _items = value;
                    if (_items != null)
                    {
                        _items.CollectionChanged += FixupItems;
                    }
                }
            }
        }

        public FixupCollection<Item> Items1
        {
            get
            {
                if (_items1 == null)
                {
                    _items1 = new FixupCollection<Item>();
                    _items1.CollectionChanged += FixupItems1;
                }
                return _items1;
            }
            set
            {
                if (!ReferenceEquals(_items1, value))
                {
                    if (_items1 != null)
                    {
                        _items1.CollectionChanged -= FixupItems1;
                    }
                    _items1 = value;
                    if (_items1 != null)
                    {
                        _items1.CollectionChanged += FixupItems1;
                    }
                }
            }
        }

        public FixupCollection<Item> Items2
        {
            get
            {
                if (_items2 == null)
                {
                    _items2 = new FixupCollection<Item>();
                    _items2.CollectionChanged += FixupItems2;
                }
                return _items2;
            }
            set
            {
                if (!ReferenceEquals(_items2, value))
                {
                    if (_items2 != null)
                    {
                        _items2.CollectionChanged -= FixupItems2;
                    }
                    _items2 = value;
                    if (_items2 != null)
                    {
                        _items2.CollectionChanged += FixupItems2;
                    }
                }
            }
        }

        #region Association Fixup

        /// <summary>
        /// Added items get Vendor set to this vendor. Removed items are released only if Vendor
        /// still references this vendor.
        /// </summary>
        private void FixupItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Item item in e.NewItems)
                {
                    item.Vendor = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Item item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vendor, this))
                    {
                        item.Vendor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern through Vendor1, so an item can sit in one vendor's Items1 while its Vendor
        /// points elsewhere.
        /// </summary>
        private void FixupItems1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Item item in e.NewItems)
                {
                    item.Vendor1 = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Item item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vendor1, this))
                    {
                        item.Vendor1 = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern through Vendor2. An added item is re-pointed even if it currently belongs
        /// to another vendor's Items2.
        /// </summary>
        private void FixupItems2(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Item item in e.NewItems)
                {
                    item.Vendor2 = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Item item in e.OldItems)
                {
                    if (ReferenceEquals(item.Vendor2, this))
                    {
                        item.Vendor2 = null;
                    }
                }
            }
        }

        #endregion

    }
}

namespace CommercePOCO
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data.Entity;
    using System.Linq;
    using POCO;

    /// <summary>
    /// Two string identifiers and no fixup logic.
    /// </summary>
    public class AZCategory : StateTracker
    {
        public String CategoryID { get; set; }
        public String V20CatID { get; set; }
    }

    /// <summary>
    /// Three string properties and no references to other entities.
    /// </summary>
    public class AZFeed : StateTracker
    {
        public String FeedID { get; set; }
        public String Status { get; set; }
        public String Type { get; set; }
    }
}
