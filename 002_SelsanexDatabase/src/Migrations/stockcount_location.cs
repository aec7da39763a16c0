/*
 * Adds a nullable text Location column to dbo.UserStockCount in Up, and drops it with any stored
 * values in Down.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class stockcount_location : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.UserStockCount", "Location", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.UserStockCount", "Location");
        }
    }
}
