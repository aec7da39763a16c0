/*
 * Defines a migration that is registered by its id but whose Up and Down make no schema changes.
 */
namespace Selsanex.Database.Migrations.License
{
    using System.Data.Entity.Migrations;
    
    public partial class rf_license : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
