/*
 * Models a catalog item that owns a set of shipment lines, and keeps both sides of that link
 * consistent in memory. Adding a line to AZShipmentItems points the line's AZItem back here.
 * Removing a line clears that pointer only if it still names this item. Changing ItemID pushes the
 * new key into every line. The line side, through AZShipmentItem.AZItem and its ItemID setter,
 * calls back into this collection, and each side checks before acting, so the round trip stops
 * after one pass.
 */
namespace CommercePOCO
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class AZItem : StateTracker
{

    private string _itemID;
    public string ItemID
    {
        get { return _itemID; }
        set
        {
            // The key is stored before the loop so that each line's ItemID setter, which compares
            // against AZItem.ItemID, already sees the new value and keeps its link instead of
            // dropping it.
            if (_itemID != value)
            {
                _itemID = value;
                // Other changes that depend on this property being changed.
                foreach (AZShipmentItem item in this.AZShipmentItems)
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
    public string CategoryID { get; set; }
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
    public string ASIN { get; set; }
    public string FeedStatus { get; set; }
    public string FeedID { get; set; }
    public bool InvalidASIN { get; set; }
    public string AmazonTitle { get; set; }

    private FixupCollection<AZShipmentItem> _aZShipmentItems;
    public FixupCollection<AZShipmentItem> AZShipmentItems
    {
        get
        {
            // Created on first read, so the getter never returns null; after the setter is given
            // null, the next read builds a fresh empty collection with the handler attached.
            if (this._aZShipmentItems == null)
            {
                this._aZShipmentItems = new FixupCollection<AZShipmentItem>();
                this._aZShipmentItems.CollectionChanged += FixupAZShipmentItems;
            }
            return this._aZShipmentItems;
        }
        set
        {
            // Moves the change handler from the old collection to the new one; lines already
            // inside an assigned collection get no fixup, and only later adds and removes do.
            if (!object.ReferenceEquals(this._aZShipmentItems, value))
            {
                if (this._aZShipmentItems != null)
                {
                    this._aZShipmentItems.CollectionChanged -= FixupAZShipmentItems;
                }
                this._aZShipmentItems = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupAZShipmentItems;
                }
            }
        }
    }

    private void FixupAZShipmentItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (AZShipmentItem item in e.NewItems)
            {
                item.AZItem = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (AZShipmentItem item in e.OldItems)
            {
                // The reference check matters when a line moves to another item: the line already
                // points at the new item when it is removed here, so its new link is left alone.
                if (object.ReferenceEquals(item.AZItem, this))
                {
                    item.AZItem = null;
                }
            }
        }
    }

}

}
