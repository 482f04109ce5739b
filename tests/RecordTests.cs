/*
 * Tests the shared record plumbing: the FixupCollection in each of three namespaces, how
 * StateHolper.GetEntityState maps the state flag, the provider EPOSEntityConfig registers, and
 * DataContractSerializer round trips of record graphs. The round-trip tests pass records through
 * RoundTrip and then check the copy's values, state flags, back references and whether an object
 * reached through two lists comes back as one object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.SqlServer;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CommercePOCO;
using CorpPOCO;
using eposlPOCO;
using POCO;
using Xunit;

namespace POCOTests
{
    public class RecordTests
    {
        [Fact]
        public void EachFixupCollectionSkipsDuplicatesAndClearsOneRemoveAtATime()
        {
            // Each collection is typed as ObservableCollection<string> so the same checks run
            // unchanged on all three.
            var collections = new ObservableCollection<string>[]
            {
                new CorpPOCO.FixupCollection<string>(),
                new CommercePOCO.FixupCollection<string>(),
                new eposlPOCO.FixupCollection<string>(),
            };
            foreach (var collection in collections)
            {
                collection.Add("a");
                collection.Add("b");
                var events = new List<NotifyCollectionChangedEventArgs>();
                // The handler is attached after the first two adds, so only the duplicate add and
                // the Clear can raise events here.
                collection.CollectionChanged += (sender, e) => events.Add(e);

                // Adding a value already in the collection is expected to be skipped with no event
                // raised.
                collection.Add("a");
                Assert.Equal(new[] { "a", "b" }, collection);
                Assert.Empty(events);

                // Clear is expected to raise one Remove event per item, in the order a then b,
                // each carrying its single removed item, rather than one event for the whole list.
                collection.Clear();
                Assert.Empty(collection);
                Assert.All(events, e => Assert.Equal(NotifyCollectionChangedAction.Remove, e.Action));
                Assert.Equal(new[] { "a", "b" }, events.Select(e => (string)e.OldItems.Cast<object>().Single()));
            }
        }

        [Fact]
        public void ChangeFlagMapsOntoEntityState()
        {
            Assert.Equal(EntityState.Added, StateHolper.GetEntityState(state.Added));
            Assert.Equal(EntityState.Modified, StateHolper.GetEntityState(state.Modified));
            Assert.Equal(EntityState.Deleted, StateHolper.GetEntityState(state.Deleted));
            Assert.Equal(EntityState.Unchanged, StateHolper.GetEntityState(state.Unchanged));
            // A value cast from 9 is expected to map to Unchanged as well.
            Assert.Equal(EntityState.Unchanged, StateHolper.GetEntityState((state)9));
        }

        [Fact]
        public void ConfigurationRegistersTheSqlServerProvider()
        {
            // SetConfiguration may run once a process, before EF reads any configuration.
            DbConfiguration.SetConfiguration(new EPOSEntityConfig());

            var services = DbConfiguration.DependencyResolver.GetService<DbProviderServices>("System.Data.SqlClient");

            // Same checks for the very same instance, not just an object of the same type.
            Assert.Same(SqlProviderServices.Instance, services);
        }

        /// <summary>
        /// Writes the record to a memory stream and reads it back as a new graph; the stream is
        /// rewound to position 0 first, or ReadObject would start reading at the end of what was
        /// just written.
        /// </summary>
        private static T RoundTrip<T>(T record)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, record);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void CustomerGraphRoundTripsWithFlagsAndBackLinks()
        {
            // The parent and each child carry different state flags so that each one is checked to
            // survive on its own.
            var customer = new Customer { CustomerID = "C1", state = state.Modified };
            customer.CustomerTransactions.Add(new CustomerTransaction { TransactionID = 1, state = state.Added });
            customer.CustomerTransactions.Add(new CustomerTransaction { TransactionID = 2, state = state.Deleted });

            var copy = RoundTrip(customer);

            Assert.Equal(state.Modified, copy.state);
            Assert.Equal(new[] { 1, 2 }, copy.CustomerTransactions.Select(t => t.TransactionID));
            Assert.Equal(new[] { state.Added, state.Deleted }, copy.CustomerTransactions.Select(t => t.state));
            Assert.All(copy.CustomerTransactions, t =>
            {
                // Each copied transaction must point back at the copied customer, not merely at an
                // equal one, and keep the key C1.
                Assert.Same(copy, t.Customer);
                Assert.Equal("C1", t.CustomerID);
            });
        }

        [Fact]
        public void OrderItemInTwoListsComesBackAsOneObject()
        {
            var order = new CommerceOrder { OrderID = 5 };
            var address = new CommerceShippingAddress { ShippingAddressID = 3 };
            var item = new CommerceOrderItem { ItemID = "I1" };
            order.CommerceShippingAddresses.Add(address);
            order.CommerceOrderItems.Add(item);
            // The item is reachable both from the order's list and from the address's list.
            address.CommerceOrderItems.Add(item);

            var copy = RoundTrip(order);

            var copiedItem = Assert.Single(copy.CommerceOrderItems);
            // Both lists in the copy are expected to hold the same item object, so object identity
            // is kept by the round trip.
            Assert.Same(copiedItem, Assert.Single(Assert.Single(copy.CommerceShippingAddresses).CommerceOrderItems));
            Assert.Equal("I1", copiedItem.ItemID);
        }

        [Fact]
        public void FlatRecordsKeepTheirValues()
        {
            var message = new ESCMessage { SN = "SN1", MessageID = 4, MessageText = "hi", DateReceived = new System.DateTime(2026, 1, 2), DateCleared = null, state = state.Added };
            var setting = new CommerceSetting { Name = "n", Value = "v" };

            var messageCopy = RoundTrip(message);
            var settingCopy = RoundTrip(setting);

            Assert.Equal(("SN1", 4, "hi", new System.DateTime(2026, 1, 2), state.Added),
                (messageCopy.SN, messageCopy.MessageID, messageCopy.MessageText, messageCopy.DateReceived, messageCopy.state));
            // A null DateCleared is expected to come back as null.
            Assert.Null(messageCopy.DateCleared);
            Assert.Equal(("n", "v"), (settingCopy.Name, settingCopy.Value));
        }
    }
}
