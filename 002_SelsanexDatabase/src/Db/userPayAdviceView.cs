/*
 * Maps each row of the database object named userPayAdviceView onto one flat class that puts
 * together employee identity, a payroll period, pay and hour totals, a single deduction line with
 * its year-to-date amount, and the employer's name and contact details. Nearly every column is
 * nullable, so code reading a row must handle missing values; only id and companyId are
 * non-nullable ints. StringLength attributes cap the text columns for validation and schema
 * purposes.
 */
using System.ComponentModel.DataAnnotations.Schema;using System;

using System.ComponentModel.DataAnnotations;
#nullable disable
namespace Selsanex.Database.Db
{
    [Table("userPayAdviceView")]
    public class userPayAdviceView
    {
        /// <summary>
        /// The database does not generate id, so its value comes from the row read or must be set
        /// by the caller when an instance is built in code.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int id { get; set; }

        public int? userid { get; set; }

        [StringLength(120)]
        public string username { get; set; }

        [StringLength(250)]
        public string firstname { get; set; }

        [StringLength(250)]
        public string lastname { get; set; }

        [StringLength(10)]
        public string trn { get; set; }

        /// <summary>
        /// payrollStart and payrollEnd are ints, while dateStart and dateEnd further down hold
        /// DateTime values, so the row carries two start/end pairs of different types.
        /// </summary>
        public int? payrollStart { get; set; }

        public int? payrollEnd { get; set; }

        public decimal? totalHours { get; set; }

        public decimal? overtimeWorked { get; set; }

        public decimal? paymentamount { get; set; }

        public decimal? bonusAmount { get; set; }

        public decimal? totalAmount { get; set; }

        public decimal? totalAdjustment { get; set; }

        public decimal? grossPay { get; set; }

        public decimal? netPay { get; set; }

        public DateTime? generatedDate { get; set; }

        public decimal? overTimeAmount { get; set; }

        public int? companyPayrollId { get; set; }

        public DateTime? dateStart { get; set; }

        public DateTime? dateEnd { get; set; }

        public decimal? hourlyRate { get; set; }

        [StringLength(10)]
        public string trnActual { get; set; }

        [StringLength(10)]
        public string nisNumber { get; set; }

        public decimal? statIncome { get; set; }

        public decimal? taxIncome { get; set; }

        [StringLength(50)]
        public string PayrollCycle { get; set; }

        public int? PayrollCycleId { get; set; }

        [StringLength(50)]
        public string ExpenseAccount { get; set; }

        public int? ExpenseAccountId { get; set; }

        /// <summary>
        /// deductionDesc allows only 25 characters, far shorter than the 250 allowed for
        /// description.
        /// </summary>
        [StringLength(25)]
        public string deductionDesc { get; set; }

        public decimal? amount { get; set; }

        public int? payrollYear { get; set; }

        [StringLength(250)]
        public string description { get; set; }

        public decimal? amountYTD { get; set; }

        [StringLength(250)]
        public string CompanyName { get; set; }

        [StringLength(250)]
        public string CompanyStreet1 { get; set; }

        [StringLength(250)]
        public string CompanyStreet2 { get; set; }

        [StringLength(250)]
        public string CompanyPhone { get; set; }

        [StringLength(250)]
        public string CompanyEmail { get; set; }

        /// <summary>
        /// companyId is non-nullable, so a NULL in that column cannot be materialized into this int
        /// and reading such a row fails.
        /// </summary>
        public int companyId { get; set; }
    }
}
