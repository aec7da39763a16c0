namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class DateFields_Client : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(DateFields_Client));
        
        string IMigrationMetadata.Id
        {
            get { return "202310132030321_DateFields_Client"; }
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
            Sql(@"update Client 
set DateOfBirth = ''");
            AlterColumn("dbo.Client", "DateOfBirth", c => c.DateTime(nullable: false));
            Sql(@"update CreditHistory 
set adjustedDate = ''");
            AlterColumn("dbo.CreditHistory", "adjustedDate", c => c.DateTime(nullable: false));
        }

        public override void Down()
        {
            AlterColumn("CreditHistory", "adjustedDate", c => c.String(maxLength: 23));
            AlterColumn("Client", "DateOfBirth", c => c.String(maxLength: 11));
        }
    }
}
