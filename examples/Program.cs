/*
 * Builds one web-store order the way a caller would before handing it to its own DbContext:
 * dotnet run --project examples -- ORDER_NUMBER ITEM_ID [ITEM_ID ...]
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure.DependencyResolution;
using CommercePOCO;
using POCO;

namespace OrderExample
{
    /// <summary>
    /// Parses an order number and item IDs from the command line, then registers an Entity
    /// Framework configuration. It builds an order with one shipping address and places each item
    /// in both the order's and the address's collections. It marks the order added, then prints
    /// each item's keys and back-references, the order's mapped EntityState and the provider
    /// services resolved for SqlClient.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int orderNumber;
            // Fewer than two arguments, or a non-numeric first argument, prints usage and exits
            // with 1; for example, a lone "5" fails the length check.
            if (args.Length < 2 || !int.TryParse(args[0], out orderNumber))
            {
                Console.WriteLine("usage: OrderExample ORDER_NUMBER ITEM_ID [ITEM_ID ...]");
                return 1;
            }

            // Registered before DependencyResolver is read below, so the provider lookup goes
            // through this configuration.
            DbConfiguration.SetConfiguration(new EPOSEntityConfig());

            var order = new CommerceOrder { OrderID = orderNumber };
            var address = new CommerceShippingAddress { ShippingAddressID = 1 };
            order.CommerceShippingAddresses.Add(address);
            // Starts at 1 because args[0] is the order number, and each remaining argument becomes
            // one item with quantity 1.
            for (int i = 1; i < args.Length; i++)
            {
                var item = new CommerceOrderItem { ItemID = args[i], Quantity = 1 };
                order.CommerceOrderItems.Add(item);
                // The item joins both collections, so the printout shows whether its keys and
                // references were linked from the order side or the address side.
                address.CommerceOrderItems.Add(item);
            }
            order.state = state.Added;

            foreach (var item in order.CommerceOrderItems)
            {
                Console.WriteLine("item {0}: OrderID {1}, ShippingAddressID {2}, points at order {3}, at address {4}",
                    item.ItemID, item.OrderID, item.ShippingAddressID,
                    ReferenceEquals(item.CommerceOrder, order), ReferenceEquals(item.CommerceShippingAddress, address));
            }
            // StateHolper.GetEntityState translates the custom state value into EF's EntityState.
            Console.WriteLine("order state {0} -> EntityState {1}", order.state, StateHolper.GetEntityState(order.state));
            var services = DbConfiguration.DependencyResolver.GetService<DbProviderServices>("System.Data.SqlClient");
            Console.WriteLine("System.Data.SqlClient -> {0}", services.GetType().FullName);
            return 0;
        }
    }
}
