/*
 * Reads sales transactions and their log-view rows from the Sale database for the static logic
 * class. Each method opens its own SelsanexDb through getConnection(DatabaseConnectionType.Sale,
 * true) and filters by branch, date, status, client, user or id. Branch-scoped queries read
 * branchId from the application settings; no other state is shared between calls. Methods that
 * wrap the context in using materialise their results before it is disposed, while several others
 * hand back an unexecuted query over a context that is left open. On failure most methods log
 * through logging.writeLog and return an empty list or a blank instance; the two
 * getTransactionLogView overloads return without logging, and the async start/end overload
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.Logic
{
    public static partial class logic
    {



        /// <summary>
        /// Returns today's pickup transactions for the configured branch, newest orderStart first.
        /// </summary>
        public static List<Transaction> getPickupLog()
        {
            SelsanexDb db;
            try
            {
                int getBranchId = Selsanex.Database.Properties.Settings.Default.branchId;
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                List<Transaction> transactions = new List<Transaction>();
                // Date strips the time, so only rows whose transactionDate is exactly midnight
                // today match the equality test below.
                DateTime now = DateTime.Now.Date;
                // The filter runs in SQL, where Contains becomes a substring match, so any
                // pickStatus holding "Pickup" qualifies; the first ToList ends the query, so the
                // orderStart sort happens in memory.
                transactions = db.Transactions.Where(d => d.transactionDate == now && d.branchId == getBranchId && d.pickStatus.Contains("Pickup")).ToList().OrderByDescending(g => g.orderStart).ToList();
                return transactions;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPickupLog()", ex, null);
                return new List<Transaction>();
            }
            
        }

        /// <summary>
        /// Returns today's transactions for this branch whose deliveryStatus contains "Cashier".
        /// </summary>
        public static IEnumerable<Transaction> getCashierLog()
        {
            SelsanexDb db;
            try
            {
                int getBranchId = Selsanex.Database.Properties.Settings.Default.branchId;
                DateTime now = DateTime.Now.Date;
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                // The query is not executed here; it runs when the caller enumerates it, so
                // database errors surface there rather than in this catch, and the context must
                // stay open until then.
                var transactions = db.Transactions.Where(d => d.branchId == getBranchId && d.deliveryStatus.Contains("Cashier")
                && d.transactionDate == now);
                return transactions;
            }
            catch (Exception ex)
            {
                logging.writeLog("getCashierLog()", ex, null);
                return new List<Transaction>();
            }

        }

        /// <summary>
        /// Same cashier filter as the overload above, minus the ids already held by the caller.
        /// </summary>
        public static IEnumerable<Transaction> getCashierLog(IEnumerable<int> transactions)
        {
            SelsanexDb db;
            try
            {
                int getBranchId = Selsanex.Database.Properties.Settings.Default.branchId;
                DateTime now = DateTime.Now.Date;
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                // The local id collection becomes a NOT IN list in SQL; an empty collection
                // excludes nothing. Execution is deferred to the caller as above.
                var lists = db.Transactions.Where(d => !transactions.Contains(d.transactionId) && d.branchId == getBranchId && d.deliveryStatus.Contains("Cashier")
                  && d.transactionDate == now);
                return lists;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPickupLog()", ex, null);
                return new List<Transaction>();
            }

        }

        /// <summary>
        /// Looks up one of today's cashier transactions for this branch by id.
        /// </summary>
        public static Transaction getCashierLog(int transactionId)
        {
            SelsanexDb db;
            try
            {
                int getBranchId = Selsanex.Database.Properties.Settings.Default.branchId;
                DateTime now = DateTime.Now.Date;
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                // FirstOrDefault gives null when the id is not today's, not this branch's or not a
                // cashier row.
                var lists = db.Transactions.Where(d => d.transactionId == transactionId && d.branchId == getBranchId && d.deliveryStatus.Contains("Cashier")
                  && d.transactionDate == now).FirstOrDefault();
                return lists;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPickupLog()", ex, null);
                // An error yields a blank Transaction rather than null, so callers see two
                // different "not found" shapes.
                return new Transaction();
            }

        }

        /// <summary>
        /// Filters by orderDate between from and to inclusive, for the configured branch.
        /// </summary>
        public static IEnumerable<TransactionLogView> getTransactionLog(DateTime? from, DateTime? to)
        {
            SelsanexDb db;
            try
            {
                 db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
           
                // The bounds are compared as nullable values, so a null from or to makes its
                // comparison false and the query matches no rows. The query is returned
                // unexecuted.
                var transactionLogs = db.TransactionLogViews.Where(d => d.orderDate >= from && d.orderDate <= to && d.branchId == Selsanex.Database.Properties.Settings.Default.branchId);
                return transactionLogs;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog(from to)", ex, null);
                return new List<TransactionLogView>();
            }
            
        }

        /// <summary>
        /// With MinDate false only rows whose transactionDate equals date are returned; with
        /// MinDate true every row on or after date is returned.
        /// </summary>
        public static async Task<IEnumerable<TransactionLogView>> getTransactionLog(DateTime? date, bool MinDate = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                if (!MinDate)
                {
                    
                    return await db.TransactionLogViews.Where(d => d.transactionDate == date && d.branchId == Selsanex.Database.Properties.Settings.Default.branchId).ToListAsync();
                }
                
                return await db.TransactionLogViews.Where(d => d.transactionDate >= date && d.branchId == Selsanex.Database.Properties.Settings.Default.branchId).ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog()", ex, null);
                return new List<TransactionLogView>();
            }
          
        }

        /// <summary>
        /// Returns the given branch's log rows dated on or after startday, highest transactionId
        /// first; isPending narrows this to rows of type "Quote".
        /// </summary>
        public static List<TransactionLogView> getTransactionLog(DateTime startday, int branchId, bool isPending = false)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var transactions = new List<TransactionLogView>();
                    if (isPending)
                        transactions = db.TransactionLogViews.Where(d => d.transactionDate >= startday && d.branchId == branchId && d.transactionType == "Quote").OrderByDescending(g => g.transactionId).ToList();
                    else
                        transactions = db.TransactionLogViews.Where(d => d.transactionDate >= startday && d.branchId == branchId).OrderByDescending(g => g.transactionId).ToList();
                    return transactions;

                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog(startday)", er, null);
                return new List<TransactionLogView>();
            }
            
      
        }

        /// <summary>
        /// Like the pending branch above but scoped to one session instead of a branch: quotes
        /// dated on or after startday, highest transactionId first.
        /// </summary>
        public static List<TransactionLogView> getPendingTransactionLog(DateTime startday, int sessionId)
        {
           
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var transactions = new List<TransactionLogView>();
                    transactions = db.TransactionLogViews.Where(d => d.transactionDate >= startday && d.sessionId == sessionId  && d.transactionType == "Quote").OrderByDescending(g => g.transactionId).ToList();
                    return transactions;

                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog(startday)", er, null);
                return new List<TransactionLogView>();
            }


        }
        /// <summary>
        /// Fetches a log row by id across all branches; null when absent, a blank instance on
        /// error.
        /// </summary>
        public static TransactionLogView getTransactionLog(int transactionId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                   
                    return db.TransactionLogViews.Where( d=> d.transactionId == transactionId).FirstOrDefault();

                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog(transactionId)", er, null);
                return new TransactionLogView();
            }


        }

        /// <summary>
        /// All log rows for the client, with no date or branch limit.
        /// </summary>
        public static List<TransactionLogView> getTransactionLog(Client client)
        {
           
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var transactions = new List<TransactionLogView>();
                    transactions = db.TransactionLogViews.Where(d => d.clientId == client.ClientId).ToList();
                    return transactions;

                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog(transactionId)", er, null);
                return new List<TransactionLogView>();
            }


        }

        /// <summary>
        /// Both bounds are truncated to midnight and included, so start and end on the same day
        /// return that whole day's rows.
        /// </summary>
        public static List<TransactionLogView> getTransactionLog(Client client, DateTime? start, DateTime? end  )
        {
           
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var transactions = new List<TransactionLogView>();
                    // A null start or end throws InvalidOperationException here, which the catch
                    // turns into an empty list.
                    DateTime st = start.Value.Date;
                    DateTime nd = end.Value.Date;
                    transactions = db.TransactionLogViews.Where(d => d.clientId == client.ClientId && d.transactionDate >= st && d.transactionDate <= nd  ).ToList();
                    return transactions;

                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog(transactionId)", er, null);
                return new List<TransactionLogView>();
            }


        }

        /// <summary>
        /// Unlike the other overloads this one applies no branch filter and rethrows after logging.
        /// </summary>
        public static async Task<List<TransactionLogView>> getTransactionLog(DateTime? startDay, DateTime? endDay, string ProductTime)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                DateTime st = startDay.Value.Date; 
                DateTime nd = endDay.Value.Date;
                // Any ProductTime other than exactly "Yes" filters on date-truncated
                // transactionDate; "Yes" filters on orderDate with the bounds as passed, time of
                // day included.
                if (ProductTime != "Yes")
                
                    return await db.TransactionLogViews.Where(d => d.transactionDate >= st && d.transactionDate <= nd ).ToListAsync();
                else
                    return await db.TransactionLogViews.Where(s => s.orderDate >= startDay && s.orderDate <= endDay ).ToListAsync();
            }
            catch(Exception ex)
            {
                logging.writeLog("getTransactionLog(start, end)", ex, null);
                throw ex;
            }
            
        }
                

        /// <summary>
        /// Returns the branch's rows for one calendar day that have an invoiceId above zero, so
        /// rows without an invoice are left out.
        /// </summary>
        public static List<TransactionLogView> getTransactionDay(DateTime? day, int branchId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // A null day throws here and is caught, giving an empty list.
                    DateTime time = day.Value.Date;
                    var trans = db.TransactionLogViews.Where(t => t.transactionDate == time && t.invoiceId > 0 && t.branchId == branchId).ToList();
                    return trans;
                }
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionLog", er, null);
                return new List<TransactionLogView>();
            }
           
        }

        /// <summary>
        /// Returns the transactions whose ids appear in the list, as an unexecuted query; an empty
        /// list matches nothing.
        /// </summary>
        public static IEnumerable<Transaction> getTransaction(List<int?> transactionid)
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                var transactions = db.Transactions.Where(t => transactionid.Contains(t.transactionId));
                return transactions;
            }
            catch (Exception er)
            {
                logging.writeLog("getTransaction", er, null);
                return new List<Transaction>();
            }
        }


        /// <summary>
        /// Returns null when no row has this id, and a blank Transaction on error.
        /// </summary>
        public static Transaction getTransaction(int? transactionid)
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                var transactions = db.Transactions.Where(t => t.transactionId == transactionid).FirstOrDefault();
                return transactions;
            }
            catch (Exception er)
            {
                logging.writeLog("getTransaction", er, null);
                return new Transaction();
            }
        }

        /// <summary>
        /// Finds non-cancelled transactions linked to the user through any UserTransactions row.
        /// </summary>
        public static List<Transaction> getTransactionsByUser(int? userId)
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                // Only rows whose cancelled value is the string "Yes" are excluded.
                var transactions = db.Transactions.Where(t => t.UserTransactions.Any(u => u.userId == userId) && t.cancelled != "Yes").ToList();
                return transactions;
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionByUser", er, null);
                return new List<Transaction>();
            }

        }

        /// <summary>
        /// Same as getTransactionsByUser but matches the clerkId on the linked UserTransactions
        /// rows.
        /// </summary>
        public static List<Transaction> getTransactionsByClerk(int? clerkId)
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                var transactions = db.Transactions.Where(t => t.UserTransactions.Any(u => u.clerkId == clerkId) && t.cancelled != "Yes").ToList();
                return transactions;
            }
            catch (Exception er)
            {
                logging.writeLog("getTransactionByUser", er, null);
                return new List<Transaction>();
            }

        }

        /// <summary>
        /// Finds the newest pending, non-cancelled log row whose clientName equals table, dated
        /// yesterday or today.
        /// </summary>
        public static TransactionLogView getTransactionLogView(string table)
        {
            
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // The cutoff is midnight at the start of yesterday: a call late on any day
                    // still sees rows dated the previous day, but nothing older.
                    DateTime now = DateTime.Now; now = now.AddDays(-1); now = now.Date;
                    var trans = db.TransactionLogViews.Where(s => s.transactionDate >= now && s.transactionStatus == "Pending" && s.clientName == table && s.cancelled != "Yes").OrderByDescending(t => t.transactionId).FirstOrDefault();
                
                    return trans;
                }
                

            }
            catch (Exception )
            {
              
                // The exception is neither logged nor rethrown; a blank view is returned.
                return new TransactionLogView();
            }

        }

        /// <summary>
        /// Lists pending, non-cancelled rows from yesterday or today where the user is either the
        /// clerk or the user on the row, newest first.
        /// </summary>
        public static List<TransactionLogView> getTransactionLogView(int UserId)
        {
            
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    DateTime now = DateTime.Now; now = now.AddDays(-1); now = now.Date;
                    var trans = db.TransactionLogViews.Where(s => s.transactionDate >= now && s.transactionStatus == "Pending" && (s.clerkId == UserId || s.userId == UserId) && s.cancelled != "Yes").OrderByDescending(t => t.transactionId).ToList();
                
                    return trans;
                }


            }
            catch (Exception )
            {
                
                // As above, errors are swallowed without logging and give an empty list.
                return new List<TransactionLogView>();
            }

        }

        /// <summary>
        /// Each date is moved back to the Sunday that starts its week, since DayOfWeek counts
        /// Sunday as 0, and the two Sundays are compared. A Wednesday minus 3 days and the
        /// following Saturday minus 6 days land on the same Sunday, giving true; the Sunday after
        /// that Saturday maps to itself and gives false. Weeks start on Sunday whatever the
        /// culture's first day is.
        /// </summary>
        public static bool IsSameWeek(DateTime date1, DateTime date2)
        {
            System.Globalization.Calendar calendar = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar;
            DateTime day1 = date1.Date.AddDays(-1 * (int)calendar.GetDayOfWeek(date1));
            DateTime day2 = date2.Date.AddDays(-1 * (int)calendar.GetDayOfWeek(date2));
            return day1 == day2;
        }


        /// <summary>
        /// With isOrder the value is an OrderId; otherwise it is a transactionId and the sale line
        /// items are loaded with it.
        /// </summary>
        public static Transaction getTransaction(int? orderId, bool isOrder )
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                // Change tracking detection is switched off, since this context is only read from
                // here.
                db.Configuration.AutoDetectChangesEnabled = false;

                // Only the 1000 transactions with the highest ids are searched, so an order whose
                // transaction is older than those returns null.
                if (isOrder)
                    return db.Transactions.OrderByDescending(d=> d.transactionId).Take(1000).Where(t => t.OrderId == orderId).FirstOrDefault();
              
                
                    // Include loads ProductSaleTransactions in the same query, so the lines are
                    // present on the returned object without a further round trip.
                    return db.Transactions.Where(t => t.transactionId == orderId).Include(p=> p.ProductSaleTransactions).FirstOrDefault();
            }
            catch (Exception er)
            {
                logging.writeLog("getTransaction", er, null);
                return new Transaction();
            }

        }



        /// <summary>
        /// Returns the sale lines of one transaction as an unexecuted query; it runs, and any
        /// database error is raised, when the caller enumerates it.
        /// </summary>
        public static IEnumerable<ProductSaleTransaction> getProductSaleTrans(int transactionid)
        {
            SelsanexDb db;
            try
            {
                db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));

                var trans = db.ProductSaleTransactions.Where(t => t.transactionId == transactionid);
                return trans;
            }
            catch (Exception er)
            {
                logging.writeLog("getProductSaleTransaction", er, null);
                return new List<ProductSaleTransaction>();
            }
        }





    }
}
