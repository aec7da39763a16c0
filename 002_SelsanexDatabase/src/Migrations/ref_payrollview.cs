/*
 * Rebuilds payrollview, which turns payroll summaries into rows per deduction type. Standard
 * deductions are pivoted into columns, alongside employer contributions, the department expense
 * account, and taxed and tax-exempt pay.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ref_payrollview : DbMigration
    {
        public override void Up()
        {
            // The old view is dropped first because CREATE VIEW cannot replace an existing one.
            Sql("DROP VIEW [dbo].[payrollview]");
            // A payroll can yield both a Contribution row and a Deduction row. Gross, net and
            // contribution keep their values on the Contribution row or on a row without deduction
            // data. The tax splits keep theirs only on the Contribution row. All of them read 0
            // elsewhere. On the Contribution row, TotalPayroll is gross plus contribution: gross
            // 500 and contribution 40 give 540. A summary needs a matching payment row in PV2 to
            // appear.
            Sql(@"CREATE VIEW payrollview
as
select al.*,u.companyId, case when dedType = 'Contribution' then grossPay + empContribution 
WHEN empContribution IS NULL THEN GROSSPAY else 0 end TotalPayroll,s.Department,s.ExpenseAccountId, s.Category ExpenseAccount, DATEPART(YEAR, DATESTART) prYear, datename(month,dateStart) prMonth,
CASE WHEN dedType = 'Contribution' then PV2.GrossExTax else 0 end GrossExTax, 
CASE WHEN dedType = 'Contribution' then PV2.GrossIncTax else 0 end GrossIncTax
from (
	select distinct ro.*, coalesce(dedType,'Deduction') dedType,[ED. Tax],[HEART],[Income Tax],[NHT],[NIS],[Pension], 
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then grossPay else 0 end totalGross,
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then netpay else 0 end totalNet, 
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then empContribution else 0 
	end empContribution
	FROM
	(SELECT id, userid, firstname, lastname,nisNumber, trnActual, payrollStart, payrollEnd,
	generatedDate, dateStart, dateEnd, grossPay, netPay
	FROM userPayrollSummary ) ro 
	left outer join 
	(select  distinct payrollid, periodstart, userId, sum(amount) over (partition by userid, periodstart) empContribution 
	from userDeduction where dedType = 'Contribution') mplr 
	on ro.id = mplr.payrollid 
	LEFT OUTER JOIN
	(select distinct UD.PAYROLLID, userId, periodStart, periodEnd, pd.dedType, pd.description deductiondesc, amount
	FROM PAYROLLDEDUCTIONS pd 
	left outer join userDeduction ud on pd.description = ud.deductiondesc and pd.dedType = ud.dedType
	) data PIVOT
	(
	Sum(amount)
	FOR deductionDesc in ([ED. Tax],[HEART],[Income Tax],[NHT],[NIS],[Pension])
	) as pvt ON PVT.PAYROLLID = RO.ID	
)AL,[user] u, 
(select * from payrolldepartment left outer join accountcategory c on ExpenseAccountId = c.Id) s, userdepartment ud,
( 
select * from ( select payrollid, userid, periodStart, periodEnd, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end TaxExempt, Sum(Amount) Gross 
from userPayrollPayment group by payrollid, userid, periodStart, periodEnd, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end) tx 
pivot ( sum(gross) for TaxExempt in (GrossExTax, GrossIncTax) ) pv
) pv2 
WHERE al.userid = u.userid and u.userid = ud.userid and ud.departmentid = S.PAYROLLID and AL.id = PV2.PayrollId");
        }
        
        public override void Down()
        {
        }
    }
}
