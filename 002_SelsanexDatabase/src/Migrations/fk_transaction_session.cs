using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class fk_transaction_session : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(fk_transaction_session));
        
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311231538198_fk_transaction_session"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
