namespace Selsanex.Database.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class add_deduction_percentage : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_deduction_percentage));
        
        string IMigrationMetadata.Id
        {
            get { return "202402080204176_add_deduction_percentage"; }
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
            AddColumn("dbo.userPayment", "IsPercentage", c => c.Boolean());
        }
        
        public override void Down()
        {
            DropColumn("dbo.userPayment", "IsPercentage");
        }
    }
}
