using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductDeliveryView")]
    public class ProductDeliveryView
    {
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ProductId { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public string isPackage { get; set; }
        public int? packageId { get; set; }
        public string taxable { get; set; }
        public decimal? GCT { get; set; }
        public decimal? sellingPrice { get; set; }
        public decimal? Quantity { get; set; }
        public int? AmountInPackage { get; set; }
        public string AsignedTo { get; set; }
        public string DeliveryStatus { get; set; }
    }
}
