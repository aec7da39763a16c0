using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductDelivery")]
    public class ProductDelivery
    {
        public int Id { get; set; }
        public int? ProductId { get; set; }
        public decimal? Quantity { get; set; }
        public int? DeliveryId { get; set; }
        public virtual Product Product { get; set; }
    }
}
