using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Several rows may exist per currency, and nothing here marks which rate is current.
    /// </summary>
    [Table("ExchangeRate")]
    public class ExchangeRate
    {
        [Key]
        public int rateId { get; set; }
        public string currency { get; set; }
        public DateTime? dateChanged { get; set; }
        public int? dateCode { get; set; }
        public decimal? rate { get; set; }
    }
}
