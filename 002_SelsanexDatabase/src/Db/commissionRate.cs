using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("commissionRate")]
    public class commissionRate
    {
        public int Id { get; set; }
        public DateTime? dateChanged { get; set; }

        /// <summary>
        /// The sales rep type (the rep's role) the rate is for; generateCommission pays the latest rate of
        /// the type, as a percentage of the rep's subtotal.
        /// </summary>
        [StringLength(25)]
        public string repType { get; set; }
        public decimal? rate { get; set; }
    }
}
