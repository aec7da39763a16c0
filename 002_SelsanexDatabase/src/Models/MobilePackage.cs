/*
 * Describes one entry in a product's package list, with package and product ids, quantity,
 * description, barcode, sale unit and item price, and a Deleted value held as text.
 */
using Selsanex.Database.Db;

namespace Selsanex.Database.Models
{
    public class MobilePackage
    {
        public int productPackageId { get; set; }
        public int? packageId { get; set; }
        public int? productId { get; set; }
        public decimal? quantity { get; set; }
        public string productDescription { get; set; }
        public string productBarcode { get; set; }
        public string Deleted { get; set; }
        public int? saleUnitId { get; set; }
        public decimal? packageItemPrice { get; set; }
    }
}
