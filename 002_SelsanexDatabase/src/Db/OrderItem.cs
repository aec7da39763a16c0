using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("OrderItem")]
    public class OrderItem
    {
        public int Id { get; set; }
        public decimal? AmountSold { get; set; }
        public string Barcode { get; set; }
        public decimal? GrandTotal { get; set; }
        public string ItemDescription { get; set; }
        public string Kitchen { get; set; }
        public string LineNote { get; set; }
        public string Options { get; set; }
        public int? ProductId { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? TaxRate { get; set; }
        public decimal? TotalTax { get; set; }
        public decimal? UnitPrice { get; set; }
        /// <summary>
        /// This is nullable, so an item can be saved with no order. The name OrderId lets EF pair
        /// it with Order.OrderItems by convention.
        /// </summary>
        public int? OrderId { get; set; }
    }
}
