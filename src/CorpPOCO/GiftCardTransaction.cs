/*
 * A gift card transaction's side of its link to a GiftCard. Setting GiftCard moves the transaction
 * out of the previous card's GiftCardTransactions into the new card's, then copies GiftCardID.
 * Setting a GiftCardID the linked card does not hold breaks the link first. Setting GiftCard to
 * null unlinks the transaction but keeps GiftCardID.
 */
using System;
using POCO;

namespace CorpPOCO
{
    public class GiftCardTransaction : POCO.StateTracker
    {
        #region Primitive Properties
    
        public int TransactionID { get; set; }
        public string StoreID { get; set; }
    
        private string _giftCardID;

        public string GiftCardID
        {
            get { return _giftCardID; }
            set
            {
                if (_giftCardID != value)
                {
                    // Unlinks when the value disagrees with the linked card. During a card rename
                    // the card already holds the new ID, so the link is kept.
                    if (GiftCard != null && GiftCard.GiftCardID != value)
                    {
                        GiftCard = null;
                    }
                    _giftCardID = value;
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
        /// Represents the navigation property GiftCard for the one-to-many relationship from GiftCardID (GiftCardTransaction) to GiftCardID (GiftCard).
        /// </summary>
    
        private GiftCard _giftCard;

        public GiftCard GiftCard
        {
            get
            {
                return _giftCard;
            }
            set
            {
                if (!ReferenceEquals(_giftCard, value))
                {
                    var previousValue = _giftCard;
                    // Assigned before FixupGiftCard, so the old card's remove handler sees a
                    // different card and the new card's add handler hits the guard.
                    _giftCard = value;
                    FixupGiftCard(previousValue);
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupGiftCard(GiftCard previousValue)
        {
            // The Contains check keeps Remove from being called when the old card's list no longer
            // holds this transaction.
            if (previousValue != null && previousValue.GiftCardTransactions.Contains(this))
            {
                previousValue.GiftCardTransactions.Remove(this);
            }
    
            if (GiftCard != null)
            {
                if (!GiftCard.GiftCardTransactions.Contains(this))
                {
                    GiftCard.GiftCardTransactions.Add(this);
                }
                // Copies the card's ID, which matches, so the key setter leaves the new link in
                // place.
                if (GiftCardID != GiftCard.GiftCardID)
                {
                    GiftCardID = GiftCard.GiftCardID;
                }
            }
        }

        #endregion
    }
}
