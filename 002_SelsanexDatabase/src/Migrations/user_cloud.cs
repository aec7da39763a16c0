/*
 * Extends dbo.user with a required CompanyId linked to dbo.Company, creation and modification
 * timestamps, and bank account detail strings. Up adds all the columns before it indexes and
 * constrains CompanyId. Down removes the constraint and the index first, then drops the columns in
 * reverse order of addition.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class user_cloud : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.user", "CompanyId", c => c.Int(nullable: false));
            AddColumn("dbo.user", "DateCreated", c => c.DateTime());
            AddColumn("dbo.user", "DateModified", c => c.DateTime());
            // The bank fields are unbounded strings that accept null.
            AddColumn("dbo.user", "bankName", c => c.String());
            AddColumn("dbo.user", "bankAccountName", c => c.String());
            AddColumn("dbo.user", "bankAccountNumber", c => c.String());
            AddColumn("dbo.user", "AccountType", c => c.String());
            AddColumn("dbo.user", "CheckDigit", c => c.String());
            // The index is on the same CompanyId column that the next line constrains.
            CreateIndex("dbo.user", "CompanyId");
            AddForeignKey("dbo.user", "CompanyId", "dbo.Company", "CompanyId");
        }
        
        public override void Down()
        {
            // The constraint has to go before CompanyId can be dropped at the end of this method.
            DropForeignKey("dbo.user", "CompanyId", "dbo.Company");
            DropIndex("dbo.user", new[] { "CompanyId" });
            DropColumn("dbo.user", "CheckDigit");
            DropColumn("dbo.user", "AccountType");
            DropColumn("dbo.user", "bankAccountNumber");
            DropColumn("dbo.user", "bankAccountName");
            DropColumn("dbo.user", "bankName");
            DropColumn("dbo.user", "DateModified");
            DropColumn("dbo.user", "DateCreated");
            DropColumn("dbo.user", "CompanyId");
        }
    }
}
