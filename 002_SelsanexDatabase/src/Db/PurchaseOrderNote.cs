using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PurchaseOrderNote")]
    public class PurchaseOrderNote
    {
        /// <summary>
        /// The name isn't Id, so [Key] is needed. As an integer key, it is treated as identity.
        /// </summary>
        [Key]
        public int purchaseOrderNoteId { get; set; }
        public string noteType { get; set; }
        public int? purchaseOrderId { get; set; }
        public int? supplierId { get; set; }
    }
}
