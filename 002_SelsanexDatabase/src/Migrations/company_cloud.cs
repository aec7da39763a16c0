/*
 * Links each companyPayroll row to a Company and to a userPayrollSummary row, and adds payment and
 * department fields to userPayrollSummary. Up adds the columns, then indexes them, then adds the
 * foreign keys. Down undoes these steps in reverse, so no constraint still references a column
 * when it is dropped.
 */
namespace Selsanex.Database.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class company_cloud : DbMigration
    {
        public override void Up()
        {
            // PaymentGenerated is a nullable flag, so existing rows can be left as null.
            AddColumn("dbo.userPayrollSummary", "PaymentGenerated", c => c.Boolean());
            AddColumn("dbo.userPayrollSummary", "DepartmentId", c => c.Int(nullable: false));
            AddColumn("dbo.companyPayroll", "CompanyId", c => c.Int(nullable: false));
            AddColumn("dbo.companyPayroll", "PayrollId", c => c.Int(nullable: false));
            CreateIndex("dbo.companyPayroll", "CompanyId");
            CreateIndex("dbo.companyPayroll", "PayrollId");
            // No cascade option is passed to either foreign key.
            AddForeignKey("dbo.companyPayroll", "CompanyId", "dbo.Company", "CompanyId");
            AddForeignKey("dbo.companyPayroll", "PayrollId", "dbo.userPayrollSummary", "id");
        }
        
        public override void Down()
        {
            // The foreign keys are removed first because their columns cannot be dropped while the
            // constraints still exist.
            DropForeignKey("dbo.companyPayroll", "PayrollId", "dbo.userPayrollSummary");
            DropForeignKey("dbo.companyPayroll", "CompanyId", "dbo.Company");
            DropIndex("dbo.companyPayroll", new[] { "PayrollId" });
            DropIndex("dbo.companyPayroll", new[] { "CompanyId" });
            DropColumn("dbo.companyPayroll", "PayrollId");
            DropColumn("dbo.companyPayroll", "CompanyId");
            DropColumn("dbo.userPayrollSummary", "DepartmentId");
            DropColumn("dbo.userPayrollSummary", "PaymentGenerated");
        }
    }
}
