/*
 * Tests how a CorpPOCO Item links to its Category, its Department, one Vendor through three
 * separate slots, and how stock rows link to an Item and a Store. Most tests start from
 * LinkedItem, then change a key, a reference or a parent list and assert how the other ends
 * follow. They record which keys survive when a link is cleared: the vendor keys become null,
 * while the category, department and stock-row keys keep their values. Changing a parent's own key
 * is expected to reach the children held in its list.
 */
using CorpPOCO;
using Xunit;

namespace POCOTests
{
    public class CatalogueTests
    {
        [Fact]
        public void ItemJoinsCategoryDepartmentAndVendorsFromEitherSide()
        {
            var first = new Category { CategoryID = "A" };
            var second = new Category { CategoryID = "B" };
            var department = new Department { DepartmentID = "D" };
            var vendor = new Vendor { VendorID = "V" };
            var item = new Item { ItemID = "I1" };

            // Setting the reference from the item's side is expected to add the item to the
            // category's list and copy A into CategoryID.
            item.Category = first;
            Assert.Contains(item, first.Items);
            Assert.Equal("A", item.CategoryID);

            // The item already belongs to the first category, so this is a move: its reference and
            // key switch to B and the first list empties.
            second.Items.Add(item);
            Assert.Same(second, item.Category);
            Assert.Equal("B", item.CategoryID);
            Assert.Empty(first.Items);

            department.Items.Add(item);
            item.Vendor = vendor;
            vendor.Items1.Add(item);
            vendor.Items2.Add(item);
            Assert.Equal("D", item.DepartmentID);
            Assert.Equal(new[] { "V", "V", "V" }, new[] { item.VendorID, item.VendorID2, item.VendorID3 });
            Assert.Same(vendor, item.Vendor1);
            Assert.Same(vendor, item.Vendor2);
            Assert.Contains(item, vendor.Items);
        }

        /// <summary>
        /// Builds an item linked by reference to category C, department D and the same vendor V in
        /// all three vendor slots, and hands the parents back through out parameters so callers can
        /// assert on their lists.
        /// </summary>
        private static Item LinkedItem(out Category category, out Department department, out Vendor vendor)
        {
            category = new Category { CategoryID = "C" };
            department = new Department { DepartmentID = "D" };
            vendor = new Vendor { VendorID = "V" };
            var item = new Item { Category = category, Department = department, Vendor = vendor, Vendor1 = vendor, Vendor2 = vendor };
            return item;
        }

        [Fact]
        public void KeyThatDiffersDropsTheLinkAndMatchingKeyKeepsIt()
        {
            var item = LinkedItem(out var category, out var department, out var vendor);

            // Writing the same values that are already there keeps the references; only a key that
            // differs from the parent's drops the link.
            item.CategoryID = "C";
            item.DepartmentID = "D";
            Assert.Same(category, item.Category);
            Assert.Same(department, item.Department);

            // Each differing key drops only its own relation: it nulls that reference and removes
            // the item from the matching parent list.
            item.CategoryID = "X";
            item.DepartmentID = "Y";
            item.VendorID = "W";
            item.VendorID2 = "W2";
            item.VendorID3 = "W3";

            Assert.Null(item.Category);
            Assert.Empty(category.Items);
            Assert.Null(item.Department);
            Assert.Empty(department.Items);
            Assert.Null(item.Vendor);
            Assert.Null(item.Vendor1);
            Assert.Null(item.Vendor2);
            Assert.Empty(vendor.Items);
            Assert.Empty(vendor.Items1);
            Assert.Empty(vendor.Items2);
            // The vendor keys keep the value just written, though dropping a vendor nulls its key.
            Assert.Equal(new[] { "X", "Y", "W", "W2", "W3" },
                new[] { item.CategoryID, item.DepartmentID, item.VendorID, item.VendorID2, item.VendorID3 });
        }

        [Fact]
        public void ClearingVendorsNullsTheirKeysButClearingCategoryOrDepartmentKeepsKeys()
        {
            var item = LinkedItem(out var category, out var department, out var vendor);

            // Vendor slots and Category or Department are cleared in one step, so the asserts
            // below can contrast them: the three vendor keys become null, while C and D are kept.
            item.Vendor = null;
            item.Vendor1 = null;
            item.Vendor2 = null;
            item.Category = null;
            item.Department = null;

            Assert.Null(item.VendorID);
            Assert.Null(item.VendorID2);
            Assert.Null(item.VendorID3);
            Assert.Equal("C", item.CategoryID);
            Assert.Equal("D", item.DepartmentID);
            Assert.Empty(category.Items);
            Assert.Empty(department.Items);
            Assert.Empty(vendor.Items1);
        }

        [Fact]
        public void ParentThatChangesItsIdWritesItIntoItsItems()
        {
            var item = LinkedItem(out var category, out var department, out var vendor);
            // The second item fills only the first vendor slot, so the loop checks just the
            // relations both items share.
            var other = new Item { Category = category, Department = department, Vendor = vendor };

            // Each parent's new key is expected to be written into every item in its list, with
            // the references left in place.
            category.CategoryID = "C2";
            department.DepartmentID = "D2";
            vendor.VendorID = "V2";

            foreach (var each in new[] { item, other })
            {
                Assert.Equal("C2", each.CategoryID);
                Assert.Equal("D2", each.DepartmentID);
                Assert.Equal("V2", each.VendorID);
                Assert.Same(category, each.Category);
                Assert.Same(department, each.Department);
                Assert.Same(vendor, each.Vendor);
            }
            // Only Items is rewritten: the second and third vendor slots keep the old key.
            Assert.Equal("V", item.VendorID2);
            Assert.Equal("V", item.VendorID3);
        }

        [Fact]
        public void ClearOnParentListUnlinksEveryChild()
        {
            var item = LinkedItem(out var category, out _, out var vendor);
            var other = new Item { Category = category, Vendor = vendor };

            // Clear on a parent list is expected to unlink each child the same way as nulling its
            // reference: Category becomes null but keeps C, Vendor becomes null along with
            // VendorID.
            category.Items.Clear();
            vendor.Items.Clear();

            foreach (var each in new[] { item, other })
            {
                Assert.Null(each.Category);
                Assert.Equal("C", each.CategoryID);
                Assert.Null(each.Vendor);
                Assert.Null(each.VendorID);
            }
        }

        [Fact]
        public void StockRowsLinkToItemAndStoreFromEitherSide()
        {
            var item = new Item { ItemID = "I1" };
            var store = new Store { StoreID = "S1" };
            var minMax = new ItemMinMax();
            var info = new ItemStoreInformation();

            // Each stock row joins one parent from each side: the min-max row through the item's
            // list and its own Store reference, the information row through its Item reference and
            // the store's list.
            item.ItemMinMaxes.Add(minMax);
            minMax.Store = store;
            info.Item = item;
            store.ItemStoreInformations.Add(info);

            // All four keys are expected to be filled from whichever side made the link, so every
            // row ends up with I1 and S1.
            Assert.Equal(new[] { "I1", "S1", "I1", "S1" }, new[] { minMax.ItemID, minMax.StoreID, info.ItemID, info.StoreID });
            Assert.Same(item, minMax.Item);
            Assert.Contains(minMax, store.ItemMinMaxes);
            Assert.Contains(info, item.ItemStoreInformations);
            Assert.Same(store, info.Store);
        }

        [Fact]
        public void StockRowDropsLinkOnDifferingKeyAndKeepsKeyWhenCleared()
        {
            var item = new Item { ItemID = "I1" };
            var store = new Store { StoreID = "S1" };
            var minMax = new ItemMinMax { Item = item, Store = store };
            var info = new ItemStoreInformation { Item = item, Store = store };

            // Changing one key affects only its own relation: the min-max row loses its store but
            // keeps its item, and the information row loses its item but keeps its store.
            minMax.StoreID = "S2";
            info.ItemID = "I2";
            Assert.Null(minMax.Store);
            Assert.Same(item, minMax.Item);
            Assert.DoesNotContain(minMax, store.ItemMinMaxes);
            Assert.Null(info.Item);
            Assert.Same(store, info.Store);
            Assert.Empty(item.ItemStoreInformations);

            // Unlike the vendor slots, clearing these references keeps the keys I1 and S1 and
            // removes each row from its parent list.
            minMax.Item = null;
            info.Store = null;
            Assert.Equal("I1", minMax.ItemID);
            Assert.Equal("S1", info.StoreID);
            Assert.Empty(item.ItemMinMaxes);
            Assert.Empty(store.ItemStoreInformations);
        }
    }
}
