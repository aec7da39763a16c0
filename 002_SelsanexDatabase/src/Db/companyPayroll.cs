using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("companyPayroll")]
    public class companyPayroll
    {
        [Key]
        public int ID { get; set; }
        public int? CompanyId { get; set; }
        /// <summary>
        /// payrollStart and payrollEnd are ints, not dates, so compare them numerically rather than
        /// as DateTime.
        /// </summary>
        public int? payrollEnd { get; set; }
        public int? payrollStart { get; set; }
        public decimal? totalPaid { get; set; }
        public int? PayrollId { get; set; }
    }
}
