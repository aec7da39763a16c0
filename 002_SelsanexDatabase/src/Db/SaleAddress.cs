/*
 * Pairs an address with a record count; both are NotMapped for Entity Framework.
 */
using System.ComponentModel.DataAnnotations.Schema;


namespace Selsanex.Database.Db
{
    public class SaleAddress
    {
        [NotMapped]
        public string Address { get; set; }

        [NotMapped]
        public int Records { get; set; }
    }
}
