using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductExport")]
    public class ProductExport
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productId { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? TotalCost { get; set; }
        public string Unit { get; set; }
        public decimal? UnitAmount { get; set; }
        public string barcode { get; set; }
        public string category { get; set; }
        public decimal? cost { get; set; }
        public string department { get; set; }
        public string description { get; set; }
        public decimal? lvl1Disc { get; set; }
        public string lvl1DiscType { get; set; }
        public decimal? lvl1Price { get; set; }
        public decimal? lvl1Quantity { get; set; }
        public decimal? lvl2Disc { get; set; }
        public string lvl2DiscType { get; set; }
        public decimal? lvl2Price { get; set; }
        public decimal? lvl2Quantity { get; set; }
        public decimal? lvl3Disc { get; set; }
        public string lvl3DiscType { get; set; }
        public decimal? lvl3Price { get; set; }
        public decimal? lvl3Quantity { get; set; }
        public decimal? lvl4Disc { get; set; }
        public string lvl4DiscType { get; set; }
        public decimal? lvl4Price { get; set; }
        public decimal? lvl4Quantity { get; set; }
        public decimal? lvl5Disc { get; set; }
        public string lvl5DiscType { get; set; }
        public decimal? lvl5Price { get; set; }
        public decimal? lvl5Quantity { get; set; }
        public decimal? lvl6Disc { get; set; }
        public string lvl6DiscType { get; set; }
        public decimal? lvl6Price { get; set; }
        public decimal? lvl6Quantity { get; set; }
        public decimal? markup { get; set; }
        public string markupType { get; set; }
        public string referenceCode { get; set; }
        public decimal? sellingPrice { get; set; }
        public string supplierName { get; set; }
    }
}
