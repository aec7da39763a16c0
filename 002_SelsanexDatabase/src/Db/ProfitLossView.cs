using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProfitLossView")]
    public class ProfitLossView
    {
        [Key]
        public string YearMonth { get; set; }
        public decimal? Expense { get; set; }
        public decimal? Income { get; set; }
        public int? monthCode { get; set; }
        public int? tranyear { get; set; }
    }
}
