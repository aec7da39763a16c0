using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayrollDepartment")]
    public class PayrollDepartment
    {
        public PayrollDepartment()
        {
            // Starting empty lets a new department take users before anything is loaded.
            this.UserDepartments = new HashSet<UserDepartment>();
        }

        /// <summary>
        /// [Key] is what makes payrollid the key. With no DatabaseGenerated setting, EF treats this
        /// integer key as an identity filled on save.
        /// </summary>
        [Key]
        public int payrollid { get; set; }
        public int? CompanyId { get; set; }
        public string Department { get; set; }
        public string DepartmentCode { get; set; }
        public bool? ExcludeFromBase { get; set; }
        /// <summary>
        /// IsTaskDepartment and SalaryBased are non-nullable and save false unless set, while
        /// ExcludeFromBase may stay null.
        /// </summary>
        public bool IsTaskDepartment { get; set; }
        public bool SalaryBased { get; set; }
        public int? TaskTypeId { get; set; }
        public int? ThresholdId { get; set; }
        public int? ExpenseAccountId { get; set; }
        public decimal? bonusrate { get; set; }
        /// <summary>
        /// This flag is text, not bool, unlike the other flags on this class.
        /// </summary>
        public string hasDeductions { get; set; }
        public decimal? hourlyrate { get; set; }
        public decimal? overtimerate { get; set; }
        public int? regularhours { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public virtual payrollThreshold payrollThreshold { get; set; }
        public virtual ICollection<UserDepartment> UserDepartments { get; set; }
    }
}
