using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PurchaseOrderTemplate")]
    public class PurchaseOrderTemplate
    {
        public int Id { get; set; }
        /// <summary>
        /// This is nullable, so a template can exist without a supplier.
        /// </summary>
        public int? supplierId { get; set; }
    }
}
