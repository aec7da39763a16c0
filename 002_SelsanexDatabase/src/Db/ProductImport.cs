/*
 * Maps one Entity Framework entity to the ProductImport table, a flat row per imported product
 * line with no links to other entities. Nearly every numeric column is nullable, so a blank source
 * field is stored as null rather than zero. Dates and flags are kept as plain strings, not typed
 * values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Selsanex.Database.Db
{
    [Table("ProductImport")]
    public class ProductImport
    {
        /// <summary>
        /// Named after the class with an Id suffix, so Entity Framework's key convention takes it
        /// as the primary key unless other configuration overrides it.
        /// </summary>
        public int productImportId { get; set; }

        [StringLength(250)]
        public string department { get; set; }

        [StringLength(250)]
        public string category { get; set; }

        [StringLength(250)]
        public string barcode { get; set; }

        [StringLength(250)]
        public string ItemID { get; set; }

        /// <summary>
        /// Unlike the other text columns it has no StringLength, so the default mapping gives it an
        /// unbounded column.
        /// </summary>
        public string description { get; set; }

        [StringLength(250)]
        public string mainUnit { get; set; }

        public int? caseQuantity { get; set; }

        public decimal? quantity { get; set; }

        public decimal? sellingPrice { get; set; }

        public decimal? priceExcludeGCT { get; set; }

        [StringLength(3)]
        public string taxable { get; set; }

        [StringLength(250)]
        public string supplierName { get; set; }

        public decimal? cost { get; set; }

        /// <summary>
        /// Levels one to six each repeat the same five columns: an int level value, quantity,
        /// discount type, discount and price. A seventh level would need all five columns plus a
        /// matching schema change.
        /// </summary>
        public int? levelOne { get; set; }

        public decimal? levelOnequantity { get; set; }

        [StringLength(250)]
        public string levelOnediscountType { get; set; }

        public decimal? levelOnediscount { get; set; }

        public decimal? levelOneprice { get; set; }

        public int? levelTwo { get; set; }

        public decimal? levelTwoquantity { get; set; }

        [StringLength(250)]
        public string levelTwodiscountType { get; set; }

        public decimal? levelTwodiscount { get; set; }

        public decimal? levelTwoprice { get; set; }

        public int? levelThree { get; set; }

        public decimal? levelThreequantity { get; set; }

        [StringLength(250)]
        public string levelThreediscountType { get; set; }

        public decimal? levelThreediscount { get; set; }

        public decimal? levelThreeprice { get; set; }

        public int? levelFour { get; set; }

        public decimal? levelFourquantity { get; set; }

        [StringLength(250)]
        public string levelFourdiscountType { get; set; }

        public decimal? levelFourdiscount { get; set; }

        public decimal? levelFourprice { get; set; }

        public int? levelFive { get; set; }

        public decimal? levelFivequantity { get; set; }

        [StringLength(250)]
        public string levelFivediscountType { get; set; }

        public decimal? levelFivediscount { get; set; }

        public decimal? levelFiveprice { get; set; }

        public int? levelSix { get; set; }

        public decimal? levelSixquantity { get; set; }

        [StringLength(250)]
        public string levelSixdiscountType { get; set; }

        public decimal? levelSixdiscount { get; set; }

        public decimal? levelSixprice { get; set; }

        /// <summary>
        /// Both dates are strings of up to 250 characters, so the database neither parses nor
        /// orders them as dates and stores whatever text is written.
        /// </summary>
        [StringLength(250)]
        public string dateImported { get; set; }

        [StringLength(250)]
        public string dateLoaded { get; set; }

        [StringLength(3)]
        public string loaded { get; set; }

        public decimal? WholesalePrice { get; set; }

        [StringLength(250)]
        public string shelf1 { get; set; }

        [StringLength(250)]
        public string shelf2 { get; set; }

        [StringLength(250)]
        public string shelf3 { get; set; }
    }
}
