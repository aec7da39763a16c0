/*
 * Maps the RefundTransaction table to an Entity Framework 6 entity keyed explicitly on RefundId.
 * It links a bill transaction and a refund transaction by their ids and records the amount
 * refunded.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    [Table("RefundTransaction")]
    public partial class RefundTransaction
    {
        [Key]
        public int RefundId { get; set; }

        public int? billTransactionId { get; set; }

        public int? refundTransactionId { get; set; }

        public DateTime? refundDate { get; set; }

        public decimal? totalProducts { get; set; }

        public decimal? refundAmount { get; set; }

        [StringLength(240)]
        public string clientName { get; set; }

        [StringLength(240)]
        public string userName { get; set; }

        /// <summary>
        /// ProductSaleIDs is a single text column of up to 500 characters, not a relation. EF does
        /// not check the ids in it against any table.
        /// </summary>
        [StringLength(500)]
        public string ProductSaleIDs { get; set; }

        /// <summary>
        /// Transaction and Transaction1 are two distinct references of the same type and can hold
        /// different rows.
        /// </summary>
        public Transaction Transaction { get; set; }

        public Transaction Transaction1 { get; set; }
    }
}
