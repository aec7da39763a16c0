using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductSaleDelivery")]
    public class ProductSaleDelivery
    {
        public int Id { get; set; }
        public int transactionId { get; set; }
    }
}
