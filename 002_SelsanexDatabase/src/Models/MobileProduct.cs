/*
 * Carries one product record with its pricing, tax, stock counts, sale-out and buy-down
 * promotions, six quantity price levels, shelf placement, supplier and markup values. Its four
 * child collections hold the product's sale units, package entries, modifiers and ingredients,
 * typed by the classes beside it. The constructor fills each collection with an empty HashSet, so
 * a new product can be added to without a null check. Yes/no values are mostly strings such as
 * taxable, active and isPackage, while DeliveryItem, hasIngredients and isBreakable are nullable
 * bools, where null means unset rather than false.
 */
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;

namespace Selsanex.Database.Models
{
    public class MobileProduct
    {
        /// <summary>
        /// None of the child classes overrides Equals, so these HashSets compare by reference: two
        /// separate rows with identical values are both kept, and only adding the same instance
        /// twice is ignored.
        /// </summary>
        public MobileProduct()
        {
            ProductIngredients = new HashSet<MobileIngredients>();
            ProductModifiers = new HashSet<MobileModifier>();
            ProductPackages = new HashSet<MobilePackage>();
            ProductSaleUnits = new HashSet<MobileUnits>();
        }

        /// <summary>
        /// The setters are public, so assigning null to any collection replaces the empty set from
        /// the constructor, and a later Add or foreach on it throws NullReferenceException.
        /// </summary>
        public virtual ICollection<MobileUnits> ProductSaleUnits { get; set; }
        public virtual ICollection<MobilePackage> ProductPackages { get; set; }
        public virtual ICollection<MobileModifier> ProductModifiers { get; set; }
        public virtual ICollection<MobileIngredients> ProductIngredients { get; set; }
        /// <summary>
        /// Child rows point back through their own productId, which is nullable there; this one is
        /// a plain int, so an unset product reads as 0.
        /// </summary>
        public int productId { get; set; }
        public string barcode { get; set; }
        public string referenceCode { get; set; }
        public string description { get; set; }
        public string model { get; set; }
        public string mainUnit { get; set; }
        public decimal? caseQuantity { get; set; }
        public string barcodeDeterminePrice { get; set; }
        public decimal? quantity { get; set; }
        /// <summary>
        /// sellingPrice, priceExcludeGCT, GCT and PriceIncGCT are stored separately; nothing here
        /// keeps them consistent, so each holds exactly what was assigned.
        /// </summary>
        public decimal? sellingPrice { get; set; }
        public decimal? priceExcludeGCT { get; set; }
        public decimal? GCT { get; set; }
        public int? authorizationQuantity { get; set; }
        public int? categoryId { get; set; }
        public string taxable { get; set; }
        public string trackItem { get; set; }
        public string discount { get; set; }
        public string active { get; set; }
        public decimal? minDiscount { get; set; }
        public decimal? maxDiscount { get; set; }
        public int? discountTypeId { get; set; }
        public DateTime? lastSold { get; set; }
        public int? imageId { get; set; }
        public DateTime? expiryDate { get; set; }
        public string isPackage { get; set; }
        public DateTime? dateCreated { get; set; }
        public DateTime? dateUpdated { get; set; }
        public string Deleted { get; set; }
        public string size { get; set; }
        public int? mods { get; set; }
        public string isKitchen { get; set; }
        public string ServiceCharge { get; set; }
        public int? modifierId { get; set; }
        public string hasModifier { get; set; }
        public decimal? prevSellingPrice { get; set; }
        public string synced { get; set; }

        public string productImage { get; set; }

        /// <summary>
        /// The sale-out dates and discount fields below are only carried here; the class neither
        /// checks that the date range is ordered nor applies the discount.
        /// </summary>
        public DateTime? saleOutfrom { get; set; }
        public DateTime? saleOutTo { get; set; }
        public string saleOutDiscType { get; set; }
        public decimal? saleOutDiscount { get; set; }
        public decimal? saleOutPrice { get; set; }
        /// <summary>
        /// buyDownQty and buyDownLeft are independent values; nothing in this class counts
        /// buyDownLeft down.
        /// </summary>
        public decimal? buyDownQty { get; set; }
        public decimal? buyDownLeft { get; set; }
        public decimal? buyDownDisc { get; set; }
        public string buyDownDiscType { get; set; }
        public decimal? buyDownPric { get; set; }

        /// <summary>
        /// These stock buckets are stored one by one; none is added into quantity or
        /// totalWarehouseQuantity here.
        /// </summary>
        public decimal? layawayQuantity { get; set; }
        public decimal? committedQuantity { get; set; }
        public decimal? damageQuantity { get; set; }
        public decimal? totalBackroom { get; set; }
        public decimal? orderQuantity { get; set; }
        public decimal? totalWarehouseQuantity { get; set; }

        public DateTime? lastRecieved { get; set; }
        public DateTime? lastOrdered { get; set; }
        public string reorderFrequency { get; set; }
        public decimal? MinQuantity { get; set; }
        public decimal? MaxQuantity { get; set; }

        /// <summary>
        /// Each of the six levels pairs a quantity with a discount type, a discount and a price; no
        /// order is enforced, so lvl2Quantity may be below lvl1Quantity.
        /// </summary>
        public decimal? lvl1Quantity { get; set; }
        public string lvl1DiscType { get; set; }
        public decimal? lvl1Disc { get; set; }
        public decimal? lvl1Price { get; set; }
        public decimal? lvl2Quantity { get; set; }
        public string lvl2DiscType { get; set; }
        public decimal? lvl2Disc { get; set; }
        public decimal? lvl2Price { get; set; }
        public decimal? lvl3Quantity { get; set; }
        public string lvl3DiscType { get; set; }
        public decimal? lvl3Disc { get; set; }
        public decimal? lvl3Price { get; set; }
        public decimal? lvl4Quantity { get; set; }
        public string lvl4DiscType { get; set; }
        public decimal? lvl4Disc { get; set; }
        public decimal? lvl4Price { get; set; }
        public decimal? lvl5Quantity { get; set; }
        public string lvl5DiscType { get; set; }
        public decimal? lvl5Disc { get; set; }
        public decimal? lvl5Price { get; set; }
        public decimal? lvl6Quantity { get; set; }
        public string lvl6DiscType { get; set; }
        public decimal? lvl6Disc { get; set; }
        public decimal? lvl6Price { get; set; }
        public string discountUnit { get; set; }
        public decimal? qtyTendDefault { get; set; }
        public string SerialNo { get; set; }
        public int? packageId { get; set; }
        public bool? DeliveryItem { get; set; }
        public decimal? PriceIncGCT { get; set; }
        public decimal? WholesalePrice { get; set; }
        public string ShelfNumber1 { get; set; }
        public string ShelfNumber2 { get; set; }
        public string ShelfNumber3 { get; set; }
        public int? LoyaltyThreshold { get; set; }
        public decimal? LoyaltyAmount { get; set; }
        /// <summary>
        /// hasIngredients is not tied to ProductIngredients; an empty collection leaves it as it
        /// was, null by default.
        /// </summary>
        public bool? hasIngredients { get; set; }
        public int? supplierId { get; set; }
        public decimal? costPrice { get; set; }
        public string markupType { get; set; }
        public decimal? markup { get; set; }
        /// <summary>
        /// Shelf1Quantity to Shelf3Quantity match ShelfNumber1 to ShelfNumber3 by number only;
        /// nothing checks that they are set together.
        /// </summary>
        public decimal? Shelf1Quantity { get; set; }
        public decimal? Shelf2Quantity { get; set; }
        public decimal? Shelf3Quantity { get; set; }
        public decimal? WholesalePriceMarkup { get; set; }
        public string WholesalePriceMarkupType { get; set; }
        public bool? isBreakable { get; set; }
    }
}
