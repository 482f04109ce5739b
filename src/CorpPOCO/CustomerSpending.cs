/*
 * A spending entry's side of its link to a Customer. Assigning Customer moves this entry from the
 * old customer's CustomerSpendings into the new one and copies the customer's CustomerID. Writing
 * a CustomerID that the linked customer does not have drops the link first. StoreID takes no part
 * in the link.
 */
using System;
using POCO;

namespace CorpPOCO
{
    public class CustomerSpending : POCO.StateTracker
    {
        #region Primitive Properties
    
        public string StoreID { get; set; }
    
        private string _customerID;

        public string CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    // Drops a Customer whose ID differs from the new value before storing it, so
                    // the key and the navigation never disagree.
                    if (Customer != null && Customer.CustomerID != value)
                    {
                        Customer = null;
                    }
                    _customerID = value;
                }
            }
        }
    
        public decimal Amount { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property Customer for the one-to-many relationship from CustomerID, Customer (CustomerSpending) to CustomerID, StoreID (Customer).
        /// </summary>
    
        private Customer _customer;

        public Customer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                if (!ReferenceEquals(_customer, value))
                {
                    var previousValue = _customer;
                    // The field is assigned before FixupCustomer runs. When the entry is removed
                    // from the previous customer's list, that customer's handler sees the entry
                    // pointing elsewhere and does not null it.
                    _customer = value;
                    FixupCustomer(previousValue);
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupCustomer(Customer previousValue)
        {
            if (previousValue != null && previousValue.CustomerSpendings.Contains(this))
            {
                previousValue.CustomerSpendings.Remove(this);
            }
    
            if (Customer != null)
            {
                if (!Customer.CustomerSpendings.Contains(this))
                {
                    Customer.CustomerSpendings.Add(this);
                }
                // The copied ID equals Customer.CustomerID, so the CustomerID setter keeps the
                // link it just formed. Setting Customer to null skips this block and leaves
                // CustomerID as it was.
                if (CustomerID != Customer.CustomerID)
                {
                    CustomerID = Customer.CustomerID;
                }
            }
        }

        #endregion
    }
}
