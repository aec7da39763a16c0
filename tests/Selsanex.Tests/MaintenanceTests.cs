using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using NorraZo.Db;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Db.Models.SelsanexWH;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Logic.Connection;
using Selsanex.Shared.Services;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class MaintenanceTests
    {
        private readonly DatabaseFixture fixture;

        public MaintenanceTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task HelpDeskTicketIsPostedWithTheKeyAndAFailureIsFalse()
        {
            using (var desk = new HttpStandIn())
            {
                desk.Answer("/api/v2/tickets", 201, "{}");
                Settings.Default.HelpAPIScheme = "http://";
                Settings.Default.HelpAPIDomain = desk.Url.Substring("http://".Length).TrimEnd('/');
                Settings.Default.HelpAPIPath = "/api/v2/tickets";
                Settings.Default.HelpAPIKey = "desk-key";
                Assert.True(await common.sendFeedback("ann@example.com", "Ann \"Jo\" Lee", "Payslip", "Line one\r\nLine two"));
                var ticket = desk.Requests.Single();
                // Basic authentication with the API key as user name and "X" as password, sent as
                // Base64 of "desk-key:X".
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("desk-key:X")), ticket.Headers["Authorization"]);
                JObject body = JObject.Parse(ticket.Body);
                // Quotes and CRLF in the name and description survive the JSON, and status goes
                // out as "2".
                Assert.Equal(new[] { "Ann \"Jo\" Lee", "Line one\r\nLine two", "2" }, new[] { (string)body["name"], (string)body["description"], (string)body["status"] });

                Settings.Default.HelpAPIPath = "/api/v2/closed";
                Assert.False(await common.sendFeedback("ann@example.com", "Ann", "Payslip", "Again"));
            }
        }

        [Fact]
        public void InternetCheckIsTrueOnlyWhenTheAddressAnswers()
        {
            using (var check = new HttpStandIn())
            {
                check.Answer("/generate_204", 204, "");
                Settings.Default.InternetCheckURL = check.Url + "generate_204";
                Assert.True(common.HasInternet());
                // An unanswered path gets 404, which counts as no internet.
                Settings.Default.InternetCheckURL = check.Url + "gone";
                Assert.False(common.HasInternet());
            }
        }

        [Fact]
        public void AccessFollowsTheRolesAndTheSystemType()
        {
            Func<string, string, string, string, bool> access = (roles, control, system, timeLogger) =>
            {
                // Each call replaces the roles, and "Regular,Reporting" becomes two entries.
                Settings.Default.Role = new StringCollection();
                Settings.Default.Role.AddRange(roles.Split(','));
                Settings.Default.SystemType = system;
                Settings.Default.TimeLogger = timeLogger;
                return common.hasAccess(control);
            };
            Assert.True(access("SysAd", "accounts", "BASIC", "No"));
            Assert.True(access("Supervisor", "payroll", "PREMIUM", "No"));
            Assert.True(access("Payroll", "dashboard", "BASIC", "Yes"));
            Assert.False(access("Admin", "payroll", "BASIC", "No"));
            Assert.False(access("Clerk", "payroll", "PREMIUM", "No"));
            Assert.True(access("Regular,Reporting", "reports", "BASIC", "No"));
            Assert.False(access("Regular", "sales", "BASIC", "No"));
            Assert.True(access("Clerk", "sales", "BASIC", "No"));
            Assert.False(access("Clerk", "trans", "BASIC", "No"));
            Assert.True(access("Admin", "anything", "BASIC", "No"));
            Assert.True(access("Supervisor", "depCats", "BASIC", "No"));
            Assert.False(access("Supervisor", "users", "BASIC", "No"));
            Assert.True(access("Inventory", "PO", "BASIC", "No"));
            Assert.False(access("Inventory", "clients", "BASIC", "No"));
            // With no role list at all, access is refused.
            Settings.Default.Role = null;
            Assert.False(common.hasAccess("sales"));
            // Left as an empty list for later tests that read Settings.Default.Role.
            Settings.Default.Role = new StringCollection();
        }

        [Fact]
        public async Task ThisComputerIsLicensedOnlyByAStoredSerialEqualToTheLicenceKey()
        {
            Settings.Default.MachineType = "Workstation";
            var company = new Company { CompanyName = "Ocho Rios Hardware", LicenseKey = Guid.NewGuid(), RenewalDate = DateTime.Today.AddYears(1), GracePeriod = 10 };
            // A serial that differs from the licence key leaves the computer unlicensed.
            localConfig.addSerial(Guid.NewGuid().ToString());
            EULAResponse res = await EULA.validateLicense(company);
            Assert.False(res.Valid);
            Assert.Equal("This computer has not been licensed.", res.Message);

            localConfig.addSerial(company.LicenseKey.ToString());
            res = await EULA.validateLicense(company);
            Assert.True(res.Valid);
            Assert.Equal("", res.Message);
        }

        [Fact]
        public void MigrationsReachTheDatabaseAndStopAtTheFirstMissingModelSnapshot()
        {
            using (var db = fixture.Open())
                db.Database.Initialize(false);
            var memory = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memory);
            // Logging goes to memory for the update and is put back in finally.
            LoggingConfiguration previous = LogManager.Configuration;
            LogManager.Configuration = config;
            try
            {
                DatabaseUpdater.UpdateDatabase(DatabaseConnectionType.Payroll);
            }
            finally { LogManager.Configuration = previous; }

            Assert.Contains(memory.Logs, l => l.Contains("Applying Migrations 202310130135051_Membership,"));
            // The updater logs this exception without throwing, and the database stays usable
            // below.
            Assert.Contains(memory.Logs, l => l.Contains("MissingManifestResourceException") && l.Contains("Selsanex.Database.Migrations.Membership.resources"));
            using (var db = fixture.Open())
                Assert.NotNull(db.users.ToList());
        }

        [Fact]
        public void WarehouseDumpLinesShareATransactionIdAcrossLicencesAndKeepTheMappedScales()
        {
            WH_Logic.DataDump();
            // The warehouse database has the main database's name with "WH" in front.
            string connection = Settings.Default.SelsanexDb.Replace("Initial Catalog=", "Initial Catalog=WH");
            using (var wh = new SelsanexWH(connection))
            {
                wh.Data_Dump.Add(new Data_Dump { License = "LIC-1", TransactionId = 7, CurrencyRate = 1.23456M, AmountSold = 2.5M, Currency = "JMD" });
                wh.Data_Dump.Add(new Data_Dump { License = "LIC-2", TransactionId = 7, CurrencyRate = 1M, AmountSold = 1M });
                wh.SaveChanges();
            }
            using (var wh = new SelsanexWH(connection))
            {
                var line = wh.Data_Dump.Single(d => d.License == "LIC-1" && d.TransactionId == 7);
                // SqlClient cuts a value to the scale EF gives its parameter (four places); with scale 0 (AmountSold) the server rounds.
                Assert.Equal(new decimal?[] { 1.2345M, 3M }, new[] { line.CurrencyRate, line.AmountSold });
                // The lines of both licences under TransactionId 7 are kept.
                Assert.Equal(2, wh.Data_Dump.Count(d => d.TransactionId == 7));
            }
        }
    }
}
