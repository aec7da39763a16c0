/*
 * Adds an expense account id and name to the Category table on upgrade, and removes both again on
 * downgrade.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ExpenseOnCategory : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Category", "ExpenseAccountId", c => c.Int(nullable: false));
            AddColumn("dbo.Category", "ExpenseAccount", c => c.String());
        }
        
        public override void Down()
        {
            // Drops the columns in reverse order of their addition in Up.
            DropColumn("dbo.Category", "ExpenseAccount");
            DropColumn("dbo.Category", "ExpenseAccountId");
        }
    }
}
