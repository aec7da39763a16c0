using System;
using System.Data.Entity.Migrations;
using System.CodeDom.Compiler;
using Selsanex.Database;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Selsanex.Database.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class fk_ingredientitem : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(fk_ingredientitem));
        
        public override void Up()
        {
            DropForeignKey("dbo.ProductIngredient", "productId", "dbo.Product");
            AddColumn("dbo.ProductIngredient", "ingredientDescription", c => c.String(maxLength: 250));
            CreateIndex("dbo.ProductIngredient", "ingredientId");
            CreateIndex("dbo.ProductIngredient", "productId");
            AddForeignKey("dbo.ProductIngredient", "ingredientId", "dbo.Product", "productId");
            AddForeignKey("dbo.ProductIngredient", "productId", "dbo.Product", "productId");
            Sql("update ProductIngredient set ingredientDescription = productDescription");
            DropColumn("dbo.ProductIngredient", "productdescription");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ProductIngredient", "productdescription", c => c.String(maxLength: 250));
            DropForeignKey("dbo.ProductIngredient", "productId", "dbo.Product");
            DropForeignKey("dbo.ProductIngredient", "ingredientId", "dbo.Product");
            DropIndex("dbo.ProductIngredient", new[] { "ingredientId" });
            DropIndex("dbo.ProductIngredient", new[] { "productId" });
            Sql("update ProductIngredient set productdescription = ingredientDescription");
            DropColumn("dbo.ProductIngredient", "ingredientDescription");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202311211727031_fk_ingredientitem"; }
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
