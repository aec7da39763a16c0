/*
 * Maps userPayrollPayment rows, each holding a description, rate, hours or days value and amount
 * for a user and period. Through nullable ids and navigations, a row can be linked to a
 * payrollPayment, a userPayment and a userPayrollSummary.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;using System;

using System.ComponentModel.DataAnnotations;
#nullable disable
namespace Selsanex.Database.Db
{
    [Table("userPayrollPayment")]
    public class userPayrollPayment
    {
    public int ID { get; set; }

    [StringLength(250)]
    public string Description { get; set; }

    public decimal? Rate { get; set; }

    public decimal? HoursDays { get; set; }

    public decimal? Amount { get; set; }

    public int? userId { get; set; }

    /// <summary>
    /// periodStart and periodEnd are ints, matching the int payrollStart and payrollEnd form in
    /// userPayAdviceView rather than DateTime.
    /// </summary>
    public int? periodStart { get; set; }

    public int? periodEnd { get; set; }

    public int? PaymentId { get; set; }

    public int? PayrollId { get; set; }

    public bool? TaxExempt { get; set; }

    public int? SalaryDeductionId { get; set; }

    public virtual payrollPayment payrollPayment { get; set; }

    public virtual userPayment userPayment { get; set; }

    public virtual userPayrollSummary userPayrollSummary { get; set; }
}
}
