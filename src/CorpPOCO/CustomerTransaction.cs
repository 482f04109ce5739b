/*
 * A customer transaction's side of its link to a Customer, working like the spending entry against
 * the CustomerTransactions list. Assigning Customer moves the transaction between customers' lists
 * and copies CustomerID. Writing a CustomerID that no longer matches the linked customer unlinks
 * it. Customer.CustomerID's setter also rewrites this key for every transaction in the list.
 */
using System;
using POCO;

namespace CorpPOCO
{
    public class CustomerTransaction : POCO.StateTracker
    {
        #region Primitive Properties
    
        public int TransactionID { get; set; }
        public string StoreID { get; set; }
    
        private string _customerID;

        public string CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    // When the customer itself is renamed, its ID already equals the incoming
                    // value here, so the link survives; only a mismatched value unlinks.
                    if (Customer != null && Customer.CustomerID != value)
                    {
                        Customer = null;
                    }
                    _customerID = value;
                }
            }
        }
    
        public System.DateTime Date { get; set; }
        public string Type { get; set; }
        public decimal Amount { get; set; }
        public Nullable<int> InvoiceID { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property Customer for the one-to-many relationship from CustomerID, Customer (CustomerTransaction) to CustomerID, StoreID (Customer).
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
                    // Storing the new value first makes a re-entry from the customer's handler,
                    // which sets Customer = this, hit the ReferenceEquals guard and return.
                    _customer = value;
                    FixupCustomer(previousValue);
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupCustomer(Customer previousValue)
        {
            // Removing from the previous list makes that customer's handler run, and it leaves
            // this transaction alone because Customer already refers to the new value.
            if (previousValue != null && previousValue.CustomerTransactions.Contains(this))
            {
                previousValue.CustomerTransactions.Remove(this);
            }
    
            if (Customer != null)
            {
                if (!Customer.CustomerTransactions.Contains(this))
                {
                    Customer.CustomerTransactions.Add(this);
                }
                // Copying a value that matches the linked customer cannot trigger the unlink
                // branch in the CustomerID setter.
                if (CustomerID != Customer.CustomerID)
                {
                    CustomerID = Customer.CustomerID;
                }
            }
        }

        #endregion
    }
}
