/*
 * Holds a vendor string and four decimal amounts, one per aging range named by its property.
 */
namespace Selsanex.Logic
{
    public class PayablesAging
    {
        public string Vendor { get; set; }
        public decimal ZeroThirty { get; set; }
        public decimal ThirtySixty { get; set; }
        public decimal SixtyNinety { get; set; }
        public decimal NinetyPlus { get; set; }
    }
}
