using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Each row is one sale line in a transaction, with parallel FX columns for prices in a foreign
    /// currency.
    /// </summary>
    [Table("ProductSaleTransaction")]
    public class ProductSaleTransaction
    {
        /// <summary>
        /// [Key] names productTransactionId as the key. As a single integer key without a
        /// DatabaseGenerated setting, it is treated as identity and filled on save.
        /// </summary>
        [Key]
        public int productTransactionId { get; set; }
        public string FXCurrency { get; set; }
        public decimal? FXRate { get; set; }
        /// <summary>
        /// InventoryUpdated, hasFXPrice and percDiscount are non-nullable, so a new line saves
        /// false or 0 unless they are set.
        /// </summary>
        public bool InventoryUpdated { get; set; }
        public string Kitchen { get; set; }
        public string OrderNumber { get; set; }
        public decimal? PackageItemQuantity { get; set; }
        public string ReturnReason { get; set; }
        public string ShelfNumber { get; set; }
        public string ShelfNumber2 { get; set; }
        public string ShelfNumber3 { get; set; }
        public decimal? WholesalePrice { get; set; }
        public string allowDiscount { get; set; }
        public decimal? amountSentToKitchen { get; set; }
        public decimal? authDiscount { get; set; }
        public decimal? authQuantity { get; set; }
        public string barcode { get; set; }
        public string buyDown { get; set; }
        public decimal? buyDownAfter { get; set; }
        public decimal? buyDownBefore { get; set; }
        public decimal? buyDownPrice { get; set; }
        public string category { get; set; }
        /// <summary>
        /// deleted, isReturn, isPackage, taxable and similar flags are text, so checks compare
        /// strings.
        /// </summary>
        public string deleted { get; set; }
        /// <summary>
        /// deliveryAmount is an integer while totalDelivered and deliveryAmountLeft are decimal, so
        /// a fractional amount can't be held here.
        /// </summary>
        public int? deliveryAmount { get; set; }
        public DateTime? deliveryDate { get; set; }
        public string deliveryStatus { get; set; }
        public decimal? totalDelivered { get; set; }
        public decimal? deliveryAmountLeft { get; set; }
        public decimal? AmountNotDel { get; set; }
        public int? IngredientId { get; set; }
        public string department { get; set; }
        public string description { get; set; }
        public string discAuthorized { get; set; }
        public decimal? discount { get; set; }
        public string discountAuthBy { get; set; }
        public DateTime? discountAuthDate { get; set; }
        public decimal? discountFX { get; set; }
        public decimal? gct { get; set; }
        public string hasCharge { get; set; }
        public bool hasFXPrice { get; set; }
        public string hasModifier { get; set; }
        public string isModifier { get; set; }
        public string isPackage { get; set; }
        public string isReturn { get; set; }
        public string lineDiscount { get; set; }
        public string lineNote { get; set; }
        public string location { get; set; }
        public string model { get; set; }
        public int? modifierId { get; set; }
        public int? packageId { get; set; }
        public int? parentSaleIndex { get; set; }
        public decimal percDiscount { get; set; }
        public decimal? productCostPrice { get; set; }
        public int? productId { get; set; }
        public string qtyAuthBy { get; set; }
        public DateTime? qtyAuthDate { get; set; }
        public string qtyAuthorized { get; set; }
        public decimal? quantityBefore { get; set; }
        public decimal? quantityTendered { get; set; }
        public string referenceNum { get; set; }
        /// <summary>
        /// Refunded is never stored. It is lost on reload, and using it inside a LINQ to Entities
        /// query fails.
        /// </summary>
        [NotMapped]
        public bool Refunded { get; set; }
        public int? saleIndex { get; set; }
        public string saleOut { get; set; }
        public DateTime? saleOutEndDate { get; set; }
        public decimal? saleOutPrice { get; set; }
        public DateTime? saleOutStartDate { get; set; }
        public decimal? sellingPrice { get; set; }
        public decimal? sellingPriceFX { get; set; }
        public decimal? sellingPriceTax { get; set; }
        public decimal? sellingPriceTaxFX { get; set; }
        public decimal? sellingTax { get; set; }
        public decimal? sellingTaxFX { get; set; }
        public string sellingUnit { get; set; }
        public string sentToKitchen { get; set; }
        public int? SessionId { get; set; }
        public string size { get; set; }
        public string supplierName { get; set; }
        public decimal? systemPrice { get; set; }
        public decimal? systemPriceFX { get; set; }
        public string taxable { get; set; }
        public int? transactionId { get; set; }
        public decimal? unitPrice { get; set; }
        public decimal? unitPriceFX { get; set; }
        public decimal? whLevelPrice { get; set; }
        public decimal? whLevelQty { get; set; }
        public string whLevelUsed { get; set; }
        public string wholesale { get; set; }
        /// <summary>
        /// This navigation pairs with transactionId. Being virtual, it may load lazily, which needs
        /// a live context.
        /// </summary>
        public virtual Transaction Transaction { get; set; }
    }
}
