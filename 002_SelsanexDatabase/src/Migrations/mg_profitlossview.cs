/*
 * Builds ProfitLossView, which stacks income, operating expense, payroll and cost-of-goods totals
 * per year, quarter and month, and numbers each row with rowKey; Down leaves the view in place.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class mg_profitlossview : DbMigration
    {
        /// <summary>
        /// Income sums transactions that are not cancelled, leaving out quotes, account payments
        /// and credit notes; every expense total is negated, so summing a month gives profit, e.g.
        /// 500 income and 200 payroll give 300.
        /// </summary>
        public override void Up()
        {
            // Drops any existing view first, then builds CREATE VIEW as a string run by EXEC,
            // because CREATE VIEW must open its own batch; doubled quotes are escaped quotes
            // inside that string.
            var sql = @"DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ProfitLossView')) DROP VIEW ProfitLossView
SET @SQL = '
CREATE VIEW ProfitLossView
AS
SELECT ROW_NUMBER() over(order by (SELECT NULL)) rowKey, * from (
SELECT 1 ID,''Income'' pnlGroup, ''Income'' pnlType, tranyear, tranQuarter, tranMonth,month(transactiondate)monthCode, transactiontype, sum(total) total FROM TransCloseOutView
WHERE  cancelled != ''Yes''
and transactiontype not in (''Quote'',''Account Payment'',''Credit Note'')
group by tranyear, tranQuarter, tranMonth, transactiontype, month(transactiondate)
union all
select 3,Chart, ''Operating Expense'' pnlType, tranYear, tranQuarter,tranMonth,  month(dateReceived), expAccount, sum(expenseamount)*-1 from ExpenseView
where Chart = ''Expenses'' and accounttype != ''Cost of Goods Sold''
group by tranYear, tranQuarter, month(dateReceived), expAccount,tranMonth, Chart
union all
SELECT 3,''Expenses'' pnlGroup, ''Operating Expense'' pnlType, prYear, datepart(QUARTER, dateStart), prMonth, month(dateStart), ''Payroll'', sum(totalGross)*-1 FROM payrollview
group by prYear, datepart(QUARTER, dateStart), prMonth, month(dateStart)
union all
select 2,''Expenses'' pnlGroup, ''Cost of Goods Sold'', tranYear, tranQuarter, tranMonth, month(poDateNow), coalesce(ExpenseAccount,''Purchases''), sum(GrandTotal)*-1 from ProductPurchaseView
group by tranYear, tranQuarter, tranMonth, month(poDateNow),coalesce(ExpenseAccount,''Purchases'')
union all 
select 2,Chart, Accounttype, tranYear, tranQuarter,tranMonth,  month(dateReceived), expAccount, sum(expenseamount)*-1 from ExpenseView
where Chart = ''Expenses'' and accounttype = ''Cost of Goods Sold''
group by tranYear, tranQuarter, month(dateReceived), expAccount,tranMonth, Chart, Accounttype
) pnl' EXEC(@SQL)";
            Sql(sql);
        }
        
        public override void Down()
        {
        }
    }
}
