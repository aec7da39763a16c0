using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PurchaseOrderProducts")]
    public class PurchaseOrderProduct
    {
        [Key]
        public int purchaseOrderProdId { get; set; }
        public string Deleted { get; set; }
        public decimal? costPrice { get; set; }
        public decimal? markupPercentage { get; set; }
        public decimal? orderQty { get; set; }
        public int? productId { get; set; }
        public int? purchaseOrderId { get; set; }
        public decimal? receivedQty { get; set; }
        public decimal? caseQuantity { get; set; }
    }
}
