/*
 * Tests the CorpPOCO store-transfer records: a transfer with its lines and its single association,
 * the nullable group and inventory-balance keys on an association, and transfer requests keyed by
 * TransferRequestID together with LocationCreated. As in the other record tests, links are set
 * from either side and then keys or references are changed. The tests pin what clearing keeps: an
 * association's two request keys become null, while a request item keeps both halves.
 */
using CorpPOCO;
using Xunit;

namespace POCOTests
{
    public class TransferTests
    {
        [Fact]
        public void TransferGivenItsIdLaterPassesItToLinesAndItsOneAssociation()
        {
            var transfer = new StoreTransfer();
            var line = new StoreTransferItem { ItemID = "I1" };
            // One line joins through its reference and the other through the transfer's list, both
            // before the transfer has a key.
            var other = new StoreTransferItem { StoreTransfer = transfer };
            transfer.StoreTransferItems.Add(line);
            var first = new StoreTransferAssociation();
            transfer.StoreTransferAssociation = first;

            // The key assigned after linking is expected to reach both lines, with the references
            // left in place.
            transfer.StoreTransferID = 15;
            Assert.Equal(15, line.StoreTransferID);
            Assert.Equal(15, other.StoreTransferID);
            Assert.Same(transfer, line.StoreTransfer);

            // Setting the transfer on a second association replaces the first: the first one's
            // reference becomes null and the second takes the key 15.
            var second = new StoreTransferAssociation { StoreTransfer = transfer };
            Assert.Same(second, transfer.StoreTransferAssociation);
            Assert.Equal(15, second.StoreTransferID);
            Assert.Null(first.StoreTransfer);
        }

        [Fact]
        public void GroupAndBalanceKeysAreNullableAndFollowTheirReferences()
        {
            var group = new StoreTransferGroup { StoreTransferGroupID = 3 };
            var balance = new InventoryBalance { InventoryBalanceID = 4 };
            var association = new StoreTransferAssociation { StoreTransferGroup = group };
            // The association joins the group through its reference and the balance through the
            // balance's list; both nullable keys are expected to be filled, 3 and 4.
            balance.StoreTransferAssociations.Add(association);
            Assert.Equal(3, association.StoreTransferGroupID);
            Assert.Equal(4, association.InventoryBalanceID);

            group.StoreTransferGroupID = 30;
            balance.InventoryBalanceID = 40;
            Assert.Equal(30, association.StoreTransferGroupID);
            Assert.Equal(40, association.InventoryBalanceID);
            Assert.Same(group, association.StoreTransferGroup);

            // A differing group key detaches the group but keeps 31, while nulling the balance
            // reference also nulls InventoryBalanceID.
            association.StoreTransferGroupID = 31;
            association.InventoryBalance = null;
            Assert.Null(association.StoreTransferGroup);
            Assert.Empty(group.StoreTransferAssociations);
            Assert.Equal(31, association.StoreTransferGroupID);
            Assert.Null(association.InventoryBalanceID);
            Assert.Empty(balance.StoreTransferAssociations);
        }

        [Fact]
        public void AssociationHoldsItsRequestByIdAndLocation()
        {
            // On an association the request's two halves appear as TransferRequestID and
            // TransferRequestLocation, the latter filled from LocationCreated.
            var request = new TransferRequest { TransferRequestID = 5, LocationCreated = "S1" };
            var byId = AssociationFor(request);
            var byLocation = AssociationFor(request);
            var cleared = AssociationFor(request);
            Assert.Equal(5, cleared.TransferRequestID);
            Assert.Equal("S1", cleared.TransferRequestLocation);

            // Each association changes only one half of the key, and the asserts check that the
            // link drops while the other half is kept.
            byId.TransferRequestID = 6;
            byLocation.TransferRequestLocation = "S2";
            cleared.TransferRequest = null;

            Assert.Null(byId.TransferRequest);
            Assert.Equal("S1", byId.TransferRequestLocation);
            Assert.Null(byLocation.TransferRequest);
            Assert.Equal(5, byLocation.TransferRequestID);
            Assert.Null(cleared.TransferRequestID);
            Assert.Null(cleared.TransferRequestLocation);
            Assert.Empty(request.StoreTransferAssociations);
        }

        /// <summary>
        /// Links through the request's list so that each association starts with both halves, 5 and
        /// S1, before a test changes it.
        /// </summary>
        private static StoreTransferAssociation AssociationFor(TransferRequest request)
        {
            var association = new StoreTransferAssociation();
            request.StoreTransferAssociations.Add(association);
            return association;
        }

        [Fact]
        public void RequestItemTakesBothHalvesAndKeepsThemWhenCleared()
        {
            var request = new TransferRequest { TransferRequestID = 5, LocationCreated = "S1" };
            var item = new TransferRequestItem { TransferRequest = request };

            // Changing only the request's location is expected to reach the item, while its id
            // stays 5.
            request.LocationCreated = "S3";
            Assert.Equal("S3", item.LocationCreated);
            Assert.Same(request, item.TransferRequest);

            // Unlike the association, clearing a request item's reference keeps both halves, 5 and
            // S3.
            item.TransferRequest = null;
            Assert.Equal(5, item.TransferRequestID);
            Assert.Equal("S3", item.LocationCreated);
            Assert.Empty(request.TransferRequestItems);
        }
    }
}
