namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class ref_userpayadviceview : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ref_userpayadviceview));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261833126_ref_userpayadviceview"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            Sql("DROP VIEW [dbo].[userPayAdviceView]");
            
            Sql(@"CREATE VIEW [dbo].[userPayAdviceView] as 
SELECT  UP.*, UD.deductionDesc, UD.amount, UPY.payrollYear, UPY.description, UPY.amountYTD, 
c.companyId, C.CompanyName, CompanyStreet1, CompanyStreet2, CompanyPhone, CompanyEmail
FROM USERPAYROLLSUMMARY UP LEFT OUTER JOIN  USERDEDUCTION UD ON UP.id = UD.PayrollId LEFT OUTER JOIN  
userPayrollYTD upy  ON UP.id = UPY.PayrollId, COMPANY C, companyPayroll cp
where c.CompanyId = cp.CompanyId
and cp.ID = up.companyPayrollId");
        }
        
        public override void Down()
        {
        }
    }
}
