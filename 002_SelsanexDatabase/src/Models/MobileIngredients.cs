/*
 * Holds one ingredient row of a product: the linked ingredient and product ids, a quantity, a
 * description, a barcode and a sale unit id.
 */
using Selsanex.Database.Db;

namespace Selsanex.Database.Models
{
    public class MobileIngredients
    {
        public int Id { get; set; }
        public int? ingredientId { get; set; }
        public int? productId { get; set; }
        public decimal? quantity { get; set; }
        public string productdescription { get; set; }
        public string barcode { get; set; }
        public int? saleUnitId { get; set; }
    }
}
