/*
 * Maps a quantity of a product held at an inventory location. Both keys are nullable, so either
 * link can be empty, and LocationName is capped at 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Selsanex.Database.Db
{
    [Table("ProductLocation")]
    public class ProductLocation
    {
        public int Id { get; set; }

        public int? LocationId { get; set; }

        public int? ProductId { get; set; }

        public decimal? Quantity { get; set; }

        [StringLength(50)]
        public string LocationName { get; set; }

        public virtual InventoryLocation InventoryLocation { get; set; }

        public virtual Product Product { get; set; }
    }
}
