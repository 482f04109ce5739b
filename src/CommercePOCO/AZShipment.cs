namespace CommercePOCO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZShipment : StateTracker
{

    private int _shipmentID;
    public int ShipmentID
    {
        get { return _shipmentID; }
        set
        {
            // The new ShipmentID is stored before the loop so each line's ShipmentID setter sees a
            // match with AZShipment.ShipmentID and keeps its shipment link.
            if (_shipmentID != value)
            {
                _shipmentID = value;
                // Other changes that depend on this property being changed.
                foreach (AZShipmentItem item in this.AZShipmentItems)
                {
                    item.ShipmentID = value;
                }
            }
        }
    }

    private string _orderID;
    public string OrderID
    {
        get { return _orderID; }
        set
        {
            // Unlike ShipmentID, a new OrderID is not pushed into this shipment's lines here;
            // AZOrder.OrderID updates the lines held in the order's own AZShipmentItems.
            if (_orderID != value)
            {
                if (AZOrder != null && AZOrder.OrderID != value)
                {
                    AZOrder = null;
                }
                _orderID = value;
            }
        }
    }
    public System.DateTime Date { get; set; }
    public string Carrier { get; set; }
    public string TrackingNumber { get; set; }
    public bool Modified { get; set; }
    public Nullable<int> AmazonShipmentID { get; set; }

    private AZOrder _aZOrder;
    public AZOrder AZOrder
    {
        get { return _aZOrder; }
        set
        {
            if (!object.ReferenceEquals(_aZOrder, value))
            {
                var previousValue = _aZOrder;
                _aZOrder = value;
                FixupAZOrder(previousValue);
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

    /// <summary>
    /// Removes this shipment from the old order's list and adds it to the new one; the Contains
    /// checks stop the handler on AZOrder from adding it twice.
    /// </summary>
    private void FixupAZOrder(AZOrder previousValue)
    {
        if (previousValue != null && previousValue.AZShipments.Contains(this))
        {
            previousValue.AZShipments.Remove(this);
        }

        if (AZOrder != null)
        {
            if (!AZOrder.AZShipments.Contains(this))
            {
                AZOrder.AZShipments.Add(this);
            }
            if (OrderID != AZOrder.OrderID)
            {
                OrderID = AZOrder.OrderID;
            }
        }
    }

    private void FixupAZShipmentItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (AZShipmentItem item in e.NewItems)
            {
                // Setting the line's AZShipment makes the line copy ShipmentID and OrderID from
                // this shipment, which can detach the line from an order with a different key.
                item.AZShipment = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (AZShipmentItem item in e.OldItems)
            {
                // Skips lines already moved to another shipment.
                if (object.ReferenceEquals(item.AZShipment, this))
                {
                    item.AZShipment = null;
                }
            }
        }
    }

}

}
