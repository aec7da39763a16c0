/*
 * Maps the userPayroll table, one record per userid and dateid with clock-in and clock-out times,
 * hour and amount figures, approval and modification markers, and department and task data. It
 * links to the user, a PayrollDepartment and a set of UserPayrollTask rows.
 */
using System.ComponentModel.DataAnnotations.Schema;using System;
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
#nullable disable
namespace Selsanex.Database.Db
{
    [Table("userPayroll")]
    public class userPayroll
    {
public userPayroll()
{
    // An empty HashSet lets tasks be added to a new record without a null check.
    UserPayrollTasks = new HashSet<UserPayrollTask>();
}

/// <summary>
/// userpayrollid carries no Key attribute, unlike paymentId in userPayment.
/// </summary>
public int userpayrollid { get; set; }

    public int? userid { get; set; }

    public DateTime? dateid { get; set; }

    public DateTime? clockintime { get; set; }

    public DateTime? clockouttime { get; set; }

    public decimal? hoursworked { get; set; }

    public decimal? overtimeworked { get; set; }

    public decimal? totalworked { get; set; }

    public decimal? paymentamount { get; set; }

    public decimal? overtimeAmount { get; set; }

    public decimal? bonusAmount { get; set; }

    public decimal? totalAmount { get; set; }

    /// <summary>
    /// approved and modified are each limited to three characters.
    /// </summary>
    [StringLength(3)]
    public string approved { get; set; }

    [StringLength(3)]
    public string modified { get; set; }

    [StringLength(120)]
    public string modifiedBy { get; set; }

    [StringLength(500)]
    public string TaskDepartment { get; set; }

    public int? TaskDepartmentId { get; set; }

    /// <summary>
    /// Department, DepartmentCode and TaskCode have no StringLength, unlike TaskDepartment, so
    /// their length is not capped by this class.
    /// </summary>
    public string Department { get; set; }

    public int? DepartmentId { get; set; }

    public decimal? TaskWorked { get; set; }

    /// <summary>
    /// OrigClockInTime and OrigClockOutTime are separate columns from clockintime and clockouttime,
    /// so both pairs can hold different values on one record.
    /// </summary>
    public DateTime? OrigClockInTime { get; set; }

    public DateTime? OrigClockOutTime { get; set; }

    public decimal? HoursAdjusted { get; set; }

    public decimal? LunchHourAdjusted { get; set; }

    public decimal? TotalHours { get; set; }

    public string DepartmentCode { get; set; }

    public string TaskCode { get; set; }

    public virtual PayrollDepartment PayrollDepartment { get; set; }

    public virtual user user { get; set; }

    public virtual ICollection<UserPayrollTask> UserPayrollTasks { get; set; }
}
}
