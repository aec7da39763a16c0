/*
 * Adds optional text columns DepartmentCode and TaskCode to userPayroll. Down drops them in
 * reverse order.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class departmentTaskcode : DbMigration
    {
        public override void Up()
        {
            // DepartmentTaskAttendanceView joins these codes to PayrollDepartment.DepartmentCode.
            AddColumn("dbo.userPayroll", "DepartmentCode", c => c.String());
            AddColumn("dbo.userPayroll", "TaskCode", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.userPayroll", "TaskCode");
            DropColumn("dbo.userPayroll", "DepartmentCode");
        }
    }
}
