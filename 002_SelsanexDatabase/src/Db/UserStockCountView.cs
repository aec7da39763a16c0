/*
 * Read-only model of the UserStockCountView view. Each row gives one product within one stock
 * count assignment, with the product's barcode, cost, location, quantities, the counter and the
 * assignment dates. Two variance values live only in memory.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("UserStockCountView")]
    public class UserStockCountView
    {
        /// <summary>
        /// A view has no primary key, so userStockCountId, stockCountId and productId together form
        /// a composite key whose part order is set by Column Order. DatabaseGeneratedOption.None
        /// stops Entity Framework from treating these int keys as identity columns.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userStockCountId { get; set; }
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int stockCountId { get; set; }
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productId { get; set; }
        [StringLength(120)]
        public string productBarcode { get; set; }
        public string description { get; set; }
        [StringLength(120)]
        public string itemId { get; set; }
        public Nullable<decimal> costPrice { get; set; }
        [StringLength(50)]
        public string LocationName { get; set; }
        public Nullable<decimal> totalQuantity { get; set; }
        public Nullable<decimal> totalUserCount { get; set; }
        [StringLength(250)]
        public string stockCountName { get; set; }
        [StringLength(15)]
        public string countStatus { get; set; }
        [StringLength(150)]
        public string counter { get; set; }
        public Nullable<System.DateTime> dateAssigned { get; set; }
        public Nullable<System.DateTime> dateCompleted { get; set; }
        [StringLength(120)]
        public string assignedBy { get; set; }

        /// <summary>
        /// NotMapped keeps variance and costVariance out of every query, so they stay null after
        /// loading unless code sets them.
        /// </summary>
        [NotMapped]
        public decimal? variance { get; set; }

        [NotMapped]
        public decimal? costVariance { get; set; }
    }
}
