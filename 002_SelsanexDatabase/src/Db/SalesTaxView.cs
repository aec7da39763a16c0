using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("SalesTaxView")]
    public class SalesTaxView
    {
        /// <summary>
        /// There is one row per year, month and tax rate, so a month with two rates gives two rows.
        /// Finding a row needs the decimal rate to match exactly.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int TranYear { get; set; }
        [Key, Column(Order = 1)]
        public string TranMonth { get; set; }
        [Key, Column(Order = 2)]
        public decimal TaxRate { get; set; }
        public int? Month { get; set; }
        public decimal? Sales { get; set; }
        public decimal? SalesTax { get; set; }
        public decimal? Purchases { get; set; }
        public decimal? PurchaseTax { get; set; }
    }
}
