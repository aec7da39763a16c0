/*
 * Maps a modifier entry linking one product to another product that acts as its modifier, so both
 * ends are Product rows.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Selsanex.Database.Db
{
    [Serializable]
    [Table("ProductModifier")]
    public class ProductModifier
    {
        public int productModifierId { get; set; }

        [ForeignKey("Product")]
        public int? productId { get; set; }

        public int? modifierId { get; set; }

        public string modifierDescription { get; set; }

        public int? saleUnitId { get; set; }

        public virtual Product Product { get; set; }

        /// <summary>
        /// Placed on the navigation, this pairs ModifierItem with modifierId and keeps it apart
        /// from the Product link.
        /// </summary>
        [ForeignKey("modifierId")]
        public virtual Product ModifierItem { get; set; }

    }
}
