/*
 * Links a product to a supplier with that supplier's cost, markup and markup type, supplier GCT,
 * price, a position index and a mainSupplier string; every property is NotMapped, so the object
 * lives only in memory.
 */
using System;

namespace Selsanex.Database.Db
{
    public class ProductSup
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int index { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<int> supplierId { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<int> productId { get;  set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<decimal> cost { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string markupType { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<decimal> markup { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<decimal> supplierGCT { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<decimal> price { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string mainSupplier { get; set; }
    }
}
