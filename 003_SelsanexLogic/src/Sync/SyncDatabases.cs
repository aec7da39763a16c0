/*
 * Sets up and runs Sync Framework synchronization between an offline local database and the
 * Payroll and Inventory server databases. Each database is provisioned by first dropping any
 * scope_info table, then describing the chosen tables into a scope and applying it. Server
 * databases share the MainScope name, and the offline database uses Offline. SyncDatabase pairs a
 * client provider for the given scope with a server provider on MainScope, runs a two-way sync,
 * and logs the statistics and any rows that failed to apply. The parameterless SyncOfflineDb fixes
 * the order: provision both servers, provision the offline copy, then sync against Payroll and
 * then Inventory.
 */
using Selsanex.Core;
using Selsanex.Logic.Connection;
using Selsanex.Logic.Connections;
using Selsanex.Logic.Sync;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.SqlServer;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace Selsanex.Logic.Sync
{
    public class SyncDatabases
    {
        /// <summary>
        /// Drops scope_info only when it exists, so provisioning that follows does not meet scope
        /// metadata left from an earlier run; the connection is opened and closed within this
        /// method.
        /// </summary>
        public static void RemoveScopeInfo(SqlConnection clientCon)
        {
            string sqlText = "IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES \r\n" +
            "               WHERE TABLE_NAME='scope_info') DROP table scope_info";
            clientCon.Open();
            SqlCommand sqlCommand = new SqlCommand(sqlText, clientCon);
            sqlCommand.ExecuteScalar();
            clientCon.Close();
        }
        /// <summary>
        /// Table descriptions are read from clientCon's own schema, so every listed name must
        /// already exist as a table in that database.
        /// </summary>
        public static void ProvisionDatabase(string Scope, SqlConnection clientCon, List<string> tables)
        {
            DbSyncScopeDescription scopeDesc = new DbSyncScopeDescription(Scope);
            foreach (var item in tables)
                scopeDesc.Tables.Add(
                   SqlSyncDescriptionBuilder.GetDescriptionForTable(item, clientCon));

            //get the SQL-server provisioning object  

            SqlSyncScopeProvisioning clientProvision =
                   new SqlSyncScopeProvisioning(clientCon, scopeDesc);

            clientProvision.PopulateFromScopeDescription(scopeDesc);
            // CreateOrUseExisting reuses tables that already exist instead of recreating them,
            // which keeps their data.
            clientProvision.SetCreateTableDefault(DbSyncCreationOption.CreateOrUseExisting);

            // Nothing is written to the database until Apply runs.
            clientProvision.Apply();
        }
        public static void ProvisionOfflineDb()
        {
            var offConn = logic.getConnection(DatabaseConnectionType.Offline, true);
            SqlConnection clientCon = new SqlConnection(offConn);
            RemoveScopeInfo(clientCon);
            // The offline copy gets both server table sets under one Offline scope: the 3 Payroll
            // tables plus the 14 Inventory tables, 17 in all.
            var tables = new List<string>()
            {
                "user",
                "userrole",
                "company",
                "Supplier",
                "Department",
                "Category",
                "InventoryLocation",
                "Product",
                "ProductPrices",
                "ProductModifier",
                "ProductSupplier",
                "ProductSaleUnit",
                "ProductPackage",
                "ProductBarcode",
                "ProductLocation",
                "ProductSimilarTo",
                "ProductIngredient"
            };
            ProvisionDatabase("Offline", clientCon, tables);
        }
        //----database can be Payroll or Inventory
        public static void ProvisionServer(string database)
        {
            var payrollConn = logic.getConnection(database, true);
            SqlConnection clientCon = new SqlConnection(payrollConn);
            RemoveScopeInfo(clientCon);
            var tables = new List<string>();
            // A type other than Payroll or Inventory leaves the list empty, so MainScope is
            // provisioned with no tables.
            if (DatabaseConnectionType.Payroll == database)
            {
                tables.Add("user");
                tables.Add("userrole");
                tables.Add("company");
            }
            else if (DatabaseConnectionType.Inventory == database)
            {
                tables.Add("Supplier");
                tables.Add("Department");
                tables.Add("Category");
                tables.Add("InventoryLocation");
                tables.Add("Product");
                tables.Add("ProductPrices");
                tables.Add("ProductModifier");
                tables.Add("ProductSupplier");
                tables.Add("ProductSaleUnit");
                tables.Add("ProductPackage");
                tables.Add("ProductBarcode");
                tables.Add("ProductLocation");
                tables.Add("ProductSimilarTo");
                tables.Add("ProductIngredient");
            }
            ProvisionDatabase("MainScope", clientCon, tables);
        }
        //----database can be Payroll or Inventory
        public static bool SyncOfflineDb(string database)
        {
            try
            {
                var offConn = logic.getConnection(DatabaseConnectionType.Offline, true);
                var server = logic.getConnection(database, true);
                SqlConnection serverConn = new SqlConnection(server);
                SqlConnection clientCon = new SqlConnection(offConn);
                // The client scope is always Offline; the database argument only chooses which
                // server connection is paired with it.
                var sync = SyncDatabase("Offline", serverConn, clientCon);
                return sync;
            }
            catch (Exception ex)
            {
                // Connection setup or sync errors are logged with the database name and reported
                // as false.
                logging.writeLog(database + " Sync Failed ", ex);
                return false;
            }
        }
        public static bool SyncDatabase(string scope, SqlConnection serverConn, SqlConnection clientConn)
        {
            try
            {
                // The server side always uses MainScope, matching the scope name that
                // ProvisionServer applies, while the local side uses the scope argument.
                var syncOrchestrator = new SyncOrchestrator
                {
                    //----client
                    LocalProvider = new SqlSyncProvider(scope, clientConn),
                    //----server
                    RemoteProvider = new SqlSyncProvider("MainScope", serverConn),
                    Direction = SyncDirectionOrder.UploadAndDownload
                };

                ((SqlSyncProvider)syncOrchestrator.LocalProvider).ApplyChangeFailed += new EventHandler<DbApplyChangeFailedEventArgs>(Program_ApplyChangeFailed);

                // Only the downloaded change total is logged; uploaded changes are not reported.
                SyncOperationStatistics syncStats = syncOrchestrator.Synchronize();
                logging.writeLog(scope + " Sync Start Time: " + syncStats.SyncStartTime.ToString());
                logging.writeLog("Total Changes Downloaded: " + syncStats.DownloadChangesTotal.ToString());
                logging.writeLog("Complete Time: " + syncStats.SyncEndTime.ToString());
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("SyncDatabase", ex);
                return false;
            }
        }

        /// <summary>
        /// Provisioning must precede syncing, because each provider needs its scope already
        /// applied. The two sync results are ignored, so a Payroll failure does not stop the
        /// Inventory sync.
        /// </summary>
        public static void SyncOfflineDb()
        {
            ProvisionServer(DatabaseConnectionType.Payroll);
            ProvisionServer(DatabaseConnectionType.Inventory);
            ProvisionOfflineDb();
            SyncOfflineDb(DatabaseConnectionType.Payroll);
            SyncOfflineDb(DatabaseConnectionType.Inventory);
        }
        static void Program_ApplyChangeFailed(object sender, DbApplyChangeFailedEventArgs e)
        {
            // The error and the local change are null-checked before ToString, but Conflict is
            // read without a check.
            logging.writeLog("Sync Failed " + e.Conflict.Type.ToString() + Environment.NewLine + e.Error?.ToString()
                + Environment.NewLine + e.Conflict.LocalChange?.ToString());
        }
    }
}
