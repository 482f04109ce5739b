namespace CommercePOCO
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZOrder : StateTracker
{

    private string _orderID;
    public string OrderID
    {
        get { return _orderID; }
        set
        {
            // The new key is stored first so each child's OrderID setter, which compares against
            // AZOrder.OrderID, finds a match and keeps its link to this order.
            if (_orderID != value)
            {
                _orderID = value;
                // Other changes that depend on this property being changed. The shipping address
                // takes the key too. Shipments come before shipment lines, so a line still matches
                // its shipment and keeps it.
                if (this.AZShippingAddress != null)
                {
                    this.AZShippingAddress.OrderID = value;
                }
                foreach (AZOrderItem item in this.AZOrderItems)
                {
                    item.OrderID = value;
                }
                foreach (AZShipment item in this.AZShipments)
                {
                    item.OrderID = value;
                }
                foreach (AZShipmentItem item in this.AZShipmentItems)
                {
                    item.OrderID = value;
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

    private FixupCollection<AZOrderItem> _aZOrderItems;
    public FixupCollection<AZOrderItem> AZOrderItems
    {
        get
        {
            // Created lazily so the OrderID setter and callers never enumerate null; setting null
            // makes the next read build a new empty collection.
            if (this._aZOrderItems == null)
            {
                this._aZOrderItems = new FixupCollection<AZOrderItem>();
                this._aZOrderItems.CollectionChanged += FixupAZOrderItems;
            }
            return this._aZOrderItems;
        }
        set
        {
            // Only the subscription moves with the assignment: children already in the new
            // collection are not pointed at this order until they are added or removed.
            if (!object.ReferenceEquals(this._aZOrderItems, value))
            {
                if (this._aZOrderItems != null)
                {
                    this._aZOrderItems.CollectionChanged -= FixupAZOrderItems;
                }
                this._aZOrderItems = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupAZOrderItems;
                }
            }
        }
    }

    private FixupCollection<AZShipmentItem> _aZShipmentItems;
    public FixupCollection<AZShipmentItem> AZShipmentItems
    {
        get
        {
            if (this._aZShipmentItems == null)
            {
                this._aZShipmentItems = new FixupCollection<AZShipmentItem>();
                this._aZShipmentItems.CollectionChanged += FixupAZShipmentItems;
            }
            return this._aZShipmentItems;
        }
        set
        {
            if (!object.ReferenceEquals(this._aZShipmentItems, value))
            {
                if (this._aZShipmentItems != null)
                {
                    this._aZShipmentItems.CollectionChanged -= FixupAZShipmentItems;
                }
                this._aZShipmentItems = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupAZShipmentItems;
                }
            }
        }
    }

    private FixupCollection<AZShipment> _aZShipments;
    public FixupCollection<AZShipment> AZShipments
    {
        get
        {
            if (this._aZShipments == null)
            {
                this._aZShipments = new FixupCollection<AZShipment>();
                this._aZShipments.CollectionChanged += FixupAZShipments;
            }
            return this._aZShipments;
        }
        set
        {
            if (!object.ReferenceEquals(this._aZShipments, value))
            {
                if (this._aZShipments != null)
                {
                    this._aZShipments.CollectionChanged -= FixupAZShipments;
                }
                this._aZShipments = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupAZShipments;
                }
            }
        }
    }

    private AZShippingAddress _aZShippingAddress;
    public AZShippingAddress AZShippingAddress
    {
        get { return _aZShippingAddress; }
        set
        {
            // Reassigning the same address does nothing; otherwise the old address is kept so the
            // fixup can detach it.
            if (!object.ReferenceEquals(_aZShippingAddress, value))
            {
                var previousValue = _aZShippingAddress;
                _aZShippingAddress = value;
                FixupAZShippingAddress(previousValue);
            }
        }
    }

    /// <summary>
    /// Keeps the one-to-one link symmetric. Example: moving address X from order A to order B by
    /// setting B.AZShippingAddress = X sets X.AZOrder = B; X's fixup sees A.AZShippingAddress is X
    /// and sets it to null, and A's fixup then leaves X alone because X.AZOrder is already B.
    /// </summary>
    private void FixupAZShippingAddress(AZShippingAddress previousValue)
    {
        if (previousValue != null && object.ReferenceEquals(previousValue.AZOrder, this))
        {
            previousValue.AZOrder = null;
        }

        if (AZShippingAddress != null)
        {
            // Runs the address's own fixup, which copies this OrderID into it; its call back to
            // this property is a no-op because the reference already matches.
            AZShippingAddress.AZOrder = this;
        }
    }

    /// <summary>
    /// Runs on each change to AZOrderItems. For an added line, setting item.AZOrder runs the line's
    /// fixup, whose Contains check finds it already in the list, so no second add happens.
    /// </summary>
    private void FixupAZOrderItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (AZOrderItem item in e.NewItems)
            {
                item.AZOrder = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (AZOrderItem item in e.OldItems)
            {
                // Only lines still pointing here are cleared, so a line being moved to another
                // order keeps its new parent.
                if (object.ReferenceEquals(item.AZOrder, this))
                {
                    item.AZOrder = null;
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as for order lines, applied to shipment lines held directly by the order; a
    /// line's link to its shipment is kept by AZShipment separately.
    /// </summary>
    private void FixupAZShipmentItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (AZShipmentItem item in e.NewItems)
            {
                item.AZOrder = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (AZShipmentItem item in e.OldItems)
            {
                if (object.ReferenceEquals(item.AZOrder, this))
                {
                    item.AZOrder = null;
                }
            }
        }
    }

    /// <summary>
    /// Adding a shipment here also makes it copy this OrderID through AZShipment.FixupAZOrder.
    /// </summary>
    private void FixupAZShipments(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (AZShipment item in e.NewItems)
            {
                item.AZOrder = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (AZShipment item in e.OldItems)
            {
                if (object.ReferenceEquals(item.AZOrder, this))
                {
                    item.AZOrder = null;
                }
            }
        }
    }

}

}
