using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Read model over a view. EF identifies rows by transactionId alone, so two view rows sharing
    /// an id materialize as the same object.
    /// </summary>
    [Table("TransactionLogView")]
    public class TransactionLogView
    {
        /// <summary>
        /// None stops EF from treating this int key as an identity column.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }
        public string Committed { get; set; }
        public int? branchId { get; set; }
        public string cancelled { get; set; }
        public string cancelledBy { get; set; }
        public int? clerkId { get; set; }
        public int? clientId { get; set; }
        public string clientName { get; set; }
        public int? invoiceId { get; set; }
        public DateTime? orderDate { get; set; }
        public int? sessionId { get; set; }
        public decimal? transactionBalance { get; set; }
        public DateTime? transactionDate { get; set; }
        public string transactionStatus { get; set; }
        public string transactionType { get; set; }
        public int? userId { get; set; }
        public string username { get; set; }
    }
}
