namespace CommercePOCO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class CommerceItem : StateTracker
{

    private string _itemID;
    public string ItemID
    {
        get { return _itemID; }
        set
        {
            // Every line in CommerceShipmentItems gets the new ItemID; because of the lazy getter,
            // an item with no lines loops over a fresh empty collection.
            if (_itemID != value)
            {
                _itemID = value;
                // Other changes that depend on this property being changed.
                foreach (CommerceShipmentItem item in this.CommerceShipmentItems)
                {
                    item.ItemID = value;
                }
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
    public string DepartmentID { get; set; }

    private string _categoryID;
    public string CategoryID
    {
        get { return _categoryID; }
        set
        {
            if (_categoryID != value)
            {
                // Example: while linked to a category with CategoryID "A", setting "B" nulls
                // CommerceCategory, whose fixup removes this item from A's CommerceItems before
                // "B" is stored.
                if (CommerceCategory != null && CommerceCategory.CategoryID != value)
                {
                    CommerceCategory = null;
                }
                _categoryID = value;
            }
        }
    }
    public string Location { get; set; }
    public bool Service { get; set; }
    public bool Rated { get; set; }
    public bool Returnable { get; set; }
    public bool Online { get; set; }
    public Nullable<decimal> Weight { get; set; }
    public Nullable<System.DateTime> StreetDate { get; set; }
    public decimal Price { get; set; }
    public decimal UsedPrice { get; set; }
    public string Note { get; set; }
    public bool Active { get; set; }
    public decimal NewQuantity { get; set; }
    public decimal UsedQuantity { get; set; }
    public string PictureFile { get; set; }
    public Nullable<int> BigCommerceNewID { get; set; }
    public Nullable<int> BigCommerceUsedID { get; set; }
        public bool Modified { get; set; }

    private CommerceCategory _commerceCategory;
    public CommerceCategory CommerceCategory
    {
        get { return _commerceCategory; }
        set
        {
            if (!object.ReferenceEquals(_commerceCategory, value))
            {
                var previousValue = _commerceCategory;
                _commerceCategory = value;
                FixupCommerceCategory(previousValue);
            }
        }
    }

    private FixupCollection<CommerceShipmentItem> _commerceShipmentItems;
    public FixupCollection<CommerceShipmentItem> CommerceShipmentItems
    {
        get
        {
            // Created on first read, so the ItemID setter and the handlers can always enumerate
            // it.
            if (this._commerceShipmentItems == null)
            {
                this._commerceShipmentItems = new FixupCollection<CommerceShipmentItem>();
                this._commerceShipmentItems.CollectionChanged += FixupCommerceShipmentItems;
            }
            return this._commerceShipmentItems;
        }
        set
        {
            if (!object.ReferenceEquals(this._commerceShipmentItems, value))
            {
                if (this._commerceShipmentItems != null)
                {
                    this._commerceShipmentItems.CollectionChanged -= FixupCommerceShipmentItems;
                }
                this._commerceShipmentItems = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupCommerceShipmentItems;
                }
            }
        }
    }

    /// <summary>
    /// Removes this item from the old category's list and adds it to the new one; the category's
    /// collection handler then sets CommerceCategory back to the same object, which does nothing.
    /// </summary>
    private void FixupCommerceCategory(CommerceCategory previousValue)
    {
        if (previousValue != null && previousValue.CommerceItems.Contains(this))
        {
            previousValue.CommerceItems.Remove(this);
        }

        if (CommerceCategory != null)
        {
            if (!CommerceCategory.CommerceItems.Contains(this))
            {
                CommerceCategory.CommerceItems.Add(this);
            }
            // The copied key matches the category, so the setter keeps the link.
            if (CategoryID != CommerceCategory.CategoryID)
            {
                CategoryID = CommerceCategory.CategoryID;
            }
        }
    }

    private void FixupCommerceShipmentItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (CommerceShipmentItem item in e.NewItems)
            {
                item.CommerceItem = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (CommerceShipmentItem item in e.OldItems)
            {
                // Skips lines already pointed at another item.
                if (object.ReferenceEquals(item.CommerceItem, this))
                {
                    item.CommerceItem = null;
                }
            }
        }
    }

}

}
