using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Logic.Connections;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class SettingsTests
    {
        private readonly DatabaseFixture fixture;

        public SettingsTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Waits for what an async void method saves.</summary>
        private static T Eventually<T>(Func<T> read, Func<T, bool> done)
        {
            for (int i = 0; i < 100 && !done(read()); i++) Thread.Sleep(100);
            return read();
        }

        [Fact]
        public async Task CompanyIsSavedUpdatedAndReadAsTheCurrentOne()
        {
            var company = new Company { CompanyName = "Port Royal Foods", LicenseKey = Guid.NewGuid(), isCurrent = "Yes" };
            Assert.Equal("success", await PayrollLogic.createUpdateCompanyInfo(company));
            company.CompanyParish = "Kingston";
            Assert.Equal("success", await logic.createUpdateCompanyInfo(company));

            var current = await logic.getCompany();
            Assert.Equal(new[] { "Port Royal Foods", "Kingston" }, new[] { current.CompanyName, current.CompanyParish });
            Assert.NotNull(PayrollLogic.getCompanyInfo());
        }

        [Fact]
        public void TaxRatesAndCentralSettingsLoadIntoTheSettings()
        {
            ConfigLogic.createUpdateTaxRate(new TaxRate { TaxName = "GCT", TaxRate1 = 16.5M, IsDefault = true, DateAdded = DateTime.Now });
            var rate = Eventually(() => ConfigLogic.getTaxRate(new decimal?[] { 16.5M }).ToList(), l => l.Count > 0).Single();
            Assert.Equal("success", ConfigLogic.CreateUpdateCentralSetting(new CentralSetting { Name = "Pickup Module", Active = false }));
            Assert.Equal("success", ConfigLogic.CreateUpdateCentralSetting(new CentralSetting { Name = "Pickup Module", Active = true }));
            ConfigLogic.CreateUpdateCentralSetting(new CentralSetting { Name = "KitchenModule", Active = true, Description = "Kitchen levels:10,20" });

            CentralConfig.loadCentralSettings();
            Assert.Equal(16.5M, Settings.Default.gct);
            Assert.True(Settings.Default.PickupModule);
            Assert.Equal("10,20", Settings.Default.KitchenModuleLevel);
            Assert.True(Settings.Default.AuthWithSwipe);

            ConfigLogic.DeleteTaxRate(rate);
            Eventually(() => ConfigLogic.getTaxRate(new decimal?[] { 16.5M }).ToList(), l => l.Count == 0);
            CentralConfig.loadCentralSettings();
            Assert.Equal(15M, Settings.Default.gct);
        }

        [Fact]
        public void CustomAlertEmailTakesTheCompanySender()
        {
            logic.createUpdateCompanyInfo(new Company { CompanyName = "Alert Co", CompanyEmail = "alerts@example.com", CompanyPassword2 = "No" }).Wait();
            Settings.Default.AlertEmailCustom = true;
            CentralConfig.getCustomEmail();
            var company = PayrollLogic.getCompanyInfo();
            Assert.Equal(new[] { company.CompanyEmail, company.CompanyPassword2 == "Yes" ? "true" : "false" }, new[] { Settings.Default.AlertEmail[0], Settings.Default.AlertEmail[4] });
            Settings.Default.AlertEmailCustom = false;
        }

        [Fact]
        public void LocalSettingsAreUpsertedAndLoaded()
        {
            Assert.Equal("success", localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Transaction Days", settingsDescription = "3", activated = "Yes" }));
            Assert.InRange(localConfig.determineDays(), DateTime.Now.AddDays(-3).AddMinutes(-1), DateTime.Now.AddDays(-3));
            localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Transaction Days", settingsDescription = "0", activated = "Yes" });
            Assert.Equal(DateTime.Today, localConfig.determineDays());
            Assert.Single(localConfig.getSystemSetting(), s => s.settingsName == "Transaction Days");

            var wholesale = new SystemSettings { settingsName = "wholesale", settingsDescription = "Level pricing", activated = "Yes" };
            Assert.Equal(int.Parse(localConfig.createUpdateSystemSetting(wholesale)), localConfig.getSystemSetting("wholesale").settingsId);
            localConfig.createUpdateWholesaleSetting(new WholesaleSetting { settingId = wholesale.settingsId, level = 1, quantity = 10, discount = 5 });
            localConfig.createUpdateWholesaleSetting(new WholesaleSetting { settingId = wholesale.settingsId, level = 1, quantity = 12, discount = 6 });
            Assert.Equal(12f, Assert.Single(localConfig.getWholesaleSetting(wholesale.settingsId)).quantity);

            localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Active Branch", settingsDescription = "4", activated = "Yes" });
            localConfig.ModConString(true);
            Assert.Equal(4, Settings.Default.branchId);
            Assert.Equal(4, Settings.Default.SystemBackup.Split(',').Length);

            localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Evaluation", settingsDescription = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy"), activated = "Yes" });
            Assert.True(localConfig.isEvaluation("Yes"));
            Assert.Equal("Expired", localConfig.getSystemSetting("Evaluation").dateActivated);
        }

        [Fact]
        public void ServerSettingRedirectsTheServerOnlyWhenActive()
        {
            string server = Settings.Default.ServerName;
            try
            {
                localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Server Setting", settingsDescription = "TILLSERVER", activated = "No" });
                localConfig.CheckServer();
                Assert.Equal(new[] { "No", Environment.MachineName }, new[] { Settings.Default.ServerOn, Settings.Default.ServerName });
                localConfig.createUpdateSystemSetting(new SystemSettings { settingsName = "Server Setting", settingsDescription = "TILLSERVER", activated = "Yes" });
                localConfig.CheckServer();
                Assert.Equal("TILLSERVER", Settings.Default.ServerName);
            }
            finally { Settings.Default.ServerName = server; }
        }

        [Fact]
        public void VersionAndSerialsAreKept()
        {
            using (var lite = new LiteDb())
            {
                if (!lite.SystemVersion.Any()) { lite.SystemVersion.Add(new SystemVersion { Version = 1f }); lite.SaveChanges(); }
            }
            localConfig.updateToLatest(66.5);
            Assert.Equal(66.5f, localConfig.getVersion().Version);
            localConfig.addSerial("SN-0042");
            Assert.Contains(localConfig.getSerial(), s => s.Serial == "SN-0042");
        }

        [Fact]
        public void ConnectionTypesResolveToTheirStores()
        {
            var connection = new SelsanexConnection();
            Settings.Default.SelsanexDbCon = "Data Source=licence.example;Initial Catalog=SelsanexLicense;User ID=sa;Password=x";
            Assert.Contains("Data Source=" + Settings.Default.ServerName + ";", connection.getConnection(DatabaseConnectionType.Inventory));
            Assert.Contains("Data Source=licence.example;", connection.getConnection(DatabaseConnectionType.License));
            Assert.DoesNotContain("Password=x", connection.getConnection(DatabaseConnectionType.Sale));
        }

        [Fact]
        public void SystemAndAuditLogsAreWrittenAndRead()
        {
            var entry = new systemLog { action = "Void", reason = "Wrong item", user = "cashier1", dateLogged = DateTime.Now, transactionId = 77 };
            AuditLogic.addSystemLog(entry, new List<ProductSaleTransaction> { new ProductSaleTransaction { productId = 5, description = "Ackee", barcode = "111" } });
            Assert.Equal("Ackee", Assert.Single(AuditLogic.getSystemLog(entry.logId)).description);
            Assert.Contains(AuditLogic.getSystemLog(DateTime.Today), l => l.logId == entry.logId);
            Assert.Contains(ConfigLogic.getSystemLog(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1)), l => l.logId == entry.logId);

            Settings.Default.username = "manager1";
            AuditLogic.CreateTableAudit("sellingPrice", new Product { productId = 5, description = "Ackee" }, "100", "120");
            var audit = Eventually(() => AuditLogic.getAuditLog(DateTime.Today), l => l.Any(a => a.itemId == 5)).Single(a => a.itemId == 5);
            Assert.Equal(new[] { "Ackee", "manager1", "120" }, new[] { audit.itemType, audit.changedBy, audit.changedTo });
            Assert.Contains(ConfigLogic.getAuditLog(DateTime.Today.ToString("yyyyMMdd")), a => a.id == audit.id);
        }

        [Fact]
        public void ScheduledBackupDumpsTheDatabaseAndKeepsTheNewestFolders()
        {
            // The program joins Windows paths with "\\": here "<dir>\\Selsanex Backup\\" is one folder name beside <dir>.
            string dir = Path.Combine(Path.GetTempPath(), "selsanex-backup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string kept = dir + "\\Selsanex Backup\\";
            // Full backups (yyyyMMdd_HHmmss) one to four days old, each but the oldest followed by a differential date folder (yyyyMMdd)
            for (int i = 1; i <= 4; i++)
            {
                Directory.CreateDirectory(Path.Combine(kept, "2024080" + i + "_010000")).LastWriteTime = DateTime.Now.AddDays(-i);
                if (i < 4) Directory.CreateDirectory(Path.Combine(kept, "2024081" + i)).LastWriteTime = DateTime.Now.AddDays(0.5 - i);
            }

            Assert.True(ConfigLogic.systemBackup("No", "None," + dir + ",7,2", true));
            Assert.Equal(new[] { "20240801_010000", "20240802_010000", "20240811", "20240812" }, new DirectoryInfo(kept).GetDirectories().Select(d => d.Name).OrderBy(n => n));
            var next = localConfig.getSystemSetting("System Backup").settingsDescription.Split(',');
            Assert.Equal(new[] { DateTime.Today.AddDays(7), (object)dir, "7", "2" }, new object[] { DateTime.Parse(next[0]), next[1], next[2], next[3] });

            logic.runScript(new List<string> { "IF DB_ID('SelsanexDb') IS NULL CREATE DATABASE SelsanexDb" });
            Assert.True(ConfigLogic.differentialBackup("No", "None," + dir + ",7,2"));
            var dumps = Directory.GetFiles(Path.GetDirectoryName(dir)).Where(f => Path.GetFileName(f).StartsWith(Path.GetFileName(dir) + "\\Selsanex Backup\\") && f.EndsWith(".bak")).ToArray();
            Assert.Equal(2, dumps.Length);
            Assert.All(dumps, d => Assert.Contains("PostgreSQL database dump", File.ReadAllText(d)));
            Assert.True(ConfigLogic.systemBackup("select 1"));
        }
    }
}
