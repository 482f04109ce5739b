/*
 * A gift card owns an observable list of its transactions and keeps each transaction's GiftCard
 * reference and GiftCardID key in line with itself. The list's change handler links added
 * transactions and unlinks removed ones that still point here. Each transaction's GiftCard setter
 * moves it between lists and copies GiftCardID. Renaming the card rewrites GiftCardID on every
 * transaction it holds.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using POCO;

namespace CorpPOCO
{
    public class GiftCard : POCO.StateTracker
    {
        #region Primitive Properties
    
        private string _giftCardID;

        public string GiftCardID
        {
            get { return _giftCardID; }
            set
            {
                if (_giftCardID != value)
                {
                    // The field is set before the loop. With transactions under "G1" renamed to
                    // "G2", each transaction's setter compares "G2" with the card's ID, finds them
                    // equal and keeps its link. Had the field still read "G1", the transaction
                    // would detach and leave the list while it is being enumerated, and the loop
                    // would throw.
                    _giftCardID = value;
                    foreach (var giftCardTransaction in GiftCardTransactions)
                    {
                        giftCardTransaction.GiftCardID = value;
                    }
                }
            }
        }
    
        public string StoreID { get; set; }
        public System.DateTime DateCreated { get; set; }
        public decimal Balance { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property GiftCardTransactions for the one-to-many relationship from GiftCardID (GiftCard) to GiftCardID (GiftCardTransaction).
        /// </summary>
    
        private FixupCollection<GiftCardTransaction> _giftCardTransactions;

        public FixupCollection<GiftCardTransaction> GiftCardTransactions
        {
            get
            {
                // Lazily built with FixupGiftCardTransactions subscribed, so transactions added
                // through the getter are linked at once.
                if (_giftCardTransactions == null)
                {
                    _giftCardTransactions = new FixupCollection<GiftCardTransaction>();
                    _giftCardTransactions.CollectionChanged += FixupGiftCardTransactions;
                }
                return _giftCardTransactions;
            }
            set
            {
                // Assigning a new list subscribes it, but transactions already inside it are not
                // linked and those in the old list are not unlinked.
                if (!ReferenceEquals(_giftCardTransactions, value))
                {
                    if (_giftCardTransactions != null)
                    {
                        _giftCardTransactions.CollectionChanged -= FixupGiftCardTransactions;
                    }
                    _giftCardTransactions = value;
                    if (value != null)
                    {
                        value.CollectionChanged += FixupGiftCardTransactions;
                    }
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupGiftCardTransactions(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (GiftCardTransaction item in e.NewItems)
                {
                    // Sets each new transaction's GiftCard. The transaction's fixup then finds
                    // itself already listed and copies GiftCardID.
                    item.GiftCard = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (GiftCardTransaction item in e.OldItems)
                {
                    // Skips a transaction that has already been re-pointed to another card, whose
                    // setter removed it from this list.
                    if (ReferenceEquals(item.GiftCard, this))
                    {
                        item.GiftCard = null;
                    }
                }
            }
        }

        #endregion
    }
}
