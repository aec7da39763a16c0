/*
 * Maps the RecPayment table to an Entity Framework 6 entity for an amount received against a
 * transaction, with the balance before and after. RecPaymentId becomes the key by EF's
 * class-name-plus-Id convention. As an int key, it is treated as database-generated by default.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    [Table("RecPayment")]
    public partial class RecPayment
    {
        public int RecPaymentId { get; set; }

        public int? billTransactionId { get; set; }

        public int? paymentTransactionId { get; set; }

        public int? invoiceId { get; set; }

        /// <summary>
        /// paymentBillType holds at most one character. A longer value fails EF validation on save.
        /// </summary>
        [StringLength(1)]
        public string paymentBillType { get; set; }

        public decimal? amountReceived { get; set; }

        public decimal? prevBalance { get; set; }

        public decimal? newBalance { get; set; }

        public DateTime? paymentDate { get; set; }

        [StringLength(250)]
        public string clientName { get; set; }

        [StringLength(250)]
        public string userName { get; set; }

        [StringLength(250)]
        public string paymentStatus { get; set; }

        public Transaction Transaction { get; set; }
    }
}
