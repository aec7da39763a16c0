using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// One transaction can span several rows here, one per productTransactionId. Transaction-wide
    /// figures repeat on each row, so summing grandTotal over a three-line sale triples it.
    /// </summary>
    [Table("TransactionView")]
    public class TransactionView
    {
        /// <summary>
        /// Column Order fixes the composite key order: Find takes transactionId first, then
        /// productTransactionId.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }
        /// <summary>
        /// Must be unique within a transaction, or EF returns one row's data for every duplicate
        /// pair.
        /// </summary>
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productTransactionId { get; set; }
        /// <summary>
        /// The company and client text columns are flat copies in the view. No navigation property
        /// links them to other entities.
        /// </summary>
        public string CompanyEmail { get; set; }
        public string CompanyFax { get; set; }
        public string CompanyGctNo { get; set; }
        public string CompanyName { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyStreet1 { get; set; }
        public string CompanyStreet2 { get; set; }
        public string DelClerkName { get; set; }
        public string Deleted { get; set; }
        public decimal? FXAmount { get; set; }
        public string FXCurrency { get; set; }
        public decimal? FXRate { get; set; }
        public decimal? GiftCardTenderred { get; set; }
        public string Manager { get; set; }
        /// <summary>
        /// Nullable here although Transaction.OrderId is required, so a view row can carry no order
        /// id.
        /// </summary>
        public int? OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string ProjectName { get; set; }
        public string Supervisor { get; set; }
        public decimal? WalletTenderred { get; set; }
        public string accountNum { get; set; }
        public decimal? availableLoyalty { get; set; }
        public string barcode { get; set; }
        public decimal? billBalance { get; set; }
        public decimal? billBalanceFX { get; set; }
        public string billNote { get; set; }
        public string billingAddress { get; set; }
        public int? branchId { get; set; }
        public decimal? cashTenderred { get; set; }
        public decimal? cashTenderredFX { get; set; }
        public string category { get; set; }
        public decimal? change { get; set; }
        public decimal? changeFX { get; set; }
        public decimal? chargeAmount { get; set; }
        public decimal? chargeAmountFX { get; set; }
        public string chequeNumber { get; set; }
        /// <summary>
        /// decimal? here but int? on Transaction. An explicit conversion back truncates, so 12.75
        /// becomes 12.
        /// </summary>
        public decimal? chequeTenderred { get; set; }
        public decimal? chequeTenderredFX { get; set; }
        public string clerkName { get; set; }
        public string clientName { get; set; }
        public string clientType { get; set; }
        public decimal? creditDebitTenderred { get; set; }
        public decimal? creditDebitTenderredFX { get; set; }
        public decimal? deliveryAmount { get; set; }
        public string deliveryStatus { get; set; }
        public string department { get; set; }
        public string description { get; set; }
        public decimal? discount { get; set; }
        public DateTime? dueDate { get; set; }
        public string generalNote { get; set; }
        public string giftCardNumber { get; set; }
        public decimal? grandTotal { get; set; }
        public decimal? grandTotalFX { get; set; }
        public int? invoiceId { get; set; }
        public string layawayNote { get; set; }
        public string lineNote { get; set; }
        public string location { get; set; }
        public decimal? loyaltyEarned { get; set; }
        public decimal? loyaltyUsed { get; set; }
        public DateTime? orderDate { get; set; }
        public DateTime? orderEnd { get; set; }
        public DateTime? orderStart { get; set; }
        public string otherTenderType { get; set; }
        public decimal? otherTendered { get; set; }
        public decimal? outstandingBalance { get; set; }
        public int? productId { get; set; }
        public string purchaseOrderNumber { get; set; }
        /// <summary>
        /// decimal, so fractional quantities such as 0.5 are kept exactly.
        /// </summary>
        public decimal? quantityTendered { get; set; }
        public string quoteNote { get; set; }
        public string referenceNum { get; set; }
        public int? refundBillNumber { get; set; }
        /// <summary>
        /// unitPrice, sellingPrice and systemPrice are separate per-line columns, and this class
        /// derives none of them from another.
        /// </summary>
        public decimal? sellingPrice { get; set; }
        public decimal? sellingPriceFX { get; set; }
        public decimal? sellingPriceTax { get; set; }
        public decimal? sellingPriceTaxFX { get; set; }
        public decimal? sellingTax { get; set; }
        public decimal? sellingTaxFX { get; set; }
        public string sellingUnit { get; set; }
        public decimal? serviceCharge { get; set; }
        public decimal? serviceChargeFX { get; set; }
        public decimal? serviceChargeTax { get; set; }
        public decimal? serviceChargeTaxFX { get; set; }
        public string shippingAddress { get; set; }
        public decimal? subTotal { get; set; }
        public decimal? subTotalFX { get; set; }
        public decimal? systemPrice { get; set; }
        public decimal? systemPriceFX { get; set; }
        /// <summary>
        /// terms is a decimal, not a date. Nothing here turns it into a due date, which has its own
        /// column.
        /// </summary>
        public decimal? terms { get; set; }
        public decimal? tipAmount { get; set; }
        public decimal? tipAmountFX { get; set; }
        public decimal? totalDiscount { get; set; }
        public decimal? totalDiscountFX { get; set; }
        public decimal? totalServiceCharge { get; set; }
        public decimal? totalServiceChargeFX { get; set; }
        public decimal? totalTax { get; set; }
        public decimal? totalTaxFX { get; set; }
        public string transactionStatus { get; set; }
        public string transactionType { get; set; }
        public decimal? unitPrice { get; set; }
        public decimal? unitPriceFX { get; set; }
        public string username { get; set; }
        public string wholesale { get; set; }
    }
}
