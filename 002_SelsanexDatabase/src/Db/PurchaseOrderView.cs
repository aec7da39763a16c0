using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PurchaseOrderView")]
    public class PurchaseOrderView
    {
        /// <summary>
        /// The view supplies the key. Each purchase order must appear once, or EF returns the
        /// duplicates as one instance.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int purchaseOrderId { get; set; }
        public string Deleted { get; set; }
        public DateTime? poDateNow { get; set; }
        public int? supplierId { get; set; }
    }
}
