using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The key comes from the source and is never generated. IsSelected is NotMapped: it is held in
    /// memory only and reads false after each load.
    /// </summary>
    [Table("ClientTransactionView")]
    public class ClientTransactionView
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }
        public int? ClientId { get; set; }
        public string cancelled { get; set; }
        [NotMapped]
        public bool IsSelected { get; set; }
        public decimal? grandTotal { get; set; }
        public DateTime? orderDate { get; set; }
        public string paymentStatus { get; set; }
        public decimal? transactionBalance { get; set; }
        public DateTime? transactionDate { get; set; }
        public string transactionType { get; set; }
    }
}
