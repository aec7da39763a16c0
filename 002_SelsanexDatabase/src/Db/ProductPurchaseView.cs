/*
 * Maps each row of the ProductPurchaseView table to a flat Entity Framework entity. The row
 * combines purchase-order header fields, supplier name, date parts, per-product stock, price and
 * tax amounts, and category and department. Data annotations alone set the mapping: text length
 * caps, nullable value types for columns that may be empty, and a four-part composite key.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("ProductPurchaseView")]
    public class ProductPurchaseView
    {
        /// <summary>
        /// StringLength caps the text length that EF validation accepts and that a generated schema
        /// uses; longer values fail validation on save.
        /// </summary>
        [StringLength(250)]
        public string poNumber { get; set; }

        public int? supplierId { get; set; }

        [StringLength(250)]
        public string purchaseOrderDescription { get; set; }

        [StringLength(250)]
        public string supplierName { get; set; }

        public DateTime? poDateNow { get; set; }

        public DateTime? orderDate { get; set; }

        public DateTime? actualDeliveryDate { get; set; }

        public DateTime? lastAccessedDate { get; set; }

        [StringLength(250)]
        public string invoiceNumber { get; set; }

        [StringLength(250)]
        public string poStatus { get; set; }

        [StringLength(250)]
        public string updatedLocation { get; set; }

        /// <summary>
        /// ItemStatus is the first of four key parts, so an entity is identified only by
        /// ItemStatus, purchaseOrderProdId, categoryId and departmentId together. Column(Order)
        /// fixes their positions, and key values must be passed in that order when looking up by
        /// key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(18)]
        public string ItemStatus { get; set; }

        /// <summary>
        /// The tran* fields split a transaction time into hour, weekday, week, day, month, quarter
        /// and year. Some are text and some are numbers, so sorting and comparing behave
        /// differently from field to field.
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

        /// <summary>
        /// DatabaseGeneratedOption.None means EF takes this key value from the entity as read or
        /// set, and never expects the database to generate it on insert. It is non-nullable because
        /// no key part may be null.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int purchaseOrderProdId { get; set; }

        public int? purchaseOrderId { get; set; }

        public int? productId { get; set; }

        [StringLength(250)]
        public string barcode { get; set; }

        [StringLength(250)]
        public string description { get; set; }

        [StringLength(125)]
        public string unit { get; set; }

        public decimal? shelfQty { get; set; }

        public decimal? warehouseQty { get; set; }

        public decimal? backroomQty { get; set; }

        public decimal? totalQty { get; set; }

        public decimal? costPrice { get; set; }

        public decimal? sellingPrice { get; set; }

        public decimal? minQty { get; set; }

        public decimal? maxQty { get; set; }

        public decimal? layawayQty { get; set; }

        public decimal? suggestedQty { get; set; }

        public decimal? markupDollar { get; set; }

        public decimal? markupPercentage { get; set; }

        public decimal? orderQty { get; set; }

        public decimal? receivedQty { get; set; }

        public decimal? outstandingQty { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        public decimal? SubTotal { get; set; }

        public decimal? backOrderQty { get; set; }

        [StringLength(3)]
        public string isTaxable { get; set; }

        public decimal? totalTax { get; set; }

        public decimal? grandTotal { get; set; }

        public decimal? priceIncGCT { get; set; }

        public decimal? GCT { get; set; }

        [StringLength(250)]
        public string category { get; set; }

        /// <summary>
        /// A row with the same purchaseOrderProdId but a different categoryId or departmentId
        /// counts as a separate entity, because both are key parts.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int categoryId { get; set; }

        [StringLength(250)]
        public string department { get; set; }

        [Key]
        [Column(Order = 3)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int departmentId { get; set; }
    }
}
