using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("payrollThreshold")]
    public class payrollThreshold
    {
        public payrollThreshold()
        {
            this.PayrollDepartments = new HashSet<PayrollDepartment>();
        }

        [Key]
        public int ID { get; set; }
        public decimal? Amount { get; set; }
        public string CalculatedBy { get; set; }
        public int? CompanyId { get; set; }
        /// <summary>
        /// decimal, so part days such as 10.5 can be stored.
        /// </summary>
        public decimal? DaysInPayroll { get; set; }
        public string Period { get; set; }
        public string PeriodPaidBy { get; set; }
        /// <summary>
        /// Year and excludeWeekends are required. A new row writes 0 and false unless they are set.
        /// </summary>
        public int Year { get; set; }
        public bool excludeWeekends { get; set; }
        public virtual ICollection<PayrollDepartment> PayrollDepartments { get; set; }
    }
}
