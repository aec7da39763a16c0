using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductPackage")]
    public class ProductPackage
    {
        [Key]
        public int productPackageId { get; set; }
        public string Deleted { get; set; }
        public int? packageId { get; set; }
        public int? productId { get; set; }
        public decimal? quantity { get; set; }
    }
}
