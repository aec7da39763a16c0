namespace Selsanex.Database.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class nullable_dates_client : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(nullable_dates_client));
        
        string IMigrationMetadata.Id
        {
            get { return "202311081603290_nullable_dates_client"; }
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
            AlterColumn("dbo.Client", "dateRegistered", c => c.DateTime());
            AlterColumn("dbo.Client", "MembershipExpires", c => c.DateTime());
            AlterColumn("dbo.Client", "DateOfBirth", c => c.DateTime());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Client", "DateOfBirth", c => c.DateTime(nullable: false));
            AlterColumn("dbo.Client", "MembershipExpires", c => c.DateTime(nullable: false));
            AlterColumn("dbo.Client", "dateRegistered", c => c.DateTime(nullable: false));
        }
    }
}
