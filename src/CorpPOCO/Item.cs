/*
 * Holds an item's data and keeps its key strings (DepartmentID, CategoryID, VendorID, VendorID2,
 * VendorID3) in step with the matching object references. Setting a reference runs a Fixup method.
 * That method moves this item from the old parent's item collection to the new one and copies the
 * parent's key. Setting a key that no longer matches the held reference drops the reference. The
 * key setters raise _settingFK so the vendor fixups do not null the key being written. Child
 * collections are built on first read and wired to handlers that set or clear each child's Item.
 */
using POCO;
using System;
using System.Collections.Specialized;
using System.Data.Entity.Core.Objects.DataClasses;

namespace CorpPOCO
{
    public class Item : StateTracker
    {
        private string _itemID;

        public string ItemID
        {
            get { return _itemID; }
            // Only the field changes here: the ItemID copies held by ItemMinMax and
            // ItemStoreInformation children are not updated when this key changes.
            set 
            { 
                if (_itemID != value) 
                { 
                     _itemID = value; 
                }
            }
        }

        public string ItemID2 { get; set; }

        public string ItemID3 { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Description2 { get; set; }

        public string Manufacturer { get; set; }

        public string Manufacturer2 { get; set; }

        private string _departmentID;

        public string DepartmentID
        {
            get { return _departmentID; }
            set
            {
                try
                {
                    // The flag goes up before the reference may be dropped, so any fixup run from
                    // here sees a key write in progress; finally lowers it even if a fixup throws.
                    _settingFK = true;
                    if (_departmentID != value)
                    {
                        // Only a mismatched Department is dropped; when FixupDepartment itself
                        // copies the department's key through this setter, the keys match and the
                        // reference stays.
                        if (Department != null && Department.DepartmentID != value)
                        {
                            // Dropping the reference runs FixupDepartment, which takes this item
                            // out of that department's Items.
                            Department = null;
                        }
                        // The field is written after any reference is dropped, so the key ends up
                        // as the value passed in.
                        _departmentID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        private string _categoryID;

        public string CategoryID
        {
            get { return _categoryID; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_categoryID != value)
                    {
                        // Same rule as DepartmentID: a Category that already carries the new key,
                        // as when FixupCategory copies it, is kept.
                        if (Category != null && Category.CategoryID != value)
                        {
                            Category = null;
                        }
                        _categoryID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public string Location { get; set; }

        public bool Service { get; set; }

        public bool Rated { get; set; }

        public bool Returnable { get; set; }

        public bool Online { get; set; }

        public decimal NewMin { get; set; }

        public decimal ReorderQuantity { get; set; }

        public bool Preorder { get; set; }

        public DateTime? PreorderDate { get; set; }

        public decimal? PreorderMinPayment { get; set; }

        public DateTime? StreetDate { get; set; }

        public DateTime? CutOutDate { get; set; }

        public bool SerialNumbered { get; set; }

        public decimal Cost { get; set; }

        public decimal Price { get; set; }

        public decimal RetailPrice { get; set; }

        public decimal UsedMax { get; set; }

        public decimal UsedCost { get; set; }

        public decimal UsedPrice { get; set; }

        public decimal UsedPrice2 { get; set; }

        public decimal TradeinPrice { get; set; }

        public decimal TradeinPrice2 { get; set; }

        public decimal TradeinPriceCash { get; set; }

        public decimal TradeinPriceCash2 { get; set; }

        public string Note { get; set; }

        private string _vendorID;

        public string VendorID
        {
            get { return _vendorID; }
            set
            {
                try
                {
                    // Example: Vendor holds a vendor whose VendorID is "A" and "C" is assigned.
                    // The flag goes up and "A" differs from "C", so Vendor becomes null.
                    // FixupVendor removes this item from the old vendor's Items. Because the flag
                    // is up, it skips nulling VendorID. Then _vendorID becomes "C".
                    _settingFK = true;
                    if (_vendorID != value)
                    {
                        if (Vendor != null && Vendor.VendorID != value)
                        {
                            Vendor = null;
                        }
                        _vendorID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        private string _vendorID2;

        public string VendorID2
        {
            get { return _vendorID2; }
            set
            {
                try
                {
                    // VendorID2 pairs with the Vendor1 reference and that vendor's Items1
                    // collection.
                    _settingFK = true;
                    if (_vendorID2 != value)
                    {
                        if (Vendor1 != null && Vendor1.VendorID != value)
                        {
                            Vendor1 = null;
                        }
                        _vendorID2 = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        private string _vendorID3;

        public string VendorID3
        {
            get { return _vendorID3; }
            set
            {
                try
                {
                    // VendorID3 pairs with the Vendor2 reference and that vendor's Items2
                    // collection.
                    _settingFK = true;
                    if (_vendorID3 != value)
                    {
                        if (Vendor2 != null && Vendor2.VendorID != value)
                        {
                            Vendor2 = null;
                        }
                        _vendorID3 = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public string VendorPartNum { get; set; }

        public string VendorPartNum2 { get; set; }

        public string VendorPartNum3 { get; set; }

        public decimal? VendorCost { get; set; }

        public decimal? VendorCost2 { get; set; }

        public decimal? VendorCost3 { get; set; }

        public decimal? VendorDiscount { get; set; }

        public decimal? VendorDiscount2 { get; set; }

        public decimal? VendorDiscount3 { get; set; }

        public bool? UseVendorDiscount { get; set; }

        public string CustomerDisplay1 { get; set; }

        public string CustomerDisplay2 { get; set; }

        public string LocationCreated { get; set; }

        public DateTime DateCreated { get; set; }

        public int? PriceChangeTaskID { get; set; }

        public bool Active { get; set; }

        public decimal? Weight { get; set; }

        public decimal NewMax { get; set; }

        public decimal UsedMin { get; set; }

        private Category _category;

        public Category Category
        {
            get { return _category; }
            set
            {
                // The identity check makes a repeat of the same object a no-op. The field is
                // stored before FixupCategory runs, so the fixup sees the new value in Category
                // and the old one only in previousValue.
                if (!ReferenceEquals(_category, value))
                {
                    var previousValue = _category;
                    _category = value;
                    FixupCategory(previousValue);
                }
            }
        }

        private Department _department;

        public Department Department
        {
            get { return _department; }
            set
            {
                if (!ReferenceEquals(_department, value))
                {
                    var previousValue = _department;
                    _department = value;
                    FixupDepartment(previousValue);
                }
            }
        }

        private FixupCollection<ItemMinMax> _itemMinMaxes;

        public FixupCollection<ItemMinMax> ItemMinMaxes
        {
            get
            {
                // Built on first read so the change handler is attached before any child can be
                // added through this property.
                if (_itemMinMaxes == null)
                {
                    _itemMinMaxes = new FixupCollection<ItemMinMax>();
                    _itemMinMaxes.CollectionChanged += FixupItemMinMaxes;
                }
                return _itemMinMaxes;
            }
            set
            {
                // Swapping collections moves the handler to the new one. Children already inside
                // the assigned collection raise no CollectionChanged here, so this setter does not
                // set their Item.
                if (!ReferenceEquals(_itemMinMaxes, value))
                {
                    if (_itemMinMaxes != null)
                    {
                        _itemMinMaxes.CollectionChanged -= FixupItemMinMaxes;
                    }
                    _itemMinMaxes = value;
                    if (_itemMinMaxes != null)
                    {
                        _itemMinMaxes.CollectionChanged += FixupItemMinMaxes;
                    }
                }
            }
        }

        private Vendor _vendor;

        public Vendor Vendor
        {
            get { return _vendor; }
            set
            {
                if (!ReferenceEquals(_vendor, value))
                {
                    var previousValue = _vendor;
                    _vendor = value;
                    FixupVendor(previousValue);
                }
            }
        }

        private Vendor _vendor1;

        public Vendor Vendor1
        {
            get { return _vendor1; }
            set
            {
                if (!ReferenceEquals(_vendor1, value))
                {
                    var previousValue = _vendor1;
                    _vendor1 = value;
                    FixupVendor1(previousValue);
                }
            }
        }

        private Vendor _vendor2;

        public Vendor Vendor2
        {
            get { return _vendor2; }
            set
            {
                if (!ReferenceEquals(_vendor2, value))
                {
                    var previousValue = _vendor2;
                    _vendor2 = value;
                    FixupVendor2(previousValue);
                }
            }
        }

        private FixupCollection<ItemStoreInformation> _itemStoreInformations;

        public FixupCollection<ItemStoreInformation> ItemStoreInformations
        {
            get
            {
                if (_itemStoreInformations == null)
                {
                    _itemStoreInformations = new FixupCollection<ItemStoreInformation>();
                    _itemStoreInformations.CollectionChanged += FixupItemStoreInformations;
                }
                return _itemStoreInformations;
            }
            set
            {
                if (!ReferenceEquals(_itemStoreInformations, value))
                {
                    if (_itemStoreInformations != null)
                    {
                        _itemStoreInformations.CollectionChanged -= FixupItemStoreInformations;
                    }
                    _itemStoreInformations = value;
                    if (_itemStoreInformations != null)
                    {
                        _itemStoreInformations.CollectionChanged += FixupItemStoreInformations;
                    }
                }
            }
        }

        private void FixupCategory(Category previousValue)
        {
            // The Contains checks keep the item from being removed when absent or added twice to
            // the same parent's list.
            if (previousValue != null && previousValue.Items.Contains(this))
            {
                previousValue.Items.Remove(this);
            }

            // There is no branch for a null Category, so clearing Category leaves CategoryID at
            // its old value, unlike the vendor fixups.
            if (Category != null)
            {
                if (!Category.Items.Contains(this))
                {
                    Category.Items.Add(this);
                }
                if (CategoryID != Category.CategoryID)
                {
                    // Goes through the CategoryID setter, which finds Category already carrying
                    // this key and keeps the reference.
                    CategoryID = Category.CategoryID;
                }
            }
        }

        private void FixupDepartment(Department previousValue)
        {
            if (previousValue != null && previousValue.Items.Contains(this))
            {
                previousValue.Items.Remove(this);
            }

            // As with Category, setting Department to null removes the item from the old list but
            // leaves DepartmentID unchanged.
            if (Department != null)
            {
                if (!Department.Items.Contains(this))
                {
                    Department.Items.Add(this);
                }
                if (DepartmentID != Department.DepartmentID)
                {
                    DepartmentID = Department.DepartmentID;
                }
            }
        }

        /// <summary>
        /// Example: assigning Vendor = null directly leaves _settingFK false, so VendorID is set to
        /// null. That write finds no reference to drop. When the same null comes from the VendorID
        /// setter, the flag is up and the new key survives.
        /// </summary>
        private void FixupVendor(Vendor previousValue)
        {
            if (previousValue != null && previousValue.Items.Contains(this))
            {
                previousValue.Items.Remove(this);
            }

            if (Vendor != null)
            {
                if (!Vendor.Items.Contains(this))
                {
                    Vendor.Items.Add(this);
                }
                if (VendorID != Vendor.VendorID)
                {
                    VendorID = Vendor.VendorID;
                }
            }
            else if (!_settingFK)
            {
                VendorID = null;
            }
        }

        /// <summary>
        /// Mirrors FixupVendor but uses the vendor's Items1 list and writes VendorID2.
        /// </summary>
        private void FixupVendor1(Vendor previousValue)
        {
            if (previousValue != null && previousValue.Items1.Contains(this))
            {
                previousValue.Items1.Remove(this);
            }

            if (Vendor1 != null)
            {
                if (!Vendor1.Items1.Contains(this))
                {
                    Vendor1.Items1.Add(this);
                }
                if (VendorID2 != Vendor1.VendorID)
                {
                    VendorID2 = Vendor1.VendorID;
                }
            }
            else if (!_settingFK)
            {
                VendorID2 = null;
            }
        }

        /// <summary>
        /// Mirrors FixupVendor but uses the vendor's Items2 list and writes VendorID3.
        /// </summary>
        private void FixupVendor2(Vendor previousValue)
        {
            if (previousValue != null && previousValue.Items2.Contains(this))
            {
                previousValue.Items2.Remove(this);
            }

            if (Vendor2 != null)
            {
                if (!Vendor2.Items2.Contains(this))
                {
                    Vendor2.Items2.Add(this);
                }
                if (VendorID3 != Vendor2.VendorID)
                {
                    VendorID3 = Vendor2.VendorID;
                }
            }
            else if (!_settingFK)
            {
                VendorID3 = null;
            }
        }

        /// <summary>
        /// True only while one of the five key setters runs. Only the three vendor fixups read it.
        /// </summary>
        private bool _settingFK;

        /// <summary>
        /// Added children are pointed at this item, and ItemMinMax.FixupItem then copies this
        /// ItemID into them. Removed children are cleared only if they still point here, so a child
        /// already moved to another item keeps its new parent. An event with neither list changes
        /// nothing.
        /// </summary>
        private void FixupItemMinMaxes(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ItemMinMax item in e.NewItems)
                {
                    // ItemMinMax.Item ignores a repeat of the same object, so this does not loop
                    // when the child's own FixupItem made the add.
                    item.Item = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ItemMinMax item in e.OldItems)
                {
                    if (ReferenceEquals(item.Item, this))
                    {
                        item.Item = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as FixupItemMinMaxes, applied to ItemStoreInformation children and their
        /// ItemID.
        /// </summary>
        private void FixupItemStoreInformations(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ItemStoreInformation item in e.NewItems)
                {
                    item.Item = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (ItemStoreInformation item in e.OldItems)
                {
                    if (ReferenceEquals(item.Item, this))
                    {
                        item.Item = null;
                    }
                }
            }
        }
    }
}
