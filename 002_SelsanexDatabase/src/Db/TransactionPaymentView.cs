/*
 * Maps one row of the TransactionPaymentView table for Entity Framework 6, exposing each column as
 * a settable property so a query can read transaction, payment, client and clerk details as one
 * flat object. A row is identified by the pair transactionId and userTransactionId, and the
 * database generates neither, so both must be set before an instance is added or attached. Most
 * columns are nullable value types or strings, so a missing value comes back as null, not as zero
 * or a default date. StringLength attributes cap text length for validation and column sizing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The Table attribute binds the class to this exact name instead of the pluralized name EF6
    /// would derive by convention.
    /// </summary>
    [Table("TransactionPaymentView")]
    public class TransactionPaymentView
    {
        /// <summary>
        /// Column Order 0 makes transactionId the first part of the composite key. EF6 requires an
        /// order on each key property when there are two, and key values given to Find must follow
        /// it, as in Find(transactionId, userTransactionId).
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }

        [StringLength(25)]
        public string transactionType { get; set; }

        [StringLength(25)]
        public string transactionStatus { get; set; }

        public DateTime? transactionDate { get; set; }

        public decimal? subTotal { get; set; }

        /// <summary>
        /// Each payment method has its own nullable tendered column, and this class does not sum
        /// them or compare them with grandTotal or billBalance.
        /// </summary>
        public decimal? cashTenderred { get; set; }

        public decimal? creditDebitTenderred { get; set; }

        public decimal? chequeTenderred { get; set; }

        public decimal? change { get; set; }

        public decimal? totalTax { get; set; }

        public decimal? billBalance { get; set; }

        public decimal? grandTotal { get; set; }

        public DateTime? orderDate { get; set; }

        public DateTime? deliveryDate { get; set; }

        /// <summary>
        /// taxExempt, cancelled, Deleted and complimentary are strings of at most three characters
        /// rather than booleans, so a check must compare against the stored text.
        /// </summary>
        [StringLength(3)]
        public string taxExempt { get; set; }

        public decimal? chargeAmount { get; set; }

        public DateTime? orderStart { get; set; }

        public DateTime? orderEnd { get; set; }

        /// <summary>
        /// billNote has no StringLength, so EF6 gives it no length limit and validation does not
        /// cap it.
        /// </summary>
        public string billNote { get; set; }

        [StringLength(50)]
        public string purchaseOrderNumber { get; set; }

        [StringLength(3)]
        public string cancelled { get; set; }

        /// <summary>
        /// refundBillNumber and invoiceId are plain nullable integers with no navigation
        /// properties, so related rows must be loaded by separate queries.
        /// </summary>
        public int? refundBillNumber { get; set; }

        public int? invoiceId { get; set; }

        public decimal? totalDiscount { get; set; }

        [StringLength(50)]
        public string chequeNumber { get; set; }

        [StringLength(20)]
        public string creditDebitNumber { get; set; }

        [StringLength(120)]
        public string dropTo { get; set; }

        [StringLength(120)]
        public string payOutTo { get; set; }

        [StringLength(500)]
        public string billReason { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        public DateTime? dateCancelled { get; set; }

        [StringLength(120)]
        public string cancelledBy { get; set; }

        public DateTime? dueDate { get; set; }

        public decimal? ProfitLoss { get; set; }

        [StringLength(50)]
        public string Committed { get; set; }

        public decimal? tipAmount { get; set; }

        public decimal? serviceCharge { get; set; }

        [StringLength(120)]
        public string ProjectName { get; set; }

        [StringLength(120)]
        public string Manager { get; set; }

        [StringLength(120)]
        public string Supervisor { get; set; }

        public int? OrderId { get; set; }

        [StringLength(250)]
        public string OrderNumber { get; set; }

        [StringLength(250)]
        public string giftCardNumber { get; set; }

        public int? branchId { get; set; }

        [StringLength(3)]
        public string complimentary { get; set; }

        /// <summary>
        /// FXCurrency holds at most three characters. The properties ending in FX parallel the base
        /// amounts above, and nothing here converts one into the other using FXRate.
        /// </summary>
        [StringLength(3)]
        public string FXCurrency { get; set; }

        public decimal? FXAmount { get; set; }

        public decimal? FXRate { get; set; }

        public decimal? subTotalFX { get; set; }

        public decimal? cashTenderredFX { get; set; }

        public decimal? creditDebitTenderredFX { get; set; }

        public decimal? chequeTenderredFX { get; set; }

        public decimal? changeFX { get; set; }

        public decimal? totalTaxFX { get; set; }

        public decimal? billBalanceFX { get; set; }

        public decimal? grandTotalFX { get; set; }

        public decimal? chargeAmountFX { get; set; }

        public decimal? tipAmountFX { get; set; }

        public decimal? serviceChargeFX { get; set; }

        public decimal? totalDiscountFX { get; set; }

        public decimal? WalletTenderred { get; set; }

        public decimal? GiftCardTenderred { get; set; }

        [StringLength(250)]
        public string PaymentType { get; set; }

        public int? sessionId { get; set; }

        [StringLength(250)]
        public string deliveryStatus { get; set; }

        [StringLength(120)]
        public string discountAuthBy { get; set; }

        public DateTime? discountAuthDate { get; set; }

        [StringLength(250)]
        public string pickStatus { get; set; }

        public decimal? loyaltyUsed { get; set; }

        public decimal? otherTendered { get; set; }

        [StringLength(50)]
        public string otherTenderType { get; set; }

        public decimal? serviceChargeTax { get; set; }

        public decimal? serviceChargeTaxFX { get; set; }

        public decimal? totalServiceCharge { get; set; }

        public decimal? totalServiceChargeFX { get; set; }

        /// <summary>
        /// Client fields sit in the same row as the transaction, so reading them needs no join in
        /// the query.
        /// </summary>
        public int? clientTransactionId { get; set; }

        [StringLength(240)]
        public string clientName { get; set; }

        public decimal? outstandingBalance { get; set; }

        public decimal? outstandingAmt { get; set; }

        public decimal? availableCredit { get; set; }

        [StringLength(240)]
        public string billingAddress { get; set; }

        [StringLength(240)]
        public string shippingAddress { get; set; }

        [StringLength(250)]
        public string accountNum { get; set; }

        [StringLength(250)]
        public string clientType { get; set; }

        public int? tableAmount { get; set; }

        [StringLength(120)]
        public string clerkName { get; set; }

        [StringLength(120)]
        public string username { get; set; }

        /// <summary>
        /// Column Order 1 makes userTransactionId the second key part. Two rows with the same
        /// transactionId are distinct only if this value differs.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userTransactionId { get; set; }

        public int? clerkId { get; set; }

        /// <summary>
        /// clerkId and userId are nullable, unlike the two key columns, so a row may have neither
        /// set.
        /// </summary>
        public int? userId { get; set; }
    }
}
