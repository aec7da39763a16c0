using System;
using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class Income_CategoryDepartment : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Income_CategoryDepartment));
        
        public override void Up()
        {
            AddColumn("dbo.Category", "IncomeAccountId", c => c.Int(nullable: false));
            AddColumn("dbo.Category", "IncomeAccount", c => c.String());
            AddColumn("dbo.Department", "IncomeAccountId", c => c.Int(nullable: false));
            AddColumn("dbo.Department", "IncomeAccount", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Department", "IncomeAccount");
            DropColumn("dbo.Department", "IncomeAccountId");
            DropColumn("dbo.Category", "IncomeAccount");
            DropColumn("dbo.Category", "IncomeAccountId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311281730076_Income_CategoryDepartment"; }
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
