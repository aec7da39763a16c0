using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ProfitLossView")]
    public class ProfitLossView
    {
        /// <summary>
        /// The name isn't Id, so [Key] is required. rowKey must be unique per row of the view.
        /// </summary>
        [Key]
        public long rowKey { get; set; }
        public string pnlGroup { get; set; }
        public decimal? total { get; set; }
        /// <summary>
        /// YearMonth, Expense and Income are filled in memory only. They never come from the view
        /// and can't be used in queries.
        /// </summary>
        [NotMapped]
        public string YearMonth { get; set; }
        [NotMapped]
        public decimal? Expense { get; set; }
        [NotMapped]
        public decimal? Income { get; set; }
        public int? monthCode { get; set; }
        public int? tranyear { get; set; }
    }
}
