using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("payrollPayment")]
    public class payrollPayment
    {
        [Key]
        public int ID { get; set; }
        /// <summary>
        /// Amount is stored, not computed from HoursDays and Rate, so 8 and 1500 need not give
        /// 12000 here.
        /// </summary>
        public decimal? Amount { get; set; }
        public int? CompanyId { get; set; }
        public string Description { get; set; }
        public decimal? HoursDays { get; set; }
        public decimal? Rate { get; set; }
        public int? thresholdId { get; set; }
    }
}
