/*
 * Maps rows of the ReceivablesAgingView database view to an Entity Framework 6 entity, keyed on
 * the pair of transactionId and ageBucket. All other columns are strings or nullable values.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;

    [Table("ReceivablesAgingView")]
    public partial class ReceivablesAgingView
    {
        /// <summary>
        /// Column Order 0 and 1 set the order of the composite key, which EF6 needs when a key
        /// spans attributed properties. The same transactionId can appear in several rows only if
        /// ageBucket differs. Otherwise, tracked queries merge those rows into one object.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }

        public int? invoiceId { get; set; }

        [StringLength(25)]
        public string transactionType { get; set; }

        [StringLength(25)]
        public string transactionStatus { get; set; }

        [StringLength(120)]
        public string paymentStatus { get; set; }

        public decimal? grandTotal { get; set; }

        public decimal? transactionBalance { get; set; }

        [StringLength(501)]
        public string customerName { get; set; }

        [StringLength(250)]
        public string clientType { get; set; }

        [StringLength(250)]
        public string clientcategory { get; set; }

        /// <summary>
        /// DaysPast and DueDateCalc are read as stored. Nothing in this class computes them from
        /// transactionDate.
        /// </summary>
        public int? DaysPast { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(10)]
        public string ageBucket { get; set; }

        public DateTime? transactionDate { get; set; }

        public DateTime? DueDateCalc { get; set; }
    }
}
