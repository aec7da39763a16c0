/*
 * Reads today's and yesterday's sales totals from the Sale database for a dashboard. One SQL
 * statement returns at most one aggregated row per day, and each row becomes an OverallRevenue.
 * Any exception is logged through logging.writeLog and turned into an empty list, so callers never
 * see a throw from here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database;

namespace Selsanex.Logic
{
    public static class DashboardLogic
    {
        /// <summary>
        /// Returns zero, one or two rows: one labelled Current for today and one labelled Previous
        /// for yesterday, for each day that has matching transactions.
        /// </summary>
        public static async Task<List<OverallRevenue>> getOverallRevenue()
        {
            List<OverallRevenue> li = new List<OverallRevenue>();

            try
            {
                using (System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection())
                {
                    con.ConnectionString = logic.getConnection(DatabaseConnectionType.Sale, true);

                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
                    {
                        cmd.Connection = con;

                        // Each half of the union filters to one day, skipping cancelled rows and
                        // rows with invoiceId below 1. The Previous half also needs orderEnd at or
                        // before this same time yesterday, so at 14:00 it compares today with
                        // yesterday up to 14:00. ServeMinuteAvg counts orders that end on a later
                        // date as 0 minutes, so they pull the average down rather than being left
                        // out. RefundTotal adds grandTotal only where transactionStatus is
                        // 'Refund'.
                        string sql = "select CONVERT(date, transactionDate) [Date], CASE WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE()) THEN 'Current' WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE() - 1) THEN 'Previous' ELSE 'NA' END DateRelationship, sum(grandTotal) Revenue, AVG(CASE WHEN CONVERT(DATE, orderStart) = CONVERT(DATE, orderEnd) THEN(DATEDIFF(MINUTE, orderStart, orderEnd)) ELSE 0 END) ServeMinuteAvg, AVG(GRANDTOTAL) AverageSpend, SUM(CASE WHEN transactionStatus = 'Refund' then grandTotal else 0 end) RefundTotal from [transaction] where convert(date, transactiondate) = convert(date, getdate()) and invoiceId >= 1 and cancelled != 'Yes' group by CONVERT(date, transactionDate), CASE WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE()) THEN 'Current' WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE() - 1) THEN 'Previous' ELSE 'NA' END union all select CONVERT(date, transactionDate)[Date], CASE WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE()) THEN 'Current' WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE() - 1) THEN 'Previous' ELSE 'NA' END DateRelationship, sum(grandTotal) Revenue, AVG(CASE WHEN CONVERT(DATE, orderStart) = CONVERT(DATE, orderEnd) THEN(DATEDIFF(MINUTE, orderStart, orderEnd)) ELSE 0 END) ServeMinuteAvg, AVG(GRANDTOTAL) AverageSpend, SUM(CASE WHEN transactionStatus = 'Refund' then grandTotal else 0 end) RefundTotal from [transaction] where convert(date, transactiondate) = convert(date, getdate() - 1) and orderEnd <= getdate() - 1 and invoiceId >= 1 and cancelled != 'Yes' group by CONVERT(date, transactionDate), CASE WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE()) THEN 'Current' WHEN CONVERT(DATE, transactionDate) = CONVERT(DATE, GETDATE() - 1) THEN 'Previous' ELSE 'NA' END";

                        cmd.CommandText = sql;

                        con.Open();

                        var re = await cmd.ExecuteReaderAsync();

                        // Columns are read by position and must stay in the SELECT order. The
                        // direct casts need non-null values of the exact SQL types.
                        while (re.Read())
                        {
                            OverallRevenue l = new OverallRevenue
                            {
                                Date = Convert.ToDateTime(re[0].ToString()),
                                DateRelationship = (string)re[1],
                                Revenue = (decimal)re[2],
                                ServeMinuteAvg = (int)re[3],
                                AverageSpend = (decimal)re[4],
                                RefundTotal = (decimal)re[5]
                            };

                            li.Add(l);
                        }
                        return li;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure returns an empty list, just like a day with no sales, so callers
                // cannot tell the two apart.
                logging.writeLog("getOverallRevenue", ex, null);
                return new List<OverallRevenue>();
            }
        }
    }
}
