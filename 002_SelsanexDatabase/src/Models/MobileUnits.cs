/*
 * Holds one sale unit of a product: its name, unit type, unit quantity and unit price, an event
 * price, and a Deleted value kept as text.
 */
using Selsanex.Database.Db;

namespace Selsanex.Database.Models
{
    public class MobileUnits
    {
        public int saleUnitId { get; set; }
        public int? productId { get; set; }
        public string saleUnit { get; set; }
        public string UnitType { get; set; }
        public decimal? UnitQuantity { get; set; }
        public decimal? UnitPrice { get; set; }
        public string Deleted { get; set; }
        public decimal? eventPrice { get; set; }
    }
}
