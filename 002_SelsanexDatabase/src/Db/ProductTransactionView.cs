/*
 * Maps each row of the ProductTransactionView database view to an Entity Framework 6 entity. Its
 * line columns, from productTransactionId to parentSaleIndex, match ProductSaleView in name, type
 * and length. It lacks that class's transaction type, status and dates, branch, units, table,
 * client type and category, delivery clerk, cost columns and calendar columns. It adds isKitchen
 * and places client, user and clerk fields at the end.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;

    [Table("ProductTransactionView")]
    public partial class ProductTransactionView
    {
        /// <summary>
        /// This is the only key, and the database is not expected to generate it. Rows must be
        /// unique by this id, because tracked queries return rows sharing a key as the same object.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productTransactionId { get; set; }

        public int? transactionId { get; set; }

        public int? productId { get; set; }

        [StringLength(120)]
        public string barcode { get; set; }

        [StringLength(120)]
        public string referenceNum { get; set; }

        [StringLength(120)]
        public string description { get; set; }

        /// <summary>
        /// Quantities and prices are decimal?, so a line with no value loads as null rather than
        /// zero. Sums over them must treat null explicitly.
        /// </summary>
        public decimal? quantityTendered { get; set; }

        public decimal? quantityBefore { get; set; }

        public decimal? unitPrice { get; set; }

        public decimal? systemPrice { get; set; }

        /// <summary>
        /// lineDiscount is text, unlike the decimal percDiscount and discount, so numeric use
        /// requires parsing it.
        /// </summary>
        [StringLength(120)]
        public string lineDiscount { get; set; }

        public decimal? percDiscount { get; set; }

        public decimal? discount { get; set; }

        [StringLength(3)]
        public string taxable { get; set; }

        public decimal? gct { get; set; }

        public decimal? sellingPrice { get; set; }

        public decimal? sellingTax { get; set; }

        public decimal? sellingPriceTax { get; set; }

        [StringLength(120)]
        public string sellingUnit { get; set; }

        [StringLength(120)]
        public string department { get; set; }

        [StringLength(120)]
        public string category { get; set; }

        [StringLength(120)]
        public string model { get; set; }
    
        [StringLength(120)]
        public string size { get; set; }
        
        [StringLength(120)]
        public string location { get; set; }

        [StringLength(3)]
        public string buyDown { get; set; }

        public decimal? buyDownPrice { get; set; }

        public decimal? buyDownBefore { get; set; }

        public decimal? buyDownAfter { get; set; }

        public decimal? authQuantity { get; set; }

        [StringLength(3)]
        public string qtyAuthorized { get; set; }

        [StringLength(120)]
        public string qtyAuthBy { get; set; }

        public DateTime? qtyAuthDate { get; set; }

        public decimal? authDiscount { get; set; }

        [StringLength(120)]
        public string discAuthorized { get; set; }

        [StringLength(120)]
        public string discountAuthBy { get; set; }

        public DateTime? discountAuthDate { get; set; }

        [StringLength(120)]
        public string supplierName { get; set; }

        public decimal? productCostPrice { get; set; }

        [StringLength(3)]
        public string wholesale { get; set; }

        [StringLength(120)]
        public string whLevelUsed { get; set; }

        public decimal? whLevelQty { get; set; }

        public decimal? whLevelPrice { get; set; }

        [StringLength(3)]
        public string allowDiscount { get; set; }

        /// <summary>
        /// deleted is a three-character text column. Nothing in this class filters on it, so reads
        /// through this type return rows whatever it holds.
        /// </summary>
        [StringLength(3)]
        public string deleted { get; set; }

        [StringLength(3)]
        public string saleOut { get; set; }

        public DateTime? saleOutStartDate { get; set; }

        public DateTime? saleOutEndDate { get; set; }

        public decimal? saleOutPrice { get; set; }

        [StringLength(3)]
        public string sentToKitchen { get; set; }

        public decimal? amountSentToKitchen { get; set; }

        [StringLength(500)]
        public string lineNote { get; set; }

        [StringLength(3)]
        public string hasCharge { get; set; }

        public int? saleIndex { get; set; }

        /// <summary>
        /// Kitchen (15 characters) and isKitchen (20 characters) are separate columns with
        /// different limits. Setting one does not change the other.
        /// </summary>
        [StringLength(15)]
        public string Kitchen { get; set; }

        [StringLength(3)]
        public string hasModifier { get; set; }

        [StringLength(250)]
        public string OrderNumber { get; set; }

        /// <summary>
        /// The FX amounts and FXRate are independent stored columns. Nothing here recomputes one
        /// from another.
        /// </summary>
        public decimal? sellingPriceFX { get; set; }

        public decimal? sellingTaxFX { get; set; }

        public decimal? sellingPriceTaxFX { get; set; }

        [StringLength(3)]
        public string FXCurrency { get; set; }

        public decimal? FXRate { get; set; }

        public decimal? discountFX { get; set; }

        [StringLength(500)]
        public string SerialNo { get; set; }

        public int? SessionId { get; set; }

        [StringLength(3)]
        public string isReturn { get; set; }

        /// <summary>
        /// ReturnReason has no StringLength, so EF validation sets no length limit on it.
        /// </summary>
        public string ReturnReason { get; set; }

        [StringLength(3)]
        public string isPackage { get; set; }

        public int? packageId { get; set; }

        public int? modifierId { get; set; }

        [StringLength(250)]
        public string deliveryStatus { get; set; }

        public DateTime? deliveryDate { get; set; }

        public decimal? deliveryAmount { get; set; }

        public decimal? totalDelivered { get; set; }

        public decimal? deliveryAmountLeft { get; set; }

        /// <summary>
        /// DeliveryItem and InventoryUpdated are bool?, so they hold null, false or true rather
        /// than text.
        /// </summary>
        public bool? DeliveryItem { get; set; }

        public decimal? WholesalePrice { get; set; }

        [StringLength(50)]
        public string ShelfNumber { get; set; }

        public int? IngredientId { get; set; }

        [StringLength(50)]
        public string ShelfNumber2 { get; set; }

        [StringLength(50)]
        public string ShelfNumber3 { get; set; }

        public decimal? AmountNotDel { get; set; }
        
        public bool? InventoryUpdated { get; set; }

        public int? parentSaleIndex { get; set; }
        [StringLength(20)]
        public string isKitchen { get; set; }
        /// <summary>
        /// clientName, username and clerkName use the same limits as in ProductSaleView (240, 120
        /// and 120). Values moved between the two classes therefore pass the same length checks.
        /// </summary>
        [StringLength(240)]
        public string clientName { get; set; }
        [StringLength(120)]
        public string username { get; set; }
        [StringLength(120)]
        public string clerkName { get; set; }
        /// <summary>
        /// clerkId and userId are nullable, so a row can carry a clerk or user name with no id.
        /// </summary>
        public int? clerkId { get; set; }
        public int? userId { get; set; }
    }
}
