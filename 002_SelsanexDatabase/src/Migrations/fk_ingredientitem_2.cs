using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class fk_ingredientitem_2 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(fk_ingredientitem_2));
        
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311211744549_fk_ingredientitem_2"; }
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
