/*
 * Static data-access helpers for orders, kitchen tickets, clients, expenses and accounting
 * records. Each method builds a connection string through getConnection for one
 * DatabaseConnectionType (Sale, Client, Log or Inventory), opens its own SelsanexDb on it, and
 * then queries or saves. Nothing is shared between calls. Most methods catch exceptions, log them
 * through logging.writeLog, and return false, 0, an empty list or a blank entity instead of
 * throwing. Incoming online orders pass through MapOrderProduct before insert, so every order item
 * points at an inventory product, which is created when no match is found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// Win32 call from psapi that trims the working set of the given process handle; its
        /// nonzero or zero result is ignored here.
        /// </summary>
        [DllImport("psapi.dll")]
        static extern int EmptyWorkingSet(IntPtr hwProc);

        public static void MinimizeFootprint()
        {
            // Windows pages out the current process's pages; they are loaded back on demand, so
            // the next memory access after this call may be slower.
            EmptyWorkingSet(Process.GetCurrentProcess().Handle);
        }

        /// <summary>
        /// Delegates to SelsanexConnection; contType and isEntity are passed through unchanged, and
        /// every query method below gets its connection string from here.
        /// </summary>
        public static string getConnection(string contType, bool isEntity = true)
        {
            var jamDb = new SelsanexConnection();
            return jamDb.getConnection(contType, isEntity);
        }

        /// <summary>
        /// Same as getConnection, but the string is built for the named branch server.
        /// </summary>
        public static string getBranchConnection(string contType, string branchServer)
        {
            var jamDb = new SelsanexConnection();
            return jamDb.getBranchConnection(contType, branchServer);
        }

        #region Orders

        /// <summary>
        /// The query is returned without being executed, so it runs when the caller enumerates it,
        /// after this try block has already exited.
        /// </summary>
        public static IEnumerable<KitchenOrder> getKitchenOrders()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // Midnight today, local time; at 14:30 this keeps tickets sent from 00:00 on, so
                // earlier days drop out.
                DateTime defDate = DateTime.Now.Date;
                // Keeps only tickets that are unserved, sent today and whose status is not exactly
                // "Cancelled"; UpdateOrder setting TimeServed is what removes a ticket from this
                // list.
                var allOrders = db.KitchenOrders.Where(o => o.TimeServed == null && o.TimeSent >= defDate && o.status != "Cancelled");
                return allOrders;
            }
            catch(Exception ex)
            {
                logging.writeLog("getKitchenOrders", ex);
                return new List<KitchenOrder>();
            }
        }

        public static List<Order> getOnlineOrder()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // ToList loads every order before filtering, so the whitespace test runs in
                // memory; a reference of " " counts as empty and is excluded.
                var order = db.Orders.ToList().Where(o => !string.IsNullOrWhiteSpace(o.OnlineReferenceNumber)).ToList<Order>();
                return order;
            }
            catch (Exception ex)
            {
                logging.writeLog("getOnlineOrder", ex);
                return new List<Order>();
            }
        }

        /// <summary>
        /// Returns null when no order has this TransactionId, but a blank Order when the query
        /// throws, so callers must handle both.
        /// </summary>
        public static Order getOnlineOrder(int transactionId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                var order = db.Orders.FirstOrDefault(t => t.TransactionId == transactionId);
                return order;
            }
            catch (Exception)
            {
                return new Order();
            }
        }

        public static void removeOnlineOrderItem(OrderItem selected)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // The item is looked up again by Id in this new context before removal; any
                // failure, including no match, is swallowed silently.
                var item = db.OrderItems.FirstOrDefault(t => t.Id == selected.Id);
                db.OrderItems.Remove(item);
                db.SaveChanges();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only Status is copied onto the stored order. When no order matches, SaveChanges has
        /// nothing to write and the method still returns true.
        /// </summary>
        public static bool updateOnlineOrderStatus(Order order)
        {
            bool result;
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                var ord = db.Orders.FirstOrDefault(s => s.Id == order.Id);
                if (null != ord) ord.Status = order.Status;
                db.SaveChanges();
                result = true;
            }
            catch (Exception ex)
            {
                logging.writeLog("addUpdateOnlineOrder", ex);
                result = false;
            }

            return result;
        }


        /// <summary>
        /// The update path is chosen by TransactionId, but the stored row is found by primary key
        /// Id. A positive TransactionId whose Id is not in the table is therefore inserted as new.
        /// </summary>
        public static bool addUpdateOnlineOrder(Order order)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                if (order.TransactionId > 0)
                {
                    var ord = db.Orders.Find(order.Id);

                    if (ord != null)
                    {
                        // SetValues copies scalar properties only, so changes to OrderItems on the
                        // incoming order are not applied on this path, and no product mapping
                        // happens.
                        db.Entry(ord).CurrentValues.SetValues(order);
                    }
                    else
                    {
                        // New orders get their items linked to products before insert, so
                        // ProductId, Barcode and Kitchen are set when the rows are written.
                        MapOrderProduct(order);
                        db.Orders.Add(order);
                    }
                }
                else
                {
                    MapOrderProduct(order);
                    db.Orders.Add(order);
                }

                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("addUpdateOnlineOrder", ex);
                return false;
            }
        }

        /// <summary>
        /// Each order is saved as soon as it is mapped. If one fails partway through, the earlier
        /// ones stay committed, yet the catch returns an empty list.
        /// </summary>
        public static List<Order> addUpdateOnlineOrder(IEnumerable<Order> orders)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                List<Order> savedOrders = new List<Order>();
                orders.ForEachIn((o) =>
                {
                    //add products to inventory if they do not exist
                    MapOrderProduct(o);

                    db.Orders.Add(o);
                    // Saving per order fills in the database-generated Id before the order is
                    // added to savedOrders.
                    db.SaveChanges();
                    savedOrders.Add(o);
                });
                return savedOrders;
            }
            catch (Exception ex)
            {
                logging.writeLog("addUpdateOnlineOrder", ex);
                return new List<Order>();
            }
        }

        /// <summary>
        /// For each item, if the lookup gives null or a product with id 0, a product is created
        /// from the item's description, barcode, unit price and tax rate. It gets fixed defaults:
        /// taxable, active, tracked, category 1, kitchen "Printer 1". The product's id, barcode and
        /// kitchen are then copied back onto the item.
        /// </summary>
        private static void MapOrderProduct(Order o)
        {
            o.OrderItems.ForEachIn((s) =>
            {
                Product product = getProductLookup(s);


                if (null == product || product.productId == 0)
                {
                    product = new Product
                    {
                        description = s.ItemDescription,
                        barcode = s.Barcode,
                        sellingPrice = s.UnitPrice,
                        taxable = "Yes",
                        GCT = s.TaxRate,
                        active = "Yes",
                        trackItem = "Yes",
                        categoryId = 1,
                        isKitchen = "Printer 1"
                    };
                    // The item later takes product.productId, so the id it receives is whatever
                    // this call leaves on the object.
                    InventoryLogic.createUpdateProduct(product);

                }

                s.ProductId = product.productId;
                s.Barcode = product.barcode;
                s.Kitchen = product.isKitchen;
                // For an order not yet saved, this copies whatever Id the order holds before
                // insert.
                s.OrderId = o.Id;
            });
        }


        #endregion


        #region Client
        /// <summary>
        /// Returns null when no client matches, but a blank Client after an error.
        /// </summary>
        public static Client getClient(int? clientId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Client));
                var client = db.Clients.Where(c => c.ClientId == clientId);
                return client.FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getClient", ex);
                return new Client();
            }
        }
        #endregion

        #region Kitchen
        /// <summary>
        /// Contains becomes an IN list over the given transaction ids. There is no try block, so
        /// errors reach the caller, and they surface when the result is enumerated.
        /// </summary>
        public static IEnumerable<KitchenOrder> getOrders(List<int?> newOrders)
        {
            var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
            var allOrders = db.KitchenOrders.Where(s => newOrders.Contains(s.transactionId));
            return allOrders;
        }

        public static void UpdateOrder(KitchenOrder order)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // First throws when no ticket has this Id; the catch logs it and nothing is saved.
                var lastSeat = db.KitchenOrders.First(o => o.Id == order.Id);
                if (lastSeat != null)
                {
                    // Only TimeServed is copied; once it is non-null, the ticket no longer appears
                    // in getKitchenOrders.
                    lastSeat.TimeServed = order.TimeServed;
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("UpdateOrder", ex);
            }

        }
        #endregion

        #region Expenses
        /// <summary>
        /// The context is disposed after use. The generated Id is returned after saving, and 0
        /// means the insert failed.
        /// </summary>
        public static int AddAccountCategory(AccountCategory accountCategorie)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    db.AccountCategories.Add(accountCategorie);
                    db.SaveChanges();
                    return accountCategorie.Id;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("Add Category from Txn Import page", ex);
                return 0;
            }
        }

        public static List<Expense> getExpense(bool isPaid = true)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                // Three months back from this moment, time of day included, rather than from a
                // date boundary.
                var defDate = DateTime.Now.AddMonths(-3);
                var items = db.Expenses.Where((s) => s.dateReceived >= defDate).ToList();
                // Filtered in memory after loading. With isPaid false, any status other than
                // exactly "Paid" is kept, including null.
                if (!isPaid) return items.Where((s) => s.paymentStatus != "Paid").ToList();
                return items;
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpense", ex);
                return new List<Expense>();
            }
        }

        public static Expense getExpense(int? id)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                // Null when no expense has this id; blank Expense on error.
                var item = db.Expenses.Where((s) => s.id == id).FirstOrDefault();
                return item;
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpense", ex);
                return new Expense();
            }
        }

        public static List<PurchaseOrderView> getPurchaseOrder(DateTime? start, DateTime? end)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));

                // The end date moves to the next midnight and is compared with <, so the whole end
                // day is included: 5 March 10:00 gives 6 March 00:00. A null end throws, which is
                // caught and gives an empty list.
                var endDate = end.Value.AddDays(1).Date;
                var items = db.PurchaseOrderViews.Where((p) => p.poDateNow >= start && p.poDateNow < endDate).ToList();
                return items.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPurchaseOrder", ex);
                return new List<PurchaseOrderView>();
            }
        }

        /// <summary>
        /// Same filtering as the three-month overload, but from a start date the caller chooses.
        /// </summary>
        public static List<Expense> getExpense(DateTime startDate, bool isPaid = true)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    var items = db.Expenses.Where((s) => s.dateReceived >= startDate).ToList();
                    if (!isPaid) return items.Where((s) => s.paymentStatus != "Paid").ToList();
                    return items;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpense", ex);
                return new List<Expense>();
            }
        }

        /// <summary>
        /// Returns every expense with no date or status filter.
        /// </summary>
        public static List<Expense> getExpense()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    var items = db.Expenses.ToList();
                    return items;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getExpense", ex);
                return new List<Expense>();
            }
        }

        public static List<ExpAccount> getExAccount()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    var items = db.ExpAccounts.ToList();
                    items.ForEach((s) =>
                    {
                        // Built in memory after loading: "5000" and "Rent" give "5000 Rent", and a
                        // null subAccount gives "5000 " with a trailing space.
                        s.accountFull = s.account + " " + s.subAccount;
                    });
                    return items;
                }
            }
            catch (Exception)
            {
                return new List<ExpAccount>();
            }
        }

        /// <summary>
        /// Exact match on Category text; null when none matches.
        /// </summary>
        public static AccountCategory getAccountCategory(string content)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var category = db.AccountCategories.Where((s) => s.Category == content).FirstOrDefault();
                return category;
            }
            catch (Exception)
            {
                return new AccountCategory();
            }
        }

        public static List<AccountCategory> getAccountCategory()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                return db.AccountCategories.ToList();
            }
            catch (Exception)
            {
                return new List<AccountCategory>();
            }
        }

        /// <summary>
        /// Categories whose AccountType has never been set.
        /// </summary>
        public static List<AccountCategory> getUnTaggedTaccountTypeAccountCategory()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var category = db.AccountCategories.Where((s) => s.AccountType == null).ToList();
                return category;
            }
            catch (Exception)
            {
                return new List<AccountCategory>();
            }
        }

        /// <summary>
        /// Null when no category has this Id; blank AccountCategory on error.
        /// </summary>
        public static AccountCategory getAccountCategory(int? Id)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var category = db.AccountCategories.Where((s) => s.Id == Id).FirstOrDefault();
                return category;
            }
            catch (Exception)
            {
                return new AccountCategory();
            }
        }

        /// <summary>
        /// An id above zero means update, and any other value means insert. If no row has that id,
        /// Entry receives null and throws, so the method logs and returns false.
        /// </summary>
        public static bool createUpdateExpense(Expense expense)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    if (expense.id > 0)
                    {
                        var expen = db.Expenses.Where((s) => s.id == expense.id).FirstOrDefault();
                        db.Entry(expen).CurrentValues.SetValues(expense);
                    }
                    else
                    {
                        db.Expenses.Add(expense);
                    }

                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateExpense", ex);
                return false;
            }
        }

        public static void deleteAccountingTransaction(AccountingTransaction d)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var trans = db.AccountingTransactions.Where(t => t.Id == d.Id).FirstOrDefault();
                // When no transaction matches, Remove receives null and throws; the exception is
                // only logged.
                db.AccountingTransactions.Remove(trans);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteAccountingTransaction", ex);
            }
        }

        public static List<AccountingTransaction> getAccountingTransaction()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                return db.AccountingTransactions.ToList();
            }
            catch (Exception)
            {
                return new List<AccountingTransaction>();
            }
        }

        /// <summary>
        /// All transactions filed under one category, or an empty list on error.
        /// </summary>
        public static List<AccountingTransaction> getAccountingTransaction(int CategoryId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var transactions = db.AccountingTransactions.Where(d => d.CategoryId == CategoryId).ToList();
                return transactions;
            }
            catch (Exception)
            {
                return new List<AccountingTransaction>();
            }
        }

        public static AccountReconciliation getLastRecon(int? accountId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                // The newest reconciliation for the account by ReconDate; null when the account
                // has none.
                var lastRecon = db.AccountReconciliations.Where(d => d.AccountId == accountId)
                    .OrderByDescending(s => s.ReconDate).FirstOrDefault();
                return lastRecon;
            }
            catch (Exception)
            {
                return new AccountReconciliation();
            }
        }

        /// <summary>
        /// Matches CategoryId against the accountId argument. When lastDate is given, only balances
        /// dated strictly after it are returned; otherwise all balances for that category are
        /// returned.
        /// </summary>
        public static List<AccountCategoryBalance> getAccountBalance(int? accountId, DateTime? lastDate = null)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                if (lastDate.HasValue)
                {
                    var items = db.AccountCategoryBalances
                        .Where(d => d.CategoryId == accountId && (d.TransactionDate > lastDate || lastDate == null))
                        .ToList();
                    return items;
                }
                else
                {
                    var items = db.AccountCategoryBalances
                        .Where(d => d.CategoryId == accountId)
                        .ToList();
                    return items;
                }
            }
            catch (Exception)
            {
                return new List<AccountCategoryBalance>();
            }
        }

        #endregion

        /// <summary>
        /// Only isReconciled is copied. A missing row makes atrans null, and the assignment throws,
        /// so the method returns false.
        /// </summary>
        public static bool UpdateAccountTransactionIsReconciliedStatus(AccountingTransaction gAccountTransaction)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log));
                var atrans = db.AccountingTransactions.Where(g => g.Id == gAccountTransaction.Id).FirstOrDefault();
                atrans.isReconciled = gAccountTransaction.isReconciled;
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateAccountTransaction", ex);
                return false;
            }
        }
    }
}
