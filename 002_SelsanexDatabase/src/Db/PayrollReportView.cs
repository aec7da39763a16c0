using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayrollReportView")]
    public class PayrollReportView
    {
        /// <summary>
        /// The key is id plus userdeductionid, which gives one row per user deduction. Two rows
        /// with the same pair would merge into one instance.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int id { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userdeductionid { get; set; }
        public int? CompanyId { get; set; }
        public string SalaryOption { get; set; }
        public DateTime? dateEnd { get; set; }
        public DateTime? dateStart { get; set; }
        public string deductionDesc { get; set; }
        public int? deductionid { get; set; }
        public string firstname { get; set; }
        public decimal? grosspay { get; set; }
        public string lastname { get; set; }
        public decimal? netpay { get; set; }
        /// <summary>
        /// Periods are integers here, but dates in dateStart and dateEnd.
        /// </summary>
        public int? payrollEnd { get; set; }
        public int? payrollStart { get; set; }
        public decimal? periodNet { get; set; }
        public string trn { get; set; }
        public int? userid { get; set; }
        public string username { get; set; }
    }
}
