using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Tax, Total and balance are stored rather than computed. Saving ExpensePayment rows does not
    /// change balance or paymentStatus here.
    /// </summary>
    [Table("Expense")]
    public class Expense
    {
        [Key]
        public int id { get; set; }
        public decimal? Tax { get; set; }
        public decimal? TaxRate { get; set; }
        public decimal? Total { get; set; }
        public decimal? amount { get; set; }
        public decimal? balance { get; set; }
        public DateTime? dateAdded { get; set; }
        public DateTime? dateDue { get; set; }
        public DateTime? dateReceived { get; set; }
        public string paymentStatus { get; set; }
        public string referenceNumber { get; set; }
        public int? vendorId { get; set; }
        public string vendor { get; set; }
        public string vendorAddress { get; set; }
        public int? billTerms { get; set; }
        public string note { get; set; }
    }
}
