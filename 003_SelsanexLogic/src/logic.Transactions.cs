/*
 * Sales-side data access: it reads clients by category, maintains client categories, lists a
 * user's transaction log, and saves transactions, client transactions, product sale lines and user
 * transactions, then issues invoice numbers. Most methods open their own SelsanexDb context
 * through getConnection with a connection type, run one query or set of changes, and call
 * SaveChanges. Outcomes go back as a string, a bool or an empty list rather than as an exception,
 * and most failures are written through logging.writeLog. newInvoiceId looks up the Transaction
 * row by transactionId, so that row must already be stored, for example by
 * createUpdateTransaction.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// Returns every client whose clientCategory exactly equals the given text. Any exception
        /// gives an empty list and is not logged, so an empty result can mean either no matches or
        /// a failure.
        /// </summary>
        public static List<Client> getClientByCategory(string category)
        {
            List<Client> result;
            try
            {
                using (var _context = new SelsanexDb(getConnection(DatabaseConnectionType.Client)))
                {
                    result = _context.Clients.Where(g => g.clientCategory == category).ToList();
                }
            }
            catch (Exception)
            {
                result = new List<Client>();
            }
            return result;
        }

        #region ClientCategory
        /// <summary>
        /// A categoryId above zero means update. The stored row is loaded and only category,
        /// Deleted and discount are copied onto it. Any other id adds the passed object as a new
        /// row. If no row has the id, First throws and the method returns "failed". This method
        /// uses the Inventory connection, not the Sale one.
        /// </summary>
        public static string createUpdateClientCategory(ClientCategory obj)
        {
            SelsanexDb _context = null;
            ClientCategory cl = null;
            try
            {
                _context = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                if (obj.categoryId > 0)
                {
                    cl = _context.ClientCategories.Where(f => f.categoryId == obj.categoryId).First();
                    cl.category = obj.category;
                    cl.Deleted = obj.Deleted;
                    cl.discount = obj.discount;
                }
                else
                {
                    _context.ClientCategories.Add(obj);
                }
                _context.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateClientCategory(userid)", e);
                return "failed";
            }
        }
        /// <summary>
        /// This is a hard delete by categoryId. When categoryId is zero or negative, nothing is
        /// removed, but SaveChanges still runs and the method returns "success". A missing row
        /// makes First throw, which yields "failed".
        /// </summary>
        public static string removeClientCategory(ClientCategory obj)
        {
            SelsanexDb _context = null;
            ClientCategory cl = null;
            try
            {
                _context = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                if (obj.categoryId > 0)
                {
                    cl = _context.ClientCategories.Where(f => f.categoryId == obj.categoryId).First();
                    _context.ClientCategories.Remove(cl);
                }

                _context.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateClientCategory(userid)", e);
                return "failed";
            }
        } 
        #endregion

        #region Transaction Log

        /// <summary>
        /// The lookup runs across two databases. It first resolves the username from the users
        /// table on the Payroll connection, then queries the Sale view by that name. It returns
        /// today's rows created by the user, unioned with rows the user cancelled today (cancelled
        /// == "Yes"). Both filters need transactionDate to equal DateTime.Now.Date, which is today
        /// at midnight. An unknown userId makes First throw, and the result is logged and comes
        /// back as an empty list.
        /// </summary>
        public static List<TransactionLogView> getUserTransaction(int? userId)
        {
            try
            {
                List<TransactionLogView> transactions;
                string username = String.Empty;
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll)))
                {
                    username = _context.users.Where(u => u.userId == userId).First().username;
                }
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    transactions = _context.TransactionLogViews
                    .Where(t => t.username == username && t.transactionDate == DateTime.Now.Date)
                    .Union(_context.TransactionLogViews.Where(k => k.cancelledBy == username && k.transactionDate == DateTime.Now.Date && k.cancelled == "Yes"))
                    .ToList();

                    // The union drops duplicates. The result is then sorted by transactionId in
                    // descending order so the newest entry comes first, and the other overloads
                    // return the same order.
                    transactions = transactions.OrderByDescending(g => g.transactionId).ToList();
                    return transactions;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getUserTransaction(userid)", e);
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// An empty list comes back unless the user has at least one sale session with isClosed ==
        /// "No". With an open session, the method first tries rows tagged with SessionId. Only when
        /// there are none does it fall back to an id range that ends at the open session's
        /// SessionLastTransaction.
        /// </summary>
        public static List<TransactionLogView> getUserTransaction(int userid, int? start, int SessionId)
        {
            try
            {
                List<TransactionLogView> transactions = new List<TransactionLogView>();
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    List<UserSaleSession> lastSession = _context.UserSaleSessions.Where(s => s.userId == userid && s.isClosed == "No").ToList();
                    if (lastSession.Count >= 1)
                    {
                        transactions = _context.TransactionLogViews
                        .Where(t => t.userId == userid && (t.sessionId == SessionId))
                        .ToList();
                        if (transactions.Count == 0)
                        {
                            // lastSession is non-empty here, so this picks the open session with
                            // the largest sessionId. Its SessionLastTransaction is the upper
                            // bound, and a value of 0 means no upper bound.
                            UserSaleSession maxSession = lastSession.Where(l => l.sessionId == lastSession.Max(s => s.sessionId)).FirstOrDefault();
                            // The lower bound is inclusive only when start is 1. With start 1 and
                            // SessionLastTransaction 40, ids 1 to 40 match. With start 25, ids 26
                            // to 40 match. Either way, rows already in SessionId are also
                            // included.
                            if(start==1)
                            transactions = _context.TransactionLogViews
                            .Where(t =>  t.userId == userid && ((t.transactionId >= start && (t.transactionId <= maxSession.SessionLastTransaction || maxSession.SessionLastTransaction == 0)) || t.sessionId== SessionId))
                            .ToList();
                            else
                            transactions = _context.TransactionLogViews
                            .Where(t => t.userId == userid && ((t.transactionId > start && (t.transactionId <= maxSession.SessionLastTransaction || maxSession.SessionLastTransaction == 0)) || t.sessionId == SessionId))
                            .ToList();
                        }
                        transactions = transactions.OrderByDescending(g => g.transactionId).ToList();
                    }
                    return transactions;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getUserTransaction(username, start)", e);
                return new List<TransactionLogView>();
            }
        }
       

        /// <summary>
        /// This works like the overload above, but the caller supplies the upper id bound and no
        /// open-session check is made. When isPending is false, "Quote" transactions are left out
        /// of the session lookup.
        /// </summary>
        public static List<TransactionLogView> getUserTransaction(int userid, int? start, int? end, int SessionId, bool isPending = true)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {

                    List<TransactionLogView> transactions = new List<TransactionLogView>();
                    if (isPending)
                        transactions = _context.TransactionLogViews
                        .Where(t => t.userId == userid && (t.sessionId == SessionId))
                        .ToList();
                    else
                        transactions = _context.TransactionLogViews
                       .Where(t => t.userId == userid && (t.sessionId == SessionId && t.transactionType != "Quote"))
                       .ToList();
                    // The fallback uses the range and does not filter out "Quote". With start 1
                    // and end 20, it matches ids 1 to 20. With start 20 and end 40, it matches 21
                    // to 40.
                    if (transactions.Count == 0)
                    {
                        if (start == 1)
                            transactions = _context.TransactionLogViews
                        .Where(t => t.userId == userid && ((t.transactionId >= start && t.transactionId <= end) || t.sessionId == SessionId))
                        .ToList();
                        else
                            transactions = _context.TransactionLogViews
                        .Where(t => t.userId == userid && ((t.transactionId > start && t.transactionId <= end) || t.sessionId == SessionId))
                        .ToList();
                    }
                    transactions = transactions.OrderByDescending(g => g.transactionId).ToList();
                    return transactions;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getUserTransaction(username, start, end)", e);
                return new List<TransactionLogView>();
            }
        } 
        #endregion

        #region Transaction
        /// <summary>
        /// This function will return a transaction based on id, if it does not find a match it will return null, if an error occures it will return an empty transaction
        /// </summary>
        /// <param name="transactionId">integer, id of the selected transaction</param>
        /// <returns></returns>
        public static UserTransaction getUserTrans(int? transactionId)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    return _context.UserTransactions.Where(t => t.transactionId == transactionId).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getUserTrans(transactionid)", e);
                return new UserTransaction();
            }
        }

        public static string createUpdateTransaction(Transaction obj)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    //check if master session id is empty
                    obj.sessionId = obj.sessionId == 0 ? null : obj.sessionId;
                    // A positive transactionId updates the stored row by copying all of obj's
                    // scalar values onto it with SetValues. If no row has that id, Entry receives
                    // null and throws, so the result is "fail". Any other id adds obj as a new
                    // row. Failures return "fail", not the "failed" used for client categories.
                    if (obj.transactionId > 0)
                    {
                        Transaction gSaleTransaction = _context.Transactions.FirstOrDefault(t => t.transactionId == obj.transactionId);
                        _context.Entry(gSaleTransaction).CurrentValues.SetValues(obj);
                    }
                    else
                    {
                        _context.Transactions.Add(obj);
                    }
                    _context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateTransaction", e);
                return "fail";
            }
        }

        /// <summary>
        /// Only the Committed flag is written. A transactionId of zero or below returns true
        /// without touching the database. An id with no stored row throws on the null entity, which
        /// is logged and returns false.
        /// </summary>
        public static bool commitTransaction(Transaction obj)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    if (obj.transactionId > 0)
                    {
                        Transaction gSaleTransaction = _context.Transactions.FirstOrDefault(t => t.transactionId == obj.transactionId);
                        gSaleTransaction.Committed = obj.Committed;
                        _context.SaveChanges();
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("commitTransaction", e);
                return false;
            }
        }

        #endregion

        #region Client transaction

        /// <summary>
        /// Returns the payment log rows whose ChargeId equals the given transactionId. Errors are
        /// logged and give an empty list.
        /// </summary>
        public static List<PaymentLog> getClientPayments(int transactionId)
        {
            try
            {
                SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                List<PaymentLog> result = _context.PaymentLogs.Where(c => c.ChargeId == transactionId).ToList();
                return result;
            }
            catch (Exception e)
            {
                logging.writeLog("getClientPayments", e);
                return new List<PaymentLog>();
            }
        }

        /// <summary>
        /// The existing row is matched on both transactionId and clientTransactionId. When no row
        /// matches that pair, obj is inserted as a new client transaction.
        /// </summary>
        public static string createUpdateClientTransaction(ClientTransaction obj)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    ClientTransaction cl = _context.ClientTransactions.Where(t => t.transactionId == obj.transactionId && t.clientTransactionId == obj.clientTransactionId).FirstOrDefault();

                    if (cl != null)
                        _context.Entry(cl).CurrentValues.SetValues(obj);
                    else
                        _context.ClientTransactions.Add(obj);

                    _context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateClientTransaction", e);
                return "fail";
            }
        }

        /// <summary>
        /// For each view entry, only transactionBalance and paymentStatus are copied, and only onto
        /// the first ClientTransaction stored for that transactionId. An entry with no stored row
        /// makes First throw. Because SaveChanges runs once after the loop, that failure saves none
        /// of the list and returns "fail".
        /// </summary>
        public static string createUpdateClientTransaction(List<ClientTransactionView> list)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    foreach (ClientTransactionView obj in list)
                    {
                        var cstList = _context.ClientTransactions.Where(t => t.transactionId == obj.transactionId).ToList();
                        var cClTrans = cstList.First();
                        cClTrans.transactionBalance = obj.transactionBalance;
                        cClTrans.paymentStatus = obj.paymentStatus;
                    }
                    _context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateClientTransaction", e);
                return "fail";
            }
        }

        #endregion

        #region Product transaction

        /// <summary>
        /// Each line with a positive productTransactionId that Find locates is overwritten with
        /// SetValues. Every other line is added as new. create is reset at the start of each pass
        /// so one item's decision does not carry over to the next. A single SaveChanges after the
        /// loop means an exception before it leaves every line unsaved.
        /// </summary>
        public static bool createUpdateProductTransaction(IEnumerable<ProductSaleTransaction> prodList)
        {
            try
            {
                SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                bool create = false;
                foreach (ProductSaleTransaction obj in prodList)
                {
                    create = false;
                    if (obj.productTransactionId > 0)
                    {
                        ProductSaleTransaction prodTrans = _context.ProductSaleTransactions.Find(obj.productTransactionId);
                        if (prodTrans != null)
                            _context.Entry(prodTrans).CurrentValues.SetValues(obj);
                        else
                            create = true;
                    }
                    else
                    {
                        create = true;
                    }
                    if (create)
                    {
                        // New lines always start with deleted and isReturn set to "No", whatever
                        // the caller put in those fields.
                        obj.deleted = "No";
                        obj.isReturn = "No";
                        _context.ProductSaleTransactions.Add(obj);
                    }
                }

                _context.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateProductTransaction(list)", e);
                return false;
            }
        }

        /// <summary>
        /// Marks each listed product sale line with sentToKitchen = "Yes". SaveChanges runs inside
        /// the loop, so an id with no row causes a null dereference that returns false. Lines
        /// processed before that point stay saved.
        /// </summary>
        public static bool updateKitchenPrint(List<int> productTransId)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    foreach (int i in productTransId)
                    {
                        ProductSaleTransaction saleTrans = _context.ProductSaleTransactions.Where(p => p.productTransactionId == i).FirstOrDefault();
                        saleTrans.sentToKitchen = "Yes";
                        _context.SaveChanges();
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("updateKitchenPrint", e);
                return false;
            }
        }

        public static void RollBackTransaction(Transaction gSaleTransaction)
        {
            SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
        }

        #endregion

        #region User Transaction

        /// <summary>
        /// Even when userTransactionId is positive, the existing row is looked up by transactionId,
        /// and the first match is overwritten. With no match, or a userTransactionId of zero or
        /// below, obj is inserted.
        /// </summary>
        public static string createUpdateUserTransaction(UserTransaction obj)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    if (obj.userTransactionId > 0)
                    {
                        UserTransaction sale = _context.UserTransactions.Where(d => d.transactionId == obj.transactionId).FirstOrDefault();
                        if (sale != null)
                            _context.Entry(sale).CurrentValues.SetValues(obj);
                        else
                            _context.UserTransactions.Add(obj);
                    }
                    else
                    {
                        _context.UserTransactions.Add(obj);
                    }
                    _context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateUserTransaction", e);
                return "fail";
            }
        }

        #endregion

        #region General SG

        /// <summary>
        /// Invoice numbers are issued only for these cases: a transactionType containing "BILL" in
        /// any case, a type of "Refund", or a status of "Paid". Credit Memo and Account Payment
        /// types are excluded, and so are cancelled transactions. For example, "Sales Bill"
        /// qualifies, while "Credit Memo" marked Paid returns 0. A null transactionType throws in
        /// ToUpper, which the outer catch turns into 0.
        /// </summary>
        public static int? newInvoiceId(Transaction obj)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    InvoiceTracker tracker = new InvoiceTracker();
                    if ((obj.transactionType.ToUpper().Contains("BILL") || obj.transactionType == "Refund" || obj.transactionStatus == "Paid") && obj.transactionType != "Credit Memo" && obj.cancelled != "Yes" && obj.transactionType != "Account Payment")
                    {
                        int newInvoiceNumber = 0;

                        try
                        {
                            // A new InvoiceTracker row is saved first, and its invoiceId is read
                            // after SaveChanges. That id becomes the invoice number and is then
                            // written onto the stored Transaction. Errors in this block are
                            // swallowed without logging. If the first save fails, the method
                            // returns 0. If the second save fails, the method still returns the
                            // new number even though the transaction was not updated.
                            tracker = new InvoiceTracker
                            {
                                transactionId = obj.transactionId
                            };
                            _context.InvoiceTrackers.Add(tracker);
                            _context.SaveChanges();

                            newInvoiceNumber = tracker.invoiceId;

                            Transaction gsaletranssaction = _context.Transactions.FirstOrDefault(s => s.transactionId == obj.transactionId);
                            gsaletranssaction.invoiceId = tracker.invoiceId;
                            _context.SaveChanges();

                        }
                        catch (Exception)
                        {

                        }
                        return newInvoiceNumber;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the tracker with the given invoiceId, or null when there is none. There is no
        /// try block here, so database errors reach the caller.
        /// </summary>
        public static InvoiceTracker GetInvoiceTracker(int? invoiceNumber)
        {
            using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
            {
                return _context.InvoiceTrackers.FirstOrDefault(s => s.invoiceId == invoiceNumber);
            }
        }
        /// <summary>
        /// Reads the isSideA application setting from the database project's settings without
        /// querying the database.
        /// </summary>
        public static bool isSaleA()
        {
            return Selsanex.Database.Properties.Settings.Default.isSideA;
        }
        #endregion
    }
}
