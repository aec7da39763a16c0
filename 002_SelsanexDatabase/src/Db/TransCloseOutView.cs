/*
 * Maps rows of the TransCloseOutView table, one per transaction id: the transaction's date parts,
 * cashier, clerk and client names, order and payment type, totals in base and foreign currency,
 * tenders split by kind, and session and cash-draw figures. Entity Framework reads it by table
 * name, and almost every value is nullable, so any figure or name may come back empty.
 */
using System;
using System.Data.SqlTypes;

namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    /// <summary>
    /// Table pins the mapped name, so renaming the class does not change which table or view Entity
    /// Framework queries.
    /// </summary>
    [Table("TransCloseOutView")]
    public class TransCloseOutView
    {
        /// <summary>
        /// StringLength gives the maximum length Entity Framework assumes for the column; the hour,
        /// weekday, month and day-of-year parts are stored as text of up to 30 characters, while
        /// week, day, quarter and year are integers.
        /// </summary>
        [StringLength(30)]
        public string tranHour { get; set; }
        [StringLength(30)]
        public string tranDayOfWeek { get; set; }
        public Nullable<int> tranWeekOfMonth { get; set; }
        public Nullable<int> tranDay { get; set; }
        [StringLength(30)]
        public string tranMonth { get; set; }
        public Nullable<int> tranWeekOfYear { get; set; }
        public Nullable<int> tranQuarter { get; set; }
        [StringLength(30)]
        public string tranDayOfYear { get; set; }
        public Nullable<int> tranYear { get; set; }
        /// <summary>
        /// transactionid is the sole key, and DatabaseGeneratedOption.None means the value comes
        /// from the row itself rather than an identity column, so inserts must supply it and rows
        /// sharing an id are resolved to one tracked entity.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionid { get; set; }
        public Nullable<int> invoiceId { get; set; }
        public Nullable<System.DateTime> transactionDate { get; set; }
        public Nullable<DateTime> orderdate { get; set; }
        [StringLength(120)]
        public string cashier { get; set; }
        [StringLength(100)]
        public string cashierUnit { get; set; }
        [StringLength(120)]
        public string clerkName { get; set; }
        [StringLength(100)]
        public string clerkUnit { get; set; }
        [StringLength(250)]
        public string DelClerkName { get; set; }
        public Nullable<int> clientId { get; set; }
        [StringLength(240)]
        public string clientName { get; set; }
        [StringLength(50)]
        public string DineType { get; set; }
        [StringLength(100)]
        public string clientType { get; set; }
        public Nullable<int> tableAmount { get; set; }
        [StringLength(25)]
        public string transactiontype { get; set; }
        [StringLength(25)]
        public string transactionStatus { get; set; }
        [StringLength(500)]
        public string billReason { get; set; }
        /// <summary>
        /// Three characters fits an ISO 4217 currency code; the FX-suffixed amounts below are the
        /// figures paired with this currency and FXRate.
        /// </summary>
        [StringLength(3)]
        public string FXCurrency { get; set; }
        public Nullable<decimal> FXRate { get; set; }
        [StringLength(250)]
        public string PaymentType { get; set; }
        public Nullable<decimal> subtotal { get; set; }
        public Nullable<decimal> serviceCharge { get; set; }
        public Nullable<decimal> serviceChargeTax { get; set; }
        public Nullable<decimal> totalServiceCharge { get; set; }
        public Nullable<decimal> tipAmount { get; set; }
        public Nullable<decimal> discount { get; set; }
        public Nullable<decimal> tax { get; set; }
        public Nullable<decimal> total { get; set; }
        public Nullable<decimal> subTotalFX { get; set; }
        public Nullable<decimal> serviceChargeFX { get; set; }
        public Nullable<decimal> serviceChargeTaxFX { get; set; }
        public Nullable<decimal> totalServiceChargeFX { get; set; }
        public Nullable<decimal> tipAmountFX { get; set; }
        public Nullable<decimal> totalDiscountFX { get; set; }
        public Nullable<decimal> totalTaxFX { get; set; }
        public Nullable<decimal> grandTotalFX { get; set; }
        /// <summary>
        /// Tenders are split by kind (charge, card, cheque, loyalty, wallet, gift card, other,
        /// cash), but FX versions exist only for charge, card, cheque and cash.
        /// </summary>
        public Nullable<decimal> charge { get; set; }
        public Nullable<decimal> card { get; set; }
        public Nullable<decimal> cheque { get; set; }
        public Nullable<decimal> loyalty { get; set; }
        public Nullable<decimal> wallet { get; set; }
        public Nullable<decimal> giftCard { get; set; }
        public Nullable<decimal> otherTendered { get; set; }
        [StringLength(50)]
        public string otherTenderType { get; set; }
        public Nullable<decimal> cash { get; set; }
        public Nullable<decimal> chargeFX { get; set; }
        public Nullable<decimal> cardFX { get; set; }
        public Nullable<decimal> chequeFX { get; set; }
        public Nullable<decimal> cashFX { get; set; }
        /// <summary>
        /// cancelled is a string of at most three characters, not a bool, so tests on it must
        /// compare its stored text.
        /// </summary>
        [StringLength(3)]
        public string cancelled { get; set; }
        public Nullable<int> sessionId { get; set; }
        public Nullable<decimal> totalCashDraw { get; set; }
        public Nullable<decimal> totalCashDrawFX { get; set; }
    }
}
