/*
 * Creates the TaskType lookup table and makes PayrollDepartment.TaskTypeId a foreign key to it.
 * Down undoes the steps in reverse order.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TaskType : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.TaskType",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // TaskTypeId must already exist on PayrollDepartment, because nothing here adds it.
            CreateIndex("dbo.PayrollDepartment", "TaskTypeId");
            AddForeignKey("dbo.PayrollDepartment", "TaskTypeId", "dbo.TaskType", "Id");
        }
        
        public override void Down()
        {
            // The key is dropped first because TaskType cannot be dropped while PayrollDepartment
            // still references it.
            DropForeignKey("dbo.PayrollDepartment", "TaskTypeId", "dbo.TaskType");
            DropIndex("dbo.PayrollDepartment", new[] { "TaskTypeId" });
            DropTable("dbo.TaskType");
        }
    }
}
