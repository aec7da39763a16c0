using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("StockCount")]
    public class StockCount
    {
        /// <summary>
        /// The name isn't Id, so [Key] is needed. As an integer key, it is treated as identity.
        /// </summary>
        [Key]
        public int stockCountId { get; set; }
        public string Deleted { get; set; }
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// Count fields are all nullable, so a difference taken over them is null if either side is
        /// null. For example, 12 minus null gives null.
        /// </summary>
        public decimal? countVariance { get; set; }
        public string description { get; set; }
        public int? itemId { get; set; }
        public string productBarcode { get; set; }
        public int? productId { get; set; }
        public decimal? totalQuantity { get; set; }
        public decimal? totalUserCount { get; set; }
        public int? userStockCountId { get; set; }
    }
}
