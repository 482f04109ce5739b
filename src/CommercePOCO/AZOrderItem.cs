namespace CommercePOCO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZOrderItem : StateTracker
{

    private string _orderID;
    public string OrderID
    {
        get { return _orderID; }
        set
        {
            if (_orderID != value)
            {
                // A key that no longer matches the linked order breaks the link: with
                // AZOrder.OrderID "A", setting "B" nulls AZOrder, which removes this line from A's
                // list, and then "B" is stored.
                if (AZOrder != null && AZOrder.OrderID != value)
                {
                    AZOrder = null;
                }
                _orderID = value;
            }
        }
    }
    public string ASIN { get; set; }
    public string ItemID { get; set; }
    public string ItemName { get; set; }
    public bool Used { get; set; }
    public decimal PricePer { get; set; }
    public int Quantity { get; set; }
    public decimal TotalExcludingTax { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalIncludingTax { get; set; }
    public string AmazonShipItemID { get; set; }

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

    private void FixupAZOrder(AZOrder previousValue)
    {
        if (previousValue != null && previousValue.AZOrderItems.Contains(this))
        {
            previousValue.AZOrderItems.Remove(this);
        }

        if (AZOrder != null)
        {
            if (!AZOrder.AZOrderItems.Contains(this))
            {
                AZOrder.AZOrderItems.Add(this);
            }
            // The order's key is copied in, and the setter keeps the link because the values now
            // match.
            if (OrderID != AZOrder.OrderID)
            {
                OrderID = AZOrder.OrderID;
            }
        }
    }

}

}
