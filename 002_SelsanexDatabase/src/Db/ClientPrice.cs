/*
 * Per-category price row for one product, holding cost, selling price and markup, and linked by
 * navigation properties to its ClientCategory and Product. The class is serializable so rows can
 * be copied outside the context.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Serializable]
    [Table("ClientPrice")]
    public partial class ClientPrice
    {
        public int clientPriceId { get; set; }

        /// <summary>
        /// Nullable, so a price row may exist without a category and the relationship is optional.
        /// </summary>
        public int? categoryId { get; set; }

        public int? productId { get; set; }

        public decimal? costPrice { get; set; }

        public decimal? sellingPrice { get; set; }

        public decimal? markup { get; set; }

        [StringLength(3)]
        public string deleted { get; set; }

        public virtual ClientCategory ClientCategory { get; set; }

        public virtual Product Product { get; set; }
    }
}
