namespace CommercePOCO
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity.Spatial;
    using POCO;
    
public class CommerceCategory : StateTracker
{

    private string _categoryID;
    public string CategoryID
    {
        get { return _categoryID; }
        set
        {
            // The key is stored before the loop so each item's CategoryID setter sees a match and
            // keeps its category link.
            if (_categoryID != value)
            {
                _categoryID = value;
                // Other changes that depend on this property being changed.
                foreach (CommerceItem item in this.CommerceItems)
                {
                    item.CategoryID = value;
                }
            }
        }
    }
    public string Name { get; set; }
    public Nullable<int> BigCommerceID { get; set; }

    private FixupCollection<CommerceItem> _commerceItems;
    public FixupCollection<CommerceItem> CommerceItems
    {
        get
        {
            if (this._commerceItems == null)
            {
                this._commerceItems = new FixupCollection<CommerceItem>();
                this._commerceItems.CollectionChanged += FixupCommerceItems;
            }
            return this._commerceItems;
        }
        set
        {
            // Only the handler moves to an assigned collection; items already in it are not
            // pointed here.
            if (!object.ReferenceEquals(this._commerceItems, value))
            {
                if (this._commerceItems != null)
                {
                    this._commerceItems.CollectionChanged -= FixupCommerceItems;
                }
                this._commerceItems = value;
                if (value != null)
                {
                    value.CollectionChanged += FixupCommerceItems;
                }
            }
        }
    }

    private void FixupCommerceItems(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (CommerceItem item in e.NewItems)
            {
                item.CommerceCategory = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (CommerceItem item in e.OldItems)
            {
                // A removed item is cleared only if it still names this category, so one moved to
                // another category keeps the new link.
                if (object.ReferenceEquals(item.CommerceCategory, this))
                {
                    item.CommerceCategory = null;
                }
            }
        }
    }

}

}
