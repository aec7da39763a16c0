namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class ref_payadviceview : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ref_payadviceview));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261830418_ref_payadviceview"; }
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
            Sql("DROP VIEW [dbo].[PayAdviceView]");
            
            Sql(@"CREATE VIEW [dbo].[PayAdviceView] 
as
select U.id payrollId,up.id paymentId,c.companyId, CompanyName, u.userid, username, firstname +' '+lastname [name], trnActual, nisNumber, 
totalAdjustment,grossPay,gyt.amountYTD grossYTD,netPay, 
generatedDate, dateStart, dateEnd,up.periodStart, up.periodEnd, up.Description, up.Amount
, ytd.payrollYear,ytd.[description] dedDescription, ytd.amount dedAmount, ytd.amountYTD
from Company c, USERPAYROLLSUMMARY u, userPayrollPayment up, companypayroll cp,
(
select
yt.payrollid, yt.userid, payrollyear,
case when upper(description) like '%PENSION%' THEN 'Pension' else description end [description],ud.amount,  amountYTD from  userPayrollYTD yt, userDeduction ud
where ud.PayrollId = yt.PayrollId
and ud.deductionDesc = yt.description
and ud.userid = yt.userID
and ud.dedType = 'Deduction'
and ud.deductionDesc != ''
and yt.amountYTD > 0 
) ytd, (select * from userPayrollYTD where [description] = 'Gross') gyt
where u.id = ytd.PayrollId
and up.PayrollId = u.id
and u.id = gyt.PayrollId
and u.companypayrollid = cp.id
and cp.companyid = c.companyid");
        }
        
        public override void Down()
        {
        }
    }
}
