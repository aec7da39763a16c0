namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class fk_clienttransaction_client : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(fk_clienttransaction_client));
        
        string IMigrationMetadata.Id
        {
            get { return "202311082237047_fk_clienttransaction_client"; }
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
            CreateIndex("dbo.ClientTransaction", "clientId");
            AddForeignKey("dbo.ClientTransaction", "clientId", "dbo.Client", "ClientId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ClientTransaction", "clientId", "dbo.Client");
            DropIndex("dbo.ClientTransaction", new[] { "clientId" });
        }
    }
}
