using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Client name, addresses and balances are stored on each row. transactionId is nullable, so a
    /// row may exist without its Transaction.
    /// </summary>
    [Table("ClientTransaction")]
    public class ClientTransaction
    {
        [Key]
        public int clientTransactionId { get; set; }
        public string CLIENTCATEGORY { get; set; }
        public string DineType { get; set; }
        public string accountNum { get; set; }
        public decimal? availableCredit { get; set; }
        public string billingAddress { get; set; }
        public int? clientId { get; set; }
        public string clientName { get; set; }
        public string clientType { get; set; }
        public decimal? loyaltyEarned { get; set; }
        public decimal? outstandingBalance { get; set; }
        public string paymentStatus { get; set; }
        public string shippingAddress { get; set; }
        public decimal? tableAmount { get; set; }
        public decimal? terms { get; set; }
        public decimal? transactionBalance { get; set; }
        public int? transactionId { get; set; }
        public virtual Transaction Transaction { get; set; }
    }
}
