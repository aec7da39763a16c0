namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class refresh_Models : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(refresh_Models));
        
        string IMigrationMetadata.Id
        {
            get { return "202311082320428_refresh_Models"; }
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
            CreateIndex("dbo.Expense", "vendorId");
            CreateIndex("dbo.UserProductTransfer", "userId");
            CreateIndex("dbo.UserStockCount", "userId");
            AddForeignKey("dbo.Expense", "vendorId", "dbo.Supplier", "supplierId");
            AddForeignKey("dbo.UserProductTransfer", "userId", "dbo.user", "userId");
            AddForeignKey("dbo.UserStockCount", "userId", "dbo.user", "userId");
        }
        
        public override void Down()
        {
        }
    }
}
