/*
 * Entity Framework entity for one product line of a stock transfer, mapped to the ProductTransfer
 * table with change notification added. It records what was moved, how much, and where it moved
 * from and to. It reaches Product and UserProductTransfer through virtual navigation properties.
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
    [Table("ProductTransfer")]
    public class ProductTransfer
    {
        [Key]
        public int productTrasferId { get; set; }
        public Nullable<int> transferId { get; set; }
        public Nullable<int> productId { get; set; }

        /// <summary>
        /// Entity Framework checks StringLength limits when saving, so longer text causes the save
        /// to fail instead of being cut short.
        /// </summary>
        [StringLength(120)]
        public string barcode { get; set; }

        [StringLength(250)]
        public string description { get; set; }
        public Nullable<decimal> quantityTransferred { get; set; }

        [StringLength(250)]
        public string trasferredFrom { get; set; }

        [StringLength(250)]
        public string trasferredTo { get; set; }
        public Nullable<decimal> amountInFrom { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }
        public Nullable<decimal> Shrinkage { get; set; }

        public virtual Product Product { get; set; }
        public virtual UserProductTransfer UserProductTransfer { get; set; }
    }
}
