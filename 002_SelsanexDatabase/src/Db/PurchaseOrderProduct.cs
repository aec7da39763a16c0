using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The table name is plural while the class is singular. This attribute is what joins them, so
    /// it must follow any rename of either.
    /// </summary>
    [Table("PurchaseOrderProducts")]
    public class PurchaseOrderProduct
    {
        [Key]
        public int purchaseOrderProdId { get; set; }
        /// <summary>
        /// Deleted and isTaxable are text flags, not bool.
        /// </summary>
        public string Deleted { get; set; }
        public decimal? costPrice { get; set; }
        public decimal? markupPercentage { get; set; }
        public decimal? orderQty { get; set; }
        public int? productId { get; set; }
        public int? purchaseOrderId { get; set; }
        /// <summary>
        /// All quantities are nullable, and C# arithmetic on a null operand gives null. For
        /// example, orderQty 10 minus a null receivedQty yields null, not 10.
        /// </summary>
        public decimal? receivedQty { get; set; }
        public decimal? caseQuantity { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public string unit { get; set; }
        public decimal? shelfQty { get; set; }
        public decimal? warehouseQty { get; set; }
        public decimal? backroomQty { get; set; }
        public decimal? totalQty { get; set; }
        public decimal? sellingPrice { get; set; }
        public decimal? minQty { get; set; }
        public decimal? maxQty { get; set; }
        public decimal? layawayQty { get; set; }
        public decimal? suggestedQty { get; set; }
        public decimal? markupDollar { get; set; }
        public decimal? outstandingQty { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? backOrderQty { get; set; }
        public string isTaxable { get; set; }
        public decimal? totalTax { get; set; }
        public decimal? grandTotal { get; set; }
        public decimal? priceIncGCT { get; set; }
        public decimal? GCT { get; set; }
    }
}
