/*
 * Entity classes for orders, order items, shipments, shipment items, shipping addresses and
 * settings that keep two-way links consistent in memory. Setting a child's reference removes the
 * child from the old parent's collection, adds it to the new one and copies the parent's key into
 * the child's ID property. Adding to or removing from a parent collection raises
 * CollectionChanged, whose handler sets or clears the child's reference and so re-enters that
 * setter; ReferenceEquals and Contains guards end the loop. A parent's key change is pushed to its
 * children, and a child whose ID stops matching its referenced parent drops that reference.
 */
#pragma warning disable 1591

namespace CommercePOCO
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using POCO;

    // CommerceOrder
    public class CommerceOrder: POCO.StateTracker
    {
        // Primitive properties
        private int _orderID;
        /// <summary>
        /// Key shared with every child collection of this order. On change it is copied into each
        /// child, whose own OrderID setter compares the value against this order's OrderID and,
        /// finding them equal, keeps its link.
        /// </summary>
        public int OrderID
        {
            get { return _orderID; }
            set
            {
                // Setting the same value is a no-op, so children are not revisited.
                if (_orderID != value)
                {
                    // Must be stored before the loops: if children compared against the old value
                    // they would see a mismatch, drop their CommerceOrder link and be removed from
                    // these collections.
                    _orderID = value;
            
                    // Delegate key property value to children. Addresses and shipments come
                    // first, so the items and shipments linked to them still match and keep those
                    // links.
                    foreach (var commerceShippingAddress in CommerceShippingAddresses)
                    {
                        commerceShippingAddress.OrderID = value;
                    }
                    foreach (var commerceShipment in CommerceShipments)
                    {
                        commerceShipment.OrderID = value;
                    }
                    // Example: order 5 becomes 7. Addresses and shipments already read 7 here, so
                    // an item whose order and address both belong to this order finds 7 == 7 in
                    // both checks and keeps both links.
                    foreach (var commerceOrderItem in CommerceOrderItems)
                    {
                        commerceOrderItem.OrderID = value;
                    }
                    // Shipment items also compare against their CommerceShipment's OrderID, which
                    // the shipment loop above has already updated; a shipment's OrderID change is
                    // not passed on to its own items, so only this loop reaches them.
                    foreach (var commerceShipmentItem in CommerceShipmentItems)
                    {
                        commerceShipmentItem.OrderID = value;
                    }
                }
            }
        }
        public System.DateTime DateOrdered { get; set; }
        public System.DateTime DateModified { get; set; }
        public string Status { get; set; }
        public int ItemsShipped { get; set; }
        public decimal SubtotalExcludingTax { get; set; }
        public decimal SubtotalTax { get; set; }
        public decimal ShippingCostIncludingTax { get; set; }
        public decimal HandlingCostIncludingTax { get; set; }
        public decimal WrappingCostIncludingTax { get; set; }
        public bool ModifiedAtStore { get; set; }
        public bool New { get; set; }

        // Navigation properties
        private FixupCollection<CommerceOrderItem> _commerceOrderItems;
        /// <summary>
        /// Created on first read and subscribed to FixupCommerceOrderItems, so the getter never
        /// returns null and each Add or Remove through it links or unlinks the item.
        /// </summary>
        public FixupCollection<CommerceOrderItem> CommerceOrderItems
        {
            get
            {
                if (_commerceOrderItems == null)
                {
                    _commerceOrderItems = new FixupCollection<CommerceOrderItem>();
                    _commerceOrderItems.CollectionChanged += FixupCommerceOrderItems;
                }
                return _commerceOrderItems;
            }
            set
            {
                // Replacing the collection only moves the handler subscription; items already in
                // the old or new collection are not relinked, so their CommerceOrder values stay
                // as they were. Assigning null makes the next read create a fresh empty
                // collection.
                if (!ReferenceEquals(_commerceOrderItems, value))
                {
                    if (_commerceOrderItems != null)
                    {
                        _commerceOrderItems.CollectionChanged -= FixupCommerceOrderItems;
                    }
                    _commerceOrderItems = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceOrderItems;
                    }
                }
            }
        }
        private FixupCollection<CommerceShipmentItem> _commerceShipmentItems;
        /// <summary>
        /// Same lazy creation and handler swap as CommerceOrderItems, wired to
        /// FixupCommerceShipmentItems.
        /// </summary>
        public FixupCollection<CommerceShipmentItem> CommerceShipmentItems
        {
            get
            {
                if (_commerceShipmentItems == null)
                {
                    _commerceShipmentItems = new FixupCollection<CommerceShipmentItem>();
                    _commerceShipmentItems.CollectionChanged += FixupCommerceShipmentItems;
                }
                return _commerceShipmentItems;
            }
            set
            {
                if (!ReferenceEquals(_commerceShipmentItems, value))
                {
                    if (_commerceShipmentItems != null)
                    {
                        _commerceShipmentItems.CollectionChanged -= FixupCommerceShipmentItems;
                    }
                    _commerceShipmentItems = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceShipmentItems;
                    }
                }
            }
        }
        private FixupCollection<CommerceShipment> _commerceShipments;
        /// <summary>
        /// Same lazy creation and handler swap, wired to FixupCommerceShipments.
        /// </summary>
        public FixupCollection<CommerceShipment> CommerceShipments
        {
            get
            {
                if (_commerceShipments == null)
                {
                    _commerceShipments = new FixupCollection<CommerceShipment>();
                    _commerceShipments.CollectionChanged += FixupCommerceShipments;
                }
                return _commerceShipments;
            }
            set
            {
                if (!ReferenceEquals(_commerceShipments, value))
                {
                    if (_commerceShipments != null)
                    {
                        _commerceShipments.CollectionChanged -= FixupCommerceShipments;
                    }
                    _commerceShipments = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceShipments;
                    }
                }
            }
        }
        private FixupCollection<CommerceShippingAddress> _commerceShippingAddresses;
        /// <summary>
        /// Same lazy creation and handler swap, wired to FixupCommerceShippingAddresses.
        /// </summary>
        public FixupCollection<CommerceShippingAddress> CommerceShippingAddresses
        {
            get
            {
                if (_commerceShippingAddresses == null)
                {
                    _commerceShippingAddresses = new FixupCollection<CommerceShippingAddress>();
                    _commerceShippingAddresses.CollectionChanged += FixupCommerceShippingAddresses;
                }
                return _commerceShippingAddresses;
            }
            set
            {
                if (!ReferenceEquals(_commerceShippingAddresses, value))
                {
                    if (_commerceShippingAddresses != null)
                    {
                        _commerceShippingAddresses.CollectionChanged -= FixupCommerceShippingAddresses;
                    }
                    _commerceShippingAddresses = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceShippingAddresses;
                    }
                }
            }
        }

        // Association fixup
        private void FixupCommerceOrderItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added items arrive in NewItems and are pointed at this order; removed ones arrive in
            // OldItems and are unlinked; a Replace fills both. FixupCollection clears by single
            // removals, so a clear also arrives here as OldItems rather than as a Reset with
            // neither list.
            if (e.NewItems != null)
            {
                foreach (CommerceOrderItem item in e.NewItems)
                {
                    // Re-enters CommerceOrderItem.CommerceOrder: the item leaves its previous
                    // order's collection, finds itself already in this one so is not added again,
                    // and takes this order's OrderID.
                    item.CommerceOrder = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceOrderItem item in e.OldItems)
                {
                    // The item may already point elsewhere: when its setter moves it from order A
                    // to B, the field reads B before A's collection removes it, so A's handler
                    // sees B here and leaves the link alone.
                    if (ReferenceEquals(item.CommerceOrder, this))
                    {
                        // Clearing re-enters the item's setter; the item is already gone from this
                        // collection, so its fixup removes nothing, and its OrderID keeps the old
                        // value.
                        item.CommerceOrder = null;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for shipment items, setting their CommerceOrder link.
        /// </summary>
        private void FixupCommerceShipmentItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceShipmentItem item in e.NewItems)
                {
                    item.CommerceOrder = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceShipmentItem item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceOrder, this))
                    {
                        item.CommerceOrder = null;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for shipments.
        /// </summary>
        private void FixupCommerceShipments(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceShipment item in e.NewItems)
                {
                    item.CommerceOrder = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceShipment item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceOrder, this))
                    {
                        item.CommerceOrder = null;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for shipping addresses; setting an address's CommerceOrder also copies this
        /// order's OrderID into it.
        /// </summary>
        private void FixupCommerceShippingAddresses(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceShippingAddress item in e.NewItems)
                {
                    item.CommerceOrder = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceShippingAddress item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceOrder, this))
                    {
                        item.CommerceOrder = null;
                    }
                }
            }
        }
    }

    // CommerceOrderItem
    public class CommerceOrderItem: POCO.StateTracker
    {
        // Primitive properties
        private int _orderID;
        /// <summary>
        /// Foreign key to both the order and the shipping address. A new value that no longer
        /// matches a linked parent's OrderID drops that link first. Example: an item linked to
        /// order 5 set to 9 sees 5 != 9, sets CommerceOrder to null and so leaves order 5's
        /// collection; only then is 9 stored.
        /// </summary>
        public int OrderID
        {
            get { return _orderID; }
            set
            {
                if (_orderID != value)
                {
                    if (CommerceOrder != null && CommerceOrder.OrderID != value)
                    {
                        CommerceOrder = null;
                    }
        
                    // The address carries its own OrderID, so the item keeps its address only
                    // while both agree on the order.
                    if (CommerceShippingAddress != null && CommerceShippingAddress.OrderID != value)
                    {
                        CommerceShippingAddress = null;
                    }
                    // Stored after the checks; the null assignments above run fixups that only
                    // remove the item from collections and never read OrderID.
                    _orderID = value;
                }
            }
        }
        public int BigCommerceID { get; set; }
        public string ItemID { get; set; }
        public string ItemName { get; set; }
        public bool Used { get; set; }
        public decimal PricePer { get; set; }
        public int Quantity { get; set; }
        public decimal TotalExcludingTax { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalIncludingTax { get; set; }
        private int _shippingAddressID;
        /// <summary>
        /// Foreign key to the shipping address alone; a value that differs from the linked
        /// address's ShippingAddressID drops that link, as OrderID does.
        /// CommerceShippingAddress.ShippingAddressID pushes new values here.
        /// </summary>
        public int ShippingAddressID
        {
            get { return _shippingAddressID; }
            set
            {
                if (_shippingAddressID != value)
                {
                    if (CommerceShippingAddress != null && CommerceShippingAddress.ShippingAddressID != value)
                    {
                        CommerceShippingAddress = null;
                    }
                    _shippingAddressID = value;
                }
            }
        }

        // Navigation properties
        private CommerceOrder _commerceOrder;
        /// <summary>
        /// The field is set before the fixup runs, so the collection handlers it triggers see the
        /// new reference and the ReferenceEquals check here stops their re-entry.
        /// </summary>
        public CommerceOrder CommerceOrder
        {
            get { return _commerceOrder; }
            set
            {
                if (!ReferenceEquals(_commerceOrder, value))
                {
                    var previousValue = _commerceOrder;
                    _commerceOrder = value;
                    FixupCommerceOrder(previousValue);
                }
            }
        }
        private CommerceShippingAddress _commerceShippingAddress;
        /// <summary>
        /// Same pattern as CommerceOrder, fixed up through FixupCommerceShippingAddress.
        /// </summary>
        public CommerceShippingAddress CommerceShippingAddress
        {
            get { return _commerceShippingAddress; }
            set
            {
                if (!ReferenceEquals(_commerceShippingAddress, value))
                {
                    var previousValue = _commerceShippingAddress;
                    _commerceShippingAddress = value;
                    FixupCommerceShippingAddress(previousValue);
                }
            }
        }

        // Association fixup
        private void FixupCommerceOrder(CommerceOrder previousValue)
        {
            // Leaves the previous order. The Contains check skips the removal when the change came
            // from that order's own handler, which has already removed the item.
            if (previousValue != null && previousValue.CommerceOrderItems.Contains(this))
            {
                previousValue.CommerceOrderItems.Remove(this);
            }
        
            if (CommerceOrder != null)
            {
                // Adding raises the new order's handler, which assigns this same order back; the
                // ReferenceEquals guard in the setter makes that a no-op.
                if (!CommerceOrder.CommerceOrderItems.Contains(this))
                {
                    CommerceOrder.CommerceOrderItems.Add(this);
                }
                // Copies the key; the OrderID setter then keeps this order link but drops an
                // address whose OrderID differs. Example: an item at an address of order 5 moved
                // to order 7 gets OrderID 7 and loses its address.
                if (OrderID != CommerceOrder.OrderID)
                {
                    OrderID = CommerceOrder.OrderID;
                }
            }
        }
        /// <summary>
        /// Mirrors FixupCommerceOrder for the address's CommerceOrderItems, then copies both of the
        /// address's keys.
        /// </summary>
        private void FixupCommerceShippingAddress(CommerceShippingAddress previousValue)
        {
            if (previousValue != null && previousValue.CommerceOrderItems.Contains(this))
            {
                previousValue.CommerceOrderItems.Remove(this);
            }
        
            if (CommerceShippingAddress != null)
            {
                if (!CommerceShippingAddress.CommerceOrderItems.Contains(this))
                {
                    CommerceShippingAddress.CommerceOrderItems.Add(this);
                }
                // Copied first; the ShippingAddressID setter compares against this same address
                // and keeps the link.
                if (ShippingAddressID != CommerceShippingAddress.ShippingAddressID)
                {
                    ShippingAddressID = CommerceShippingAddress.ShippingAddressID;
                }
                // The address's order wins: if it differs from the linked order, the OrderID
                // setter drops CommerceOrder. Example: an item in order 5 given an address of
                // order 8 ends with OrderID 8, no CommerceOrder and no place in order 5's
                // CommerceOrderItems; it is not added to order 8's.
                if (OrderID != CommerceShippingAddress.OrderID)
                {
                    OrderID = CommerceShippingAddress.OrderID;
                }
            }
        }
    }
    
    // CommerceShipment
    public class CommerceShipment: POCO.StateTracker
    {
        // Primitive properties
        private int _shipmentID;
        /// <summary>
        /// Key for this shipment's items. Stored before being pushed so each item's ShipmentID
        /// setter finds its CommerceShipment already carrying the new value and keeps the link.
        /// </summary>
        public int ShipmentID
        {
            get { return _shipmentID; }
            set
            {
                if (_shipmentID != value)
                {
                    _shipmentID = value;
            
                    // Delegate key property value to children
                    foreach (var commerceShipmentItem in CommerceShipmentItems)
                    {
                        commerceShipmentItem.ShipmentID = value;
                    }
                }
            }
        }
        private int _orderID;
        /// <summary>
        /// Same rule as CommerceOrderItem.OrderID: a new value that disagrees with the linked order
        /// or address drops that link before being stored.
        /// </summary>
        public int OrderID
        {
            get { return _orderID; }
            set
            {
                if (_orderID != value)
                {
                    if (CommerceOrder != null && CommerceOrder.OrderID != value)
                    {
                        CommerceOrder = null;
                    }
        
                    if (CommerceShippingAddress != null && CommerceShippingAddress.OrderID != value)
                    {
                        CommerceShippingAddress = null;
                    }
                    _orderID = value;
                }
            }
        }
        private int _shippingAddressID;
        /// <summary>
        /// A value that differs from the linked address's ShippingAddressID drops that link before
        /// it is stored; CommerceShippingAddress.ShippingAddressID pushes its new value here.
        /// </summary>
        public int ShippingAddressID
        {
            get { return _shippingAddressID; }
            set
            {
                if (_shippingAddressID != value)
                {
                    if (CommerceShippingAddress != null && CommerceShippingAddress.ShippingAddressID != value)
                    {
                        CommerceShippingAddress = null;
                    }
                    _shippingAddressID = value;
                }
            }
        }
        public System.DateTime Date { get; set; }
        public string Carrier { get; set; }
        public string TrackingNumber { get; set; }
        public bool Modified { get; set; }
        public Nullable<int> BigCommerceShipmentID { get; set; }

        // Navigation properties
        private CommerceOrder _commerceOrder;
        /// <summary>
        /// Setting this moves the shipment between orders' CommerceShipments and copies the order's
        /// key through FixupCommerceOrder.
        /// </summary>
        public CommerceOrder CommerceOrder
        {
            get { return _commerceOrder; }
            set
            {
                if (!ReferenceEquals(_commerceOrder, value))
                {
                    var previousValue = _commerceOrder;
                    _commerceOrder = value;
                    FixupCommerceOrder(previousValue);
                }
            }
        }
        private FixupCollection<CommerceShipmentItem> _commerceShipmentItems;
        /// <summary>
        /// Lazily created like the order's collections; its handler points each added shipment item
        /// at this shipment.
        /// </summary>
        public FixupCollection<CommerceShipmentItem> CommerceShipmentItems
        {
            get
            {
                if (_commerceShipmentItems == null)
                {
                    _commerceShipmentItems = new FixupCollection<CommerceShipmentItem>();
                    _commerceShipmentItems.CollectionChanged += FixupCommerceShipmentItems;
                }
                return _commerceShipmentItems;
            }
            set
            {
                if (!ReferenceEquals(_commerceShipmentItems, value))
                {
                    if (_commerceShipmentItems != null)
                    {
                        _commerceShipmentItems.CollectionChanged -= FixupCommerceShipmentItems;
                    }
                    _commerceShipmentItems = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceShipmentItems;
                    }
                }
            }
        }
        private CommerceShippingAddress _commerceShippingAddress;
        /// <summary>
        /// Same pattern, fixed up through FixupCommerceShippingAddress.
        /// </summary>
        public CommerceShippingAddress CommerceShippingAddress
        {
            get { return _commerceShippingAddress; }
            set
            {
                if (!ReferenceEquals(_commerceShippingAddress, value))
                {
                    var previousValue = _commerceShippingAddress;
                    _commerceShippingAddress = value;
                    FixupCommerceShippingAddress(previousValue);
                }
            }
        }

        // Association fixup
        private void FixupCommerceOrder(CommerceOrder previousValue)
        {
            // Same steps as CommerceOrderItem's FixupCommerceOrder, using the order's
            // CommerceShipments.
            if (previousValue != null && previousValue.CommerceShipments.Contains(this))
            {
                previousValue.CommerceShipments.Remove(this);
            }
        
            if (CommerceOrder != null)
            {
                if (!CommerceOrder.CommerceShipments.Contains(this))
                {
                    CommerceOrder.CommerceShipments.Add(this);
                }
                // An address whose OrderID differs is then dropped by the OrderID setter.
                if (OrderID != CommerceOrder.OrderID)
                {
                    OrderID = CommerceOrder.OrderID;
                }
            }
        }
        /// <summary>
        /// Joins the address's CommerceShipments, then takes its ShippingAddressID and OrderID in
        /// that order; an order link whose OrderID differs from the address's is dropped, as for
        /// order items.
        /// </summary>
        private void FixupCommerceShippingAddress(CommerceShippingAddress previousValue)
        {
            if (previousValue != null && previousValue.CommerceShipments.Contains(this))
            {
                previousValue.CommerceShipments.Remove(this);
            }
        
            if (CommerceShippingAddress != null)
            {
                if (!CommerceShippingAddress.CommerceShipments.Contains(this))
                {
                    CommerceShippingAddress.CommerceShipments.Add(this);
                }
                if (ShippingAddressID != CommerceShippingAddress.ShippingAddressID)
                {
                    ShippingAddressID = CommerceShippingAddress.ShippingAddressID;
                }
                if (OrderID != CommerceShippingAddress.OrderID)
                {
                    OrderID = CommerceShippingAddress.OrderID;
                }
            }
        }
        /// <summary>
        /// Assigning CommerceShipment makes each added item copy this shipment's ShipmentID and
        /// OrderID; removed items still pointing here are unlinked.
        /// </summary>
        private void FixupCommerceShipmentItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceShipmentItem item in e.NewItems)
                {
                    item.CommerceShipment = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceShipmentItem item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceShipment, this))
                    {
                        item.CommerceShipment = null;
                    }
                }
            }
        }
    }

    // CommerceShipmentItem
    public class CommerceShipmentItem: POCO.StateTracker
    {
        // Primitive properties
        private int _shipmentID;
        /// <summary>
        /// Foreign key to the shipment; the CommerceShipment.ShipmentID setter pushes new values
        /// here, and a value that differs from the linked shipment's ShipmentID drops the link.
        /// </summary>
        public int ShipmentID
        {
            get { return _shipmentID; }
            set
            {
                if (_shipmentID != value)
                {
                    if (CommerceShipment != null && CommerceShipment.ShipmentID != value)
                    {
                        CommerceShipment = null;
                    }
                    _shipmentID = value;
                }
            }
        }
        private int _orderID;
        /// <summary>
        /// Checked against both the order and the shipment, since each carries an OrderID; either
        /// one that disagrees with the new value is unlinked before it is stored.
        /// </summary>
        public int OrderID
        {
            get { return _orderID; }
            set
            {
                if (_orderID != value)
                {
                    if (CommerceOrder != null && CommerceOrder.OrderID != value)
                    {
                        CommerceOrder = null;
                    }
        
                    if (CommerceShipment != null && CommerceShipment.OrderID != value)
                    {
                        CommerceShipment = null;
                    }
                    _orderID = value;
                }
            }
        }
        private string _itemID;
        /// <summary>
        /// The outer check compares strings by value; a new value that differs from the linked
        /// CommerceItem's ItemID drops that link before it is stored.
        /// </summary>
        public string ItemID
        {
            get { return _itemID; }
            set
            {
                if (_itemID != value)
                {
                    if (CommerceItem != null && CommerceItem.ItemID != value)
                    {
                        CommerceItem = null;
                    }
                    _itemID = value;
                }
            }
        }
        public bool Used { get; set; }
        public int Quantity { get; set; }
        public int BigCommerceOrderItemID { get; set; }

        // Navigation properties
        private CommerceItem _commerceItem;
        /// <summary>
        /// Unlike the order and shipment links, fixing up this one copies only ItemID; OrderID and
        /// ShipmentID are untouched.
        /// </summary>
        public CommerceItem CommerceItem
        {
            get { return _commerceItem; }
            set
            {
                if (!ReferenceEquals(_commerceItem, value))
                {
                    var previousValue = _commerceItem;
                    _commerceItem = value;
                    FixupCommerceItem(previousValue);
                }
            }
        }
        private CommerceOrder _commerceOrder;
        /// <summary>
        /// Same setter pattern, fixed up through FixupCommerceOrder.
        /// </summary>
        public CommerceOrder CommerceOrder
        {
            get { return _commerceOrder; }
            set
            {
                if (!ReferenceEquals(_commerceOrder, value))
                {
                    var previousValue = _commerceOrder;
                    _commerceOrder = value;
                    FixupCommerceOrder(previousValue);
                }
            }
        }
        private CommerceShipment _commerceShipment;
        /// <summary>
        /// Same setter pattern, fixed up through FixupCommerceShipment.
        /// </summary>
        public CommerceShipment CommerceShipment
        {
            get { return _commerceShipment; }
            set
            {
                if (!ReferenceEquals(_commerceShipment, value))
                {
                    var previousValue = _commerceShipment;
                    _commerceShipment = value;
                    FixupCommerceShipment(previousValue);
                }
            }
        }

        // Association fixup
        private void FixupCommerceItem(CommerceItem previousValue)
        {
            // Moves this item between CommerceItem.CommerceShipmentItems collections and copies
            // ItemID; the ItemID setter then finds the linked CommerceItem's ItemID equal and
            // keeps the link.
            if (previousValue != null && previousValue.CommerceShipmentItems.Contains(this))
            {
                previousValue.CommerceShipmentItems.Remove(this);
            }
        
            if (CommerceItem != null)
            {
                if (!CommerceItem.CommerceShipmentItems.Contains(this))
                {
                    CommerceItem.CommerceShipmentItems.Add(this);
                }
                if (ItemID != CommerceItem.ItemID)
                {
                    ItemID = CommerceItem.ItemID;
                }
            }
        }
        private void FixupCommerceOrder(CommerceOrder previousValue)
        {
            if (previousValue != null && previousValue.CommerceShipmentItems.Contains(this))
            {
                previousValue.CommerceShipmentItems.Remove(this);
            }
        
            // Joins the order's CommerceShipmentItems and copies OrderID; a shipment whose OrderID
            // differs is then dropped by the OrderID setter.
            if (CommerceOrder != null)
            {
                if (!CommerceOrder.CommerceShipmentItems.Contains(this))
                {
                    CommerceOrder.CommerceShipmentItems.Add(this);
                }
                if (OrderID != CommerceOrder.OrderID)
                {
                    OrderID = CommerceOrder.OrderID;
                }
            }
        }
        /// <summary>
        /// Joins the shipment's collection, then copies ShipmentID and OrderID. The shipment's
        /// order wins: an item in order 5 attached to a shipment of order 6 gets OrderID 6, loses
        /// its CommerceOrder link and leaves order 5's CommerceShipmentItems.
        /// </summary>
        private void FixupCommerceShipment(CommerceShipment previousValue)
        {
            if (previousValue != null && previousValue.CommerceShipmentItems.Contains(this))
            {
                previousValue.CommerceShipmentItems.Remove(this);
            }
        
            if (CommerceShipment != null)
            {
                if (!CommerceShipment.CommerceShipmentItems.Contains(this))
                {
                    CommerceShipment.CommerceShipmentItems.Add(this);
                }
                if (ShipmentID != CommerceShipment.ShipmentID)
                {
                    ShipmentID = CommerceShipment.ShipmentID;
                }
                if (OrderID != CommerceShipment.OrderID)
                {
                    OrderID = CommerceShipment.OrderID;
                }
            }
        }
    }
    
    // CommerceShippingAddress
    public class CommerceShippingAddress: POCO.StateTracker
    {
        // Primitive properties
        private int _shippingAddressID;
        /// <summary>
        /// Key for the address's order items and shipments; stored first so each child's
        /// ShippingAddressID setter finds its address already matching and keeps the link.
        /// </summary>
        public int ShippingAddressID
        {
            get { return _shippingAddressID; }
            set
            {
                if (_shippingAddressID != value)
                {
                    _shippingAddressID = value;
            
                    // Delegate key property value to children
                    foreach (var commerceOrderItem in CommerceOrderItems)
                    {
                        commerceOrderItem.ShippingAddressID = value;
                    }
                    foreach (var commerceShipment in CommerceShipments)
                    {
                        commerceShipment.ShippingAddressID = value;
                    }
                }
            }
        }
        private int _orderID;
        /// <summary>
        /// The address links to one parent, its order, so only that link is checked. A change here
        /// is not passed to the address's order items or shipments, which keep their own OrderID.
        /// </summary>
        public int OrderID
        {
            get { return _orderID; }
            set
            {
                if (_orderID != value)
                {
                    if (CommerceOrder != null && CommerceOrder.OrderID != value)
                    {
                        CommerceOrder = null;
                    }
                    _orderID = value;
                }
            }
        }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string RequestedShippingMethod { get; set; }

        // Navigation properties
        private FixupCollection<CommerceOrderItem> _commerceOrderItems;
        /// <summary>
        /// Adding an order item here makes it take this address's ShippingAddressID and OrderID
        /// through FixupCommerceOrderItems.
        /// </summary>
        public FixupCollection<CommerceOrderItem> CommerceOrderItems
        {
            get
            {
                if (_commerceOrderItems == null)
                {
                    _commerceOrderItems = new FixupCollection<CommerceOrderItem>();
                    _commerceOrderItems.CollectionChanged += FixupCommerceOrderItems;
                }
                return _commerceOrderItems;
            }
            set
            {
                if (!ReferenceEquals(_commerceOrderItems, value))
                {
                    if (_commerceOrderItems != null)
                    {
                        _commerceOrderItems.CollectionChanged -= FixupCommerceOrderItems;
                    }
                    _commerceOrderItems = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceOrderItems;
                    }
                }
            }
        }
        private CommerceOrder _commerceOrder;
        /// <summary>
        /// Linking an address to an order adds it to CommerceOrder.CommerceShippingAddresses and
        /// copies the order's OrderID.
        /// </summary>
        public CommerceOrder CommerceOrder
        {
            get { return _commerceOrder; }
            set
            {
                if (!ReferenceEquals(_commerceOrder, value))
                {
                    var previousValue = _commerceOrder;
                    _commerceOrder = value;
                    FixupCommerceOrder(previousValue);
                }
            }
        }
        private FixupCollection<CommerceShipment> _commerceShipments;
        /// <summary>
        /// Shipments added here take this address's ShippingAddressID and OrderID through
        /// FixupCommerceShipments.
        /// </summary>
        public FixupCollection<CommerceShipment> CommerceShipments
        {
            get
            {
                if (_commerceShipments == null)
                {
                    _commerceShipments = new FixupCollection<CommerceShipment>();
                    _commerceShipments.CollectionChanged += FixupCommerceShipments;
                }
                return _commerceShipments;
            }
            set
            {
                if (!ReferenceEquals(_commerceShipments, value))
                {
                    if (_commerceShipments != null)
                    {
                        _commerceShipments.CollectionChanged -= FixupCommerceShipments;
                    }
                    _commerceShipments = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCommerceShipments;
                    }
                }
            }
        }

        // Association fixup
        private void FixupCommerceOrder(CommerceOrder previousValue)
        {
            // Same steps as the other FixupCommerceOrder methods, using CommerceShippingAddresses.
            if (previousValue != null && previousValue.CommerceShippingAddresses.Contains(this))
            {
                previousValue.CommerceShippingAddresses.Remove(this);
            }
        
            if (CommerceOrder != null)
            {
                if (!CommerceOrder.CommerceShippingAddresses.Contains(this))
                {
                    CommerceOrder.CommerceShippingAddresses.Add(this);
                }
                if (OrderID != CommerceOrder.OrderID)
                {
                    OrderID = CommerceOrder.OrderID;
                }
            }
        }
        /// <summary>
        /// Sets each added item's CommerceShippingAddress, whose fixup drops the item's order link
        /// when the two OrderIDs differ; removed items still pointing here are unlinked.
        /// </summary>
        private void FixupCommerceOrderItems(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceOrderItem item in e.NewItems)
                {
                    item.CommerceShippingAddress = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceOrderItem item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceShippingAddress, this))
                    {
                        item.CommerceShippingAddress = null;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for shipments, which may likewise lose their order link when the address's
        /// OrderID differs.
        /// </summary>
        private void FixupCommerceShipments(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CommerceShipment item in e.NewItems)
                {
                    item.CommerceShippingAddress = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (CommerceShipment item in e.OldItems)
                {
                    if (ReferenceEquals(item.CommerceShippingAddress, this))
                    {
                        item.CommerceShippingAddress = null;
                    }
                }
            }
        }
    }
    
    // CommerceSetting
    public class CommerceSetting: POCO.StateTracker
    {
        // Primitive properties
        public string Name { get; set; }
        /// <summary>
        /// Plain name/value pair with no keys or links, so it has no fixup code.
        /// </summary>
        public string Value { get; set; }
    }

}
#pragma warning restore 1591
