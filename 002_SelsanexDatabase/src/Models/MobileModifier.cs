/*
 * Links a product to a modifier and a sale unit; every id except productModifierId may be null.
 */
using Selsanex.Database.Db;

namespace Selsanex.Database.Models
{
    public class MobileModifier
    {
        public int productModifierId { get; set; }
        public int? productId { get; set; }
        public int? modifierId { get; set; }
        public int? saleUnitId { get; set; }
    }
}
