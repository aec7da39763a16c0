using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("userPayrollSummary")]
    public class userPayrollSummary
    {
        public userPayrollSummary()
        {
            this.userDeductions = new HashSet<userDeduction>();
            this.userPayrollPayments = new HashSet<userPayrollPayment>();
            this.userPayrollYTDs = new HashSet<userPayrollYTD>();
        }

        [Key]
        public int id { get; set; }
        public int? DepartmentId { get; set; }
        /// <summary>
        /// Not mapped, so it is held in memory only and is false whenever rows are loaded.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }
        /// <summary>
        /// A nullable bool, so null, false and true are three separate states. Test with == true
        /// rather than a plain if.
        /// </summary>
        public bool? PaymentGenerated { get; set; }
        public string PayrollCycle { get; set; }
        public int? PayrollCycleId { get; set; }
        public decimal? bonusAmount { get; set; }
        public int? companyPayrollId { get; set; }
        public DateTime? dateEnd { get; set; }
        public DateTime? dateStart { get; set; }
        public string firstname { get; set; }
        public DateTime? generatedDate { get; set; }
        /// <summary>
        /// grossPay, netPay and totalAmount are stored values. This class does not derive one from
        /// another, so they can disagree.
        /// </summary>
        public decimal? grossPay { get; set; }
        public decimal? hourlyRate { get; set; }
        public string lastname { get; set; }
        public decimal? netPay { get; set; }
        public string nisNumber { get; set; }
        public decimal? overTimeAmount { get; set; }
        public decimal? overtimeWorked { get; set; }
        public decimal? paymentamount { get; set; }
        public int? payrollEnd { get; set; }
        public int? payrollStart { get; set; }
        public decimal? statIncome { get; set; }
        public decimal? taxIncome { get; set; }
        public decimal? totalAdjustment { get; set; }
        public decimal? totalAmount { get; set; }
        public decimal? totalHours { get; set; }
        public string trn { get; set; }
        public string trnActual { get; set; }
        public int? userid { get; set; }
        public string username { get; set; }
        /// <summary>
        /// Virtual navigation for lazy loading. The context must still be open when it is first
        /// read.
        /// </summary>
        public virtual user user { get; set; }
        public virtual ICollection<userDeduction> userDeductions { get; set; }
        public virtual ICollection<userPayrollPayment> userPayrollPayments { get; set; }
        public virtual ICollection<userPayrollYTD> userPayrollYTDs { get; set; }
    }
}
