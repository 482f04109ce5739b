/*
 * Customer record that owns two observable child lists, spendings and transactions, and keeps both
 * sides of each link consistent. Each list is created on first read with its fixup handler
 * attached. That handler points an added child's Customer at this record and clears it for a
 * removed child that still points here. The child's own Customer setter does the reverse, moving
 * the child between lists and copying CustomerID, and the reference checks on both sides stop the
 * calls from looping. Changing CustomerID rewrites CustomerID on every transaction in the list.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using POCO;

namespace CorpPOCO
{
    public class Customer : POCO.StateTracker
    {
        #region Primitive Properties
    
        private string _customerID;

        public string CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    // The order matters. Say transactions t1 and t2 hold "C1" and the ID changes
                    // to "C2": the field is already "C2" when t1.CustomerID is set, so t1's setter
                    // finds its customer's ID equal to the value and keeps the link. If the field
                    // were set after the loop, t1 would see "C1", drop its Customer and remove
                    // itself from this list mid-foreach, and the enumerator would throw
                    // InvalidOperationException.
                    _customerID = value;
                    foreach (var customerTransaction in CustomerTransactions)
                    {
                        customerTransaction.CustomerID = value;
                    }
                }
            }
        }
    
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string DiscountLevel { get; set; }
        public decimal DiscountPercent { get; set; }
        public bool AccountActive { get; set; }
        public Nullable<System.DateTime> DateOpened { get; set; }
        public Nullable<decimal> Balance { get; set; }
        public Nullable<decimal> CreditLimit { get; set; }
        public bool TaxExempt { get; set; }
        public string LocationCreated { get; set; }
        public System.DateTime DateCreated { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string ShippingFirstName { get; set; }
        public string ShippingLastName { get; set; }
        public string ShippingCompany { get; set; }
        public string ShippingAddress1 { get; set; }
        public string ShippingAddress2 { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingState { get; set; }
        public string ShippingZip { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        public string Fax { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Website { get; set; }
        public string Notes { get; set; }
        public bool Active { get; set; }
        public string DCItemID { get; set; }
        public string DCNumber { get; set; }
        public Nullable<System.DateTime> DCExpDate { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property CustomerSpendings for the one-to-many relationship from CustomerID, Customer (CustomerSpending) to CustomerID, StoreID (Customer).
        /// </summary>
    
        private FixupCollection<CustomerSpending> _customerSpendings;

        public FixupCollection<CustomerSpending> CustomerSpendings
        {
            get
            {
                // The collection is built lazily and subscribed at once, so the first Add through
                // the getter already runs the fixup.
                if (_customerSpendings == null)
                {
                    _customerSpendings = new FixupCollection<CustomerSpending>();
                    _customerSpendings.CollectionChanged += FixupCustomerSpendings;
                }
                return _customerSpendings;
            }
            set
            {
                // Replacing the collection moves the handler from the old list to the new one.
                // Children already in the new list raise no event, so their Customer is not set,
                // and children in the old list keep pointing here.
                if (!ReferenceEquals(_customerSpendings, value))
                {
                    if (_customerSpendings != null)
                    {
                        _customerSpendings.CollectionChanged -= FixupCustomerSpendings;
                    }
                    _customerSpendings = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCustomerSpendings;
                    }
                }
            }
        }

        /// <summary>
        /// Represents the navigation property CustomerTransactions for the one-to-many relationship from CustomerID, Customer (CustomerTransaction) to CustomerID, StoreID (Customer).
        /// </summary>
    
        private FixupCollection<CustomerTransaction> _customerTransactions;

        public FixupCollection<CustomerTransaction> CustomerTransactions
        {
            get
            {
                if (_customerTransactions == null)
                {
                    _customerTransactions = new FixupCollection<CustomerTransaction>();
                    _customerTransactions.CollectionChanged += FixupCustomerTransactions;
                }
                return _customerTransactions;
            }
            set
            {
                if (!ReferenceEquals(_customerTransactions, value))
                {
                    if (_customerTransactions != null)
                    {
                        _customerTransactions.CollectionChanged -= FixupCustomerTransactions;
                    }
                    _customerTransactions = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupCustomerTransactions;
                    }
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        /// <summary>
        /// Adding spending s raises an Add event and sets s.Customer to this. s's FixupCustomer
        /// then finds s already in the list, so it does not add it again, and copies CustomerID.
        /// </summary>
        private void FixupCustomerSpendings(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CustomerSpending item in e.NewItems)
                {
                    item.Customer = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CustomerSpending item in e.OldItems)
                {
                    // A spending moved to another customer already points there by the time this
                    // list reports its removal, so only a link to this customer is cleared.
                    if (ReferenceEquals(item.Customer, this))
                    {
                        item.Customer = null;
                    }
                }
            }
        }
    
        /// <summary>
        /// Mirrors the spendings handler for transactions.
        /// </summary>
        private void FixupCustomerTransactions(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (CustomerTransaction item in e.NewItems)
                {
                    item.Customer = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (CustomerTransaction item in e.OldItems)
                {
                    // Removing transaction t raises the event after t has left the list. Setting
                    // t.Customer to null then runs t's FixupCustomer, which no longer finds t here
                    // and stops, leaving t.CustomerID unchanged.
                    if (ReferenceEquals(item.Customer, this))
                    {
                        item.Customer = null;
                    }
                }
            }
        }

        #endregion
    }
}
