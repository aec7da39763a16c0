/*
 * Maps rows of the userPayment table, each tied to one user by the non-nullable userId and
 * optionally to a CompanyDeduction, holding amount, date and description fields plus a set of
 * nullable boolean flags; its deductions and payroll payment lines hang off it as collections.
 */
using System.ComponentModel.DataAnnotations.Schema;using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
#nullable disable
namespace Selsanex.Database.Db
{
    [Table("userPayment")]
    public class userPayment
    {
public userPayment()
{
    // Starting both collections as empty HashSets lets a new instance take added items without a
    // null check.
    userDeductions = new HashSet<userDeduction>();
    userPayrollPayments = new HashSet<userPayrollPayment>();
}

[Key]
    public int paymentId { get; set; }

    public int userId { get; set; }

    public decimal? LoanTotal { get; set; }

    public decimal? TotalPayment { get; set; }

    public decimal? Balance { get; set; }

    public decimal? Installment { get; set; }

    public DateTime? LoanDate { get; set; }

    [StringLength(500)]
    public string loanDescription { get; set; }

    public bool? NonTaxable { get; set; }

    public bool? FullHours { get; set; }

    public int? CompanyDeductionId { get; set; }

    public bool? Recurring { get; set; }

    public bool? RateBased { get; set; }

    public bool? ExcludeBase { get; set; }

    [StringLength(50)]
    public string Type { get; set; }

    /// <summary>
    /// Only IsPercentage has an initializer, so a new instance reads false here while every other
    /// flag starts null.
    /// </summary>
    public bool? IsPercentage { get; set; } = false;
    public bool? ActiveStatus { get; set; }
    /// <summary>
    /// Virtual navigations can be overridden by lazy-loading proxies when those are enabled.
    /// </summary>
    public virtual CompanyDeduction CompanyDeduction { get; set; }

    public virtual user user { get; set; }

    public virtual ICollection<userDeduction> userDeductions { get; set; }

    public virtual ICollection<userPayrollPayment> userPayrollPayments { get; set; }
}
}
