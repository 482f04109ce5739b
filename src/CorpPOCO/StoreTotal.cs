/*
 * Flat record holding a StoreID, a Date and a set of decimal totals and counts, with no
 * relationships, validation or derived values.
 */
using System;
using POCO;

namespace CorpPOCO
{
    public class StoreTotal : StateTracker
    {
        /// <summary>
        /// A plain string not tied to a Store object, so nothing here checks that it names an
        /// existing store.
        /// </summary>
        public string StoreID { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Each total is stored as given; NetSales, for example, is not computed from
        /// SalesBeforeDiscounts and Discounts here.
        /// </summary>
        public decimal SalesBeforeDiscounts {get; set;}

        public decimal Discounts { get; set; }

        public decimal NetSales { get; set; }

        public decimal TotalTax1 { get; set; }

        public decimal TotalTax2 { get; set; }

        public decimal TotalTax3 { get; set; }

        public decimal TotalTradeIn { get; set; }

        public decimal GiftCardsSold { get; set; }

        public decimal SOPRODeposits { get; set; }

        public decimal TradeInsCash { get; set; }

        public decimal TradeInsCredit { get; set; }

        public decimal CostOfGoodsSold { get; set; }

        public decimal NewSales { get; set; }

        public decimal UsedSales { get; set; }

        public decimal AmtCash { get; set; }

        public decimal AmtCheck { get; set; }

        public decimal AmtCredit { get; set; }

        public decimal AmtGiftCard { get; set; }

        public decimal AmtSORedeem { get; set; }

        public decimal AmtOnAccount { get; set; }

        public decimal NumCash { get; set; }

        public decimal NumCheck { get; set; }

        public decimal NumCredit { get; set; }

        public decimal NumGiftCard { get; set; }

        public decimal NumSORedeem { get; set; }

        public decimal NumOnAccount { get; set; }
    }
}
