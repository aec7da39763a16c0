using System;
using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class ingredient_costs : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ingredient_costs));
        
        public override void Up()
        {
            AddColumn("dbo.ProductIngredient", "InventoryCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ProductIngredient", "IngredientCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.ProductIngredient", "SaleUnit", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProductIngredient", "SaleUnit");
            DropColumn("dbo.ProductIngredient", "IngredientCost");
            DropColumn("dbo.ProductIngredient", "InventoryCost");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311211823496_ingredient_costs"; }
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
