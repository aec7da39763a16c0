using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("systemLogProduct")]
    public class systemLogProduct
    {
        /// <summary>
        /// The key comes from the Id convention. logId is nullable, so a product line can exist
        /// without a log entry.
        /// </summary>
        public int Id { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public int? logId { get; set; }
        public int? productId { get; set; }
        public int? productTransactionId { get; set; }
    }
}
