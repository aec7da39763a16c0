/*
 * Adds a Department text column and a nullable DepartmentId integer to userPayroll. Down drops
 * both in reverse order.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class userpayroll_department : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.userPayroll", "Department", c => c.String());
            // Existing payroll rows get null here, since nothing sets a value.
            AddColumn("dbo.userPayroll", "DepartmentId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.userPayroll", "DepartmentId");
            DropColumn("dbo.userPayroll", "Department");
        }
    }
}
