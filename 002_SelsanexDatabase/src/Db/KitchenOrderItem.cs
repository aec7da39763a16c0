using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// productTransactionId is non-nullable and reads 0 when unset. KitchenOrderId is nullable, so
    /// an item can exist without an order. sentToKitchen is a text flag.
    /// </summary>
    [Table("KitchenOrderItem")]
    public class KitchenOrderItem
    {
        public int Id { get; set; }
        public int? KitchenOrderId { get; set; }
        public int? transactionId { get; set; }
        public int productTransactionId { get; set; }
        public int? productId { get; set; }
        public string barcode { get; set; }
        public string referenceNum { get; set; }
        public string description { get; set; }
        public string category { get; set; }
        public string department { get; set; }
        public string sellingUnit { get; set; }
        public string lineNote { get; set; }
        public string sentToKitchen { get; set; }
        public decimal? quantityTendered { get; set; }
        public decimal? amountSentToKitchen { get; set; }
        public virtual KitchenOrder KitchenOrder { get; set; }
    }
}
