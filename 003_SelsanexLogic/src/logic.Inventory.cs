/*
 * Read-only lookups against the inventory and sale databases. Each method opens a SelsanexDb from
 * getConnection with a connection type, filters one entity set or view, and materializes the
 * result as a list or single value. On any exception it returns an empty list, zero or a new
 * object instead of throwing, and all but getAllSaleUnits log through logging.writeLog first. The
 * getProductSale and getProductSaleView overloads differ mainly in date handling: some compare
 * transactionDate against bounds cut to midnight, others compare orderDate against a raw start and
 * an end moved forward a day. getProductTransactionLog reuses getProductSale, and
 * CopyFiletoSelsanex copies a file into a folder.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// Returns the sale units whose productId is in ids, including nullable ids, using the
        /// inventory connection; an exception leaves the empty list created below, and nothing is
        /// logged.
        /// </summary>
        public static List<ProductSaleUnit> getAllSaleUnits(List<int?> ids)
        {
            SelsanexDb db;
            List<ProductSaleUnit> units = new List<ProductSaleUnit>();
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                 units = db.ProductSaleUnits.Where(x => ids.Contains(x.productId)).ToList();
      

            }
            catch (Exception )
            {

            }
            return units;
        }
        /// <summary>
        /// Returns the transactions of one branch whose Committed value equals the string p
        /// exactly; a failure is logged and yields an empty list.
        /// </summary>
        static List<Transaction> getTransaction(string p, int branchId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                var tras = db.Transactions.Where(t => t.Committed == p && t.branchId == branchId).ToList();
                return tras;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransaction", ex);
                return new List<Transaction>();
            }
        }
        /// <summary>
        /// Takes the largest transactionId recorded for the session, computed by the database
        /// through Max; any exception makes the method return 0 rather than null.
        /// </summary>
        public static int? getLastTransaction(int sessionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var id = db.Transactions.Where(u => u.sessionId == sessionId).Max(t => t.transactionId);
                    return id;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getLastTransaction", ex);
                return 0;
            }
        }
        /// <summary>
        /// Same as getLastTransaction but reads the UserTransactions set filtered by user, and also
        /// returns 0 on failure.
        /// </summary>
        public static int? getUserLastTransaction(int userid)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var id = db.UserTransactions.Where(u => u.userId == userid).Max(t => t.transactionId);
                    return id;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getLastTransaction",ex);
                return 0;
            }
        }
        /// <summary>
        /// Finds the user's newest sale session among those started in the last 30 days of local
        /// time, where newest means the highest sessionId rather than the latest SessionStart; with
        /// no such session, or on error, it returns a new default UserSaleSession instead of null.
        /// </summary>
        public static UserSaleSession getUserLastSession(int userId)
        {
            try
            {
                var  db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                {
                    // Cutoff is exactly 30 days before the current moment, including its time of
                    // day.
                    var days = DateTime.Now.AddDays(-30);
                    var items = db.UserSaleSessions.Where(u => u.userId == userId && u.SessionStart > days).ToList();
                    if (items.Count > 0)
                    {
                        // Several rows could share the top sessionId; FirstOrDefault then returns
                        // the first one loaded.
                        int maxid = items.Max(m => m.sessionId);
                        return items.FirstOrDefault(f => f.sessionId == maxid);
                    }
                    else return new UserSaleSession();

                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserSaleSession", ex);
                return new UserSaleSession();
            }
        }
        /// <summary>
        /// Returns every sale row of the branch with transactionDate on or after midnight of
        /// start's day; a null start makes start.Value throw, which the catch turns into an empty
        /// list.
        /// </summary>
        public static List<ProductSaleView> getProductSaleView(DateTime? start, int branchId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var date = start.Value.Date;
                    var view = from s in db.ProductSaleViews
                               where s.transactionDate >= date && s.branchid == branchId
                               select s;
                    return view.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Loads asynchronously the sale rows whose transactionId, cast to int, is in ids; an empty
        /// ids list gives no rows.
        /// </summary>
        public static async Task<List<ProductSaleView>> getProductSaleView(List<int> ids)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var list = await db.ProductSaleViews.Where(s => ids.Contains((int)s.transactionId)).ToListAsync();
                    return list;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start)", ex);
                return new List<ProductSaleView>();
            }

        }
        /// <summary>
        /// Filters by user, branch and session only; StartTrans and endTrans are accepted but not
        /// used in the query. With isPending false, rows of transactionType "Quote" are left out,
        /// so pending callers also see quotes.
        /// </summary>
        public static List<ProductSaleView> getProductSaleView(int userid, DateTime? StartTrans, DateTime? endTrans, int branchId, int SessionId,bool isPending = false)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    List<ProductSaleView> cols = new List<ProductSaleView>();
                    if (isPending)
                        cols = db.ProductSaleViews.Where(s => s.userId == userid && s.branchid == branchId && s.SessionId == SessionId).ToList();
                    else
                        cols = db.ProductSaleViews.Where(s => s.userId == userid && s.branchid == branchId && s.SessionId == SessionId && s.transactionType != "Quote").ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(username, starttrans, endtrans)", ex);
                return new List<ProductSaleView>();
            }
        }
        
        /// <summary>
        /// Branch report over a day range: transactionDate must fall between midnight of start's
        /// day and midnight of end's day, both inclusive. Unlike the user overload, isPending
        /// defaults to true here, so quotes are kept unless the caller passes false.
        /// </summary>
        public static List<ProductSaleView> getProductSaleView(DateTime? start, DateTime? end, int branchId, string ProductTime, bool isPending = true)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    DateTime st = start.Value.Date;
                    DateTime en = end.Value.Date;

                    var view = from s in db.ProductSaleViews
                               where s.transactionDate >= st && s.transactionDate <= en
                               where s.branchid == branchId
                               select s;

                    // The orderDate filter is applied only when ProductTime is exactly "Yes", and
                    // it uses the full start and end values with their times, not the truncated
                    // ones.
                    if (ProductTime == "Yes")
                        view = from s in view
                               where s.orderDate >= start && s.orderDate <= end
                               select s;

                    if (!isPending)
                        view = from s in view
                               where s.transactionType != "Quote"
                               select s;
                    return view.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end, ispending)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Orders whose orderDate is in the half-open range [start, end). If both values fall on
        /// the same day, end becomes the next midnight, so start at 10:00 and end at 18:00 on day D
        /// select 10:00 on D up to just before D+1 00:00. Across different days end stays exclusive
        /// as given.
        /// </summary>
        public static List<ProductSaleView> getProductSale(DateTime? start, DateTime? end)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    if (start.Value.Date == end.Value.Date) end = end.Value.AddDays(1).Date;
                    var cols= db.ProductSaleViews.Where(s => s.orderDate >= start && s.orderDate < end).ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Same day-truncated transactionDate range and optional "Yes" orderDate filter as the
        /// branch overload above, but across all branches and with no quote filter.
        /// </summary>
        public static List<ProductSaleView> getProductSale(DateTime? start, DateTime? end, string ProductTime)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    DateTime st = start.Value.Date;
                    DateTime en = end.Value.Date;
                    var view = from s in db.ProductSaleViews
                               where s.transactionDate >= st && s.transactionDate <= en
                               select s;

                    if (ProductTime == "Yes")
                        view = from s in view
                               where s.orderDate >= start && s.orderDate <= end
                               select s;

                    return view.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Same-day widening as getProductSale(start, end), with the extra condition that the row
        /// belongs to sessionId.
        /// </summary>
        public static List<ProductSaleView> getProductSaleSession(DateTime? start, DateTime? end, int sessionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    if (start.Value.Date == end.Value.Date) end = end.Value.AddDays(1).Date;
                    var cols = db.ProductSaleViews.Where(s => s.orderDate >= start && s.orderDate < end && s.SessionId == sessionId).ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Matches getProductSale(start, end) and applies the same same-day widening of end.
        /// </summary>
        public static List<ProductSaleView> getProductSaleSession(DateTime? start, DateTime? end)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    if (start.Value.Date == end.Value.Date) end = end.Value.AddDays(1).Date;
                    var cols = db.ProductSaleViews.Where(s => s.orderDate >= start && s.orderDate < end).ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Exact equality on transactionDate, so only rows whose stored value equals date to the
        /// tick are returned; a null date compares as SQL null under the provider's null semantics.
        /// </summary>
        public static List<ProductSaleView> getProductSale(DateTime? date)
        {
            try
            {
               
                   
                    using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                    {
                        var cols = db.ProductSaleViews.Where(s => s.transactionDate == date).ToList();
                        return cols;
                    }
                
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end, ispending)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Monthly report for sales that are neither "Pending" nor "Cancelled"; year is parsed with
        /// Convert.ToInt32 (a null string becomes 0, non-numeric text throws and yields an empty
        /// list), while month is compared as text against tranMonth.
        /// </summary>
        public static List<ProductSaleView> getProductSale(string year, string month)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    int yea = Convert.ToInt32(year);
                    var cols = db.ProductSaleViews.Where(s => s.tranYear == yea && s.transactionStatus != "Pending" && s.transactionStatus != "Cancelled" && s.tranMonth == month).ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end, ispending)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// End is always moved to the following midnight, so the whole end day counts: end at 15:00
        /// on day D becomes D+1 00:00, and orderDate must be below it. Rows are also limited to
        /// productId.
        /// </summary>
        public static List<ProductSaleView> getProductSale(DateTime? start, DateTime? end, int productId)
        {
            try
            {
               
                    
                        using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                        {
                            end = end.Value.AddDays(1).Date;
                            var cols = db.ProductSaleViews.Where(s => s.orderDate >= start && s.orderDate < end && s.productId == productId).ToList();
                            return cols;
                        }
                
                
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end, ispending)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// End is moved to the next midnight as above, but the comparison here is inclusive, so an
        /// order stamped exactly at that midnight is also returned.
        /// </summary>
        public static List<ProductSaleView> getProductOrderSale(DateTime? start, DateTime? end)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    end = end.Value.AddDays(1).Date;
                    var cols = db.ProductSaleViews.Where(s => s.orderDate >= start && s.orderDate <= end).ToList();
                    return cols;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleView(start, end, ispending)", ex);
                return new List<ProductSaleView>();
            }
        }
        /// <summary>
        /// Creates the target directory when absent, then copies the source file into it under the
        /// source's own name and returns the destination path. An existing file at the destination
        /// is left unchanged, and its path is still returned.
        /// </summary>
        public static string CopyFiletoSelsanex(string txtFilePath, string upFilename, System.IO.DirectoryInfo fi )
        {
           
            if (!fi.Exists)
                fi.Create();

            string ServerPath = AppDomain.CurrentDomain.BaseDirectory;
            ServerPath = fi.FullName;


            // The name comes from the text after the last backslash of txtFilePath and replaces
            // whatever upFilename held; a path without backslashes is used whole as the name.
            string[] words = txtFilePath.Split('\\');
            upFilename = words.Last();
            //path for server
            ServerPath = System.IO.Path.Combine(ServerPath, upFilename);
            //copy to server
            if (!System.IO.File.Exists(ServerPath))
                System.IO.File.Copy(txtFilePath, ServerPath);
            return ServerPath;
        }
        /// <summary>
        /// Returns at most the 1000 most recent log rows for the client, newest first by
        /// transactionDate.
        /// </summary>
        public static List<TransactionLogView> getClientTransactionLog(int clientId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {

                    var tras = db.TransactionLogViews.Where(t => t.clientId == clientId).OrderByDescending(d=> d.transactionDate).Take(1000);
                    return tras.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getClientTransactionLog", ex);
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Two steps: first getProductSale on its own connection collects transactionIds of the
        /// product's orders in the range, with end extended through its whole day. Log rows are
        /// then matched against those ids. If the first query fails, it returns an empty list, so
        /// this method also returns no rows.
        /// </summary>
        public static List<TransactionLogView> getProductTransactionLog(DateTime from, DateTime to, int productId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var ids = from s in getProductSale(@from, to ,productId) select s.transactionId;
                    var tras = db.TransactionLogViews.Where(t => ids.Contains(t.transactionId));
                    return tras.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductTransactionLog", ex);
                return new List<TransactionLogView>();
            }
        }
    }
}
