/*
 * Adds a required integer CompanyId column to payrollThreshold, and Down removes it again.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class add_threshold_companyId : DbMigration
    {
        public override void Up()
        {
            // Because nullable is false, every threshold row must carry a company.
            AddColumn("dbo.payrollThreshold", "CompanyId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.payrollThreshold", "CompanyId");
        }
    }
}
