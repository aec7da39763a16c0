using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Selsanex.CloudPayroll;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Shared;
using Selsanex.Shared.Logic;
using Selsanex.Shared.ViewModels.Payroll;
using Xunit;

namespace Selsanex.Tests
{
    /// <summary>
    /// Payroll for a period as CloudPayrollWindow runs it: loadPayroll/updatePayroll's 004 rules,
    /// savePayroll, deleteProcessedPayroll, the period review, bank payment, deductions.
    /// </summary>
    [Collection("Database")]
    public class PayrollTests : IDisposable
    {
        private readonly DatabaseFixture fixture;
        private readonly IDisposable store;
        private static Company company;

        public PayrollTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
            // Payroll runs over every deduction type of the store: a store of its own.
            store = fixture.OwnStore("Payroll");
            Selsanex.Database.Properties.Settings.Default.CloudDb = true;
            Selsanex.Database.Properties.Settings.Default.PayrollPeriod = "Hours";
            if (company != null) return;
            using (var db = fixture.Open())
            {
                company = db.Companies.Add(new Company { CompanyName = "Blue Mountain Ltd", BankCode = "077", BranchCode = "00021", AccountNumber = "123456789" });
                foreach (var d in new[] { "Ed. Tax:2.25:Deduction", "HEART:3:Contribution", "Income Tax:25:Deduction", "NHT:2:Deduction", "NIS:3:Deduction" })
                    db.payrollDeductions.Add(new payrollDeduction { description = d.Split(':')[0], percentage = decimal.Parse(d.Split(':')[1]), dedType = d.Split(':')[2] });
                db.SaveChanges();
            }
        }

        public void Dispose()
        {
            store.Dispose();
        }

        /// <summary>An hourly employee of a monthly cycle with a car loan, as stored by the user and cycle screens.</summary>
        private user Employee(string name, string bankCode = "077")
        {
            using (var db = fixture.Open())
            {
                var cycle = new payrollThreshold { CompanyId = company.CompanyId, Period = "Monthly", PeriodPaidBy = "Monthly", CalculatedBy = "Hours", Amount = 141674M, DaysInPayroll = 30, Year = 2024 };
                var dept = new PayrollDepartment { CompanyId = company.CompanyId, Department = "Field", DepartmentCode = "FLD", hourlyrate = 500M, overtimerate = 750M, regularhours = 160, payrollThreshold = cycle };
                var u = db.users.Add(new user { username = name, firstname = name, lastname = "Brown", CompanyId = company.CompanyId, bankName = bankCode, bankAccountName = "21", bankAccountNumber = "445566", AccountType = "Savings" });
                u.UserDepartment = new UserDepartment { PayrollDepartment = dept, hourlyrate = 500M, overtimerate = 750M, Exemptions = "NHT" };
                db.UserRoles.Add(new UserRole { user = u, role = "Employee" });
                var bank = new CompanyDeduction { CompanyId = company.CompanyId, Institution = "Sagicor Bank", Description = "Car loan", BankCode = "010", BranchCode = "00020", AccountNumber = "998877" };
                db.userPayments.Add(new userPayment { user = u, CompanyDeduction = bank, loanDescription = "Car loan", Type = "Deduction", LoanTotal = 10000M, TotalPayment = 2000M, Installment = 500M, ActiveStatus = true });
                db.SaveChanges();
                return u;
            }
        }

        private class Slip
        {
            public user User;
            public userPayrollSummary Pay;
            public companyPayroll Company;
            public payrollLogSummary Log;
            public ObservableCollection<userPayrollPayment> Lines = new ObservableCollection<userPayrollPayment>();
            public ObservableCollection<userDeduction> Deductions = new ObservableCollection<userDeduction>();
            public List<userPayment> Loans = new List<userPayment>();
            public List<payrollDeduction> Types;
        }

        /// <summary>The period's company payroll as loadPayroll reads it, or an unsaved one at zero.</summary>
        private companyPayroll CompanyPayroll(DateTime start, DateTime end)
        {
            return logic.getCompanyPayroll(start.FormatDateCode(), end.FormatDateCode(), company.CompanyId) ?? new companyPayroll { payrollStart = start.FormatDateCode(), payrollEnd = end.FormatDateCode(), totalPaid = 0, CompanyId = company.CompanyId };
        }

        /// <summary>
        /// updateUserPayrollGrid: the period's stored logs of the cycle's employees, and a new one for each employee without,
        /// its hours counted from the employee's attendance rows.
        /// </summary>
        private static List<payrollLogSummary> Search(payrollThreshold cycle, DateTime start, DateTime end)
        {
            var view = logic.getUserPayrollView(start, end, company.CompanyId, cycle.ID).ToList();
            var logs = logic.getPayrollLogSummary(start, end, company.CompanyId).ToList().Where(l => view.Select(v => v.userId).Contains(l.UserId)).ToList();
            view.Select(g => new { g.trn, g.trnActual, g.nisNumber, g.firstname, g.lastname, g.userId, g.username }).Distinct().ForEachIn(p =>
            {
                if (logs.Any(l => l.UserId == p.userId)) return;
                var rows = view.Where(v => v.userId == p.userId);
                logs.Add(new payrollLogSummary { trn = p.trn, trnActual = p.trnActual, nisNumber = p.nisNumber, firstname = p.firstname, lastname = p.lastname, userid = p.userId, username = p.username, payrollStart = start.FormatDateCode(), payrollEnd = end.FormatDateCode(), CompanyId = company.CompanyId, processed = "No",
                    totalHours = Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours" ? rows.Sum(v => v.TotalHours ?? 0) : rows.Count() });
            });
            return logs;
        }

        /// <summary>
        /// The employee's time sheet (17 days of 10 h), the row Process Payroll lists for the period, then loadPayroll for an
        /// employee with no stored summary (170 h: 160 base, 10 overtime) and updatePayroll's deduction list
        /// (percentages of gross; the NIS cap, threshold and 30 % band arithmetic stay in the window).
        /// </summary>
        private Slip Calculate(user u, DateTime start, DateTime end)
        {
            var s = new Slip { User = logic.getUser(u.userId) };
            var cycle = s.User.UserDepartment.PayrollDepartment.payrollThreshold;
            Assert.True(logic.createUpdateUserPayroll(Enumerable.Range(0, 17).Select(i => new userPayroll { userid = u.userId, dateid = start.AddDays(i), clockintime = start.AddDays(i).AddHours(8), clockouttime = start.AddDays(i).AddHours(18) }).ToList()));
            s.Log = Search(cycle, start, end).Single(l => l.userid == u.userId);
            s.Company = CompanyPayroll(start, end);
            Assert.Null(logic.getUserPayrollSummary(start, end, u.userId, company.CompanyId));
            s.Pay = new userPayrollSummary { userid = u.userId, username = u.username, firstname = u.firstname, lastname = u.lastname, payrollStart = start.FormatDateCode(), payrollEnd = end.FormatDateCode(), dateStart = start, dateEnd = end, totalHours = 160M, overtimeWorked = 10M, overTimeAmount = 7500M, paymentamount = 80000M, PayrollCycle = cycle.PeriodPaidBy, PayrollCycleId = cycle.ID };

            CommPayrollTasks.AddBaseOTandBonus(false, s.User.UserDepartment, cycle, s.Lines, start, end, s.Pay);
            CommPayrollTasks.addTaskTimeOffPayment(new List<userPayroll> { new userPayroll { modifiedBy = "Vacation", TotalHours = 8M } }, s.User.UserDepartment, s.Lines, start, end, s.Pay);
            s.Loans = CommPayrollTasks.updateUserPayment(s.Loans, s.Pay, s.Log, s.Lines);
            s.Types = CommPayrollTasks.addSalaryDeductions(s.User.UserDepartment);
            Recalculate(s);
            return s;
        }

        /// <summary>updatePayroll: the deductions rebuilt with the loans' installments; the company total takes off the slip's previous gross and adds the new one.</summary>
        private static void Recalculate(Slip s)
        {
            decimal? previousGross = s.Pay.grossPay ?? 0;
            s.Deductions.Clear();
            foreach (var d in s.Types)
                s.Deductions.Add(new userDeduction { userid = s.Pay.userid, periodStart = s.Pay.payrollStart, periodEnd = s.Pay.payrollEnd, deductionDesc = d.description, dedType = d.dedType, deductionid = d.deductionid, amount = SelsanexSharedServices.calculatePercentage(s.Lines.Sum(l => l.Amount), d.percentage) });
            foreach (var l in s.Loans.Where(l => l.Type == "Deduction"))
                s.Deductions.Add(new userDeduction { userid = s.Pay.userid, periodStart = s.Pay.payrollStart, periodEnd = s.Pay.payrollEnd, deductionDesc = l.loanDescription, dedType = "Deduction", SalaryDeductionId = l.paymentId, amount = l.Installment });
            CommPayrollTasks.updateNetSalary(s.Deductions, s.Lines, s.Pay, null, null);
            s.Company.totalPaid = s.Company.totalPaid - previousGross + s.Pay.grossPay;
        }

        /// <summary>
        /// loadPayroll for a stored slip: its lines and deductions, the employee's loans, a draft's gross in the company total,
        /// and the department's deductions for the next updatePayroll.
        /// </summary>
        private Slip Reopen(Slip s, DateTime start, DateTime end)
        {
            s.Company = CompanyPayroll(start, end);
            s.Log = Search(s.User.UserDepartment.PayrollDepartment.payrollThreshold, start, end).Single(l => l.userid == s.User.userId);
            s.Pay = logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId);
            s.Lines = new ObservableCollection<userPayrollPayment>(s.Pay.userPayrollPayments);
            s.Deductions = new ObservableCollection<userDeduction>(s.Pay.userDeductions);
            s.Loans = logic.getUserLoan(s.User.userId, true);
            if (!s.Pay.generatedDate.HasValue) s.Company.totalPaid += s.Pay.grossPay;
            s.Types = CommPayrollTasks.addSalaryDeductions(s.User.UserDepartment);
            return s;
        }

        /// <summary>btnPRSave2_Click's two paths and savePayroll, in the window's order.</summary>
        private void Save(Slip s, bool pending)
        {
            if (!pending)
            {
                s.Pay.generatedDate = DateTime.Now;
                Assert.True(logic.createUpdateCompanyPayroll(s.Company));
                s.Pay.companyPayrollId = s.Company.ID;
            }
            logic.createupdatePayrollSummary(s.Pay);
            logic.createUpdateUserPayment(s.Lines.ToList(), s.Pay.id);
            Assert.Equal(true, logic.createUpdateUserDeduction(s.Deductions.ToList(), s.Pay.id));
            if (!pending) Assert.True(logic.createUpdateUserPayrollYTD(s.Pay));
            s.Log.processed = pending ? "Saved" : "Yes";
            s.Log.PayrollId = s.Pay.id;
            logic.createUpdatePayrollLog(s.Log);
            if (!pending)
            {
                logic.createUpdateUser(s.User);
                foreach (var l in s.Loans.Where(l => l.Type == "Deduction"))
                {
                    l.TotalPayment += l.Installment;
                    l.Balance = l.LoanTotal - l.TotalPayment;
                }
                logic.createUpdateUserLoan(s.Loans);
            }
        }

        private Slip Processed(string name, DateTime start, DateTime end)
        {
            var s = Calculate(Employee(name), start, end);
            Save(s, false);
            return s;
        }

        /// <summary>deleteProcessedPayroll: a processed slip's gross comes off the company total; the slip and its deductions go.</summary>
        private void Delete(userPayrollSummary sel)
        {
            var undo = sel.userDeductions.Where(d => d.deductionid == null).ToList();
            var comp = logic.getCompanyPayroll(sel.payrollStart, sel.payrollEnd, company.CompanyId);
            if (comp != null && sel.generatedDate.HasValue) comp.totalPaid = comp.totalPaid - sel.grossPay;
            Assert.Equal("success", logic.deleteUserPayrollSummary(sel.id));
            Assert.True(logic.createUpdateCompanyPayroll(comp));
            logic.undoEmployeeDeduction(undo);
        }

        [Fact]
        public void NewPeriodListsItsEmployeesWithTheirHours()
        {
            DateTime start = new DateTime(2025, 3, 1), end = new DateTime(2025, 3, 31);
            var s = Calculate(Employee("listed"), start, end);
            var cycle = s.User.UserDepartment.PayrollDepartment.payrollThreshold;
            Assert.Equal(new object[] { 0, "listed", "No", 170M }, new object[] { s.Log.summaryId, s.Log.username, s.Log.processed, s.Log.totalHours });
            // Counted by days, one a row
            Selsanex.Database.Properties.Settings.Default.PayrollPeriod = "Days";
            Assert.Equal(17M, Search(cycle, start, end).Single().totalHours);
            Selsanex.Database.Properties.Settings.Default.PayrollPeriod = "Hours";

            // Processed from that row: the next search lists the stored log
            Save(s, false);
            var stored = Search(cycle, start, end).Single();
            Assert.Equal(new object[] { "Yes", s.Pay.id, 170M }, new object[] { stored.processed, stored.PayrollId, stored.totalHours });
        }

        [Fact]
        public void PayIsCalculatedForAnEmployeeAndPeriod()
        {
            var s = Calculate(Employee("calc"), new DateTime(2024, 5, 1), new DateTime(2024, 5, 31));
            Assert.Equal(new[] { "Base Pay:80000", "Overtime:7500", "Vacation:4000.00" }, s.Lines.Select(l => l.Description + ":" + l.Amount));
            // NHT is exempted; the car loan (a Deduction) is taken, not paid out
            Assert.Equal(new[] { "Ed. Tax", "HEART", "Income Tax", "NIS", "Car loan" }, s.Deductions.Select(d => d.deductionDesc));
            Assert.Equal(91500M, s.Pay.grossPay);
            Assert.Equal(91500M - 2058.75M - 22875M - 2745M - 500M, s.Pay.netPay);
            // The installment is taken; it counts on the loan when the payroll is processed
            Assert.Equal(2000M, s.Loans.Single().TotalPayment);
        }

        [Fact]
        public void DraftIsSavedAdjustedThenProcessed()
        {
            DateTime start = new DateTime(2024, 6, 1), end = new DateTime(2024, 6, 30);
            var s = Calculate(Employee("draft"), start, end);
            Save(s, true);
            Assert.Equal("Saved", logic.getPayrollLogSummary(start, end, company.CompanyId).Single(l => l.userid == s.User.userId).processed);

            // Reopened (loadPayroll takes the stored slip), adjusted with a bonus and recalculated (updatePayroll rebuilds deductions), processed
            var stored = logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId);
            Assert.Null(stored.generatedDate);
            s.Pay = stored;
            s.Lines = new ObservableCollection<userPayrollPayment>(stored.userPayrollPayments);
            s.Lines.Add(new userPayrollPayment { Description = "Bonus", Amount = 1000M, periodStart = stored.payrollStart, periodEnd = stored.payrollEnd, userId = stored.userid });
            s.Deductions = new ObservableCollection<userDeduction>(s.Deductions.Select(d => new userDeduction { userid = d.userid, periodStart = d.periodStart, periodEnd = d.periodEnd, deductionDesc = d.deductionDesc, dedType = d.dedType, deductionid = d.deductionid, SalaryDeductionId = d.SalaryDeductionId, amount = d.amount + 1M }));
            CommPayrollTasks.updateNetSalary(s.Deductions, s.Lines, s.Pay, null, null);
            Save(s, false);

            var done = logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId);
            Assert.NotNull(done.generatedDate);
            Assert.Equal(92500M, done.grossPay);
            Assert.Contains(done, logic.getUserPayrollSummary(start, end, company.CompanyId), new IdComparer());
            Assert.Equal(4, done.userPayrollPayments.Count);
            Assert.Equal(2059.75M, done.userDeductions.Single(d => d.deductionDesc == "Ed. Tax").amount);
            Assert.Equal(new[] { "Car loan:501.00", "Ed. Tax:2059.75", "Gross:92500.00", "Income Tax:22876.00", "NIS:2746.00" }, logic.getUserPayrollYTD(2024, s.User.userId).OrderBy(y => y.description).Select(y => y.description + ":" + y.amountYTD));
            Assert.Equal(2500M, logic.getUserLoan(s.User.userId, true).Single().TotalPayment);
        }

        private class IdComparer : IEqualityComparer<userPayrollSummary>
        {
            public bool Equals(userPayrollSummary a, userPayrollSummary b) => a.id == b.id;
            public int GetHashCode(userPayrollSummary a) => a.id;
        }

        [Fact]
        public void ProcessedSlipIsDeletedAndTheLoanReversed()
        {
            DateTime start = new DateTime(2024, 7, 1), end = new DateTime(2024, 7, 31);
            var s = Processed("undo", start, end);
            Assert.Equal(2500M, logic.getUserLoan(s.User.userId, true).Single().TotalPayment);

            var sel = logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId);
            var cycle = s.User.UserDepartment.PayrollDepartment.payrollThreshold;
            var row = Search(cycle, start, end).Single(l => l.userid == s.User.userId);
            // btnPayrollDel_Click: the slip is deleted, then the employee's row stored as not processed
            Delete(sel);
            row.processed = "No";
            logic.createUpdatePayrollLog(row);

            // The next search lists the stored row as not processed, so Process All takes him again
            var listed = Search(cycle, start, end).Single(l => l.userid == s.User.userId);
            Assert.Equal(new object[] { row.summaryId, "No" }, new object[] { listed.summaryId, listed.processed });
            Assert.Null(logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId));
            Assert.Empty(logic.getUserDeduction(sel.payrollStart, sel.payrollEnd, s.User.userId));
            Assert.Equal(0M, logic.getCompanyPayroll(sel.payrollStart, sel.payrollEnd, company.CompanyId).totalPaid);
            var loan = logic.getUserLoan(s.User.userId, false).Single();
            Assert.Equal(new decimal?[] { null, null }, new[] { loan.TotalPayment, loan.Balance });
        }

        [Fact]
        public void ProcessedPayrollIsReviewedByPeriod()
        {
            DateTime start = new DateTime(2024, 8, 1), end = new DateTime(2024, 8, 31);
            Processed("review1", start, end);
            Processed("review2", start, end);

            var period = logic.getPayrollSummary(company).Single(p => p.payrollStart == start);
            Assert.Equal(new object[] { 183000M, 2 * (91500M - 2058.75M - 22875M - 2745M - 500M), "Monthly" }, new object[] { period.grossPay, period.netPay, period.PayrollCycle });
            Assert.Single(logic.getPayrollSummary(start, end, company));

            // A deduction named ahead of the statutory ones takes the first pivot column
            var advance = new payrollDeduction { description = "Advance", dedType = "Deduction" };
            using (var db = fixture.Open()) { db.payrollDeductions.Add(advance); db.SaveChanges(); }
            try
            {
                var taxes = logic.getPayrollSummaryView(start, end, company.CompanyId);
                var deduction = taxes.Single(t => t.dedType == "Deduction");
                Assert.Equal(new decimal?[] { 4117.5M, 0M, 45750M, 0M, 5490M }, new decimal?[] { deduction.ED__Tax, deduction.HEART, deduction.Income_Tax, deduction.NHT, deduction.NIS });
                Assert.Equal(5490M, taxes.Single(t => t.dedType == "Contribution").HEART);
            }
            finally
            {
                using (var db = fixture.Open()) { db.payrollDeductions.Remove(db.payrollDeductions.Find(advance.deductionid)); db.SaveChanges(); }
            }
        }

        /// <summary>Runs a bank upload, answers getBankFile's save dialog with a fresh file name, and returns the lines written.</summary>
        private static string[] Written(Func<bool> upload)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Assert.True(DialogTests.Answer(upload, dialog =>
            {
                dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            }, out _));
            try { return File.ReadAllLines(path); }
            finally { File.Delete(path); }
        }

        [Fact]
        public void SalariesAndDeductionsArePaidThroughTheBank()
        {
            DateTime start = new DateTime(2024, 9, 1), end = new DateTime(2024, 9, 30);
            var s = Processed("bank", start, end);
            Save(Calculate(Employee("bank2", "002"), start, end), false);
            var toPay = logic.getUserPayrollSummary(start, end, company.CompanyId);
            Assert.Equal(new[] { "002", "077" }, toPay.Select(p => p.user.bankName).OrderBy(b => b));

            // NCB ELink takes the NCB (077) account only, and its debit line totals the rows written
            var elink = Written(() => SelsanexSharedServices.getBankUpload(toPay, BankUploadFileType.NCBElink, company));
            Assert.Equal(2, elink.Length);
            Assert.StartsWith((s.Pay.id + "").PadRight(6) + "bank", elink[0]);
            Assert.EndsWith("077 21   000445566        JMD     63321.25CR", elink[0]);
            Assert.EndsWith("077 00021123456789        JMD     63321.25DR", elink[1]);
            toPay.ForEach(p => p.PaymentGenerated = true);
            Assert.True(logic.MarkPayrollAsPaid(toPay));
            Assert.False(logic.MarkPayrollAsPaid(new List<userPayrollSummary> { new userPayrollSummary { id = -1, PaymentGenerated = true } }));
            Assert.True(logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId).PaymentGenerated);

            // A payee without an account number is left out of the rows, and of the count and total that balance them;
            // one with no account type is written as savings
            toPay.Single(p => p.user.bankName == "002").user.bankAccountNumber = null;
            toPay.Single(p => p.user.bankName == "077").user.AccountType = null;
            var jn = Written(() => SelsanexSharedServices.getBankUpload(toPay, BankUploadFileType.JNLive, company));
            Assert.Contains(",1,63321.25,JMD,", jn[1]);
            Assert.Single(jn, l => l.Contains(",445566,S,") && l.EndsWith(",077,21"));
            Assert.Equal("C,63321.25,63321.25,1,1,2", Written(() => SelsanexSharedServices.getBankUpload(toPay, BankUploadFileType.SagicorDirectAdvantage, company)).Last());

            var deductions = logic.getSalaryDeductions(start.FormatDateCode(), end.FormatDateCode());
            Assert.Equal(new decimal?[] { 500M, 500M }, deductions.Where(d => d.Institution == "Sagicor Bank").Select(d => d.amount));
            var rtgs = Written(() => SelsanexSharedServices.getBankUpload(deductions, BankUploadFileType.NCBRTGS, company));
            Assert.Equal(new[] { "010|00020|998877|Sagicor Bank |Deduct|500.00", "010|00020|998877|Sagicor Bank |Deduct|500.00" }, rtgs);
        }

        [Fact]
        public void DeletedDraftLeavesTheCompanyTotal()
        {
            DateTime start = new DateTime(2025, 5, 1), end = new DateTime(2025, 5, 31);
            Processed("kept", start, end);
            var draft = Calculate(Employee("dropped"), start, end);
            Save(draft, true);
            Delete(logic.getUserPayrollSummary(start, end, draft.User.userId, company.CompanyId));
            Assert.Null(logic.getUserPayrollSummary(start, end, draft.User.userId, company.CompanyId));
            Assert.Equal(91500M, logic.getCompanyPayroll(start.FormatDateCode(), end.FormatDateCode(), company.CompanyId).totalPaid);
        }

        #region Payroll run rules: company total, loan installments, draft rows, pro-rating

        [Fact]
        public void CompanyTotalHoldsTheGrossOfEachSlip()
        {
            DateTime start = new DateTime(2024, 10, 1), end = new DateTime(2024, 10, 31);
            var first = Calculate(Employee("total1"), start, end);
            first.Lines.Add(new userPayrollPayment { Description = "Phone", Amount = 2000M, TaxExempt = true });
            Recalculate(first);
            Save(first, false);
            // A draft reopened, recalculated and processed
            var second = Calculate(Employee("total2"), start, end);
            Save(second, true);
            Recalculate(Reopen(second, start, end));
            Save(second, false);
            Assert.Equal(93500M + 91500M, logic.getCompanyPayroll(start.FormatDateCode(), end.FormatDateCode(), company.CompanyId).totalPaid);
        }

        [Fact]
        public void LoanInstallmentCountsOnceWhateverTheRecalculations()
        {
            DateTime start = new DateTime(2024, 11, 1), end = new DateTime(2024, 11, 30);
            var s = Calculate(Employee("recalc"), start, end);
            Recalculate(s);
            Recalculate(s);
            Save(s, false);
            var loan = logic.getUserLoan(s.User.userId, true).Single();
            Assert.Equal(new decimal?[] { 2500M, 7500M }, new[] { loan.TotalPayment, loan.Balance });
        }

        [Fact]
        public void ProcessedDraftCountsItsLoanAndItsLogHoldsThePayroll()
        {
            DateTime start = new DateTime(2024, 12, 1), end = new DateTime(2024, 12, 31);
            var s = Calculate(Employee("drafted"), start, end);
            Save(s, true);
            Assert.Equal(s.Pay.id, logic.getPayrollLogSummary(start, end, company.CompanyId).Single(l => l.userid == s.User.userId).PayrollId);
            Save(Reopen(s, start, end), false);
            Assert.Equal(2500M, logic.getUserLoan(s.User.userId, true).Single().TotalPayment);
        }

        [Fact]
        public void ResavedDraftKeepsEmployeeAndEmployerRows()
        {
            DateTime start = new DateTime(2025, 1, 1), end = new DateTime(2025, 1, 31);
            var s = Calculate(Employee("nisboth"), start, end);
            // NIS taken from the employee and paid by the employer: one description, two types
            s.Deductions.Add(new userDeduction { userid = s.User.userId, periodStart = s.Pay.payrollStart, periodEnd = s.Pay.payrollEnd, deductionDesc = "NIS", dedType = "Contribution", amount = 2700M });
            Save(s, true);
            Save(Reopen(s, start, end), true);
            var nis = logic.getUserPayrollSummary(start, end, s.User.userId, company.CompanyId).userDeductions.Where(d => d.deductionDesc == "NIS");
            Assert.Equal(new[] { "Contribution:2700.00", "Deduction:2745.00" }, nis.Select(d => d.dedType + ":" + d.amount).OrderBy(d => d));
        }

        [Fact]
        public void DraftReopenedInAFreshWindowKeepsItsStatutoryDeductions()
        {
            DateTime start = new DateTime(2025, 4, 1), end = new DateTime(2025, 4, 30);
            var draft = Calculate(Employee("reopened"), start, end);
            Save(draft, true);
            // A fresh window: loadPayroll's draft path, then updatePayroll
            var s = Reopen(new Slip { User = draft.User }, start, end);
            Recalculate(s);
            Assert.Equal(new[] { "Ed. Tax", "HEART", "Income Tax", "NIS", "Car loan" }, s.Deductions.Select(d => d.deductionDesc));
            Assert.Equal(91500M - 2058.75M - 22875M - 2745M - 500M, s.Pay.netPay);
        }

        [Fact]
        public void ProRatingScalesTheBasePay()
        {
            // A salaried department paying 220,000 for 22 days; btnUpdateProRate_Click for 18 days
            var dept = new UserDepartment { hourlyrate = 220000M, regularhours = 22, PayrollDepartment = new PayrollDepartment { SalaryBased = true } };
            var pay = new userPayrollSummary { paymentamount = dept.hourlyrate };
            var lines = new ObservableCollection<userPayrollPayment>();
            CommPayrollTasks.AddBaseOTandBonus(true, dept, new payrollThreshold { CalculatedBy = "Days" }, lines, new DateTime(2025, 2, 1), new DateTime(2025, 2, 28), pay);
            var perRate = dept.hourlyrate / dept.regularhours;
            lines.Where(l => l.Description == "Base Pay").ForEachIn(l => l.Amount = perRate * 18);
            CommPayrollTasks.updateNetSalary(new ObservableCollection<userDeduction>(), lines, pay, null, null);
            Assert.Equal(180000M, pay.grossPay);
        }

        #endregion

        [Fact]
        public void InstitutionsAndEmployeeDeductionsAreKept()
        {
            var u = Employee("loans");
            var vm = new DeductionsViewModel(company);
            vm.NewCompanyDeductionCommand.Execute(null);
            vm.gCompanyDeduction.Institution = "JN Bank";
            vm.gCompanyDeduction.Description = "Loan";
            vm.gCompanyDeduction.BankCode = "003";
            vm.SaveCompanyDeductionCommand.Execute(null);
            var institution = vm.CompanyDeductionCollection.Single(c => c.Institution == "JN Bank");

            vm.NewDeductionCommand.Execute(null);
            vm.SalaryDeductionPayment = new userPayment { loanDescription = "JN Bank Loan", LoanTotal = 3000M, TotalPayment = 3000M, Installment = 300M, Type = "Deduction", ActiveStatus = true };
            vm.SelectedUser = "loans loans Brown";
            vm.SaveSalaryDeductionCommand.Execute("Save");
            var saved = vm.SalaryDeductionList.Single(p => p.loanDescription == "JN Bank Loan");
            Assert.Equal(institution.Id, saved.CompanyDeductionId);

            // Paid in full: no longer outstanding; the car loan still is, until it is stopped
            Assert.Equal("Car loan", logic.getUserLoan(u.userId, true).Single().loanDescription);
            vm.SalaryDeductionPayment = logic.getUserLoan(u.userId, true).Single();
            vm.StopDeductionsCommand.Execute(null);
            Assert.Empty(logic.getUserLoan(u.userId, true));
        }

        [Fact]
        public void InstitutionPickedFromTheListIsEdited()
        {
            var vm = new DeductionsViewModel(company);
            vm.NewCompanyDeductionCommand.Execute(null);
            vm.gCompanyDeduction.Institution = "Victoria Mutual";
            vm.gCompanyDeduction.Description = "Mortgage";
            vm.gCompanyDeduction.AccountName = "VMBS";
            vm.SaveCompanyDeductionCommand.Execute(null);

            // dgCompanyDeduction's selection, then Edit and Save
            vm.SelectedCompanyDeduction = vm.CompanyDeductionCollection.Single(c => c.Institution == "Victoria Mutual");
            vm.EditCompanyDeductionCommand.Execute(null);
            vm.gCompanyDeduction.BankCode = "004";
            vm.gCompanyDeduction.AccountName = "VMBS Mortgages";
            vm.SaveCompanyDeductionCommand.Execute(null);
            var stored = new DeductionsViewModel(company).CompanyDeductionCollection.Single(c => c.Institution == "Victoria Mutual");
            Assert.Equal(new[] { "004", "VMBS Mortgages" }, new[] { stored.BankCode, stored.AccountName });
        }
    }
}
