/*
 * Adds company, department code, task type, exclusion flag and timestamp columns to
 * dbo.PayrollDepartment on Up. Down drops the same six columns in reverse order, which leaves the
 * table as it was before.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class payrolldepartment_cloud : DbMigration
    {
        public override void Up()
        {
            // CompanyId and TaskTypeId are non-nullable ints, while the other four new columns
            // accept null.
            AddColumn("dbo.PayrollDepartment", "CompanyId", c => c.Int(nullable: false));
            // No length is given, so this string column is unbounded.
            AddColumn("dbo.PayrollDepartment", "DepartmentCode", c => c.String());
            AddColumn("dbo.PayrollDepartment", "TaskTypeId", c => c.Int(nullable: false));
            AddColumn("dbo.PayrollDepartment", "ExcludeFromBase", c => c.Boolean());
            AddColumn("dbo.PayrollDepartment", "DateCreated", c => c.DateTime());
            AddColumn("dbo.PayrollDepartment", "DateModified", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PayrollDepartment", "DateModified");
            DropColumn("dbo.PayrollDepartment", "DateCreated");
            DropColumn("dbo.PayrollDepartment", "ExcludeFromBase");
            DropColumn("dbo.PayrollDepartment", "TaskTypeId");
            DropColumn("dbo.PayrollDepartment", "DepartmentCode");
            DropColumn("dbo.PayrollDepartment", "CompanyId");
        }
    }
}
