/*
 * Drives Entity Framework code-first migrations for SelsanexDb against a chosen connection. The
 * public UpdateDatabase builds a configuration that targets that connection. The private overload
 * then lists pending migrations, logs them with the target database and applies them. Errors at
 * either step are logged rather than thrown, so callers get no failure signal.
 */
using Selsanex.Database.Context;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Linq;

namespace Selsanex.Database.Migrations
{
    /// <summary>
    /// Migrations for SelsanexDb run only from explicit migration classes, since automatic
    /// migrations are off; no seed data is written.
    /// </summary>
    public class Configuration : DbMigrationsConfiguration<SelsanexDb>
    {
        public Configuration()
        {
            Init();
        }
        public Configuration(DbConnectionInfo db)
        {
            Init();
            // Set after Init so the migrator works on the given connection instead of the
            // context's default one.
            TargetDatabase = db;
        }
        public void Init()
        {
            AutomaticMigrationsEnabled = false;
            AutomaticMigrationDataLossAllowed = true;
        }
        protected override void Seed(SelsanexDb context)
        {
        }

        public static void UpdateDatabase(DbConnectionInfo db)
        {
            try
            {
                var configuration = new Configuration(db);
                UpdateDatabase(configuration);

            }
            catch (Exception ex)
            {
                Core.logging.writeLog("UpdateDatabase", ex);
            }
        }
        static void UpdateDatabase(Configuration config)
        {
            try
            {
                
                var migrator = new DbMigrator(config);

                var _t = migrator.GetPendingMigrations();
                
                // Update runs only when at least one migration is pending, so the log line appears
                // only when schema changes are applied.
                if (_t.Any())
                {
                    
                    Core.logging.writeLog("Applying Migrations " + String.Join(",", _t) + Environment.NewLine + "Database: " + config.TargetDatabase);
                    migrator.Update();
                }
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("UpdateDatabase", ex);
            } 
        }
    }
}
