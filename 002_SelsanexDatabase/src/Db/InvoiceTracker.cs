using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Maps an invoice number to an optional transaction id.
    /// </summary>
    [Table("InvoiceTracker")]
    public class InvoiceTracker
    {
        [Key]
        public int invoiceId { get; set; }
        public int? transactionId { get; set; }
    }
}
