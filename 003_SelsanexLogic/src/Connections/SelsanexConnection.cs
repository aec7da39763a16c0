/*
 * Resolves a connection string for a requested connection type from application settings, then
 * overrides the password and, for local types, the server name. getConnectionstring picks the base
 * string by type and by the offline and cloud flags; getConnection and getBranchConnection parse
 * that string with SqlConnectionStringBuilder and replace fields in it. If parsing fails, the
 * exception is logged and the unmodified base string is returned. If choosing the string fails, an
 * empty string is returned.
 */
using Selsanex.Core;
using Selsanex.Database.Properties;
using System;
using System.Data.SqlClient;

namespace Selsanex.Logic.Connections
{
    public class SelsanexConnection: ISelsanexConnection
    {
        public string getConnection(string contType, bool isEntity = false)
        {
            var con = string.Empty;
            try
            {
                con = getConnectionstring(contType);

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(con);
                builder.Password = "<DB_PASSWORD>";

                // In offline mode, or for the Offline type, the base string is returned as read,
                // so the password set on the builder above is not used.
                if (!Settings.Default.Offline && DatabaseConnectionType.Offline != contType)
                {
                    // The server is replaced only for non-Cloud, non-License types when CloudDb is
                    // off. A blank ServerName falls back to this machine's name: a Master request
                    // on host POS1 targets POS1.
                    if (contType != DatabaseConnectionType.Cloud &&
                   contType != DatabaseConnectionType.License
                   && !Settings.Default.CloudDb)
                        builder.DataSource = string.IsNullOrWhiteSpace(Settings.Default.ServerName)
                            ? Environment.MachineName : Settings.Default.ServerName;

                    return builder.ConnectionString;
                }

                return con;
            }
            catch (Exception ex)
            {
                logging.writeLog("getConnection", ex);
                return con; ;
            }
        }

        public string getBranchConnection(string contType, string branchServer)
        {
            var con = string.Empty;
            try
            {
                con = getConnectionstring(contType);
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(con);
                // The type "old" gets its own password and every other type gets the standard one;
                // the data source is always the given branch server, whatever the settings hold.
                builder.Password = contType == "old" ? "<OLD_DB_PASSWORD>" : "<DB_PASSWORD>";
                builder.DataSource = branchServer;

                return builder.ConnectionString;
            }
            catch (Exception ex)
            {
                logging.writeLog("getBranchConnection", ex);
                return con; ;
            }
        }
        /// <summary>
        /// This parameterless overload ignores settings and always returns an empty string.
        /// </summary>
        public string getConnection()
        {
            return string.Empty;
        }
        private static string getConnectionstring(string contType)
        {
            // Order matters here. The offline checks win over every type, and the named types come
            // next. Any other type falls to the CloudDb flag, which picks the cloud or the local
            // application database. Server reuses DefaultCon with the text =sa; replaced by
            // =selsanex;.
            if (Settings.Default.Offline || DatabaseConnectionType.Offline == contType)
                return Settings.Default.OfflineCon;
            else if (contType == DatabaseConnectionType.Master)
                return Settings.Default.DefaultCon;
            else if (contType == DatabaseConnectionType.Server)
                return Settings.Default.DefaultCon.Replace("=sa;", "=selsanex;");
            else if (contType == DatabaseConnectionType.Cloud)
                return Settings.Default.SelsanexCloudDb;
            else if (contType == DatabaseConnectionType.License)
                return Settings.Default.SelsanexDbCon;
            else if (Settings.Default.CloudDb)
                return Settings.Default.SelsanexCloudDb;
            else
                return Settings.Default.SelsanexDb;
        }
    }
}
