namespace CommercePOCO
{
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZShippingAddress : StateTracker
{

    private string _orderID;
    public string OrderID
    {
        get { return _orderID; }
        set
        {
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
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Company { get; set; }
    public string Address1 { get; set; }
    public string Address2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }
    public string RequestedShippingMethod { get; set; }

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
        // The old order is cleared only if it still names this address, so an order that already
        // took a different address keeps it.
        if (previousValue != null && object.ReferenceEquals(previousValue.AZShippingAddress, this))
        {
            previousValue.AZShippingAddress = null;
        }

        if (AZOrder != null)
        {
            // Calls the order's setter, whose fixup sets this AZOrder again, a no-op since the
            // reference is unchanged; any other address that order held has its AZOrder cleared.
            AZOrder.AZShippingAddress = this;
            if (OrderID != AZOrder.OrderID)
            {
                OrderID = AZOrder.OrderID;
            }
        }
    }

}

}
