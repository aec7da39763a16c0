using System;
using System.Configuration;
using System.Reflection;
using System.Text.RegularExpressions;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Properties;
using Selsanex.Logic.Connections;
using Xunit;

// The program's settings are one shared object, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selsanex.Tests
{
    /// <summary>
    /// Points the program's settings at a fresh database on the SQL Server stand-in (127.0.0.1, or
    /// SELSANEX_TEST_SERVER such as "127.0.0.1,1434"), once per test run.
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            string name = "SelsanexTest" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            string server = Environment.GetEnvironmentVariable("SELSANEX_TEST_SERVER") ?? "127.0.0.1";
            Settings.Default.ServerName = server;
            Settings.Default.CloudDb = false;
            Settings.Default.Offline = false;
            Settings.Default.SelsanexDb = "Data Source=" + server + ";Initial Catalog=" + name + ";User ID=sa;Password=x;Encrypt=False;MultipleActiveResultSets=False";
            // The cloud payroll (001's logic) on the same database
            Settings.Default.SelsanexCloudDb = Settings.Default.SelsanexDb;
            // The contexts named in App.config: "SelsanexDb" on the same database, localConfig's "LiteDb" on a fresh one of its own
            foreach (var c in new[] { "SelsanexDb", "LiteDb" })
            {
                var named = ConfigurationManager.ConnectionStrings[c];
                typeof(ConfigurationElement).GetField(Type.GetType("Mono.Runtime") != null ? "readOnly" : "_bReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(named, false);
                named.ConnectionString = Settings.Default.SelsanexDb.Replace(name, c == "LiteDb" ? name + "Lite" : name);
            }
        }

        /// <summary>The context the program opens for a connection type, as 003's SelsanexConnection builds its string.</summary>
        public SelsanexDb Open(string type = DatabaseConnectionType.Payroll)
        {
            return new SelsanexDb(new SelsanexConnection().getConnection(type));
        }

        /// <summary>Points the program at a store of its own until disposed, for jobs that read the whole store.</summary>
        public IDisposable OwnStore(string prefix)
        {
            return Store(Settings.Default.SelsanexDb.Replace("Initial Catalog=", "Initial Catalog=" + prefix));
        }

        /// <summary>Points the program at the database named catalog until disposed.</summary>
        public IDisposable NamedStore(string catalog)
        {
            return Store(Regex.Replace(Settings.Default.SelsanexDb, "Initial Catalog=[^;]*", "Initial Catalog=" + catalog));
        }

        private static IDisposable Store(string connection)
        {
            string shared = Settings.Default.SelsanexDb, cloud = Settings.Default.SelsanexCloudDb;
            Settings.Default.SelsanexDb = Settings.Default.SelsanexCloudDb = connection;
            return new Restore(() => { Settings.Default.SelsanexDb = shared; Settings.Default.SelsanexCloudDb = cloud; });
        }

        private class Restore : IDisposable
        {
            private readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }
}
