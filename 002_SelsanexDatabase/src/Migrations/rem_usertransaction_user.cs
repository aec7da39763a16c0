using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class rem_usertransaction_user : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(rem_usertransaction_user));
        
        public override void Up()
        {
            DropForeignKey("dbo.UserTransaction", "clerkId", "dbo.user");
            DropForeignKey("dbo.UserTransaction", "DelClerkId", "dbo.user");
            DropForeignKey("dbo.UserTransaction", "userId", "dbo.user");
            DropIndex("dbo.UserTransaction", new[] { "userId" });
            DropIndex("dbo.UserTransaction", new[] { "clerkId" });
            DropIndex("dbo.UserTransaction", new[] { "DelClerkId" });
        }
        
        public override void Down()
        {
            CreateIndex("dbo.UserTransaction", "DelClerkId");
            CreateIndex("dbo.UserTransaction", "clerkId");
            CreateIndex("dbo.UserTransaction", "userId");
            AddForeignKey("dbo.UserTransaction", "userId", "dbo.user", "userId");
            AddForeignKey("dbo.UserTransaction", "DelClerkId", "dbo.user", "userId");
            AddForeignKey("dbo.UserTransaction", "clerkId", "dbo.user", "userId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311232217398_rem_usertransaction_user"; }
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
