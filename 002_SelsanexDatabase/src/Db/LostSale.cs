using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Both cost and sellingPrice are stored per row. ItemId is text, kept alongside the nullable
    /// numeric productId.
    /// </summary>
    [Table("LostSale")]
    public class LostSale
    {
        public int Id { get; set; }
        public string ItemId { get; set; }
        public decimal? cost { get; set; }
        public DateTime? dateRequested { get; set; }
        public string lostReason { get; set; }
        public string productDescription { get; set; }
        public int? productId { get; set; }
        public decimal? quantity { get; set; }
        public decimal? sellingPrice { get; set; }
        public int? transactionId { get; set; }
    }
}
