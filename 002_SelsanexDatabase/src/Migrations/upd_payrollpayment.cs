namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class upd_payrollpayment : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(upd_payrollpayment));
        
        string IMigrationMetadata.Id
        {
            get { return "202402021911134_upd_payrollpayment"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.payrollPayment", "CompanyId", c => c.Int(nullable: false));
            AddColumn("dbo.payrollPayment", "thresholdId", c => c.Int(nullable: false));
            CreateIndex("dbo.payrollPayment", "thresholdId");
            AddForeignKey("dbo.payrollPayment", "thresholdId", "dbo.payrollThreshold", "ID");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.payrollPayment", "thresholdId", "dbo.payrollThreshold");
            DropIndex("dbo.payrollPayment", new[] { "thresholdId" });
            DropColumn("dbo.payrollPayment", "thresholdId");
            DropColumn("dbo.payrollPayment", "CompanyId");
        }
    }
}
