/*
 * Describes a product category that may belong to a department and owns a set of products, with
 * sale and discount fields.
 */
using System;
using System.Collections.Generic;

namespace Selsanex.Database.Models
{
    public class MobileCategory
    {
        public MobileCategory()
        {
            // Starting with an empty set means Products is not null on a freshly constructed
            // instance.
            this.Products = new HashSet<MobileProduct>();
        }

        public int categoryId { get; set; }
        public Nullable<int> departmentId { get; set; }
        public string category1 { get; set; }
        public string Deleted { get; set; }
        public Nullable<decimal> discount { get; set; }
        public string onSale { get; set; }
        public Nullable<decimal> discountQty { get; set; }

        public virtual ICollection<MobileProduct> Products { get; set; }
    }
}
