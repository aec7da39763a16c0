/*
 * Entity Framework mapping of the InventoryView table, with one row per productId. Each row
 * carries product details, supplier, shelf numbers, damage and order figures, receive and order
 * dates, min and max quantities and per-location values. No navigation properties are declared, so
 * each row is read flat.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Table("InventoryView")]
    public class InventoryView
    {
        /// <summary>
        /// Key is required because productId doesn't match EF's Id naming convention.
        /// DatabaseGenerated None makes EF send the value itself rather than expect the database to
        /// generate it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productId { get; set; }

        [StringLength(120)]
        public string barcode { get; set; }

        [StringLength(120)]
        public string referenceCode { get; set; }

        public string description { get; set; }

        [StringLength(120)]
        public string mainUnit { get; set; }

        public decimal? sellingPrice { get; set; }

        [StringLength(250)]
        public string supplierName { get; set; }

        public decimal? costprice { get; set; }

        public decimal? markup { get; set; }

        [StringLength(50)]
        public string ShelfNumber1 { get; set; }

        [StringLength(50)]
        public string ShelfNumber2 { get; set; }

        [StringLength(50)]
        public string ShelfNumber3 { get; set; }

        /// <summary>
        /// Most numeric and date columns are nullable, so callers must handle null before doing
        /// arithmetic, for example with GetValueOrDefault.
        /// </summary>
        public decimal? damageQuantity { get; set; }

        public decimal? damagedCostValue { get; set; }

        public decimal? orderQuantity { get; set; }

        public decimal? OrderedCostValue { get; set; }

        public DateTime? lastRecieved { get; set; }

        public DateTime? lastOrdered { get; set; }

        public decimal? MinQuantity { get; set; }

        public decimal? MaxQuantity { get; set; }

        [StringLength(250)]
        public string category { get; set; }

        [StringLength(250)]
        public string department { get; set; }

        public decimal? Quantity { get; set; }

        [StringLength(128)]
        public string LocationName { get; set; }

        public decimal? LocationSellingValue { get; set; }

        public decimal? LocationCostValue { get; set; }
    }
}
