/*
 * Entity mapped to the userDeduction table that records one deduction line for a user: amount,
 * description, type, an optional start and end period, and optional payroll and salary-deduction
 * ids. Its virtual navigations link it to payrollDeduction, userPayment and userPayrollSummary,
 * and the PropertyChanged weaver adds change notification to its properties.
 */
namespace Selsanex.Database.Db
{
    using PropertyChanged;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Diagnostics.CodeAnalysis;
    
    [Table("userDeduction")]
    [AddINotifyPropertyChangedInterface]
    public class userDeduction
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public userDeduction()
        {
        }

        /// <summary>
        /// No Key attribute is placed here, so making this the key depends on the mapping
        /// conventions.
        /// </summary>
        public int userdeductionid { get; set; }

        public Nullable<int> deductionid { get; set; }

        public Nullable<int> userid { get; set; }

        public Nullable<decimal> amount { get; set; }

        [StringLength(25)]
        public string deductionDesc { get; set; }

        public Nullable<int> periodStart { get; set; }

        public Nullable<int> periodEnd { get; set; }

        [StringLength(25)]
        public string dedType { get; set; }

        public Nullable<int> PayrollId { get; set; }

        public Nullable<int> SalaryDeductionId { get; set; }

        public virtual payrollDeduction payrollDeduction { get; set; }

        public virtual userPayment userPayment { get; set; }

        public virtual userPayrollSummary userPayrollSummary { get; set; }
    }
}
