/*
 * Tests the CommercePOCO web-order graph and its catalogue records, and the marketplace AZ
 * records. The order tests link records through lists while the order's key is still at its
 * default, then assign the key and check that it reaches every child without breaking any
 * reference or list. Other tests show a shipment item taking the order of the shipment it joins,
 * catalogue keys passing down and detaching on mismatch, and the AZ order keeping a single
 * shipping-address reference that moves when either side changes.
 */
using CommercePOCO;
using Xunit;

namespace POCOTests
{
    public class OrderTests
    {
        [Fact]
        public void WebOrderGivenItsIdLaterKeepsTheLinksAmongItsRecords()
        {
            var order = new CommerceOrder();
            var address = new CommerceShippingAddress { ShippingAddressID = 3 };
            var shipment = new CommerceShipment { ShipmentID = 4 };
            var item = new CommerceOrderItem { ItemID = "I1" };
            var shipmentItem = new CommerceShipmentItem();
            order.CommerceShippingAddresses.Add(address);
            order.CommerceShipments.Add(shipment);
            order.CommerceOrderItems.Add(item);
            order.CommerceShipmentItems.Add(shipmentItem);
            address.CommerceOrderItems.Add(item);
            address.CommerceShipments.Add(shipment);
            shipment.CommerceShipmentItems.Add(shipmentItem);
            Assert.Equal(3, item.ShippingAddressID);
            Assert.Equal(3, shipment.ShippingAddressID);
            Assert.Equal(4, shipmentItem.ShipmentID);

            // This single assignment is expected to put 15 into all four children, and the asserts
            // after it check that every reference and list survives the key change.
            order.OrderID = 15;

            Assert.Equal(new[] { 15, 15, 15, 15 }, new[] { address.OrderID, shipment.OrderID, item.OrderID, shipmentItem.OrderID });
            Assert.Same(address, item.CommerceShippingAddress);
            Assert.Same(address, shipment.CommerceShippingAddress);
            Assert.Same(shipment, shipmentItem.CommerceShipment);
            Assert.Contains(item, address.CommerceOrderItems);
            Assert.Contains(shipment, address.CommerceShipments);
            Assert.Contains(shipmentItem, shipment.CommerceShipmentItems);
            Assert.Same(order, item.CommerceOrder);
            Assert.Same(order, shipmentItem.CommerceOrder);
        }

        [Fact]
        public void ShipmentItemGivenAShipmentOfAnotherOrderTakesThatOrder()
        {
            var first = new CommerceOrder { OrderID = 1 };
            var second = new CommerceOrder { OrderID = 2 };
            var shipment = new CommerceShipment { ShipmentID = 9, CommerceOrder = second };
            var shipmentItem = new CommerceShipmentItem { CommerceOrder = first };

            // The shipment belongs to order 2 while the shipment item was linked to order 1; the
            // item is expected to take OrderID 2 and ShipmentID 9 and, since its key no longer
            // matches order 1, to drop that order and leave its list.
            shipmentItem.CommerceShipment = shipment;

            Assert.Equal(2, shipmentItem.OrderID);
            Assert.Equal(9, shipmentItem.ShipmentID);
            Assert.Null(shipmentItem.CommerceOrder);
            Assert.Empty(first.CommerceShipmentItems);
        }

        [Fact]
        public void CatalogueItemAndCategoryPassTheirIdsOn()
        {
            var category = new CommerceCategory { CategoryID = "K1" };
            var catalogueItem = new CommerceItem { ItemID = "I1", CommerceCategory = category };
            var shipmentItem = new CommerceShipmentItem();
            catalogueItem.CommerceShipmentItems.Add(shipmentItem);
            Assert.Equal("I1", shipmentItem.ItemID);

            // New parent keys flow down: K2 reaches the catalogue item and I2 reaches the shipment
            // item, while both references stay.
            category.CategoryID = "K2";
            catalogueItem.ItemID = "I2";
            Assert.Equal("K2", catalogueItem.CategoryID);
            Assert.Same(category, catalogueItem.CommerceCategory);
            Assert.Equal("I2", shipmentItem.ItemID);
            Assert.Same(catalogueItem, shipmentItem.CommerceItem);

            // Each child's key now differs from its parent's, so the shipment item loses its
            // catalogue item and the catalogue item leaves the category's list.
            shipmentItem.ItemID = "I3";
            catalogueItem.CategoryID = "K3";
            Assert.Null(shipmentItem.CommerceItem);
            Assert.Empty(category.CommerceItems);
        }

        [Fact]
        public void MarketplaceOrderGivenItsIdLaterKeepsTheLinksAmongItsRecords()
        {
            var order = new AZOrder();
            var line = new AZOrderItem();
            var shipment = new AZShipment { ShipmentID = 4 };
            var shipmentLine = new AZShipmentItem();
            var address = new AZShippingAddress { AZOrder = order };
            order.AZOrderItems.Add(line);
            order.AZShipments.Add(shipment);
            order.AZShipmentItems.Add(shipmentLine);
            shipment.AZShipmentItems.Add(shipmentLine);
            var catalogueItem = new AZItem { ItemID = "A1" };
            catalogueItem.AZShipmentItems.Add(shipmentLine);

            // Unlike the web order, the AZ order key is a string; the shipment and catalogue keys
            // also change here, so the shipment line must follow three parents at once.
            order.OrderID = "114-1";
            shipment.ShipmentID = 5;
            catalogueItem.ItemID = "A2";

            Assert.Equal(new[] { "114-1", "114-1", "114-1" }, new[] { line.OrderID, shipment.OrderID, shipmentLine.OrderID });
            Assert.Equal(5, shipmentLine.ShipmentID);
            Assert.Equal("A2", shipmentLine.ItemID);
            Assert.Same(shipment, shipmentLine.AZShipment);
            Assert.Same(order, shipmentLine.AZOrder);
            Assert.Same(catalogueItem, shipmentLine.AZItem);
            Assert.Same(order, line.AZOrder);
            Assert.Equal("114-1", address.OrderID);
            Assert.Same(address, order.AZShippingAddress);
        }

        [Fact]
        public void MarketplaceOrderHoldsOneAddressFromEitherSide()
        {
            var order = new AZOrder { OrderID = "114-1" };
            var first = new AZShippingAddress { AZOrder = order };
            Assert.Same(first, order.AZShippingAddress);
            Assert.Equal("114-1", first.OrderID);

            var second = new AZShippingAddress();
            // Assigning a new address from the order's side is expected to unlink the first one
            // and copy 114-1 into the second.
            order.AZShippingAddress = second;
            Assert.Null(first.AZOrder);
            Assert.Same(order, second.AZOrder);
            Assert.Equal("114-1", second.OrderID);

            // An address key that no longer matches the order's is expected to clear the order's
            // address reference.
            second.OrderID = "114-2";
            Assert.Null(order.AZShippingAddress);
        }
    }
}
