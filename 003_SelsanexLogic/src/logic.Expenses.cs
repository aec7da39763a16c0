/*
 * Reads and writes accounting, expense, report-schedule, sale-transaction and user-session records
 * through Entity Framework, giving each call a fresh SelsanexDb context built from
 * logic.getConnection with the connection type that call needs. Methods share no fields: each one
 * opens its context, runs one query or one save, and turns any exception into a fallback value
 * such as false, an empty list, a new entity or the string "fail", mostly after writing to
 * logging.writeLog. Create-or-update methods choose between insert and update either from an id
 * greater than zero or through AddOrUpdate matching on the key. Transaction views are narrowed to
 * the branch set in Settings.Default.branchId.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selsanex.Logic
{
    /// <summary>
    /// Database methods used for Accounting functions
    /// </summary>
    public static partial class logic
    {
        /// <summary>
        /// Inserts the transaction when Id is zero or negative; otherwise loads the stored row by
        /// key and copies every scalar value from the argument onto it. If no row has that Id, Find
        /// yields null, Entry throws, and the catch logs and returns false.
        /// </summary>
        public static bool createUpdateAccountTransaction(Selsanex.Database.Db.AccountingTransaction gAccountTransaction)
        {
            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                if (gAccountTransaction.Id > 0)
                {
                    AccountingTransaction trans = db.AccountingTransactions.Find(gAccountTransaction.Id);
                    db.Entry(trans).CurrentValues.SetValues(gAccountTransaction);
                    db.SaveChanges();
                }

                else
                {
                    db.AccountingTransactions.Add(gAccountTransaction);
                    db.SaveChanges();
                }

                return true;
            }
            catch (Exception e)
            {

                logging.writeLog("createUpdateAccountTransaction", e);
                return false;
            }
        }

        public static AccountType getAccountType(string v)
        {
            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                // FirstOrDefault gives null when no account type has this Type, so callers get
                // null for "not found" and a blank AccountType only when the query itself throws.
                var accounts = db.AccountTypes.Where(d => d.Type == v).FirstOrDefault();
                return accounts;
            }
            catch (Exception)
            {

                return new AccountType();
            }
           
        }

        public static List<AccountType> getAccountTypeByChartofAccount(int chartId)
        {
            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                // Every account type under the given chart is returned; an unknown chartId simply
                // yields an empty list, the same value returned on error.
                var accounts = db.AccountTypes.Where(d => d.ChartId == chartId).ToList();
                return accounts;
            }
            catch (Exception e)
            {
                logging.writeLog("get Account Type by Chart of Accounts ", e);
                return new List<AccountType>();
            }

        }


        ///To create and update the expense items, there are more than one item so we will do this in bulk
        public static bool createUpdateExpeseItem(List<ExpenseItem> items) {




            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                    // Items with id above zero overwrite their stored row; the rest are queued as
                    // inserts. For ids [5, 0], row 5 is updated and one new row is added.
                    items.ForEach(e =>
                    {
                        if(e.id > 0)
                        {
                            ExpenseItem item = db.ExpenseItems.Find(e.id);
                            db.Entry(item).CurrentValues.SetValues(e);
                        }
                        else
                        {
                            db.ExpenseItems.Add(e);
                        }
                    });
                    // One SaveChanges commits the whole batch, so an error on any item (including
                    // a missing id, which makes Entry throw) leaves none of the items saved and
                    // returns false.
                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateExpenseItem", e);
                return false;
            }
        
        }

        /// <summary>
        /// Unlike the list overload, an update here copies just six fields, so any other column of
        /// the stored row keeps its current value.
        /// </summary>
        public static bool createUpdateExpeseItem(ExpenseItem item)
        {
            var  efItem = new ExpenseItem();
            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                    ExpenseItem expItem = item;

                    // The update path changes an entity loaded by this same context, so change
                    // tracking alone makes SaveChanges write it; if no row matches, efItem is null
                    // and the first assignment throws into the catch.
                    if (expItem.id > 0)
                    {
                        ///Update
                        efItem = db.ExpenseItems.Where(x => x.id == expItem.id).FirstOrDefault();
                        efItem.accountId = expItem.accountId;
                        efItem.amount = expItem.amount;
                        efItem.expAccount = expItem.expAccount;
                        efItem.expenseId = expItem.expenseId;
                        efItem.note = expItem.note;
                        efItem.Tax = expItem.Tax;
                    }
                    else
                    {
                        db.ExpenseItems.Add(expItem);
                    }
                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateExpenseItem", e);
                return false;
            }

        }

        /// <summary>
        /// Get Expense Payments
        /// </summary>
        public static List<ExpensePayment> getExpensePayments(int id) {

            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                // The id is matched against expenseId, so this returns every payment belonging to
                // one expense, or an empty list.
                List<ExpensePayment> pays = db.ExpensePayments.Where(s => s.expenseId == id).ToList();
                return pays;
            }
            catch (Exception e)
            {

                logging.writeLog("getExpensePayments", e);
                return new List<ExpensePayment>();

            }
        
        }

        public static bool createUpdatePayment(List<ExpensePayment> payments)
        {
            try
            {
                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                    // Each payment updates the row with the same key, or is added as a new row
                    // when none exists.
                    payments.ForEach(p =>
                    {
                        db.ExpensePayments.AddOrUpdate(p);
                    });
                    // All payments are written in this single save, so one failing row means none
                    // are stored and false is returned.
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdatePayment", e);
                return false;
            }
        }

        public static bool createUpdatePayment(ExpensePayment p)
        {
            try
            {
                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {

                    // Updates the row with the same key, or adds a new row when none exists.
                    db.ExpensePayments.AddOrUpdate(p);
                    // The payment passed in is saved on its own, and any failure is logged as
                    // "createUpdatePayment(p)" and returns false.
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdatePayment(p)", e);
                return false;
            }
        }


        /// Used in reports scheduling window
        public static List<ReportSchedule> getScheduledReports() {

            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(Selsanex.Logic.logic.getConnection(DatabaseConnectionType.Log));
                // All schedules are returned unfiltered; a failure gives an empty list with
                // nothing logged, which looks the same as having no schedules.
                return db.ReportSchedules.ToList();
            }
            catch (Exception e )
            {

                return new List<ReportSchedule>();
            }
        
        }

        /// <summary>
        /// Used in reports scheduling window
        /// </summary>
        /// <param name="sched"></param>
        /// <returns></returns>
        public static bool deleteReportSchedule(ReportSchedule sched) {

            try
            {
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        
        }
       
        ///<summary>
        /// Used in report scheduler window
        ///</summary>
        public static void createUpdateReportSchedule(ReportSchedule reportschedule) {
            try
            {
                // Updates the row with the same key, or adds a new row when none exists;
                // failures are only logged and the caller gets no result.
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                db.ReportSchedules.AddOrUpdate(reportschedule);
                db.SaveChanges();
            }
            catch (Exception e)
            {

                logging.writeLog("createUpdateReportSchedule", e);
            }
        }

        /// <summary>
        /// Deletes an Expense Item from the database
        /// </summary>
        /// <param name="expItem"></param>
        /// <returns></returns>
        public static bool deleteExpenseItem(Database.Db.ExpenseItem expItem)
        {
            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                    // The row is reloaded by id inside this context because Remove only accepts an
                    // entity tracked by the context doing the delete. If nothing matches, Remove
                    // receives null, throws, and false comes back.
                    var toremove = db.ExpenseItems.Where(s => s.id == expItem.id).FirstOrDefault();
                    db.ExpenseItems.Remove(toremove);
                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception e)
            {

                return false;
            }
        }

        public static bool deleteExpense(Database.Db.Expense exp)
        {
            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                    // Same lookup-then-remove pattern as deleteExpenseItem: the expense is matched
                    // on id alone, and a missing row ends in the catch returning false.
                    var toremove = db.Expenses.Where(s => s.id == exp.id).FirstOrDefault();
                    db.Expenses.Remove(toremove);
                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception e)
            {

                return false;
            }
        }

        public static ExpenseItem getExpenseItem(int i) {

            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log)))
                {
                   // Returns null when no item has this id; a blank ExpenseItem comes back only
                   // when the query throws.
                   return db.ExpenseItems.Where(s=>s.id==i).FirstOrDefault();

                }
            }
            catch (Exception e)
            {

                logging.writeLog("getExpenseItem", e);
                return new ExpenseItem();
            }
        }
        public static List<Database.Db.ExpenseItem> getExpenseItems(int ExpenseId)
        {
            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Log));
                // All items of one expense, matched on expenseId; an empty list means none exist
                // or the query failed.
                List<ExpenseItem> items = db.ExpenseItems.Where(s=>s.expenseId==ExpenseId).ToList<ExpenseItem>();
                return items;
            }
            catch (Exception e)
            {
                logging.writeLog("getExpenseItems", e);
                return new List<ExpenseItem>();
            }

        }

 
        /// <summary>
        /// Gets a transaction summary view from the database
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public static List<TransactionView> getTransactionView(int? transactionId)
        {

            try
            {
                

                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {
                    // Rows whose Deleted column equals "Yes" are dropped, and only rows of the
                    // branch in Settings.Default.branchId are kept, so one transaction id can
                    // produce several view rows.
                    List<TransactionView> views = db.TransactionViews.Where(i => i.transactionId == transactionId &&  i.Deleted  != "Yes" && i.branchId == Settings.Default.branchId).ToList();
                    return views;

                }





               
            }
            catch (Exception e)
            {

                logging.writeLog("getTransactionView", e);
                return new List<TransactionView>();
            }
        }


        public static List<TransactionView> getTransactionView(List<int> transactionIds)
        {



            try
            {



                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {
                    // Contains is translated to an IN list, so all requested transactions come
                    // back in one query; an empty id list returns no rows. The Deleted and branch
                    // filters match the single-id overload.
                    List<TransactionView> views = db.TransactionViews.Where(i => transactionIds.Contains(i.transactionId) && i.Deleted != "Yes" && i.branchId == Settings.Default.branchId).ToList();
                    return views;

                }






            }
            catch (Exception e)
            {

                logging.writeLog("getTransactionView", e);
                return new List<TransactionView>();
            }

        }
        /// <summary>
        /// Gets the payment portion of a transaction from the database
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public static List<TransactionPaymentView> getTransactionPaymentView(int? transactionId)
        {

            try
            {
              
                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {
                    // Unlike getTransactionView, payment rows are filtered on transactionId alone,
                    // with no Deleted or branch condition.
                    List<TransactionPaymentView> views = db.TransactionPaymentViews.Where(i => i.transactionId == transactionId).ToList();
                    return views;

                }
            }
            catch (Exception e)
            {


                logging.writeLog("getTransactionPaymentView", e);
                return new List<TransactionPaymentView>();
            }
        }

        /// <summary>
        /// Gets the pay drop portion of a transaction from the database
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public static List<TransactionPayDropView> getTransactionPayDropView(int? transactionId)
        {

            try
            {
               
              
                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {
                    // Pay-drop rows are likewise matched only on transactionId, without the
                    // Deleted or branch filters.
                    List<TransactionPayDropView> views = db.TransactionPayDropViews.Where(i => i.transactionId == transactionId).ToList();
                    return views;
                }
            }
            catch (Exception e)
            {

                logging.writeLog("getTransactionPayDropView", e);
                return new List<TransactionPayDropView>();
            }
        }

        /// <summary>
        /// Completely deletes all previous records from the database
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static bool TruncateTable(string query)
        {

            try
            {
                // Whatever SQL text the caller passes is run as one command on the Database
                // connection, bypassing Entity Framework.
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection() { ConnectionString = logic.getConnection(DatabaseConnectionType.Database).Trim() })
                {
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand())
                    {
                        conn.Open();
                        command.Connection = conn;
                        // SqlCommand cannot run GO batch separators, so line breaks become spaces
                        // and every "GO" is deleted. Replace is case-sensitive and matches GO
                        // anywhere in the text: "TRUNCATE TABLE A\r\nGO" becomes "TRUNCATE TABLE A
                        // ".
                        command.CommandText = query.Replace("\r\n", " ").Replace("GO", "");
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            logging.writeLog("TruncateTable", e);
                            // Errors while running the command are logged and give false; a
                            // failure while opening the connection reaches the outer catch and
                            // gives false without a log entry.
                            return false;
                        }
                    }
                    return true;
                }

            }
            catch (Exception p)
            {

                return false;
            }


        }

        /// <summary>
        /// Gets Transactions ids that this transaction has refunded
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public static List<Database.Db.Transaction> getRefundTransaction(int transactionId)
        {

            try
            {
                using (var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {
                    // Returns the transactions whose refundBillNumber equals the given id, that
                    // is, the transactions that point back to this one.
                    List<Transaction> views = db.Transactions.Where(s => s.refundBillNumber == transactionId).ToList();

                    return views;
                }

            }
            catch (Exception e)
            {

                logging.writeLog("getRefundTransaction", e);
                return new List<Transaction>();
            }
        }

        /// <summary>
        /// Gets product refunded in a refund transaction
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        public static List<ProductSaleTransaction> getRefundProducts(int transactionId)
        {

            try
            {
                var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale));
                List<ProductSaleTransaction> products = new List<ProductSaleTransaction>();
                List<Transaction> views = db.Transactions.Where(s => s.refundBillNumber == transactionId).ToList();
                // The product lines of every matching transaction are gathered into one flat list,
                // so two refunds with 2 and 3 lines give 5 entries. Errors are logged under the
                // "getRefundTransaction" label.
                views.ForEach(t => t.ProductSaleTransactions.ForEachIn(p => products.Add(p)));
                return products;
            }
            catch (Exception e)
            {

                logging.writeLog("getRefundTransaction", e);
                return new List<ProductSaleTransaction>();
            }


        }
        /// <summary>
        /// Creates or updates the user session in the database.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string createUpdateUserSession(UserSaleSession obj)
        {

            try
            {
                using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
                {

                    // A positive sessionId means update: First throws when no session has that id,
                    // and the inner catch turns this into "fail" before anything is saved.
                    if (obj.sessionId > 0)
                    {
                        try
                        {
                            var sess = db.UserSaleSessions.Where(s => s.sessionId == obj.sessionId).First();
                            db.Entry(sess).CurrentValues.SetValues(obj);
                        }
                        catch (Exception exsaess)
                        {
                            logging.writeLog("createUpdateUserSession", exsaess);
                            return "fail";
                        }
                    }
                    else
                        db.UserSaleSessions.Add(obj);


                    db.SaveChanges();
                    // The session id comes back as text, and every failure path gives "fail", so
                    // callers must compare against that string rather than parse blindly. On
                    // insert, the id read here is whatever sessionId holds after SaveChanges,
                    // which is the new key when the key is store-generated.
                    return obj.sessionId.ToString();
                    
                }
            }
            catch (System.Data.Entity.Core.EntityException eee)
            {
                // EntityException is caught before the general handler, and only its message text
                // is logged rather than the exception object.
                logging.writeLog("createUpdateUserSession EntityException: " + eee.Message);
                return "fail";

            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateUserSession", e);
                return "fail";
            }
		}
		public static List<UserSaleSession> getSaleSession(DateTime date)
		{

			try
			{
				using (var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale)))
				{
					// SessionDay must equal the given DateTime exactly, time part included, so a
					// date carrying a time of day matches only rows stored with that same time.
					List<UserSaleSession> sessions = db.UserSaleSessions.Where(s => s.SessionDay == date).ToList();
					return sessions;
				}
			}
			catch (System.Data.Entity.Core.EntityException eee)
			{
				logging.writeLog("getUserSaleSession EntityException: " + eee.Message);
				return new List<UserSaleSession>();
			}
			catch (Exception e)
			{
				logging.writeLog("getUserSaleSession", e);
				return new List<UserSaleSession>();
			}
			
		}

		public static List<UserSaleSession> getSaleSession(DateTime? start, DateTime? end)
		{

			try
			{
				var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale));
				// Both bounds are inclusive and compare sessionDate, a different column from the
				// SessionDay used by the single-date overload.
				List<UserSaleSession> sessions = db.UserSaleSessions.Where(s => s.sessionDate >= start && s.sessionDate <= end).ToList();
                SelsanexDb jamPayDB = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Payroll));
                // Users come from the Payroll connection, a second context, so they are loaded
                // whole and matched in memory, since one query cannot span two contexts.
                List<user> users = jamPayDB.users.ToList();
                sessions.ForEach(d => {
                    // Sessions with userId 0 keep their Cashier as loaded; any other session gets
                    // the matching username, or null when no user has that id.
                    if (d.userId != 0)
                        d.Cashier = users.FirstOrDefault(u => u.userId == d.userId)?.username;
                });
                return sessions;
			}
			catch (System.Data.Entity.Core.EntityException eee)
			{
				logging.writeLog("getUserSaleSession EntityException: " + eee.Message);
				return new List<UserSaleSession>();
			}
			catch (Exception e)
			{
				logging.writeLog("getUserSaleSession", e);
				return new List<UserSaleSession>();
			}

		}

        public static UserSaleSession getUserSaleSession(int sessionId)
        {

            try
            {
                var db = new Selsanex.Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale));
                // Returns null for an unknown sessionId; a blank UserSaleSession with sessionId 0
                // is returned only when the query throws.
                return db.UserSaleSessions.Where(s => s.sessionId == sessionId).FirstOrDefault();

            }
            catch (System.Data.Entity.Core.EntityException eee)
            {
                logging.writeLog("getUserSaleSession EntityException: " + eee.Message);
                return new UserSaleSession();

            }
            catch (Exception e)
            {
                logging.writeLog("getUserSaleSession", e);
                return new Database.Db.UserSaleSession();
            }




        }

        

    }


}
