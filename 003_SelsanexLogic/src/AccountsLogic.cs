/*
 * Reads and writes the accounting side of the Selsanex database: transaction imports, accounting
 * transactions, category running balances, reconciliations, expenses and several reporting views.
 * Data is reached two ways: Entity Framework queries through a SelsanexDb context built on
 * getConnection, and raw SqlCommand readers on logic.getConnection with the Database type that map
 * view columns by position. Category balances live both as a chain of AccountCategoryBalance rows
 * ordered by Id and as the RunningBalance field on AccountCategory; the two-argument balance
 * methods change the row chain first, then save the category through createUpdateAccountCategory.
 * Import rows move through the IsLoaded flag: importLoadExcel writes them as false,
 * getAccountTransImport lists them while false, and UpdateAccountsImport sets it. Most methods
 * catch every exception, log it through logging.writeLog and return false, null, an empty list or
 * a new empty object instead of throwing.
 */
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;
namespace Selsanex.Logic
{
    /// <summary>
    /// Holds no fields, so no state is shared between calls; each method opens its own context or
    /// connection, and entities returned by one call are not tracked by the context of the next.
    /// </summary>
    public static class AccountsLogic
    {
        /// <summary>
        /// Supplies the connection string that the SelsanexDb contexts in this class are built
        /// with, asking SelsanexConnection for the Log connection type with false as the second
        /// argument. The raw readers below use logic.getConnection with the Database type instead.
        /// </summary>
        public static string getConnection()
        {
            SelsanexConnection selsanexConnection = new SelsanexConnection();
            return selsanexConnection.getConnection(DatabaseConnectionType.Log, false);
        }
        /// <summary>
        /// Stamps each row as unloaded with the current local time, adds all rows to one context
        /// and writes them in a single SaveChanges call. An empty list still saves nothing and
        /// returns true; any exception is logged and gives false.
        /// </summary>
        public static bool importLoadExcel(List<AccountTransImport> objs)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                foreach (AccountTransImport accountTransImport in objs)
                {
                    // Starting as unloaded is what makes getAccountTransImport, which filters on
                    // IsLoaded == false, return these rows until UpdateAccountsImport changes the
                    // flag.
                    accountTransImport.IsLoaded = false;
                    accountTransImport.DateImported = DateTime.Now;
                    db.AccountTransImports.Add(accountTransImport);
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("importLoadExcel", ex);
                return false;
            }

        }
        /// <summary>
        /// Reads every row of ReportingPeriodsView by column position, not by name, so the view's
        /// column order and types must match the twelve casts below. A NULL in any column makes its
        /// cast throw, which abandons the whole read and returns an empty list after logging.
        /// </summary>
        public static List<ReportingPeriod> getReportingPeriods()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    // The raw readers take their connection string from logic.getConnection with
                    // the Database type, not from getConnection in this class.
                    conn.ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true);
                    List<ReportingPeriod> reportingPeriods = new List<ReportingPeriod>();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = conn;
                        cmd.CommandText = "select * from ReportingPeriodsView";
                        conn.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ReportingPeriod reportingPeriod = new ReportingPeriod();
                            reportingPeriod.Report_Year = (int)dr[0];
                            reportingPeriod.Report_MonthNumber = (int)dr[1];
                            reportingPeriod.Report_Month = (string)dr[2];
                            reportingPeriod.Report_Quarter = (int)dr[3];
                            reportingPeriod.Report_MonthName = (string)dr[4];
                            reportingPeriod.Report_QuarterName = (string)dr[5];
                            reportingPeriod.Month_Start = (DateTime)dr[6];
                            reportingPeriod.Month_End = (DateTime)dr[7];
                            reportingPeriod.Quarter_Start = (DateTime)dr[8];
                            reportingPeriod.Quarter_End = (DateTime)dr[9];
                            reportingPeriod.Year_Start = (DateTime)dr[10];
                            reportingPeriod.Year_End = (DateTime)dr[11];
                            reportingPeriods.Add(reportingPeriod);
                        }
                        return reportingPeriods;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getReportingPeriods", ex);
                return new List<ReportingPeriod>();

            }
        }
        /// <summary>
        /// Totals ExpenseView amounts per ExpAccount over rows whose dateadded falls in the last 15
        /// months measured from the database server's clock, not the client's. Run on the 10th of a
        /// month, it reaches back to the 10th of the month fifteen months earlier.
        /// </summary>
        public static List<ExpenseView> getExpenseBreakdown()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true);
                    List<ExpenseView> expenses = new List<ExpenseView>();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = conn;
                        cmd.CommandText = "select ExpAccount, sum(amount) amount from ExpenseView where dateadded >= dateadd(m,-15, getdate()) group by ExpAccount";
                        conn.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ExpenseView expense = new ExpenseView();
                            // Rows with a NULL ExpAccount form their own group, and that group's
                            // NULL fails the string cast, ending the read and returning an empty
                            // list after logging.
                            expense.expAccount = (string)dr[0];
                            expense.amount = (decimal)dr[1];
                            expenses.Add(expense);
                        }
                        return expenses;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpenseBreakdown", ex);
                return new List<ExpenseView>();
            }
        }
        /// <summary>
        /// Returns one DataTable row per category balance row, for every chart except Expenses and
        /// Income, whose transaction date is on or before Date; each row also carries the chart
        /// description, account type, category and the requested date as text. There is no
        /// try/catch here, so connection and SQL errors reach the caller. The connection string
        /// comes from a SelsanexDb built on getConnection, so it reads the same database as the
        /// Entity Framework methods.
        /// </summary>
        public static DataTable getBalanceSheet(DateTime Date)
        {
            DataTable dt = new DataTable();
            string connectionString = new SelsanexDb(getConnection()).Database.Connection.ConnectionString;
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // The date goes into the SQL as text in the "dd-MMM-yyy" format, with the English
                // month abbreviation whatever the culture. "yyy" still prints all four digits of a
                // four-digit year, so 5 March 2024 becomes "05-Mar-2024", and the server must be
                // able to parse that string.
                string sql = $" SELECT    \r\n" +
                    $"     AC.[Description],\r\n\t" +
                    $" ATy.[Type] [AccountType],\r\n\t" +
                    $" ACat.Category,\r\n\t" +
                    $" ACatBal.TransactionAmount, \r\n\t" +
                    $" ACatBal.AccountBalance,\r\n\t" +
                    $" ACatBal.TransactionDate,\r\n\t" +
                    $" '{Date.ToString("dd-MMM-yyy", System.Globalization.CultureInfo.InvariantCulture)}' Date\r\n  " +
                    $"FROM [dbo].AccountType ATy WITH (NOLOCK)\r\n  " +
                    $"INNER JOIN [dbo].[AccountChart] AC WITH (NOLOCK) ON ATy.ChartId=AC.Id\r\n  " +
                    $"INNER JOIN [dbo].[AccountCategory] ACat WITH (NOLOCK) ON ATy.Id=ACat.TypeId \r\n  " +
                    $"INNER JOIN [dbo].[AccountCategoryBalance] ACatBal WITH (NOLOCK) ON ACatBal.CategoryId=ACat.Id \r\n" +
                    $" \r\n  WHERE \r\n\t   AC.[Description] NOT IN ('Expenses','Income')\r\n\t   " +
                    $"AND ACatBal.TransactionDate<='{Date.ToString("dd-MMM-yyy", System.Globalization.CultureInfo.InvariantCulture)}'\t ";

                // SqlDataAdapter.Fill opens the closed connection itself and closes it afterwards,
                // which is why no Open call is made.
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataAdapter adp = new SqlDataAdapter();
                adp.SelectCommand = cmd;
                adp.Fill(dt);
            }
            return dt;
        }
        /// <summary>
        /// Returns an unexecuted query for one year with monthCode from month1 to month2 inclusive;
        /// the database is hit only when the caller enumerates it, so this catch only sees errors
        /// raised while the query is built, and later errors reach the caller. If month1 is greater
        /// than month2 the result is empty, e.g. month1 9 and month2 3 match nothing.
        /// </summary>
        public static IEnumerable<ProfitLossView> getProfitandLoss(int year, int month1, int month2)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                IEnumerable<ProfitLossView> pnlView = db.ProfitLossViews.Where(s => s.monthCode >= month1 && s.monthCode <= month2 && s.tranyear == year);

                return pnlView;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProfitandLoss", ex);
                return new List<ProfitLossView>();
            }
        }
        /// <summary>
        /// Builds monthly income and expense totals from ProfitLossView with two pivoted queries
        /// joined by UNION ALL: every month of the current year and later, plus last year's months
        /// from the current month number onward. Run in month 6 of year Y, that gives Y-1 months 6
        /// to 12 followed by Y months 1 onward, ordered by year then month. Any error, including a
        /// NULL in a mapped column, is logged and gives an empty list.
        /// </summary>
        public static List<ProfitLossView> getProfitandLoss()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true);
                    List<ProfitLossView> lstProfitLoss = new List<ProfitLossView>();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = conn;
                        // Totals are made positive before the pivot. A negative total of -120
                        // therefore adds 120, and income and expense both come back as positive
                        // magnitudes. COALESCE turns a month with no Income or Expenses rows into
                        // 0, in both branches.
                        cmd.CommandText = "SELECT convert(nvarchar, tranyear)+'_'+convert(nvarchar, monthCode) yearMonth, tranyear, monthCode, tranMonth, COALESCE(Income,0) Income, coalesce(Expenses,0) Expense FROM ( select pnlGroup, tranyear, monthcode, tranMonth, case when total< 0 then total*-1 else total end total from ProfitLossView where tranyear >= datepart(year, getdate()) ) v1 PIVOT ( SUM(total) FOR pnlGroup IN([Income], [Expenses]) ) c1  union all SELECT convert(nvarchar, tranyear)+'_'+convert(nvarchar, monthCode) yearMonth, tranyear, monthCode, tranMonth, COALESCE(Income,0) Income, coalesce(Expenses,0) Expense FROM( select pnlGroup, tranyear, monthcode, tranMonth, case when total < 0 then total*-1 else total end total from ProfitLossView where tranyear = datepart(year, getdate()) - 1 and monthCode >= datepart(month, getdate()) ) v2 PIVOT ( SUM(total) FOR pnlGroup IN([Income], [Expenses]) ) c2 order by tranyear, monthCode";
                        conn.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ProfitLossView obj = new ProfitLossView();
                            // The key joins year and month with an underscore and no padding, so
                            // year Y and month 3 give "Y_3", not "Y_03".
                            obj.YearMonth = (string)dr[0];
                            obj.tranyear = (int)dr[1];
                            obj.monthCode = (int)dr[2];
                            // Column 3, tranMonth, is not read; columns 4 and 5 hold the pivoted
                            // Income and Expense totals, already made positive and zero-filled by
                            // the query.
                            obj.Income = (decimal)dr[4];
                            obj.Expense = (decimal)dr[5];
                            lstProfitLoss.Add(obj);
                        }
                        return lstProfitLoss;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProfitandLoss", ex);
                return new List<ProfitLossView>();
            }
        }
        /// <summary>
        /// Builds monthly cash flow over the last 367 days: inflow is the sum of grandtotal over
        /// [transaction] rows with invoiceId above 0, outflow is the negated sum of Expense
        /// amounts, matched on year and month. The left join keeps every inflow month, so a month
        /// with expenses but no invoiced transactions is absent, and a month without expenses gets
        /// OutFlow 0 and a net change equal to its inflow. Example: inflow 500 and expenses 200
        /// give OutFlow -200 and Net_change 300.
        /// </summary>
        public static List<AccountsCashFlow> getCashFlow()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true);
                    List<AccountsCashFlow> lstAccountsCashFlow = new List<AccountsCashFlow>();
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = conn;
                        cmd.CommandText = "select convert(nvarchar, in_year)+'_'+convert(nvarchar, in_month) yearMonth, in_year, in_month, Inflow, coalesce(OutFlow,0)OutFlow, coalesce(Net_change,0)Net_change from (select d_in.*, d_out.*, Inflow + coalesce(OutFlow,0) Net_change from ( select datepart(year, transactionDate) in_year, datepart(month, transactionDate) in_month, sum(grandtotal) Inflow from [transaction]  where transactionDate >= GETDATE() - 367 and invoiceId > 0 group by datepart(year, transactionDate), datepart(month, transactionDate)) d_in left outer join ( select datepart(year, datereceived) out_year, datepart(month, datereceived) out_month, sum(amount)*-1 OutFlow from Expense where dateReceived >= getdate() - 367 group by datepart(year, datereceived), datepart(month, datereceived)) d_out on in_month = out_month and in_year = out_year )cashflow";
                        conn.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            AccountsCashFlow obj = new AccountsCashFlow();
                            obj.YearMonth = (string)dr[0];
                            obj.Year = (int)dr[1];
                            obj.Month = (int)dr[2];
                            obj.InFlow = (decimal)dr[3];
                            obj.OutFlow = (decimal)dr[4];
                            obj.NetChange = (decimal)dr[5];
                            lstAccountsCashFlow.Add(obj);
                        }
                        return lstAccountsCashFlow;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCashFlow", ex);
                return new List<AccountsCashFlow>();
            }
        }
        /// <summary>
        /// Returns every import row still flagged unloaded, such as rows written by importLoadExcel
        /// and not yet passed to UpdateAccountsImport. Unlike most methods here, an exception is
        /// swallowed without logging and gives an empty list.
        /// </summary>
        public static List<AccountTransImport> getAccountTransImport()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var accounts = db.AccountTransImports.Where(d => d.IsLoaded == false).ToList();
                return accounts;
            }
            catch (Exception ex)
            {
                return new List<AccountTransImport>();
            }

        }
        /// <summary>
        /// Appends a balance row for the transaction whose AccountBalance is the latest row's
        /// balance plus the signed amount, then copies that balance and the transaction date onto
        /// the category and saves it through createUpdateAccountCategory. Sign rule: under the
        /// "Liabilities and Credit Cards" chart a deposit is negative and a non-deposit positive;
        /// under any other chart a deposit is positive and a non-deposit negative. Errors are
        /// logged and swallowed, so a failure after the first SaveChanges leaves the balance row
        /// written and the category unchanged.
        /// </summary>
        public static void updateAccountBalance(AccountCategory Category, AccountingTransaction transaction)
        {
            decimal reverse = -1;
            try
            {
                var db = new SelsanexDb(getConnection());
                // The latest balance is chosen by highest Id, not by TransactionDate, so the rows
                // form a chain in insertion order and a back-dated transaction still goes on top.
                var prevBal = db.AccountCategoryBalances.Where(d => d.CategoryId == Category.Id).OrderByDescending(d => d.Id).FirstOrDefault();
                var amount = transaction.TransactionAmount;
                // A null AccountType or AccountChart on the category throws here, and the method
                // ends in the catch with nothing saved.
                if (Category.AccountType.AccountChart.Description == "Liabilities and Credit Cards")
                {
                    // Example: a deposit of 100 in a liability category becomes -100, so a
                    // previous balance of 250 turns into 150; the same deposit under any other
                    // chart adds 100, giving 350.
                    amount = transaction.IsDeposit == true ? amount * reverse : amount;
                }
                else
                {
                    amount = transaction.IsDeposit == false ? amount * reverse : amount;
                }
                var balance = new AccountCategoryBalance
                {
                    CategoryId = Category.Id,
                    TransactionId = transaction.Id,
                    TransactionAmount = amount,
                    TransactionDate = transaction.TransactionDate,
                    AccountBalance = amount
                };
                // With no earlier row the chain starts at the amount itself, so a first deposit of
                // 100 under a non-liability chart gives a balance of 100.
                if (prevBal != null) balance.AccountBalance = prevBal.AccountBalance + amount;

                db.AccountCategoryBalances.Add(balance);
                db.SaveChanges();
                // The category passed in is changed in place, so the caller sees the new
                // RunningBalance and date, while the save itself happens in the separate context
                // inside createUpdateAccountCategory.
                Category.LastTransactionDate = transaction.TransactionDate;
                Category.RunningBalance = balance.AccountBalance;
                createUpdateAccountCategory(Category);
            }
            catch (Exception ex)
            {
                logging.writeLog("updateAccountBalance", ex);
            }
        }
        /// <summary>
        /// Deletes the balance row tied to this transaction and category, takes its amount out of
        /// the later rows, then takes the category's balance and date from the highest-Id row that
        /// remains. If nothing remains, the date becomes null and the balance 0.
        /// </summary>
        public static void removeAccountBalance(AccountCategory Category, AccountingTransaction transaction)
        {
            decimal reverse = -1;
            try
            {
                var db = new SelsanexDb(getConnection());

                // Only the first row linking this transaction and category is taken; when there is
                // none, nothing is deleted but the category is still reset from the latest
                // remaining row.
                var balance = db.AccountCategoryBalances.Where(d => d.TransactionId == transaction.Id && d.CategoryId == Category.Id).FirstOrDefault();
                if (balance != null)
                {
                    // Example: rows with amounts 100, 50 and 30 hold balances 100, 150 and 180;
                    // removing the 50 row leaves the other two at 100 and 130.
                    db.AccountCategoryBalances.Remove(balance);
                    // The rows after it no longer carry the removed amount in their running balance.
                    db.AccountCategoryBalances.Where(d => d.CategoryId == Category.Id && d.Id > balance.Id).ToList().ForEach(d => d.AccountBalance -= balance.TransactionAmount);
                }
                // The delete and every adjusted later balance are written in this one save, and
                // saving before the next query keeps the removed row from being picked as the
                // latest.
                db.SaveChanges();
                var prevBal = db.AccountCategoryBalances.Where(d => d.CategoryId == Category.Id).OrderByDescending(d => d.Id).FirstOrDefault();
                if (prevBal != null)
                {
                    Category.LastTransactionDate = prevBal.TransactionDate;
                    Category.RunningBalance = prevBal.AccountBalance;
                }
                else
                {
                    Category.LastTransactionDate = null;
                    Category.RunningBalance = 0M;
                }

                createUpdateAccountCategory(Category);
            }
            catch (Exception ex)
            {
                logging.writeLog("removeAccountBalance", ex);
            }
        }
        /// <summary>
        /// Changes only the stored RunningBalance of one category, with no balance row and no date
        /// change: a debit adds total and a credit subtracts it, after a null balance is first set
        /// to 0. Example: balance 200 and total 50 give 250 for a debit and 150 otherwise. A null
        /// total makes the result null through lifted decimal arithmetic. A missing category throws
        /// on the null reference, and every error here is swallowed without logging.
        /// </summary>
        public static void removeAccountBalance(int CategoryId, decimal? total, bool IsDebit)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var category = db.AccountCategories.Where(s => s.Id == CategoryId).FirstOrDefault();
                if (category.RunningBalance == null) category.RunningBalance = 0M;
                if (IsDebit) category.RunningBalance = category.RunningBalance + total;
                else category.RunningBalance = category.RunningBalance - total;
                db.SaveChanges();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same arithmetic as the three-argument removeAccountBalance, with Increase choosing
        /// addition, and it also stamps LastTransactionDate, using the current local time when
        /// transDate is null. No AccountCategoryBalance row is written, so the balance chain is
        /// left untouched. A missing category throws and, like any other error here, is swallowed
        /// without logging.
        /// </summary>
        public static void updateAccountBalance(int CategoryId, decimal? total, bool Increase, DateTime? transDate)
        {
            try
            {
                if (transDate == null) transDate = DateTime.Now;
                var db = new SelsanexDb(getConnection());
                var category = db.AccountCategories.Where(s => s.Id == CategoryId).FirstOrDefault();
                if (category.RunningBalance == null) category.RunningBalance = 0M;
                if (Increase) category.RunningBalance = category.RunningBalance + total;
                else category.RunningBalance = category.RunningBalance - total;
                category.LastTransactionDate = transDate;
                db.SaveChanges();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Inserts the rows exactly as given in one SaveChanges and disposes the context
        /// afterwards; unlike importLoadExcel it sets neither IsLoaded nor DateImported, so those
        /// keep whatever the caller assigned. Errors are logged and give false.
        /// </summary>
        public static bool AddAccountTransImport(List<AccountTransImport> accountTransImports)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    db.AccountTransImports.AddRange(accountTransImports);
                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("Add Trans Import", ex);
                return false;
            }


        }
        /// <summary>
        /// Applies one transaction to two categories with opposite signs: the one found by
        /// AccountId and the one found by CategoryId. When CreditAmount is above 0, the account
        /// side falls by the credit and the category side rises by it; otherwise the account side
        /// rises by DebitAmount and the category side falls by it. Example: account 1000 and
        /// category 0 with a credit of 200 become 800 and 200; with no credit and a debit of 200
        /// they become 1200 and -200.
        /// </summary>
        public static void UpdateBalance(AccountingTransaction accountingTransaction)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // Each side is saved by its own createUpdateAccountCategory call, so the first
                    // can be stored even when the second fails, and both are stamped with the
                    // current local time, not the transaction date.
                    var account = logic.getAccountCategory(accountingTransaction.AccountId);
                    if (account != null)
                    {
                        // Convert.ToDecimal turns a null balance or amount into 0 before the
                        // arithmetic.
                        account.RunningBalance = accountingTransaction.CreditAmount > 0 ? Convert.ToDecimal(account.RunningBalance) - Convert.ToDecimal(accountingTransaction.CreditAmount) : Convert.ToDecimal(account.RunningBalance) + Convert.ToDecimal(accountingTransaction.DebitAmount);
                        account.LastTransactionDate = DateTime.Now;
                        createUpdateAccountCategory(account);
                    }
                    var category = logic.getAccountCategory(accountingTransaction.CategoryId);
                    if (category != null)
                    {
                        category.RunningBalance = accountingTransaction.CreditAmount > 0 ? Convert.ToDecimal(category.RunningBalance) + Convert.ToDecimal(accountingTransaction.CreditAmount) : Convert.ToDecimal(category.RunningBalance) - Convert.ToDecimal(accountingTransaction.DebitAmount);
                        category.LastTransactionDate = DateTime.Now;
                        createUpdateAccountCategory(category);
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("Update Category Balance", ex);
            }
        }
        /// <summary>
        /// Copies only IsLoaded from the given row onto the stored row with the same Id; setting it
        /// to true takes the row out of getAccountTransImport. A missing Id throws on the null row
        /// and is logged.
        /// </summary>
        public static void UpdateAccountsImport(AccountTransImport accountTrans)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var objImport = db.AccountTransImports.FirstOrDefault(t => t.Id == accountTrans.Id);
                    objImport.IsLoaded = accountTrans.IsLoaded;
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {

                logging.writeLog("Update account Trans Import after enable import button", ex);
            }
        }
        /// <summary>
        /// Exact match on the Category text. No match returns null, while an error returns a new,
        /// empty AccountCategory, so callers see different results for "not found" and "failed".
        /// </summary>
        public static AccountCategory getAccountCategory(string content)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.AccountCategories.Where(s => s.Category == content).FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountCategory", ex);
                return new AccountCategory();
            }
        }
        /// <summary>
        /// Returns the DbSet itself rather than a list, so the table is read only when the caller
        /// enumerates it, and each enumeration queries the database again.
        /// </summary>
        public static IEnumerable<AccountCategory> getAccountCategory()
        {

            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.AccountCategories;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountCategory()", ex);
                return new List<AccountCategory>();
            }
        }
        /// <summary>
        /// Filters by the description of the chart above each category's type, navigating
        /// AccountType and then AccountChart inside the query, and materialises the list before
        /// returning; "Liabilities and Credit Cards" is the description that updateAccountBalance
        /// tests.
        /// </summary>
        public static IEnumerable<AccountCategory> getAccountCategoryByChart(string Chart)
        {

            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var lstAccount = db.AccountCategories.Where(s => s.AccountType.AccountChart.Description == Chart).ToList();
                return lstAccount;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountCategory()", ex);
                return new List<AccountCategory>();
            }
        }
        /// <summary>
        /// The Id is compared against a non-null key, so a null Id finds no row and null is
        /// returned; UpdateBalance relies on that null to skip a side.
        /// </summary>
        public static AccountCategory getAccountCategory(int? Id)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var result = db.AccountCategories.Where(s => s.Id == Id).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountCategory(Id)", ex);
                return new AccountCategory();
            }
        }
        /// <summary>
        /// An id above 0 copies ten fields onto the stored row: amount, balance, payment status,
        /// the three dates, reference number, total, tax and tax rate; any other field on the given
        /// object is not written. An id of 0 or less inserts the object. A positive id with no
        /// stored row throws on the null row, and false is returned after logging.
        /// </summary>
        public static bool createUpdateExpense(Expense expense)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    if (expense.id > 0)
                    {
                        var obj = db.Expenses.Where(s => s.id == expense.id).FirstOrDefault();
                        obj.amount = expense.amount;
                        obj.balance = expense.balance;
                        obj.paymentStatus = expense.paymentStatus;
                        obj.dateDue = expense.dateDue;
                        obj.dateReceived = expense.dateReceived;
                        obj.dateAdded = expense.dateAdded;
                        obj.referenceNumber = expense.referenceNumber;
                        obj.Total = expense.Total;
                        obj.Tax = expense.Tax;
                        obj.TaxRate = expense.TaxRate;
                    }
                    else
                    {
                        db.Expenses.Add(expense);
                    }
                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateExpense", ex);
                return false;
            }
        }
        /// <summary>
        /// Reloads the row by Id and removes it; balance rows and category balances are left as
        /// they are, and removeAccountBalance is the method here that reverses a transaction's
        /// balance row. A missing Id makes Remove fail, which is logged.
        /// </summary>
        public static void deleteAccountingTransaction(AccountingTransaction d)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var Obj = db.AccountingTransactions.Where(t => t.Id == d.Id).FirstOrDefault();
                db.AccountingTransactions.Remove(Obj);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteAccountingTransaction", ex);
            }


        }
        /// <summary>
        /// Reads every accounting transaction into a list, or an empty list after logging an error.
        /// </summary>
        public static List<AccountingTransaction> getAccountingTransaction()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                return db.AccountingTransactions.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction", ex);
                return new List<AccountingTransaction>();
            }
        }
        public static List<AccountingTransaction> getAccountingTransaction(int CategoryId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var query = db.AccountingTransactions.Where(d => d.CategoryId == CategoryId).ToList();
                return query;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction(categoryId)", ex);
                return new List<AccountingTransaction>();
            }
        }
        /// <summary>
        /// The literal "All Accounts" means no category filter and a null date means no date
        /// filter, which gives the four cases below. The date test is exact equality on
        /// TransactionDate, so a stored value with a time part different from the one passed does
        /// not match.
        /// </summary>
        public static List<AccountingTransaction> getAccountingTransaction(string accountName, DateTime? transactionDate)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (accountName == "All Accounts" && transactionDate == null)
                    return db.AccountingTransactions.ToList();
                if (accountName == "All Accounts" && transactionDate != null)
                {
                    var rslt = db.AccountingTransactions.Where(d => d.TransactionDate == transactionDate).ToList();
                    return rslt;
                }
                else if (accountName != "All Accounts" && transactionDate == null)
                {
                    var result = db.AccountingTransactions.Where(d => d.Category == accountName).ToList();
                    return result;
                }
                else
                {
                    var result = db.AccountingTransactions.Where(d => d.Category == accountName && d.TransactionDate == transactionDate).ToList();
                    return result;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction(string accountName, DateTime? transactionDate)", ex);
                return new List<AccountingTransaction>();
            }
        }
        /// <summary>
        /// Without a date, returns all of the account's transactions. With one, returns those
        /// before the date plus one day: for day D at midnight the bound is D+1 at midnight, so a
        /// transaction at 23:59 on D is included. Reconciled rows are not excluded in either case.
        /// </summary>
        public static List<AccountingTransaction> getReconTransactions(int? accountId, DateTime? transactionDate)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (transactionDate == null)
                {
                    var result = db.AccountingTransactions.Where(d => d.AccountId == accountId).ToList();
                    return result;
                }
                else
                {
                    DateTime ddate = transactionDate.Value.AddDays(1);
                    var result = db.AccountingTransactions.Where(d => d.AccountId == accountId && d.TransactionDate < ddate).ToList();
                    return result;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction(string accountName, DateTime? transactionDate)", ex);
                return new List<AccountingTransaction>();
            }
        }
        /// <summary>
        /// Three cases: no end returns transactions exactly at start; start after end returns
        /// everything before the day after end, ignoring start and the reconciled flag; otherwise
        /// returns unreconciled transactions from start up to but not including the day after end.
        /// Example: start D1 and end D31, both at midnight, cover everything until D31 is over.
        /// </summary>
        public static List<AccountingTransaction> getReconTransactions(int? accountId, DateTime? start, DateTime? end)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (end == null)
                {
                    var result = db.AccountingTransactions.Where(d => d.AccountId == accountId && d.TransactionDate == start).ToList();
                    return result;
                }
                else if (start > end)
                {
                    end = end.Value.AddDays(1);
                    var result = db.AccountingTransactions.Where(d => d.AccountId == accountId && d.TransactionDate < end).ToList();
                    return result;
                }
                else
                {
                    end = end.Value.AddDays(1);
                    // The false test excludes rows whose flag is null as well as true;
                    // createUpdateAccountTransaction defaults a null flag to false on save, which
                    // keeps rows saved through it visible here.
                    var result = db.AccountingTransactions.Where(d => d.AccountId == accountId && (d.TransactionDate >= start && d.TransactionDate < end && d.isReconciled == false)).ToList();
                    return result;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction(string accountName, DateTime? transactionDate)", ex);
                return new List<AccountingTransaction>();
            }
        }
        /// <summary>
        /// Loads reconciliations with their AccountCategory eagerly and untracked, so the results
        /// can be read after the context is gone, but edits to them are not saved by it. A nonzero
        /// account with no date returns all its reconciliations; with a date, those before the day
        /// after reconDate. An account Id of 0 with no date reaches reconDate.Value on null, which
        /// throws and returns an empty list after logging.
        /// </summary>
        public static List<AccountReconciliation> getAccountingTransactionReconcilation(int accountId, DateTime? reconDate = null)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (accountId != 0 && reconDate == null)
                {
                    var result = db.AccountReconciliations.Include(d => d.AccountCategory).AsNoTracking().Where(d => d.AccountId == accountId).ToList();
                    return result;
                }
                else
                {
                    reconDate = reconDate.Value.AddDays(1);
                    var result = db.AccountReconciliations.Include(d => d.AccountCategory).AsNoTracking().Where(d => d.AccountId == accountId && d.ReconDate < reconDate).ToList();
                    return result;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountingTransaction reconciliation (int accountId, DateTime? reconDate)", ex);
                return new List<AccountReconciliation>();
            }
        }
        /// <summary>
        /// Only ever inserts: the object is added as a new row whatever its Id, and true is
        /// returned once the save succeeds.
        /// </summary>
        public static bool createUpdateAccountReconciliation(AccountReconciliation accountReconciliation)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    db.AccountReconciliations.Add(accountReconciliation);
                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdate Account Reconciliation", ex);
                return false;
            }
        }
        /// <summary>
        /// Untracked read of every reconciliation, with no try/catch, so errors reach the caller.
        /// </summary>
        public static List<AccountReconciliation> getAccountRecon()
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            return db.AccountReconciliations.AsNoTracking().ToList();
        }
        /// <summary>
        /// Latest reconciliation by ReconDate for the account, or null when it has none; an error
        /// gives a new, empty object instead.
        /// </summary>
        public static AccountReconciliation getLastRecon(int? accountId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var lastRecon = db.AccountReconciliations.Where(d => d.AccountId == accountId).OrderByDescending(s => s.ReconDate).FirstOrDefault();
                return lastRecon;
            }
            catch (Exception ex)
            {
                logging.writeLog("getLastRecon", ex);
                return new AccountReconciliation();
            }
        }
        /// <summary>
        /// accountId is matched against CategoryId. With lastDate, only rows strictly after it are
        /// returned, so a row stamped exactly at lastDate is left out; without it, all of the
        /// category's rows. No order is applied in either case.
        /// </summary>
        public static List<AccountCategoryBalance> getAccountBalance(int? accountId, DateTime? lastDate = null)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (lastDate != null)
                {
                    var res = db.AccountCategoryBalances.Where(d => d.CategoryId == accountId && (d.TransactionDate > lastDate || lastDate == null)).ToList();
                    return res;
                }
                else
                {
                    var res = db.AccountCategoryBalances.Where(d => d.CategoryId == accountId).ToList();
                    return res;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountBalance", ex);
                return new List<AccountCategoryBalance>();
            }
        }
        /// <summary>
        /// A null isReconciled is set to false on the caller's object before either path. An Id
        /// above 0 copies thirteen fields onto the stored row, leaving its isReconciled and any
        /// other field as they were; any other Id inserts the object. Balances are not adjusted
        /// here. A positive Id with no stored row throws on the null row and gives false after
        /// logging.
        /// </summary>
        public static bool createUpdateAccountTransaction(AccountingTransaction gAccountTransaction)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (gAccountTransaction.isReconciled == null) gAccountTransaction.isReconciled = false;
                if (gAccountTransaction.Id > 0)
                {
                    var res = db.AccountingTransactions.FirstOrDefault(g => g.Id == gAccountTransaction.Id);
                    res.Account = gAccountTransaction.Account;
                    res.Category = gAccountTransaction.Category;
                    res.Description = gAccountTransaction.Description;
                    res.IsDeposit = gAccountTransaction.IsDeposit;
                    res.Method = gAccountTransaction.Method;
                    res.Note = gAccountTransaction.Note;
                    res.referenceId = gAccountTransaction.referenceId;
                    res.TransactionAmount = gAccountTransaction.TransactionAmount;
                    res.TransactionDate = gAccountTransaction.TransactionDate;
                    res.Vendor = gAccountTransaction.Vendor;
                    res.VendorId = gAccountTransaction.VendorId;
                    res.AccountId = gAccountTransaction.AccountId;
                    res.CategoryId = gAccountTransaction.CategoryId;
                    db.SaveChanges();
                }
                else
                {
                    db.AccountingTransactions.Add(gAccountTransaction);
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateAccountTransaction", ex);
                return false;
            }
        }
        /// <summary>
        /// Exact match on the Type text; null when none matches, a new, empty AccountType on error.
        /// </summary>
        public static AccountType getAccountType(string v)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.AccountTypes.Where(d => d.Type == v).FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountType", ex);
                return new AccountType();
            }
        }
        /// <summary>
        /// The await sits inside the try, so errors raised while the query runs are caught and
        /// logged here. Both bounds are inclusive on dateReceived and, unlike getExpenseView(start,
        /// end), end is not pushed to the next day, so with an end at midnight rows later that day
        /// are left out.
        /// </summary>
        public static async Task<List<PayablesAgingView>> getPayables(DateTime? start, DateTime? end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                var payables = db.PayablesAgingViews.Where(s => s.dateReceived >= start && s.dateReceived <= end);
                return await payables.ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayables", ex);

                return new List<PayablesAgingView>();
            }
        }
        /// <summary>
        /// Reads the whole payables aging view asynchronously, or an empty list after logging an
        /// error.
        /// </summary>
        public static async Task<List<PayablesAgingView>> getPayables()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                var payables = db.PayablesAgingViews;
                return await payables.ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayables", ex);

                return new List<PayablesAgingView>();
            }
        }
        /// <summary>
        /// Reads the whole receivables aging view asynchronously, or an empty list after logging an
        /// error.
        /// </summary>
        public static async Task<List<ReceivablesAgingView>> getReceivables()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                return await db.ReceivablesAgingViews.ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getReceivables", ex);

                return new List<ReceivablesAgingView>();
            }
        }
        /// <summary>
        /// Both bounds are inclusive on transactionDate, and errors raised while the query is built
        /// or run land in this catch because the await is inside the try.
        /// </summary>
        public static async Task<List<ReceivablesAgingView>> getReceivables(DateTime? start, DateTime? end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                var recievables = db.ReceivablesAgingViews.Where(r => r.transactionDate >= start.Value && r.transactionDate <= end.Value);
                return await recievables.ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getReceivables(start, end)", ex);

                return new List<ReceivablesAgingView>();
            }
        }
        /// <summary>
        /// Covers the last three months measured from the client's local clock, whereas
        /// getExpenseBreakdown measures from the server's getdate().
        /// </summary>
        public static List<ExpenseView> getExpenseView()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var defDate = DateTime.Now.AddMonths(-3);
                return db.ExpenseViews.Where(s => s.dateReceived >= defDate).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpenseView()", ex);
                return new List<ExpenseView>();
            }
        }
        public static List<AccountChart> getAccountChart()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.AccountCharts.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getAccountChart()", ex);
                return new List<AccountChart>();
            }
        }
        /// <summary>
        /// end is moved to midnight after its own day and used as an exclusive bound, so all of the
        /// end day is included whatever its time: an end of day D at 14:30 gives a bound of D+1 at
        /// midnight. start is used exactly as given.
        /// </summary>
        public static List<ExpenseView> getExpenseView(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var en = end.AddDays(1).Date;
                return db.ExpenseViews.Where(s => s.dateReceived >= start && s.dateReceived < en).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpenseView(start, end)", ex);
                return new List<ExpenseView>();
            }
        }
        /// <summary>
        /// Same window as getExpenseView(start, end), limited to rows whose vendorId equals the
        /// supplier's supplierId; a null supplier throws inside the try and gives an empty list
        /// after logging.
        /// </summary>
        public static List<ExpenseView> getExpenseView(DateTime start, DateTime end, Supplier supplier)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var en = end.AddDays(1).Date;
                return db.ExpenseViews.Where(s => s.dateReceived >= start && s.dateReceived < en && s.vendorId == supplier.supplierId).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpenseView(start, end)", ex);
                return new List<ExpenseView>();
            }
        }
        /// <summary>
        /// Same date window as getExpenseView(start, end) but over the Expense table, with the
        /// context built by the parameterless constructor rather than on getConnection. An error
        /// returns null, not an empty list, so callers must check for null.
        /// </summary>
        public static List<Expense> getExpense(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb();
                var en = end.AddDays(1).Date;
                return db.Expenses.Where(s => s.dateReceived >= start && s.dateReceived < en).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpenseView(start, end)", ex);
                return null;
            }
        }
        /// <summary>
        /// An Id above 0 copies five fields onto the stored row: description, category text, last
        /// transaction date, running balance and type Id; any other Id inserts the object. The
        /// balance methods above save through here, so whatever RunningBalance they computed is
        /// what gets stored. Errors are logged and not rethrown, so callers cannot tell that a save
        /// failed.
        /// </summary>
        public static void createUpdateAccountCategory(AccountCategory gAccountCategory)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (gAccountCategory.Id > 0)
                {
                    var obj = db.AccountCategories.FirstOrDefault(d => d.Id == gAccountCategory.Id);
                    obj.AccountDescription = gAccountCategory.AccountDescription;
                    obj.Category = gAccountCategory.Category;
                    obj.LastTransactionDate = gAccountCategory.LastTransactionDate;
                    obj.RunningBalance = gAccountCategory.RunningBalance;
                    obj.TypeId = gAccountCategory.TypeId;
                }
                else
                {
                    db.AccountCategories.Add(gAccountCategory);
                }
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateAccountCategory", ex);
            }
        }
        /// <summary>
        /// Sales tax rows for one year and month, read asynchronously; an error returns null rather
        /// than an empty list.
        /// </summary>
        public static async Task<List<SalesTaxView>> getSalesTax(int year, int month)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                List<SalesTaxView> rep = await db.SalesTaxViews.Where(y => y.TranYear == year && y.Month == month).ToListAsync();
                return rep;
            }
            catch (Exception ex)
            {
                logging.writeLog("getSalesTax", ex);
                return null;
            }
        }
        /// <summary>
        /// Reloads the stored rows whose Id is among the given imports with one Contains query and
        /// removes them in one SaveChanges. Ids with no stored row are ignored, and an empty list
        /// deletes nothing.
        /// </summary>
        public static void deleteAccountingImport(List<AccountTransImport> imports)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var ids = imports.Select(i => i.Id);
                var Objs = db.AccountTransImports.Where(s => ids.Contains(s.Id)).ToList();
                db.AccountTransImports.RemoveRange(Objs);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteAccountingImport", ex);
            }
        }
    }
}
