namespace CommercePOCO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZShipmentItem : StateTracker
{

    private int _shipmentID;
    public int ShipmentID
    {
        get { return _shipmentID; }
        set
        {
            if (_shipmentID != value)
            {
                if (AZShipment != null && AZShipment.ShipmentID != value)
                {
                    AZShipment = null;
                }
                _shipmentID = value;
            }
        }
    }

    private string _orderID;
    public string OrderID
    {
        get { return _orderID; }
        set
        {
            if (_orderID != value)
            {
                // Both the order and the shipment carry an OrderID, so both links are checked; a
                // parent already renamed to the same value keeps its link.
                if (AZOrder != null && AZOrder.OrderID != value)
                {
                    AZOrder = null;
                }
                if (AZShipment != null && AZShipment.OrderID != value)
                {
                    AZShipment = null;
                }
                _orderID = value;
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
                if (AZItem != null && AZItem.ItemID != value)
                {
                    AZItem = null;
                }
                _itemID = value;
            }
        }
    }
    public bool Used { get; set; }
    public int Quantity { get; set; }
    public string AmazonShipItemID { get; set; }

    private AZItem _aZItem;
    public AZItem AZItem
    {
        get { return _aZItem; }
        set
        {
            if (!object.ReferenceEquals(_aZItem, value))
            {
                var previousValue = _aZItem;
                _aZItem = value;
                FixupAZItem(previousValue);
            }
        }
    }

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

    private AZShipment _aZShipment;
    public AZShipment AZShipment
    {
        get { return _aZShipment; }
        set
        {
            if (!object.ReferenceEquals(_aZShipment, value))
            {
                var previousValue = _aZShipment;
                _aZShipment = value;
                FixupAZShipment(previousValue);
            }
        }
    }

    private void FixupAZItem(AZItem previousValue)
    {
        if (previousValue != null && previousValue.AZShipmentItems.Contains(this))
        {
            previousValue.AZShipmentItems.Remove(this);
        }

        if (AZItem != null)
        {
            if (!AZItem.AZShipmentItems.Contains(this))
            {
                AZItem.AZShipmentItems.Add(this);
            }
            // Copying the item's key keeps the link, since the ItemID setter only drops AZItem
            // when the values differ.
            if (ItemID != AZItem.ItemID)
            {
                ItemID = AZItem.ItemID;
            }
        }
    }

    private void FixupAZOrder(AZOrder previousValue)
    {
        if (previousValue != null && previousValue.AZShipmentItems.Contains(this))
        {
            previousValue.AZShipmentItems.Remove(this);
        }

        if (AZOrder != null)
        {
            if (!AZOrder.AZShipmentItems.Contains(this))
            {
                AZOrder.AZShipmentItems.Add(this);
            }
            if (OrderID != AZOrder.OrderID)
            {
                OrderID = AZOrder.OrderID;
            }
        }
    }

    /// <summary>
    /// Example: a line linked to order "A" is given a shipment whose OrderID is "B". ShipmentID is
    /// copied, then OrderID = "B" finds that AZOrder.OrderID "A" differs, sets AZOrder to null and
    /// removes the line from order A's AZShipmentItems. The shipment link stays because its key is
    /// "B".
    /// </summary>
    private void FixupAZShipment(AZShipment previousValue)
    {
        if (previousValue != null && previousValue.AZShipmentItems.Contains(this))
        {
            previousValue.AZShipmentItems.Remove(this);
        }

        if (AZShipment != null)
        {
            if (!AZShipment.AZShipmentItems.Contains(this))
            {
                AZShipment.AZShipmentItems.Add(this);
            }
            // ShipmentID is copied before OrderID; neither copy drops the shipment link because
            // both values come from this shipment.
            if (ShipmentID != AZShipment.ShipmentID)
            {
                ShipmentID = AZShipment.ShipmentID;
            }
            if (OrderID != AZShipment.OrderID)
            {
                OrderID = AZShipment.OrderID;
            }
        }
    }

}

}
