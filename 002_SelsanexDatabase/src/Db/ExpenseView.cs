/*
 * Maps rows of the ExpenseView table to objects that Entity Framework reads and writes through
 * data annotations. Each row is keyed by the pair of id and expenseItemId, so several rows can
 * share one id. The string lengths cap each text column. Two unmapped properties hold in-memory
 * state alongside the table data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The Fody PropertyChanged attribute adds INotifyPropertyChanged at build time, so every
    /// property setter raises change notification for bindings.
    /// </summary>
    [Table("ExpenseView")]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class ExpenseView
    {
        /// <summary>
        /// Column Order 0 makes id the first part of the composite key.
        /// DatabaseGeneratedOption.None means the value comes from the data and is never generated
        /// on insert.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int id { get; set; }

        public int? vendorId { get; set; }

        [StringLength(50)]
        public string referenceNumber { get; set; }

        public DateTime? dateAdded { get; set; }

        public DateTime? dateReceived { get; set; }

        public DateTime? dateDue { get; set; }

        [StringLength(50)]
        public string paymentStatus { get; set; }

        public decimal? expenseAmount { get; set; }

        public decimal? balance { get; set; }

        public int? billTerms { get; set; }

        [StringLength(500)]
        public string vendor { get; set; }

        [StringLength(500)]
        public string vendorAddress { get; set; }

        [StringLength(500)]
        public string expenseNote { get; set; }

        /// <summary>
        /// This is the second part of the key. Rows with the same id are told apart by this value.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int expenseItemId { get; set; }

        [StringLength(500)]
        public string expAccount { get; set; }

        public decimal? Tax { get; set; }

        public decimal? amount { get; set; }

        [StringLength(500)]
        public string note { get; set; }

        [StringLength(250)]
        public string Category { get; set; }

        [StringLength(250)]
        public string AccountType { get; set; }

        [StringLength(50)]
        public string Chart { get; set; }

        [StringLength(30)]
        public string tranHour { get; set; }

        [StringLength(30)]
        public string tranDayOfWeek { get; set; }

        public int? tranWeekOfMonth { get; set; }

        public int? tranDay { get; set; }

        [StringLength(30)]
        public string tranMonth { get; set; }

        public int? tranWeekOfYear { get; set; }

        public int? tranQuarter { get; set; }

        [StringLength(30)]
        public string tranDayOfYear { get; set; }

        public int? tranYear { get; set; }
        /// <summary>
        /// NotMapped keeps this out of queries and saves. It starts false on every new instance,
        /// including ones loaded from the table.
        /// </summary>
        [NotMapped]
        public bool isSelected { get; set; } = false;
        /// <summary>
        /// This stays null until code assigns it, and it is never persisted.
        /// </summary>
        [NotMapped]
        public decimal? percentage { get; set; }
    }
}
