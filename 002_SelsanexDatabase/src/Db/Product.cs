using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Maps to the table named Product exactly. It holds stock quantities, price levels, shelf
    /// slots and links to related rows.
    /// </summary>
    [Table("Product")]
    public class Product
    {
        public Product()
        {
            // Every collection starts empty, so a new product can take related rows at once and
            // loops over them never meet null.
            this.ProductLocations = new HashSet<ProductLocation>();
            this.ProductPrices = new HashSet<ProductPrice>();
            this.ProductSaleTransactions = new HashSet<ProductSaleTransaction>();
            this.ProductSaleUnits = new HashSet<ProductSaleUnit>();
            this.ProductSuppliers = new HashSet<ProductSupplier>();
        }

        /// <summary>
        /// [Key] fixes productId as the key regardless of naming convention. As a single integer
        /// key without a DatabaseGenerated setting, it is treated as identity.
        /// </summary>
        [Key]
        public int productId { get; set; }
        /// <summary>
        /// Deleted, active, taxable, isKitchen, isPackage and similar flags are strings, so checks
        /// on them compare text, not bool.
        /// </summary>
        public string Deleted { get; set; }
        public bool? DeliveryItem { get; set; }
        public decimal? GCT { get; set; }
        public decimal? LoyaltyAmount { get; set; }
        public int? LoyaltyThreshold { get; set; }
        public decimal? MaxQuantity { get; set; }
        public decimal? MinQuantity { get; set; }
        public decimal? PriceIncGCT { get; set; }
        public string SerialNo { get; set; }
        /// <summary>
        /// ServiceCharge is text here but a decimal on Order, so a value can't be copied across
        /// without conversion.
        /// </summary>
        public string ServiceCharge { get; set; }
        /// <summary>
        /// There are three fixed shelf slots, each a quantity plus a number. A fourth shelf would
        /// need new columns and a schema change.
        /// </summary>
        public decimal? Shelf1Quantity { get; set; }
        public decimal? Shelf2Quantity { get; set; }
        public decimal? Shelf3Quantity { get; set; }
        public string ShelfNumber1 { get; set; }
        public string ShelfNumber2 { get; set; }
        public string ShelfNumber3 { get; set; }
        public decimal? WholesalePrice { get; set; }
        public decimal? WholesalePriceMarkup { get; set; }
        public string WholesalePriceMarkupType { get; set; }
        public string active { get; set; }
        public int? authorizationQuantity { get; set; }
        public string barcode { get; set; }
        public string barcodeDeterminePrice { get; set; }
        public decimal? buyDownDisc { get; set; }
        public string buyDownDiscType { get; set; }
        public decimal? buyDownLeft { get; set; }
        public decimal? buyDownPric { get; set; }
        public decimal? buyDownQty { get; set; }
        public decimal? caseQuantity { get; set; }
        public int? categoryId { get; set; }
        public decimal? committedQuantity { get; set; }
        public decimal? costPrice { get; set; }
        public decimal? damageQuantity { get; set; }
        public DateTime? dateCreated { get; set; }
        public DateTime? dateUpdated { get; set; }
        public string description { get; set; }
        public string discount { get; set; }
        public int? discountTypeId { get; set; }
        public string discountUnit { get; set; }
        public DateTime? expiryDate { get; set; }
        public bool? hasIngredients { get; set; }
        public string hasModifier { get; set; }
        public int? imageId { get; set; }
        public bool? isBreakable { get; set; }
        public string isKitchen { get; set; }
        public string isPackage { get; set; }
        public DateTime? lastOrdered { get; set; }
        public DateTime? lastRecieved { get; set; }
        public DateTime? lastSold { get; set; }
        public decimal? layawayQuantity { get; set; }
        /// <summary>
        /// Six price levels are fixed columns, each with a discount, discount type, price and
        /// quantity. ProductExport repeats the same set, so adding or changing a level means
        /// changing both classes.
        /// </summary>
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
        public string mainUnit { get; set; }
        public decimal? markup { get; set; }
        public string markupType { get; set; }
        public decimal? maxDiscount { get; set; }
        public decimal? minDiscount { get; set; }
        public string model { get; set; }
        public int? modifierId { get; set; }
        public int? mods { get; set; }
        public decimal? orderQuantity { get; set; }
        public int? packageId { get; set; }
        public decimal? prevSellingPrice { get; set; }
        public decimal? priceExcludeGCT { get; set; }
        public string productImage { get; set; }
        public decimal? qtyTendDefault { get; set; }
        public decimal? quantity { get; set; }
        public string referenceCode { get; set; }
        public string reorderFrequency { get; set; }
        public string saleOutDiscType { get; set; }
        public decimal? saleOutDiscount { get; set; }
        public decimal? saleOutPrice { get; set; }
        /// <summary>
        /// Both sale-out dates are nullable, so either end of the period can be left unset.
        /// </summary>
        public DateTime? saleOutTo { get; set; }
        public DateTime? saleOutfrom { get; set; }
        public decimal? sellingPrice { get; set; }
        public string size { get; set; }
        public int? supplierId { get; set; }
        public string synced { get; set; }
        public string taxable { get; set; }
        public decimal? totalBackroom { get; set; }
        public decimal? totalWarehouseQuantity { get; set; }
        public string trackItem { get; set; }
        public decimal? unitQuantity { get; set; }
        /// <summary>
        /// These navigations sit beside categoryId and supplierId. Being virtual, they may load
        /// lazily, which needs a live context when first read.
        /// </summary>
        public virtual Category Category { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual ICollection<ProductLocation> ProductLocations { get; set; }
        public virtual ICollection<ProductPrice> ProductPrices { get; set; }
        public virtual ICollection<ProductSaleTransaction> ProductSaleTransactions { get; set; }
        public virtual ICollection<ProductSaleUnit> ProductSaleUnits { get; set; }
        public virtual ICollection<ProductSupplier> ProductSuppliers { get; set; }
    }
}
