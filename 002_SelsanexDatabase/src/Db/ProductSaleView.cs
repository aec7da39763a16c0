/*
 * Maps each row of the ProductSaleView database view to an Entity Framework 6 entity, with one
 * property per view column. Every column except productTransactionId is a string or a nullable
 * value, so any of them can load as null and callers must allow for that. Rows are told apart only
 * by productTransactionId. The class is partial, so other declarations in the same namespace and
 * assembly can add members without changing this mapping.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;

    [Table("ProductSaleView")]
    public partial class ProductSaleView
    {
        /// <summary>
        /// EF validation checks StringLength limits here and below only when an entity is saved.
        /// Reading from the view loads a longer value without complaint.
        /// </summary>
        [StringLength(25)]
        public string transactionType { get; set; }

        [StringLength(25)]
        public string transactionStatus { get; set; }

        /// <summary>
        /// DateTime? on this and every other date column lets a SQL NULL load as null. A
        /// non-nullable DateTime would make materialization throw on such a row.
        /// </summary>
        public DateTime? transactionDate { get; set; }

        public DateTime? orderDate { get; set; }

        [StringLength(120)]
        public string username { get; set; }

        [StringLength(120)]
        public string clerkName { get; set; }

        [StringLength(250)]
        public string DelClerkName { get; set; }

        [StringLength(100)]
        public string clerkUnit { get; set; }

        [StringLength(100)]
        public string cashierUnit { get; set; }

        /// <summary>
        /// The id columns are nullable ints, separate from the name columns. A row can carry a name
        /// with a null id, so any join on these ids must allow for null.
        /// </summary>
        public int? userId { get; set; }

        public int? clerkId { get; set; }

        public int? DelClerkId { get; set; }

        public int? branchid { get; set; }

        [StringLength(240)]
        public string clientName { get; set; }

        public int? tableAmount { get; set; }

        [StringLength(100)]
        public string clientType { get; set; }

        [StringLength(250)]
        public string clientCategory { get; set; }

        /// <summary>
        /// productTransactionId is the only key, and DatabaseGeneratedOption.None tells EF not to
        /// expect the database to produce it. Rows must be unique by this id. With change tracking,
        /// EF returns rows that share a key as one object, so a second row with the same id would
        /// show the first row's values.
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
        /// Quantities are decimal?, so fractional amounts such as 0.5 load exactly as stored.
        /// </summary>
        public decimal? quantityTendered { get; set; }

        public decimal? quantityBefore { get; set; }

        public decimal? unitPrice { get; set; }

        public decimal? systemPrice { get; set; }

        /// <summary>
        /// lineDiscount is text, while percDiscount and discount are decimals. It can't be summed
        /// or compared as a number without parsing it first.
        /// </summary>
        [StringLength(120)]
        public string lineDiscount { get; set; }

        public decimal? percDiscount { get; set; }

        public decimal? discount { get; set; }

        /// <summary>
        /// Flag-like columns such as taxable are capped at three characters. This class does not
        /// fix which values they hold.
        /// </summary>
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

        [StringLength(15)]
        public string Kitchen { get; set; }

        [StringLength(3)]
        public string hasModifier { get; set; }

        [StringLength(250)]
        public string OrderNumber { get; set; }

        /// <summary>
        /// The FX columns are stored apart from sellingPrice, sellingTax and discount. Nothing here
        /// derives them through FXRate, so changing FXRate on an object leaves them unchanged.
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
        /// ReturnReason has no StringLength, so EF applies no length check to it.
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
        /// DeliveryItem and InventoryUpdated are bool?, so they load as null, false or true, unlike
        /// the three-character text flags.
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
        /// <summary>
        /// costOfGoods and CostProfit are plain nullable columns. Nothing in this class computes
        /// CostProfit from costOfGoods or the prices.
        /// </summary>
        public decimal? costOfGoods { get; set; }
        public decimal? CostProfit { get; set; }

        /// <summary>
        /// The transaction's calendar parts are separate columns of mixed types. tranHour,
        /// tranDayOfWeek, tranMonth and tranDayOfYear are strings, while tranDay, tranWeekOfMonth,
        /// tranWeekOfYear, tranQuarter and tranYear are ints. Ordering by a string column sorts as
        /// text, so if it holds digits, "10" comes before "9".
        /// </summary>
        [StringLength(30)]
        public string tranHour { get; set; }

        [StringLength(30)]
        public string tranDayOfWeek { get; set; }

        public int? tranWeekOfMonth { get; set; }

        public int? tranDay { get; set; }

        [StringLength(30)]
        public string tranMonth { get; set; }

        public int? tranWeekOfYear { get; set; }

        public int? tranQuarter { get; set; }

        [StringLength(30)]
        public string tranDayOfYear { get; set; }

        public int? tranYear { get; set; }
    }
}
