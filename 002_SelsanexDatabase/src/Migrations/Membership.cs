namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class Membership : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Membership));
        
        string IMigrationMetadata.Id
        {
            get { return "202310130135051_Membership"; }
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
            AddColumn("Client", "MembershipExpires", c => c.DateTime(nullable: false));
            Sql(@"update Client 
set dateRegistered = ''");
            AlterColumn("Client", "dateRegistered", c => c.DateTime(nullable: false));
            Sql(@"update Client 
set dateRegistered = getdate()");
        }
        
        public override void Down()
        {
            AlterColumn("Client", "dateRegistered", c => c.String(maxLength: 250));
            DropColumn("Client", "MembershipExpires");
        }
    }
}
