/*
 * Creates UserPayrollTaskView, which lists each task entry of a user's payroll row with the user's
 * details and the rates of the task's department. Down drops the view.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class add_userpayrolltaskview : DbMigration
    {
        public override void Up()
        {
            // The inner joins keep only payroll rows that have at least one UserPayrollTask entry,
            // giving one output row per entry. TaskDepartmentId is exposed as DepartmentId, and
            // null adjustment hours read as 0.
            Sql(@"CREATE VIEW [dbo].[UserPayrollTaskView] AS 
SELECT U.userId, username, firstname, lastname, trn,pd.Department,trnActual, nisNumber,EmailAddress,upt.TaskDepartmentId DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, UPT.TaskDepartment, upT.TaskAmount TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime, 
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U, PayrollDepartment pd, userPayroll UP, UserPayrollTask UPT 
WHERE U.USERID = UP.USERID
and UP.userpayrollid = UPT.UserPayrollId
and pd.payrollid = upt.TaskDepartmentId");
        }
        
        public override void Down()
        {
            Sql("drop view userpayrolltaskview");
        }
    }
}
