/*
 * Adds eight decimal columns to two tables: six amount totals on CashDraw for wallet, gift-card
 * and loyalty, and wallet and gift-card tendered amounts on Transaction. Down removes the same
 * eight columns again when the migration is reverted.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Wallet_Gift_Tenderred : DbMigration
    {
        public override void Up()
        {
            // Precision 18 with scale 4 keeps four decimal places and leaves fourteen digits
            // before the point, so a value such as 12345.6789 is stored exactly.
            AddColumn("dbo.CashDraw", "TotalWallet", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.CashDraw", "TotalGiftCard", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.CashDraw", "TotalLoyalty", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.CashDraw", "TotalCWallet", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.CashDraw", "TotalCGiftCard", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.CashDraw", "TotalCLoyalty", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.Transaction", "WalletTenderred", c => c.Decimal(precision: 18, scale: 4));
            AddColumn("dbo.Transaction", "GiftCardTenderred", c => c.Decimal(precision: 18, scale: 4));
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse of the order Up added them.
            DropColumn("dbo.Transaction", "GiftCardTenderred");
            DropColumn("dbo.Transaction", "WalletTenderred");
            DropColumn("dbo.CashDraw", "TotalCLoyalty");
            DropColumn("dbo.CashDraw", "TotalCGiftCard");
            DropColumn("dbo.CashDraw", "TotalCWallet");
            DropColumn("dbo.CashDraw", "TotalLoyalty");
            DropColumn("dbo.CashDraw", "TotalGiftCard");
            DropColumn("dbo.CashDraw", "TotalWallet");
        }
    }
}
