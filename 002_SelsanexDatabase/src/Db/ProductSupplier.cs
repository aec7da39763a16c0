/*
 * Entity for the ProductSupplier table, pairing a product with a supplier and holding that
 * pairing's cost, markup, GCT, price and total cost.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Serializable]
    [Table("ProductSupplier")]
    public class ProductSupplier
    {
        /// <summary>
        /// Has no [Key] attribute. EF's naming convention makes it the primary key because it is
        /// the class name followed by Id.
        /// </summary>
        public int productSupplierId { get; set; }

        public int? supplierId { get; set; }

        public int? productId { get; set; }

        public decimal? cost { get; set; }

        [StringLength(15)]
        public string markupType { get; set; }

        public decimal? markup { get; set; }

        public decimal? supplierGCT { get; set; }

        public decimal? price { get; set; }

        [StringLength(3)]
        public string mainSupplier { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        public decimal? totalCost { get; set; }

        /// <summary>
        /// Virtual navigations that EF can lazy-load when proxies are enabled.
        /// </summary>
        public virtual Product Product { get; set; }

        public virtual Supplier Supplier { get; set; }
    }
}
