using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selsanex.CloudPayroll;
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared;
using Selsanex.Shared.Logic;
using Selsanex.Shared.Services;
using Selsanex.Shared.ViewModels.Payroll;
using Microsoft.Win32;
using Xunit;
using logic = Selsanex.CloudPayroll.logic;

namespace Selsanex.Tests
{
    /// <summary>
    /// The cloud payroll's setup jobs through the calls its windows make.
    /// </summary>
    [Collection("Database")]
    public class PayrollSetupTests
    {
        private readonly DatabaseFixture fixture;

        public PayrollSetupTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
            Settings.Default.MachineType = "None";
            // The licence database (SelsanexEntities) beside the run's database
            var licence = new SqlConnectionStringBuilder(Settings.Default.SelsanexDb);
            // The licence catalog is the run's catalog name with "License" appended.
            licence.InitialCatalog += "License";
            Settings.Default.SelsanexDbCon = licence.ConnectionString;
        }

        /// <summary>Waits for what an async void method saves.</summary>
        private static T Eventually<T>(Func<T> read, Func<T, bool> done)
        {
            // Polls at most 100 times, 100 ms apart (about 10 s). It then returns the last read
            // even if not done, so the caller's assert shows what was found.
            for (int i = 0; i < 100 && !done(read()); i++) Thread.Sleep(100);
            return read();
        }

        /// <summary>The licence wizard's Company tab (CloudLicenseWin.btnLicCompany_Click).</summary>
        private static async Task<Company> Register(string name)
        {
            var company = new Company { CompanyName = name, CompanyEmail = "office@example.com", RenewalDate = DateTime.Now, GracePeriod = 30, UnitsUsed = 1, MaxUnits = 1 };
            // An existing licence for the company is reused, so registering again does not make a
            // second one.
            var license = await LicenseLogic.getLicense(company) ?? LicenseLogic.createLicense(company);
            company.LicenseKey = license.LicenseKey;
            Assert.Equal("success", await logic.createUpdateCompanyInfo(company));
            return company;
        }

        private static payrollThreshold Cycle(Company company, string period)
        {
            // The threshold is read back after saving to get its stored ID and PeriodPaidBy.
            logic.createUpdateThreshold(new payrollThreshold { Period = period, CalculatedBy = "Hours", DaysInPayroll = 5, Year = DateTime.Now.Year }, company);
            return logic.getPayrollThreshold(company, DateTime.Now.Year).Single(t => t.Period == period);
        }

        private static user Employee(Company company, string username, string password)
        {
            // Only the hash is stored; login checks the plain password against it.
            var u = new user { username = username, firstname = "F" + username, lastname = "L" + username, Deleted = "No", CompanyId = company.CompanyId, password = logic.hashPassword(password), isLocked = false };
            Assert.Equal("success", logic.createUpdateUser(u));
            return u;
        }

        [Fact]
        public async Task CompanyRegistersChoosesAPaidPlanAndActivatesItsKey()
        {
            var company = await Register("Blue Mountain Coffee");
            var license = await LicenseLogic.getLicense(company);
            // A new licence starts inactive with a 30-day grace period. Its CompanyKey is the
            // first 7 characters of the licence key.
            Assert.Equal(new object[] { false, 30, company.LicenseKey.ToString().Substring(0, 7) }, new object[] { license.LicenseStatus, license.GracePeriod, license.CompanyKey });

            // Plan tab: Growth, 20 staff; Key tab: the gate asks billing, paid here only through the test hook
            license.UserLimit = 20; license.CycleLimit = 999999999; license.PayrollPlan = "Growth"; license.SubscriptionId = "sub_test";
            // PaidForTests is static and is cleared in finally; the unpaid-licence test relies on
            // billing refusing.
            SubscriptionCore.PaidForTests = true;
            try
            {
                Assert.True(SubscriptionCore.ValidStripeSubscription(license.SubscriptionId, SubscriptionCore.PayrollPrice));
                // ModConString reads the activation setting back at restart, keyed by the licence
                // key.
                localConfig.createUpdateSystemSetting(new SystemSettings { activated = "Yes", settingsDescription = company.LicenseKey.ToString(), settingsName = "Cloud License", Deleted = "No" });
                license.LicenseStatus = true;
                LicenseLogic.updateLicense(license);
            }
            finally { SubscriptionCore.PaidForTests = false; }

            // Restart: the key comes back from the local settings and finds the company and its licence
            Settings.Default.CloudLicense = string.Empty;
            localConfig.ModConString(true);
            var current = logic.getCompanyInfo();
            Assert.Equal("Blue Mountain Coffee", current.CompanyName);
            // The licence update may finish after the call returns, so the read is retried until
            // it shows active.
            var stored = Eventually(() => LicenseLogic.getLicense(current).Result, l => l.LicenseStatus);
            Assert.Equal(new object[] { true, "Growth", 20 }, new object[] { stored.LicenseStatus, stored.PayrollPlan, stored.UserLimit });
            var valid = await EULA.validateLicense(current, true);
            Assert.True(valid.Valid);
            // Registration set RenewalDate a moment earlier. With 30 days' grace, less than 30
            // full days remain, so the message reads 29.
            Assert.StartsWith("Your License expires in 29Days", valid.Message);
        }

        [Fact]
        public async Task LicenceChecksRefuseUnpaidUnknownAndExpiredLicences()
        {
            var company = await Register("Ocho Rios Tours");
            var license = await LicenseLogic.getLicense(company);
            // A newly created licence carries no paid subscription.
            Assert.False(SubscriptionCore.ValidStripeSubscription(license.SubscriptionId, license.PayrollPlan));

            // A key that is no GUID gives a blank company, an unknown key none: both go to the EULA wizard,
            // whose Existing Account (CloudLicenseWin.btnServerContinue_Click) answers both with its message
            Settings.Default.CloudLicense = "ABCD-1234";
            // A key that is not a GUID gives a company with no key and id 0. A well-formed but
            // unknown GUID gives null.
            Assert.Equal(new object[] { null, 0 }, new object[] { logic.getCompanyInfo().LicenseKey, logic.getCompanyInfo().CompanyId });
            Settings.Default.CloudLicense = Guid.NewGuid().ToString();
            Assert.Null(logic.getCompanyInfo());
            Assert.Null(await LicenseLogic.getLicense(new Company { LicenseKey = Guid.NewGuid() }));

            // 31 days past renewal is beyond the 30-day grace; 3 days ahead is within it.
            company.RenewalDate = DateTime.Now.AddDays(-31);
            var expired = await EULA.validateLicense(company, true);
            Assert.False(expired.Valid);
            Assert.StartsWith("Your License has expired", expired.Message);
            company.RenewalDate = DateTime.Now.AddDays(3);
            Assert.True((await EULA.validateLicense(company, true)).Valid);
            // A company with no licence key never validates.
            Assert.False((await EULA.validateLicense(new Company { CompanyName = "No key" }, true)).Valid);
        }

        [Fact]
        public async Task CompaniesUnderOneKeyAreListedAndAnotherIsAdded()
        {
            var first = await Register("Negril Hotel");
            var license = await LicenseLogic.getLicense(first);
            // Add Company (CloudLicenseWin with addCompany): billing refuses the add-on; the company is saved under the key
            Assert.ThrowsAny<Exception>(() => SubscriptionCore.UpdateStripeSubscription(SubscriptionCore.MultiCompanyAddOn, license.SubscriptionId, 2));
            var second = new Company { CompanyName = "Negril Spa", LicenseKey = license.LicenseKey, RenewalDate = license.RenewalDate, GracePeriod = license.GracePeriod, UnitsUsed = 1, MaxUnits = 1 };
            Assert.Equal("success", await logic.createUpdateCompanyInfo(second));

            // Sorted because the listing order is not asserted.
            Assert.Equal(new[] { "Negril Hotel", "Negril Spa" }, logic.getCompanyInfo(first.LicenseKey).Select(c => c.CompanyName).OrderBy(n => n));
        }

        [Fact]
        public async Task LogInChecksThePasswordAndCarriesRolesLockAndLastPc()
        {
            var u = Employee(await Register("Spanish Town Bakery"), "mreid", "s3cret");
            // Roles are separate rows, added after the user exists.
            logic.createUpdateUser(new UserRole { userId = u.userId, role = "Admin", Deleted = "No" });

            var found = logic.login("mreid", "s3cret");
            Assert.Equal(u.userId, found.userId);
            Assert.Equal(new[] { "Admin" }, found.UserRoles.Select(r => r.role));
            // A wrong password returns null rather than throwing.
            Assert.Null(logic.login("mreid", "wrong"));

            // The window stores the login; a second PC then sees it logged in elsewhere
            found.isLoggedIn = true; found.lastLoggedInPC = "TILL-2"; found.isLocked = true;
            // logInOutUser stores the login flag, the PC and the lock. The next login still
            // returns the user while isLocked is true.
            logic.logInOutUser(found);
            var again = logic.login("mreid", "s3cret");
            Assert.Equal(new object[] { true, "TILL-2", true }, new object[] { again.isLoggedIn, again.lastLoggedInPC, again.isLocked });

            // The built-in account's role is the one every access check reads
            Assert.Equal(new[] { "SysAd" }, logic.login("selsanex", "<admin-password>").UserRoles.Select(r => r.role));
        }

        [Fact]
        public async Task EmployeeIsSavedWithRolesCycleAccessAndAPasswordReset()
        {
            var company = await Register("Montego Bay Freight");
            var cycle = Cycle(company, PayrollCycle.Weekly);

            // UserWindow Save: audit, user, then its roles (a cycle's access is a role named after it)
            logic.AddPayrollLog(new PayrollAuditLog { Action = "AddUser", DateChanged = DateTime.Now, ActionedBy = "admin", ActionResult = "kcampbell" });
            var u = Employee(company, "kcampbell", "first");
            // With no TRN given, one is generated as USER followed by four digits.
            Assert.Matches("^USER[0-9]{4}$", u.trn);
            // A cycle's access role is its PeriodPaidBy, the period with its CalculatedBy in
            // brackets, e.g. "Weekly(Hours)".
            foreach (var role in new[] { "Supervisor", cycle.PeriodPaidBy })
                logic.createUpdateUser(new UserRole { userId = u.userId, role = role, Deleted = "No" });
            logic.deleteUserRole(u.userId, "Supervisor");
            Assert.Equal(new[] { "Weekly(Hours)" }, logic.getUserRoles(u.userId).Select(r => r.role));

            // Reset takes the grid's row; Delete only marks it
            var row = logic.getCompanyInfo(company.CompanyId).users.Single();
            row.password = logic.hashPassword("second");
            Assert.Equal("success", logic.createUpdateUser(row));
            Assert.Equal(u.userId, logic.login("kcampbell", "second").userId);
            // Deleted "Yes" is only a mark, yet both login and getUser then return null.
            row.Deleted = "Yes";
            logic.createUpdateUser(row);
            Assert.Null(logic.login("kcampbell", "second"));
            Assert.Null(logic.getUser(u.userId));
        }

        [Fact]
        public async Task PayCyclesTakeTheThresholdPerPeriodUpToTheCycleLimit()
        {
            var company = await Register("Mandeville Dairy");
            // The view model allows at most 2 pay cycles.
            var vm = new PayrollSetupViewModel(company, 2);

            vm.NewThresholdCommand.Execute(null);
            vm.ThresholdValue = PayrollCycle.Weekly;
            // A new weekly threshold is the yearly income-tax threshold / 52, e.g. 1,700,088 / 52
            // = 32,694.
            Assert.Equal(SelsanexSharedServices.getIncomeTaxThreshold() / 52, vm.SelectedThreshold.Amount);
            vm.SelectedThreshold.Period = PayrollCycle.Weekly; vm.SelectedThreshold.CalculatedBy = "Hours";
            vm.SaveThresholdCommand.Execute(null);
            // Edited to exclude weekends, the cycle reads back so
            vm.SelectedThreshold = vm.thresholdCollection.Single();
            vm.SelectedThreshold.excludeWeekends = true;
            vm.SaveThresholdCommand.Execute(null);
            Assert.True(logic.getPayrollThreshold(company, DateTime.Now.Year).Single().excludeWeekends);
            vm.NewThresholdCommand.Execute(null);
            vm.ThresholdValue = PayrollCycle.Fortnightly;
            vm.SelectedThreshold.Period = PayrollCycle.Fortnightly; vm.SelectedThreshold.CalculatedBy = "Days";
            vm.SaveThresholdCommand.Execute(null);
            Assert.Equal(new[] { "Fortnightly(Days)", "Weekly(Hours)" }, vm.thresholdCollection.Select(t => t.PeriodPaidBy).OrderBy(p => p));

            // At the limit a third is not saved
            vm.NewThresholdCommand.Execute(null);
            // The limit of 2 is reached, so this save leaves the count at 2.
            vm.SelectedThreshold.Period = PayrollCycle.Monthly;
            vm.SaveThresholdCommand.Execute(null);
            Assert.Equal(2, logic.getPayrollThreshold(company, DateTime.Now.Year).Count);

            vm.SelectedThreshold = vm.thresholdCollection.Single(t => t.Period == PayrollCycle.Fortnightly);
            vm.DeleteThresholdCommand.Execute(null);
            Assert.Equal(new[] { "Weekly(Hours)" }, vm.thresholdCollection.Select(t => t.PeriodPaidBy));
        }

        [Fact]
        public async Task DeductionTypesPaymentsAndOptionsAreSavedFromTheSettingsPanel()
        {
            var company = await Register("Port Antonio Farms");
            var cycle = Cycle(company, PayrollCycle.Monthly);
            // 999999 puts no practical limit on cycles.
            var vm = new PayrollSetupViewModel(company, 999999);

            vm.NewDeductionCommand.Execute(null);
            vm.SelectedPayrollDeduction.description = "Union Dues";
            vm.IsEmployee = true;
            // Employee and dollar give type "Deduction", with the amount in dollar and 0 in
            // percentage.
            vm.IsDollar = true;
            vm.deductionAmount = 250M;
            vm.SaveDeductionCommand.Execute(null);
            var dues = vm.deductionCollection.Single(d => d.description == "Union Dues");
            Assert.Equal(new object[] { "Deduction", 250M, 0M }, new object[] { dues.dedType, dues.dollar, dues.percentage });
            // Switched to a percentage, the amount goes to the percentage alone
            vm.SelectedPayrollDeduction = dues;
            // The setters write straight onto the selected deduction, with no save needed, and
            // zero the other field.
            vm.IsPercentage = true;
            vm.deductionAmount = 5M;
            Assert.Equal(new object[] { 0M, 5M }, new object[] { dues.dollar, dues.percentage });

            vm.NewPaymentCommand.Execute(null);
            // Choosing the pay cycle stores its ID on the payment.
            vm.SelectedPayCycle = vm.thresholdCollection.Single();
            vm.SelectedPayrollPayment.Description = "Travel";
            vm.PaymentAmount = 1500M;
            // Rate based puts the amount in Rate and leaves Amount at 0.
            vm.RateBased = true;
            vm.SavePaymentCommand.Execute(null);
            var travel = vm.paymentCollection.Single();
            Assert.Equal(new object[] { "Travel", 1500M, 0M, cycle.ID }, new object[] { travel.Description, travel.Rate, travel.Amount, travel.thresholdId });
            vm.DeletePaymentCommand.Execute(null);
            Assert.Empty(vm.paymentCollection);
            vm.SelectedPayrollDeduction = dues;
            vm.DeleteDeductionCommand.Execute(null);
            Assert.DoesNotContain(vm.deductionCollection, d => d.description == "Union Dues");

            // Central options under the names CentralConfig reads
            vm.HeartApplied = !vm.HeartApplied;
            bool heart = vm.HeartApplied;
            vm.OnlineAttendance = true;
            vm.OnlineAttendanceCommand.Execute(null);
            vm.PayslipAttachName = "Pay Advice";
            vm.PayslipAttachmentCommand.Execute(null);
            // The local copies are set to the opposite values, so only the load can bring back the
            // saved ones.
            Settings.Default.OnlineAttendance = !heart; Settings.Default.HeartApplied = !heart; Settings.Default.PayslipAttachName = "Payslip";
            CentralConfig.loadCentralSettings();
            Assert.Equal(new object[] { true, heart, "Pay Advice" }, new object[] { Settings.Default.OnlineAttendance, Settings.Default.HeartApplied, Settings.Default.PayslipAttachName });
        }

        [Fact]
        public async Task NewDepartmentRateMovesOnlyEmployeesOnTheOldRate()
        {
            var company = await Register("Savanna Sugar");
            var cycle = Cycle(company, PayrollCycle.Weekly);
            var cutting = new PayrollDepartment { Department = "Cutting", hourlyrate = 500M, overtimerate = 750M, bonusrate = 0M, regularhours = 40, ThresholdId = cycle.ID, CompanyId = company.CompanyId };
            // A task department has no ThresholdId, yet it is listed under the cycle.
            var loads = new PayrollDepartment { Department = "Cane Loads", IsTaskDepartment = true, hourlyrate = 80M, CompanyId = company.CompanyId };
            Assert.True(logic.createUpdatePayrollDepartment(cutting));
            Assert.True(logic.createUpdatePayrollDepartment(loads));
            Assert.Equal(new[] { "Cane Loads", "Cutting" }, logic.getPayrollDepartment(cycle.ID, company).Select(d => d.Department).OrderBy(d => d));

            var onRate = Employee(company, "dgrant", "x");
            var ownRate = Employee(company, "pgreen", "x");
            logic.createUpdateUserDepartment(new UserDepartment { UserId = onRate.userId, DepartmentId = cutting.payrollid, hourlyrate = 500M, overtimerate = 750M, regularhours = 40 });
            // dgrant is on the department's 500; pgreen has an own rate of 650.
            logic.createUpdateUserDepartment(new UserDepartment { UserId = ownRate.userId, DepartmentId = cutting.payrollid, hourlyrate = 650M, overtimerate = 750M, regularhours = 40 });

            // Only the employee on the old 500 moves to 550. Overtime (800) and regular hours (44)
            // follow for both.
            Assert.True(logic.createUpdatePayrollDepartment(new PayrollDepartment { payrollid = cutting.payrollid, Department = "Cutting", hourlyrate = 550M, overtimerate = 800M, bonusrate = 0M, regularhours = 44, ThresholdId = cycle.ID, CompanyId = company.CompanyId }));
            Assert.Equal(new decimal?[] { 550M, 800M, 650M, 800M }, new[] { onRate, ownRate }.SelectMany(u => { var d = logic.getUserDepartment(u.userId); return new[] { d.hourlyrate, d.overtimerate }; }));
            Assert.Equal(44, logic.getUserDepartment(ownRate.userId).regularhours);

            // The deleted department drops out of the cycle's list.
            Assert.True(logic.deletePayrollDepartment(loads));
            Assert.Equal(new[] { "Cutting" }, logic.getPayrollDepartment(cycle.ID, company).Select(d => d.Department));
        }

        [Fact]
        public async Task EmployeeIsAssignedWithTheDepartmentRatesMovedAndExempted()
        {
            var company = await Register("Falmouth Fisheries");
            var cycle = Cycle(company, PayrollCycle.Fortnightly);
            var boats = new PayrollDepartment { Department = "Boats", hourlyrate = 600M, overtimerate = 900M, bonusrate = 5M, regularhours = 80, ThresholdId = cycle.ID, CompanyId = company.CompanyId };
            var market = new PayrollDepartment { Department = "Market", hourlyrate = 450M, regularhours = 80, ThresholdId = cycle.ID, CompanyId = company.CompanyId };
            logic.createUpdatePayrollDepartment(boats);
            logic.createUpdatePayrollDepartment(market);
            // A 1 % deduction that the exemption below must remove.
            logic.createUpdatePayrollDeduction(new payrollDeduction { description = "Falmouth Levy", dedType = "Deduction", percentage = 1M, dollar = 0M });
            var u = Employee(company, "tbailey", "x");

            // ADD TO DEPARTMENT: a new assignment copies the department's rates, a move keeps the employee's own
            var picked = logic.getAllUsers(company).Single();
            // An employee with no department gives null.
            Assert.Null(logic.getUserDepartment(picked.userId));
            // A new assignment copies the department's rates onto the employee.
            logic.createUpdateUserDepartment(new UserDepartment { UserId = picked.userId, DepartmentId = boats.payrollid, regularhours = boats.regularhours, bonusrate = boats.bonusrate, hourlyrate = boats.hourlyrate, overtimerate = boats.overtimerate });
            var ud = logic.getUserDepartment(u.userId);
            // Moving to Market keeps the 600 hourly rate, not Market's 450.
            ud.DepartmentId = market.payrollid;
            ud.Exemptions = "Falmouth Levy";
            logic.createUpdateUserDepartment(ud);

            var moved = logic.getUserDepartments(market.payrollid).Single();
            Assert.Equal(new object[] { 600M, "tbailey", "Market" }, new object[] { moved.hourlyrate, moved.user.username, moved.Department });
            // Exemptions are matched by deduction description in a comma-separated list.
            Assert.DoesNotContain(CommPayrollTasks.addSalaryDeductions(moved), d => d.description == "Falmouth Levy");
            // Typed into the grid with a space after the comma, the exemption still holds
            Assert.DoesNotContain(CommPayrollTasks.addSalaryDeductions(new UserDepartment { Exemptions = "NHT, Falmouth Levy" }), d => d.description == "Falmouth Levy");

            logic.deleteUserDepartment(moved);
            Assert.Empty(logic.getUserDepartments(market.payrollid));
        }

        #region Fresh install, payroll options after a restart, forms that store what they show

        [Fact]
        public void NewLocalDatabaseHoldsTheVersionTheStartReads()
        {
            var lite = ConfigurationManager.ConnectionStrings["LiteDb"];
            string kept = lite.ConnectionString;
            // EF creates a fresh local database under the changed name. The connection string is
            // process-wide, so it is restored in finally.
            lite.ConnectionString = kept.Replace("Lite;", "LiteNew;");
            try
            {
                // CloudParentWindow.Window_Loaded, on a LiteDb EF has just created
                var ver = localConfig.getVersion();
                // A newly created database reports version 0, rounded to 5 places as the start
                // does.
                Settings.Default.Version = Math.Round(Convert.ToDouble(ver.Version), 5);
                Assert.Equal(0d, Settings.Default.Version);
            }
            finally { lite.ConnectionString = kept; }
        }

        [Fact]
        public async Task EulaKeyComesFromTheSettingsAndAcceptingMailsTheAgreement()
        {
            // CloudParentWindow.checkEULA: the key from the registry settings, then the wizard shows the agreement
            var keyname = Settings.Default.RegistryNode.Split(',')[0];
            // The path joins the first two parts of RegistryRoot with both parts of RegistryNode.
            var key = Settings.Default.RegistryRoot.Split(',')[0] + "\\" + Settings.Default.RegistryRoot.Split(',')[1] + "\\" + keyname + "\\" + Settings.Default.RegistryNode.Split(',')[1];
            Registry.SetValue(key, "Accepted", "False");
            Assert.Equal("False", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Selsanex\CloudPayroll", "Accepted", null));
            Assembly program = typeof(logic).Assembly;
            // Manifest resource names are the assembly's namespace followed by the file name.
            Assert.NotNull(program.GetManifestResourceStream("Selsanex.CloudPayroll.SelsanexEULA.rtf"));

            // Accepted: the agreement goes out from the company's own account
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (fixture.OwnStore("Eula"))
                try
                {
                    var company = new Company { CompanyName = "Treasure Beach Inn", LicenseKey = Guid.NewGuid(), CompanyEmail = "office@tbi.example", CompanySmpt = "127.0.0.1", CompanyServerPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString(), CompanyPassword2 = "No" };
                    await logic.createUpdateCompanyInfo(company);
                    // Existing Account (CloudLicenseWin.btnServerContinue_Click): the key finds the company, whose e-mail the result takes
                    Settings.Default.CloudLicense = company.LicenseKey.ToString().ToUpper();
                    string email = logic.getCompanyInfo().CompanyEmail;
                    Settings.Default.AlertEmailCustom = true;
                    Registry.SetValue(key, "Accepted", "True");
                    var ress = program.GetManifestResourceStream("Selsanex.CloudPayroll.SelsanexEULA.pdf");
                    var bytes = new byte[ress.Length];
                    ress.Read(bytes, 0, (int)ress.Length);
                    ress.Close();
                    EmailService.InitEmailService(company);
                    Task<MimeKit.MimeMessage> received = ServicesTests.ReceiveMail(listener);
                    // Recipients are one comma-separated string; the space after the comma must
                    // not end up in the second address.
                    Assert.True(await EmailService.sendMail("licensing@vendor.example, " + email, bytes, "Selsanex License Agreement", "Selsanex Agreement.pdf", "Accepted License Agreement"));
                    // The bytes start with the PDF header, so the embedded agreement was read.
                    Assert.StartsWith("%PDF", Encoding.ASCII.GetString(bytes));
                    Assert.Equal(new[] { "licensing@vendor.example", "office@tbi.example" }, (await received).To.Mailboxes.Select(m => m.Address));
                    Assert.Equal("Selsanex Agreement.pdf", Assert.IsType<MimeKit.MimePart>(Assert.Single((await received).Attachments)).FileName);
                }
                finally { listener.Stop(); Settings.Default.AlertEmailCustom = false; }
        }

        [Fact]
        public async Task PanelOptionsAreBackAfterTheStartsLoads()
        {
            var vm = new PayrollSetupViewModel(await Register("Runaway Bay Resort"), 999999);
            // Settings panel: flexi time is written on the toggle, the OT rate and payslip limit by their commands
            Settings.Default.FlexyTimeOT = false;
            vm.FlexyTimeOT = true;
            vm.SingleOTRate = true;
            vm.SingleOTRateCommand.Execute(null);
            vm.LimitPayslip = true;
            vm.LimitPayslipCommand.Execute(null);

            // Restart: the settings hold their defaults until CloudParentWindow.Window_Loaded loads them
            Settings.Default.FlexyTimeOT = Settings.Default.SingleOTRate = Settings.Default.LimitPayslip = false;
            localConfig.ModConString(true);
            CentralConfig.loadCentralSettings();
            Assert.Equal(new[] { true, true, true }, new[] { Settings.Default.FlexyTimeOT, Settings.Default.SingleOTRate, Settings.Default.LimitPayslip });
        }

        [Fact]
        public async Task CustomEmailSavesTheTypedPasswordWithTheCompany()
        {
            var company = await Register("Discovery Bay Marina");
            var vm = new PayrollSetupViewModel(company, 999999);
            // Company tab: the password box puts what is typed on the company, SAVE EMAIL saves it
            vm.gCompany.CompanyPassword1 = "smtp-s3cret";
            vm.CustomEmailCommand.Execute(null);
            // The password is saved asynchronously, so the read is polled until it appears.
            Assert.Equal("smtp-s3cret", Eventually(() => logic.getCompanyInfo(company.CompanyId).CompanyPassword1, p => p != null));
        }

        [Fact]
        public async Task EmployeeFormStoresItsEmailTaxAndBankDetails()
        {
            var u = Employee(await Register("Lucea Mills"), "abrown", "x");
            // UserWindow edit: the form is loaded from the user, populateUser copies the boxes back, Save stores them
            var edit = logic.getUser(u.userId);
            // Every field the form copies back is changed, so each must round-trip through the
            // save.
            edit.EmailAddress = "abrown@lucea.example"; edit.trnActual = "123456789"; edit.nisNumber = "B123456"; edit.isLocked = true;
            edit.bankName = "077"; edit.bankAccountName = "21"; edit.bankAccountNumber = "445566"; edit.CheckDigit = "9"; edit.AccountType = "Savings";
            Assert.Equal("success", logic.createUpdateUser(edit));
            var back = logic.getUser(u.userId);
            Assert.Equal(new object[] { "abrown@lucea.example", "123456789", "B123456", true, "077", "21", "445566", "9", "Savings" },
                new object[] { back.EmailAddress, back.trnActual, back.nisNumber, back.isLocked, back.bankName, back.bankAccountName, back.bankAccountNumber, back.CheckDigit, back.AccountType });
        }

        #endregion
    }
}
