using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Logic;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class AccountsTests
    {
        private readonly DatabaseFixture fixture;

        public AccountsTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A chart and type written as stored data, the category through AccountsLogic, read back as the screens read it.</summary>
        private AccountCategory Category(string chart, string name)
        {
            int typeId;
            using (var db = fixture.Open())
            {
                var type = new AccountType { Type = name + " type", AccountChart = new AccountChart { Description = chart } };
                db.AccountTypes.Add(type);
                db.SaveChanges();
                typeId = type.Id;
            }
            AccountsLogic.createUpdateAccountCategory(new AccountCategory { Category = name, TypeId = typeId, RunningBalance = 0M });
            return AccountsLogic.getAccountCategory(name);
        }

        private AccountingTransaction Post(AccountCategory category, decimal amount, bool deposit, DateTime? date = null)
        {
            var txn = new AccountingTransaction { Account = category.Category, AccountId = category.Id, TransactionAmount = amount, IsDeposit = deposit, TransactionDate = date ?? DateTime.Today };
            Assert.True(AccountsLogic.createUpdateAccountTransaction(txn));
            AccountsLogic.updateAccountBalance(category, txn);
            return txn;
        }

        [Fact]
        public void ExpenseIsSavedWithItemsAndPaymentsAndListedUntilPaid()
        {
            var expense = new Expense { amount = 300M, balance = 300M, paymentStatus = "Unpaid", referenceNumber = "INV-77", dateReceived = DateTime.Now.AddDays(-2), dateAdded = DateTime.Now };
            Assert.True(logic.createUpdateExpense(expense));
            Assert.True(logic.createUpdateExpeseItem(new List<ExpenseItem> { new ExpenseItem { expenseId = expense.id, amount = 200M, expAccount = "Rent" }, new ExpenseItem { expenseId = expense.id, amount = 100M, expAccount = "Light" } }));
            Assert.True(logic.createUpdatePayment(new ExpensePayment { expenseId = expense.id, amountPaid = 300M }));
            Assert.Contains(logic.getExpense(false), e => e.id == expense.id);
            Assert.Equal(300M, logic.getExpenseItems(expense.id).Sum(i => i.amount));
            Assert.Equal(300M, Assert.Single(logic.getExpensePayments(expense.id)).amountPaid);

            expense.paymentStatus = "Paid";
            expense.balance = 0M;
            Assert.True(AccountsLogic.createUpdateExpense(expense));
            Assert.DoesNotContain(logic.getExpense(false), e => e.id == expense.id);
            Assert.Contains(AccountsLogic.getExpense(DateTime.Today.AddDays(-3), DateTime.Today), e => e.id == expense.id && e.balance == 0M);

            var mistake = new Expense { amount = 5M, dateReceived = DateTime.Now };
            Assert.True(logic.createUpdateExpense(mistake));
            Assert.True(logic.deleteExpense(mistake));
            Assert.Null(logic.getExpense((int?)mistake.id));
        }

        [Fact]
        public void LedgerTransactionIsPostedAndReconciled()
        {
            var bank = Category("Assets", "Bank NCB");
            var txn = Post(bank, 250M, true);
            Assert.Equal(250M, AccountsLogic.getAccountCategory("Bank NCB").RunningBalance);
            Assert.Contains(AccountsLogic.getAccountCategoryByChart("Assets"), c => c.Id == bank.Id);
            Assert.Equal(250M, Assert.Single(AccountsLogic.getAccountBalance(bank.Id)).AccountBalance);

            txn.isReconciled = true;
            Assert.True(logic.UpdateAccountTransactionIsReconciliedStatus(txn));
            Assert.True(AccountsLogic.getAccountingTransaction("All Accounts", null).Single(t => t.Id == txn.Id).isReconciled);
            AccountsLogic.deleteAccountingTransaction(txn);
            Assert.DoesNotContain(AccountsLogic.getAccountingTransaction("All Accounts", null), t => t.Id == txn.Id);
        }

        [Fact]
        public void BalanceSignFollowsTheChartAndKeepsItWhenAnEntryIsRemoved()
        {
            // A deposit lowers a liability, a charge raises it back; any other chart counts a withdrawal down.
            var card = Category("Liabilities and Credit Cards", "Visa Card");
            var deposit = Post(card, 100M, true);
            var charge = Post(card, 40M, false);
            Assert.Equal(-60M, AccountsLogic.getAccountCategory("Visa Card").RunningBalance);
            AccountsLogic.removeAccountBalance(AccountsLogic.getAccountCategory("Visa Card"), charge);
            Assert.Equal(-100M, AccountsLogic.getAccountCategory("Visa Card").RunningBalance);

            var cash = Category("Assets", "Petty Cash");
            Post(cash, 50M, false);
            AccountsLogic.updateAccountBalance(cash.Id, 20M, true, null);
            AccountsLogic.removeAccountBalance(cash.Id, 5M, false);
            Assert.Equal(-35M, AccountsLogic.getAccountCategory("Petty Cash").RunningBalance);

            // A credit leaves the account for the category; a debit the other way.
            AccountsLogic.UpdateBalance(new AccountingTransaction { AccountId = cash.Id, CategoryId = card.Id, CreditAmount = 15M, DebitAmount = 99M });
            Assert.Equal(-50M, AccountsLogic.getAccountCategory("Petty Cash").RunningBalance);
            Assert.Equal(-85M, AccountsLogic.getAccountCategory("Visa Card").RunningBalance);

            // Removing an earlier entry takes its amount out of the entries after it
            Post(card, 30M, false);
            AccountsLogic.removeAccountBalance(AccountsLogic.getAccountCategory("Visa Card"), deposit);
            Assert.Equal(30M, AccountsLogic.getAccountCategory("Visa Card").RunningBalance);
        }

        [Fact]
        public void ReconciliationWindowsAndTheLastReconciliation()
        {
            var acct = Category("Assets", "Recon Bank");
            var old = Post(acct, 10M, true, DateTime.Today.AddDays(-10));
            old.isReconciled = true;
            logic.UpdateAccountTransactionIsReconciliedStatus(old);
            Post(acct, 20M, true, DateTime.Today.AddDays(-5));
            Post(acct, 30M, true, DateTime.Today.AddDays(-1).AddHours(15));

            Assert.Equal(3, AccountsLogic.getReconTransactions(acct.Id, DateTime.Today.AddDays(-1)).Count);
            Assert.Equal(new decimal?[] { 20M, 30M }, AccountsLogic.getReconTransactions(acct.Id, DateTime.Today.AddDays(-10), DateTime.Today.AddDays(-1)).Select(t => t.TransactionAmount).OrderBy(a => a));
            Assert.Equal(10M, Assert.Single(AccountsLogic.getReconTransactions(acct.Id, DateTime.Today, DateTime.Today.AddDays(-6))).TransactionAmount);

            Assert.True(AccountsLogic.createUpdateAccountReconciliation(new AccountReconciliation { AccountId = acct.Id, ReconDate = DateTime.Today.AddDays(-5) }));
            Assert.True(AccountsLogic.createUpdateAccountReconciliation(new AccountReconciliation { AccountId = acct.Id, ReconDate = DateTime.Today.AddDays(-1) }));
            Assert.Equal(DateTime.Today.AddDays(-1), AccountsLogic.getLastRecon(acct.Id).ReconDate);
            Assert.Single(AccountsLogic.getAccountingTransactionReconcilation(acct.Id, DateTime.Today.AddDays(-5)));
            Assert.Equal(2, AccountsLogic.getAccountRecon().Count(r => r.AccountId == acct.Id));
        }

        [Fact]
        public void BankStatementImportIsStagedLoadedAndDeleted()
        {
            var rows = new List<AccountTransImport> { new AccountTransImport { IsLoaded = true }, new AccountTransImport() };
            Assert.True(AccountsLogic.importLoadExcel(rows));
            Assert.Equal(2, AccountsLogic.getAccountTransImport().Count(i => rows.Any(r => r.Id == i.Id)));

            rows[0].IsLoaded = true;
            AccountsLogic.UpdateAccountsImport(rows[0]);
            AccountsLogic.deleteAccountingImport(rows.Skip(1).ToList());
            Assert.DoesNotContain(AccountsLogic.getAccountTransImport(), i => rows.Any(r => r.Id == i.Id));
        }

        [Fact]
        public void BalanceSheetListsBalanceEntriesUpToTheDateOutsideIncomeAndExpenses()
        {
            var asset = Category("Assets", "Sheet Bank");
            var income = Category("Income", "Sheet Sales");
            Post(asset, 70M, true, DateTime.Today.AddDays(-3));
            Post(asset, 80M, true, DateTime.Today.AddDays(3));
            Post(income, 70M, true, DateTime.Today.AddDays(-3));

            var rows = AccountsLogic.getBalanceSheet(DateTime.Today).Rows.Cast<DataRow>().Where(r => ((string)r["Category"]).StartsWith("Sheet ")).ToList();
            Assert.Equal(70M, (decimal)Assert.Single(rows)["AccountBalance"]);
            Assert.Equal("Assets", Assert.Single(rows)["Description"]);

            // The same sheet under a culture with other month names
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try { Assert.Single(AccountsLogic.getBalanceSheet(DateTime.Today).Rows.Cast<DataRow>().Where(r => ((string)r["Category"]).StartsWith("Sheet "))); }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void CashFlowNetsInvoicedSalesAgainstExpensesPerMonth()
        {
            var month = DateTime.Today.AddMonths(-11);
            using (var db = fixture.Open())
            {
                db.Transactions.Add(new Transaction { transactionDate = month, invoiceId = 9001, grandTotal = 5000M });
                db.Transactions.Add(new Transaction { transactionDate = month, invoiceId = 0, grandTotal = 777M });
                db.Transactions.Add(new Transaction { transactionDate = month.AddMonths(1), invoiceId = 9002, grandTotal = 900M });
                db.SaveChanges();
            }
            logic.createUpdateExpense(new Expense { amount = 1200M, dateReceived = month });

            var flow = AccountsLogic.getCashFlow();
            var row = Assert.Single(flow, r => r.Year == month.Year && r.Month == month.Month);
            Assert.Equal(new[] { 5000M, -1200M, 3800M }, new[] { row.InFlow, row.OutFlow, row.NetChange });
            // A month with sales and no expenses nets its whole inflow
            row = Assert.Single(flow, r => r.Year == month.AddMonths(1).Year && r.Month == month.AddMonths(1).Month);
            Assert.Equal(new[] { 900M, 0M, 900M }, new[] { row.InFlow, row.OutFlow, row.NetChange });
        }

        [Fact]
        public void ReportSchedulesAreAdded()
        {
            int before = logic.getScheduledReports().Count;
            logic.createUpdateReportSchedule(new ReportSchedule());
            Assert.Equal(before + 1, logic.getScheduledReports().Count);
        }

        [Fact]
        public async System.Threading.Tasks.Task OverallRevenueComparesTodayWithYesterdaySoFar()
        {
            decimal Revenue(List<OverallRevenue> l, string day) => l.Where(r => r.DateRelationship == day).Sum(r => r.Revenue);
            var before = await DashboardLogic.getOverallRevenue();
            var now = DateTime.Now;
            // Earlier yesterday than this time of day, whatever the time of day
            var earlier = now.AddDays(-1).AddTicks(-now.TimeOfDay.Ticks / 2);
            using (var db = fixture.Open())
            {
                db.Transactions.Add(new Transaction { transactionDate = now, orderStart = now.AddMinutes(-20), orderEnd = now, invoiceId = 1, cancelled = "No", grandTotal = 150M });
                db.Transactions.Add(new Transaction { transactionDate = now, invoiceId = 2, cancelled = "Yes", grandTotal = 999M });
                db.Transactions.Add(new Transaction { transactionDate = earlier, orderEnd = earlier, invoiceId = 3, cancelled = "No", grandTotal = 40M, transactionStatus = "Refund" });
                db.Transactions.Add(new Transaction { transactionDate = earlier, orderEnd = now.AddDays(-1).AddMinutes(30), invoiceId = 4, cancelled = "No", grandTotal = 500M });
                db.SaveChanges();
            }
            var after = await DashboardLogic.getOverallRevenue();
            Assert.Equal(150M, Revenue(after, "Current") - Revenue(before, "Current"));
            Assert.Equal(40M, Revenue(after, "Previous") - Revenue(before, "Previous"));
            Assert.Equal(40M, after.Single(r => r.DateRelationship == "Previous").RefundTotal - before.Where(r => r.DateRelationship == "Previous").Sum(r => r.RefundTotal));
        }
        [Fact]
        public async System.Threading.Tasks.Task AgingReportsBucketWhatIsOwed()
        {
            logic.createUpdateExpense(new Expense { vendor = "Acme Supplies", amount = 400M, balance = 250M, dateReceived = DateTime.Today.AddDays(-50), dateDue = DateTime.Today.AddDays(-45) });
            var aging = Assert.Single(await logic.getPayablesAging(), a => a.Vendor == "Acme Supplies");
            Assert.Equal(new[] { 0M, 250M, 0M, 0M }, new[] { aging.ZeroThirty, aging.ThirtySixty, aging.SixtyNinety, aging.NinetyPlus });
            Assert.Contains(await AccountsLogic.getPayables(DateTime.Today.AddDays(-51), DateTime.Today), p => p.dateReceived == DateTime.Today.AddDays(-50));

            int saleId;
            using (var db = fixture.Open())
            {
                var client = new Client { firstname = "Marcia", lastname = "Reid" };
                db.Clients.Add(client);
                var sale = new Transaction { transactionDate = DateTime.Today.AddDays(-95), invoiceId = 88, grandTotal = 600M };
                db.Transactions.Add(sale);
                db.SaveChanges();
                db.ClientTransactions.Add(new ClientTransaction { clientId = client.ClientId, transactionId = sale.transactionId, transactionBalance = 600M });
                db.SaveChanges();
                saleId = sale.transactionId;
            }
            var owed = Assert.Single(await AccountsLogic.getReceivables(DateTime.Today.AddDays(-96), DateTime.Today), r => r.transactionId == saleId);
            Assert.Equal(new[] { "Marcia Reid", "90+ Days" }, new[] { owed.customerName, owed.ageBucket });

            var period = Assert.Single(AccountsLogic.getReportingPeriods(), p => p.Report_Month == DateTime.Today.AddDays(-95).ToString("yyyy_M"));
            Assert.Equal(new DateTime(period.Report_Year, 12, 31), period.Year_End);
        }

        [Fact]
        public void ProfitAndLossLinesOfTheMonthsAsked()
        {
            var rent = Category("Expenses", "Office Rent");
            foreach (var day in new[] { new DateTime(2003, 3, 10), new DateTime(2003, 5, 10) })
            {
                var expense = new Expense { amount = 900M, dateReceived = day };
                logic.createUpdateExpense(expense);
                logic.createUpdateExpeseItem(new ExpenseItem { expenseId = expense.id, accountId = rent.Id, amount = 900M, expAccount = "Rent" });
            }
            var line = Assert.Single(AccountsLogic.getProfitandLoss(2003, 3, 4));
            Assert.Equal(new object[] { "Expenses", -900M, 3 }, new object[] { line.pnlGroup, line.total, line.monthCode });
        }

        [Fact]
        public void RollingProfitAndLossKeepsAMonthWithoutIncome()
        {
            var rent = Category("Expenses", "Rent Expense");
            var lastYear = DateTime.Today.AddYears(-1);
            var expense = new Expense { amount = 900M, dateReceived = lastYear };
            logic.createUpdateExpense(expense);
            logic.createUpdateExpeseItem(new ExpenseItem { expenseId = expense.id, accountId = rent.Id, amount = 900M, expAccount = "Rent" });

            Assert.Contains(AccountsLogic.getExpenseView(lastYear.AddDays(-1), lastYear), e => e.id == expense.id && e.Chart == "Expenses");
            var month = Assert.Single(AccountsLogic.getProfitandLoss(), m => m.tranyear == lastYear.Year && m.monthCode == lastYear.Month);
            Assert.Equal(new decimal?[] { 0M, 900M }, new[] { month.Income, month.Expense });
        }
    }
}
