/*
 * Maps an optional product's price under a rate code of up to three characters. With no Table
 * attribute, the table name comes from convention or context configuration.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace Selsanex.Database.Db
{
    [Serializable]
    public class ProductPrice
    {
        public int productPriceId { get; set; }

        public int? productId { get; set; }

        [StringLength(3)]
        public string rate { get; set; }

        public decimal? price { get; set; }

        public virtual Product Product { get; set; }
    }
}
