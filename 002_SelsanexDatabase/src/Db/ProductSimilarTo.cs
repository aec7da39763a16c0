/*
 * Entity for the ProductSimilarTo table, linking a product to a similar product's name, id,
 * barcode and price, with a Deleted text marker.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Serializable]
    [Table("ProductSimilarTo")]
    public class ProductSimilarTo
    {
        [Key]
        public int similarId { get; set; }

        public int? productId { get; set; }

        [StringLength(250)]
        public string similarProductName { get; set; }

        public int? similaryProductId { get; set; }

        [StringLength(250)]
        public string similarProductBarcode { get; set; }

        public decimal? similarProductPrice { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        /// <summary>
        /// Virtual, so EF can lazy-load the related Product when proxies are enabled.
        /// </summary>
        public virtual Product Product { get; set; }
    }
}
