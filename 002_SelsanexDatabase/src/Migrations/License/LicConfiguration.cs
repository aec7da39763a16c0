using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using Selsanex.Database.Db;

namespace Selsanex.Database.Migrations.License
{
    /// <summary>
    /// A separate migration set for SelsanexEntities, kept apart from SelsanexDb's migrations.
    /// </summary>
    internal sealed class LicConfiguration : DbMigrationsConfiguration<SelsanexEntities>
    {
        public LicConfiguration()
        {
            AutomaticMigrationsEnabled = false;
            // Migration classes for this context are generated into and discovered from this
            // folder.
            MigrationsDirectory = @"Migrations\License";
        }
        protected override void Seed(SelsanexEntities context)
        {
        }

    }
}
