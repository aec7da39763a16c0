/*
 * Entity Framework entity for one InventorySnapshot row: a product's quantity, cost and selling
 * price on a snapshot date, with an optional link to its Product.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Table("InventorySnapshot")]
    [Serializable]
    public class InventorySnapshot
    {
        public int Id { get; set; }

        /// <summary>
        /// Mapped to a SQL date column, so any time of day is lost on save.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? SnapShotDate { get; set; }

        [StringLength(25)]
        public string Department { get; set; }

        [StringLength(250)]
        public string Category { get; set; }

        public int? ProductId { get; set; }

        [StringLength(120)]
        public string Barcode { get; set; }

        public string Description { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? costPrice { get; set; }

        public decimal? sellingPrice { get; set; }

        /// <summary>
        /// Virtual so EF can lazy-load it; ProductId is its foreign key by naming convention.
        /// </summary>
        public virtual Product Product { get; set; }
    }
}
