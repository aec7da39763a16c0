/*
 * Carries one product row: id, barcode, description, and two decimal figures named total and
 * popularity.
 */
namespace Selsanex.Logic
{
    public class PopularItems
    {
        public int productId { get; set; }
        public string barcode { get; set; }
        public string description { get; set; }
        public decimal total { get; set; }
        public decimal popularity { get; set; }
    }
}
