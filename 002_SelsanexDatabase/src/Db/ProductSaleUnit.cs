/*
 * Entity Framework entity for one row of the ProductSaleUnit table, with change notification added
 * by the PropertyChanged attribute. It links to a Product through productId and the virtual
 * Product property. It also carries four values that are not stored in the database and must be
 * filled in by the code that uses it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selsanex.Core;
using System.Data.Entity.Validation;
using PropertyChanged;

namespace Selsanex.Database.Db
{
    [AddINotifyPropertyChangedInterface]
    [Serializable()]
    [Table("ProductSaleUnit")]
    public class ProductSaleUnit
    {
        [Key]
        public int saleUnitId { get; set; }
        public Nullable<int> productId { get; set; }

        [StringLength(120)]
        public string saleUnit { get; set; }

        [StringLength(120)]
        public string UnitType { get; set; }
        public Nullable<decimal> UnitQuantity { get; set; }
        public Nullable<decimal> UnitPrice { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }
        public Nullable<decimal> eventPrice { get; set; }


        public virtual Product Product { get; set; }

        /// <summary>
        /// Not mapped to any column, so these four values are lost whenever the entity is loaded
        /// again.
        /// </summary>
        [NotMapped]
        public string mainUnit { get; set; }
        [NotMapped]
        public decimal mainUnitOnHand { get; set; }
        [NotMapped]
        public decimal saleUnitOnHand { get; set; }
        [NotMapped]
        public decimal PerUnit { get; set; }
    }
}
