using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProductBranch")]
    public class ProductBranch
    {
        public int Id { get; set; }
        public int productId { get; set; }
    }
}
