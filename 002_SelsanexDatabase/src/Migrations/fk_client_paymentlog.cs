namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class fk_client_paymentlog : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(fk_client_paymentlog));
        
        string IMigrationMetadata.Id
        {
            get { return "202311100114264_fk_client_paymentlog"; }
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
            CreateIndex("dbo.PaymentLog", "ClientId");
            AddForeignKey("dbo.PaymentLog", "ClientId", "dbo.Client", "ClientId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PaymentLog", "ClientId", "dbo.Client");
            DropIndex("dbo.PaymentLog", new[] { "ClientId" });
        }
    }
}
