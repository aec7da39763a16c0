/*
 * Adds an expense account id and name to the Department table on upgrade, and removes both again
 * on downgrade.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExpenseOnDepartment : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Department", "ExpenseAccountId", c => c.Int(nullable: false));
            AddColumn("dbo.Department", "ExpenseAccount", c => c.String());
        }
        
        public override void Down()
        {
            // Drops the columns in reverse order of their addition in Up.
            DropColumn("dbo.Department", "ExpenseAccount");
            DropColumn("dbo.Department", "ExpenseAccountId");
        }
    }
}
