/*
 * Repoints dbo.ProductModifier so that both modifierId and a new Product_productId column
 * reference dbo.Product. The new column is backfilled from productId, and ProductModifierView is
 * then rebuilt. Down reverses the column and key changes but leaves the rebuilt view in place.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class modifierItem : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("dbo.ProductModifier", "productId", "dbo.Product");
            AddColumn("dbo.ProductModifier", "modifierDescription", c => c.String());
            AddColumn("dbo.ProductModifier", "Product_productId", c => c.Int(nullable: false));
            // The backfill runs before the foreign key on Product_productId is added, so every
            // existing row already points at its current product when the key is checked.
            Sql("UPDATE dbo.ProductModifier SET Product_productId = productId");
            CreateIndex("dbo.ProductModifier", "modifierId");
            CreateIndex("dbo.ProductModifier", "Product_productId");
            AddForeignKey("dbo.ProductModifier", "modifierId", "dbo.Product", "productId");
            AddForeignKey("dbo.ProductModifier", "Product_productId", "dbo.Product", "productId");
            // The view is dropped first because CREATE VIEW fails if the name already exists. The
            // new definition uses inner joins, so any rows lacking a matching modifier, product or
            // sale unit drop out of the view.
            Sql("Drop View ProductModifierView");
            Sql("CREATE  VIEW ProductModifierView\r\nAS\r\nSELECT PM.productModifierId, pm.productId, pm.modifierId, pm.saleUnitId,P.description, MP.description modifier, PS.saleUnit modifierUnit, PS.UnitPrice modifierPrice \r\nFROM PRODUCTMODIFIER PM, PRODUCT MP, Product p, ProductSaleUnit PS\r\nWHERE PM.MODIFIERID = MP.productId\r\nand pm.productid = p.productId\r\nAND PM.SALEUNITID = PS.saleUnitId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ProductModifier", "Product_productId", "dbo.Product");
            DropForeignKey("dbo.ProductModifier", "modifierId", "dbo.Product");
            DropIndex("dbo.ProductModifier", new[] { "Product_productId" });
            DropIndex("dbo.ProductModifier", new[] { "modifierId" });
            DropColumn("dbo.ProductModifier", "Product_productId");
            DropColumn("dbo.ProductModifier", "modifierDescription");
            AddForeignKey("dbo.ProductModifier", "productId", "dbo.Product", "productId");
        }
    }
}
