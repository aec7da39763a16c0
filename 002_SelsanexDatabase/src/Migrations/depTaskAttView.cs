/*
 * Creates DepartmentTaskAttendanceView, which puts each userPayroll row beside the rates of its
 * location, parent department and task, along with the pay those rates yield.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class depTaskAttView : DbMigration
    {
        public override void Up()
        {
            // The parent code is the location code before its first dash, so 'ABC-01' gives 'ABC'.
            // Without a dash the join finds nothing. With 8 hours, a parent rate of 10 and a
            // location rate of 2, GrossPayout is 96. A missing rate makes it 0.
            Sql(@"CREATE VIEW [dbo].[DepartmentTaskAttendanceView]
as
select [userpayrollid], cp.DepartmentCode, cp.Department, cp.hourlyrate DepartmentRate,lp.DepartmentCode LocationCode, lp.Department LocationDescription,lp.hourlyrate LocationRate,
tp.DepartmentCode TaskCode, tp.Department Task, tp.hourlyrate TaskRate
,[userid],[dateid],[clockintime],[clockouttime],[hoursworked],[overtimeworked],[totalworked],[paymentamount]
,[overtimeAmount]      ,[bonusAmount],[totalAmount],[approved],[modified],[modifiedBy],[OrigClockInTime]
,[OrigClockOutTime],[HoursAdjusted],[LunchHourAdjusted],[TotalHours],
coalesce(TotalHours*cp.hourlyrate + TotalHours * lp.hourlyrate,0) GrossPayout,
coalesce(TotalHours*tp.hourlyrate,0) TaskGrossPayout
from userPayroll up 
left outer join PayrollDepartment lp on up.DepartmentCode = lp.DepartmentCode
left outer join TaskType tt on lp.TaskTypeId = tt.Id
left outer join PayrollDepartment cp on substring(lp.DepartmentCode,1,nullif(CHARINDEX('-',lp.departmentcode),0)-1) = cp.DepartmentCode
and cp.IsTaskDepartment is null
left outer join PayrollDepartment tp on up.TaskCode = tp.DepartmentCode");
        }
    }
}
