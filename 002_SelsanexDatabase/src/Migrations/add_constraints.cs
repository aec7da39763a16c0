namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class add_constraints : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_constraints));
        
        string IMigrationMetadata.Id
        {
            get { return "202311082147093_add_constraints"; }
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
            AlterColumn("dbo.CashDraw", "TotalLoyalty", c => c.Decimal(precision: 18, scale: 4));
            CreateIndex("dbo.UserSaleSession", "userId");
            CreateIndex("dbo.payrollLogSummary", "userid");
            AddForeignKey("dbo.payrollLogSummary", "userid", "dbo.user", "userId");
            AddForeignKey("dbo.UserSaleSession", "userId", "dbo.user", "userId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.UserSaleSession", "userId", "dbo.user");
            DropForeignKey("dbo.payrollLogSummary", "userid", "dbo.user");
            DropIndex("dbo.payrollLogSummary", new[] { "userid" });
            DropIndex("dbo.UserSaleSession", new[] { "userId" });
        }
    }
}
