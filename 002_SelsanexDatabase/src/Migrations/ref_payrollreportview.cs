/*
 * Rebuilds PayrollReportView, which reports each payroll summary with its department and period
 * totals, its taxed and tax-exempt pay, and one row per qualifying deduction.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ref_payrollreportview : DbMigration
    {
        public override void Up()
        {
            // CREATE VIEW fails when the name is already taken, so the old view is dropped first.
            // That view must exist, or this step fails.
            Sql("DROP VIEW [dbo].[PayrollReportView]");
            // Each department and period window sorts on a column that is constant inside it, so
            // all rows are peers and every row gets the full total. Payments split into GrossExTax
            // when TaxExempt is 1 and into GrossIncTax otherwise: 100 exempt plus 400 taxed give
            // 100 and 400. Summaries with no payments drop out. Without a deduction, the ids read
            // -1.
            Sql(@"CREATE VIEW PayrollReportView as
select coalesce(ud.userdeductionid,-1) userdeductionid, pr.*, pv1.GrossIncTax, pv1.GrossExTax,coalesce(deductionid,-1) deductionid,amount,deductionDesc, 
 coalesce(periodStart, payrollStart) periodStart,coalesce(periodEnd, payrollEnd) periodEnd 
from (
select ps.id, ps.userid, ps.username, ps.firstname, ps.lastname, ps.trn, payrollStart, payrollEnd, totalhours,overtimeworked,paymentamount,
coalesce(bonusamount,0) bonusamount, coalesce(totalamount,0) totalamount, totaladjustment,grosspay,
pd.department, COALESCE(usd.SalaryOption,'Cash') SalaryOption,
sum(grosspay) over (partition by pd.department, payrollend, payrollstart,u.CompanyId order by pd.department) DepartmentGross,
sum(netpay) over (partition by pd.department, payrollend, payrollstart,u.CompanyId order by pd.department) DepartmentNet,
sum(grossPay) over (partition by payrollend,u.CompanyId order by payrollend) periodGross,
sum(netPay) over (partition by payrollend,u.CompanyId order by payrollend) periodNet,
netpay,generateddate, overtimeamount, companypayrollid, dateStart, dateEnd, 
ps.hourlyrate, ps.trnactual, ps.nisnumber,ps.statincome,ps.taxincome, 
 ps.Id PayrollId, u.CompanyId ,DATEPART(YEAR, DATESTART) prYear, datename(month,dateStart) prMonth, datename(quarter, datestart) prQuarter 
from userPayrollSummary ps 
inner join [user] u on ps.userid = u.userId 
inner join userdepartment usd on u.userid = usd.userid 
inner join payrolldepartment pd on usd.departmentId = pd.payrollid
) pr left outer join userDeduction ud on pr.id = ud.PayrollId and dedType != 'Contribution' and ud.amount > 0
inner join (
select * from (
select payrollid, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end TaxExempt, Sum(Amount) Gross from userPayrollPayment
group by payrollid, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end) tx
pivot
(
sum(gross) for TaxExempt in (GrossExTax, GrossIncTax)
) pv) pv1 on pr.id = pv1.PayrollId
");
        }
        
        public override void Down()
        {
        }
    }
}
