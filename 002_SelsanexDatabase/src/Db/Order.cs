using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Maps to the table named Order exactly, whatever table-naming convention is in force. Each
    /// row is one sale, and its line items hang off OrderItems.
    /// </summary>
    [Table("Order")]
    public class Order
    {
        public Order()
        {
            // Starting with an empty set lets a new order take items without a null check.
            this.OrderItems = new HashSet<OrderItem>();
        }

        public int Id { get; set; }
        public string AccountNum { get; set; }
        public decimal? AmountTendered { get; set; }
        public string BillingAddress { get; set; }
        public decimal? Change { get; set; }
        public int? ClientId { get; set; }
        public string ClientName { get; set; }
        public string DeliveryRep { get; set; }
        /// <summary>
        /// DeliveryStatus and TransactionId are non-nullable, so their columns are required. A new
        /// Order saves false and 0 unless they are set.
        /// </summary>
        public bool DeliveryStatus { get; set; }
        public string DineType { get; set; }
        public string FXCurrency { get; set; }
        public decimal? FXRate { get; set; }
        public decimal? GrandTotal { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string InvoiceNote { get; set; }
        public string InvoiceNumber { get; set; }
        public string OnlineReferenceNumber { get; set; }
        public string OtherNote { get; set; }
        public string SaleRep { get; set; }
        public decimal? ServiceCharge { get; set; }
        public string Status { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? TaxRate { get; set; }
        public string TenderType { get; set; }
        public decimal? TotalTax { get; set; }
        public int TransactionId { get; set; }
        public virtual ICollection<OrderItem> OrderItems { get; set; }
    }
}
