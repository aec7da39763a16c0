/*
 * Every property is NotMapped, so Entity Framework ignores each one; the class holds revenue
 * stream, date, month and amount in memory.
 */
using Selsanex.Database.Db;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class ProfitLoss
    {
        [NotMapped]
        public string revenueStream { get; set; }

        [NotMapped]
        public DateTime datetime { get; set; }

        [NotMapped]
        public string month { get; set; }
        [NotMapped]
        public decimal amount { get; set; }
    }
}
