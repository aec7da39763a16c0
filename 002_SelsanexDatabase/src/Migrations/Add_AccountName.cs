namespace Selsanex.Database.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class Add_AccountName : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Add_AccountName));
        
        string IMigrationMetadata.Id
        {
            get { return "202401291621408_Add_AccountName"; }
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
            AddColumn("dbo.CompanyDeduction", "AccountName", c => c.String(maxLength: 250));
        }
        
        public override void Down()
        {
            DropColumn("dbo.CompanyDeduction", "AccountName");
        }
    }
}
