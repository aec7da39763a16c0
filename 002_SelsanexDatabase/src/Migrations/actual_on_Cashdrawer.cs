/*
 * Removes three actual-amount columns from UserSaleSession on upgrade and re-adds them on
 * downgrade.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class actual_on_Cashdrawer : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.UserSaleSession", "actualCash");
            DropColumn("dbo.UserSaleSession", "actualCheque");
            DropColumn("dbo.UserSaleSession", "actualDebCred");
        }
        
        public override void Down()
        {
            // Restored columns are nullable decimals with 18 digits, 4 after the point; values
            // dropped by Up are not recovered.
            AddColumn("dbo.UserSaleSession", "actualDebCred", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.UserSaleSession", "actualCheque", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.UserSaleSession", "actualCash", c => c.Decimal(precision: 18, scale: 4));
        }
    }
}
