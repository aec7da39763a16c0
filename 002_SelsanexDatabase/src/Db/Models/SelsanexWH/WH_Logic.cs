/*
 * Creates a SelsanexWH context and reads its configured connection string.
 */
namespace Selsanex.Database.Db.Models.SelsanexWH
{
    public static class WH_Logic
    {
        public static void DataDump()
        {

            string dbx = new SelsanexWH().Database.Connection.ConnectionString;
        }
    }
}
