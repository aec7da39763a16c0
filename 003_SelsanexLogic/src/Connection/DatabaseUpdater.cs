/*
 * Builds a provider-style connection from the named connection type through logic.getConnection,
 * with the entity flag set, and passes it to the migrations Configuration to update the database.
 */
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Migrations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;

namespace Selsanex.Logic.Connection
{
    public static class DatabaseUpdater
    {
        public static void UpdateDatabase(string connection)
        {
            DbConnectionInfo dbconInfo = new DbConnectionInfo(logic.getConnection(connection, true), DatabaseConnectionType.Provider);
            Configuration.UpdateDatabase(dbconInfo);
        }
    }
}
