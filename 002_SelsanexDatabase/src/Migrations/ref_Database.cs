namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class ref_Database : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ref_Database));
        
        string IMigrationMetadata.Id
        {
            get { return "202311082205164_ref_Database"; }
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
            AlterColumn("dbo.ProductSaleTransaction", "lineNote", c => c.String(maxLength: 120));
            CreateIndex("dbo.ProductSaleTransaction", "productId");
            AddForeignKey("dbo.ProductSaleTransaction", "productId", "dbo.Product", "productId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ProductSaleTransaction", "productId", "dbo.Product");
            DropIndex("dbo.ProductSaleTransaction", new[] { "productId" });
            AlterColumn("dbo.ProductSaleTransaction", "lineNote", c => c.String(maxLength: 500));
        }
    }
}
