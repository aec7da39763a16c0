using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Header row of a sale. Lifted arithmetic on these nullable amounts yields null if any operand
    /// is null: 100m + null is null, not 100.
    /// </summary>
    [Table("Transaction")]
    public class Transaction
    {
        /// <summary>
        /// The navigation sets start empty, so a new transaction can take child rows before its
        /// first save without null checks.
        /// </summary>
        public Transaction()
        {
            this.ClientTransactions = new HashSet<ClientTransaction>();
            this.ProductSaleTransactions = new HashSet<ProductSaleTransaction>();
            this.UserTransactions = new HashSet<UserTransaction>();
        }

        [Key]
        public int transactionId { get; set; }
        public string Committed { get; set; }
        public string Deleted { get; set; }
        /// <summary>
        /// Each amount here and its ...FX twin are separate columns. Nothing in this class computes
        /// one from the other or from FXRate.
        /// </summary>
        public decimal? FXAmount { get; set; }
        public string FXCurrency { get; set; }
        public decimal? FXRate { get; set; }
        public decimal? GiftCardTenderred { get; set; }
        public string Manager { get; set; }
        /// <summary>
        /// A non-nullable int, so EF treats the column as required. A NULL read from it throws
        /// during materialization.
        /// </summary>
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string PaymentType { get; set; }
        public int? ProfitLoss { get; set; }
        public string ProjectName { get; set; }
        public string Supervisor { get; set; }
        public decimal? WalletTenderred { get; set; }
        public decimal? billBalance { get; set; }
        public decimal? billBalanceFX { get; set; }
        public string billNote { get; set; }
        public string billReason { get; set; }
        /// <summary>
        /// Also required. A new Transaction carries branchId 0 unless it is set, and 0 is written
        /// as is.
        /// </summary>
        public int branchId { get; set; }
        public string cancelled { get; set; }
        public string cancelledBy { get; set; }
        public decimal? cashTenderred { get; set; }
        public decimal? cashTenderredFX { get; set; }
        public decimal? change { get; set; }
        public decimal? changeFX { get; set; }
        public decimal? chargeAmount { get; set; }
        public decimal? chargeAmountFX { get; set; }
        public string chequeNumber { get; set; }
        public int? chequeTenderred { get; set; }
        public decimal? chequeTenderredFX { get; set; }
        public string creditDebitNumber { get; set; }
        public decimal? creditDebitTenderred { get; set; }
        public decimal? creditDebitTenderredFX { get; set; }
        public DateTime? dateCancelled { get; set; }
        public DateTime? deliveryDate { get; set; }
        public string deliveryStatus { get; set; }
        public string discountAuthBy { get; set; }
        public DateTime? discountAuthDate { get; set; }
        public string dropTo { get; set; }
        public DateTime? dueDate { get; set; }
        public string giftCardNumber { get; set; }
        public decimal? grandTotal { get; set; }
        public decimal? grandTotalFX { get; set; }
        public int? invoiceId { get; set; }
        public decimal? loyaltyUsed { get; set; }
        public DateTime? orderDate { get; set; }
        public DateTime? orderEnd { get; set; }
        public DateTime? orderStart { get; set; }
        public string otherTenderType { get; set; }
        public decimal? otherTendered { get; set; }
        public string payOutTo { get; set; }
        public string pickStatus { get; set; }
        public string purchaseOrderNumber { get; set; }
        public int? refundBillNumber { get; set; }
        public decimal? serviceCharge { get; set; }
        public decimal? serviceChargeFX { get; set; }
        public decimal? serviceChargeTax { get; set; }
        public decimal? serviceChargeTaxFX { get; set; }
        public int? sessionId { get; set; }
        public decimal? subTotal { get; set; }
        public decimal? subTotalFX { get; set; }
        public string taxExempt { get; set; }
        public decimal? tipAmount { get; set; }
        public decimal? tipAmountFX { get; set; }
        public decimal? totalDiscount { get; set; }
        public decimal? totalDiscountFX { get; set; }
        public decimal? totalServiceCharge { get; set; }
        public decimal? totalServiceChargeFX { get; set; }
        public decimal? totalTax { get; set; }
        public decimal? totalTaxFX { get; set; }
        public DateTime? transactionDate { get; set; }
        public string transactionStatus { get; set; }
        public string transactionType { get; set; }
        /// <summary>
        /// Virtual so EF can lazy-load these through a proxy. With lazy loading on, the first
        /// access after the context is disposed throws.
        /// </summary>
        public virtual ICollection<ClientTransaction> ClientTransactions { get; set; }
        public virtual ICollection<ProductSaleTransaction> ProductSaleTransactions { get; set; }
        public virtual ICollection<UserTransaction> UserTransactions { get; set; }
    }
}
