/*
 * Reads SQL scripts embedded as manifest resources in this assembly and returns their text with
 * CRLF pairs turned into spaces. The nested class holds the resource names and groups some of them
 * into lists, whose entries can be passed to getEmbeddedScript.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Selsanex.Database.Scripts
{
    public static class ScriptHelper
    {
        /// <summary>
        /// Looks the name up in the executing assembly, so it must be the full manifest name with
        /// its namespace prefix, as the fields below are. If no resource has that name, the stream
        /// is null and the StreamReader constructor throws ArgumentNullException.
        /// </summary>
        public static string getEmbeddedScript(string name)
        {
            string result;

            Assembly assembly = Assembly.GetExecutingAssembly();
            
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // replace line breaks with spaces
            result = result.Replace("\r\n", " ");

            // Only CRLF pairs are replaced, so "a\r\nb" becomes "a b", but a lone LF or CR stays
            // in the returned text.
            return result;
        }

        public static class DatabaseScript
        {
            public static string CreateUser = "Selsanex.Database.Scripts.1 Db User Create.sql";
            public static string CreateDatabases = "Selsanex.Database.Scripts.2 Create Db Script.sql";
            public static string CreateTables = "Selsanex.Database.Scripts.3 Add Tables.sql";
            public static string AddConstraints = "Selsanex.Database.Scripts.11 Add Db Constraints.sql";
            public static string AddViews = "Selsanex.Database.Scripts.9 Cross Db Views.sql";
            public static string DropConstraints = "Selsanex.Database.Scripts.2.1 Drop Db Constraints.sql";
            public static string AddBaseData = "Selsanex.Database.Scripts.Add Base Data.sql";
            public static string PurgeInventory = "Selsanex.Database.Scripts.PurgeInventory.sql";
            public static string PurgeClient = "Selsanex.Database.Scripts.PurgeClient.sql";
            public static string PurgePayroll = "Selsanex.Database.Scripts.PurgePayroll.sql";
            public static string PurgeSale = "Selsanex.Database.Scripts.PurgeSale.sql";
            public static string PayrollAttendance = "Selsanex.Database.Scripts.Get Payroll Attendance.sql";
            public static string SnapshotActivityDaily = "Selsanex.Database.Scripts.SnapshotActivity_Daily.sql";
            public static string SnapshotActivityWeekly = "Selsanex.Database.Scripts.SnapshotActivity_Weekly.sql";
            public static string SnapshotActivityMonthly = "Selsanex.Database.Scripts.SnapshotActivity_Monthly.sql";

            /// <summary>
            /// Static fields initialize in text order, so these lists read the name fields after
            /// they are set; moving a list above them would fill it with nulls. Both lists are
            /// mutable and shared process-wide.
            /// </summary>
            public static List<string> CreateScripts = new List<string>
            {
                CreateUser,
                CreateDatabases,
                CreateTables
            };

            public static List<string> OtherScripts = new List<string>
            {
                AddConstraints,
                AddConstraints,
                AddViews,
            };
        }
    }
}
