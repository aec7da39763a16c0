/*
 * Flat read model that joins client identity, credit adjustment and transaction payment columns
 * into one row per credit history entry, keyed by creditHistoryId. Most columns are nullable, so
 * rows with no linked transaction can still be materialized.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Table("ClientHistoryView")]
    public partial class ClientHistoryView
    {
        [StringLength(250)]
        public string accountnum { get; set; }

        [StringLength(250)]
        public string firstname { get; set; }

        [StringLength(250)]
        public string lastname { get; set; }

        [StringLength(250)]
        public string company { get; set; }

        [StringLength(250)]
        public string clientCategory { get; set; }

        /// <summary>
        /// The key comes from the source rows, so Entity Framework neither expects nor reads back a
        /// generated value for it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int creditHistoryId { get; set; }

        public int? clientId { get; set; }

        /// <summary>
        /// The adjusted date is kept as text of at most 23 characters rather than as a DateTime, so
        /// it needs parsing before any date arithmetic.
        /// </summary>
        [StringLength(23)]
        public string adjustedDate { get; set; }

        [StringLength(250)]
        public string description { get; set; }

        [StringLength(150)]
        public string ajustedBy { get; set; }

        public decimal? adjustedAmount { get; set; }

        public decimal? availableCredit { get; set; }

        /// <summary>
        /// Null when the credit entry has no transaction, which leaves the order and payment
        /// columns below null as well.
        /// </summary>
        public int? TransactionId { get; set; }

        public DateTime? orderDate { get; set; }

        [StringLength(25)]
        public string transactionType { get; set; }

        [StringLength(25)]
        public string transactionStatus { get; set; }

        public decimal? grandTotal { get; set; }

        [StringLength(250)]
        public string PaymentType { get; set; }

        public decimal? chargeAmount { get; set; }

        public decimal? cash { get; set; }

        public decimal? card { get; set; }

        public decimal? change { get; set; }
    }
}
