/*
 * Rebuilds UserPayrollView so it covers both plain payroll rows and rows booked to a task
 * department, each read against the user's home department.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ref_userpayrollview : DbMigration
    {
        public override void Up()
        {
            // The existing view is dropped first, because CREATE VIEW cannot overwrite it.
            Sql("DROP VIEW [dbo].[UserPayrollView]");
            // The branches split on whether TaskDepartmentId is null, so a payroll row lands in
            // only one of them. Task rows take rates and ThresholdId from the task department, but
            // the name and CompanyId from the home one. They report TaskWorked times the task
            // overtime rate as overtime: 5 times 1.5 gives 7.5. A user with two home departments
            // appears twice.
            Sql(@"CREATE VIEW [dbo].[UserPayrollView] AS 
SELECT U.userId, username, firstname, lastname, trn,pd.Department,trnActual, nisNumber,EmailAddress,ud.DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, up.TaskDepartment, up.TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime, 
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U,UserDepartment UD, PayrollDepartment pd, userPayroll UP WHERE U.USERID = UP.USERID
and ud.userid = u.userId and ud.DepartmentId = pd.payrollid
and up.TaskDepartmentId is null
union all /*Task Department*/
SELECT U.userId, username, firstname, lastname, trn,pd2.Department,trnActual, nisNumber,EmailAddress,ud.DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.TaskWorked * pd.overtimerate overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, up.TaskDepartment, up.TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime,
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd2.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U , PayrollDepartment pd, userPayroll UP ,UserDepartment UD, PayrollDepartment pd2
WHERE U.USERID = UP.USERID
and up.userid = u.userId and up.TaskDepartmentId = pd.payrollid
and up.TaskDepartmentId is not null
and ud.UserId= u.userId
and ud.DepartmentId = pd2.payrollid");
        }
    }
}
