/*
 * Holds terms, discount and an active flag; unset values default to zero or false.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class TermDiscount
    {
        public int Terms { get; set; }
        public decimal Discount { get; set; }
        public bool Active { get; set; }
    }
}
