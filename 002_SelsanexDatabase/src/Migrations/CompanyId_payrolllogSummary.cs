/*
 * Adds a required integer CompanyId column to dbo.payrollLogSummary on Up, and Down drops it
 * again.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class CompanyId_payrolllogSummary : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.payrollLogSummary", "CompanyId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.payrollLogSummary", "CompanyId");
        }
    }
}
