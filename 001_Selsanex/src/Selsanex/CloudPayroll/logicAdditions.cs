/*
 * Static data-access and pricing helpers in the partial logic class for payroll summaries,
 * reasons, notes, client transactions, audit logs and product modifiers. Most methods open their
 * own SelsanexDb on getConnection(), run one query or save, and turn any exception into a writeLog
 * call plus a fallback: a status string, an empty list or a new empty object. Query results are
 * materialised with ToList or FirstOrDefault before the method returns. The systemLog overloads
 * funnel into addSystemLog(systemLog), which saves a header before any product rows copy its
 * logId. Two overloads only forward to Selsanex.Logic.logic, and the price helpers do arithmetic
 * alone.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;


namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        /// <summary>
        /// Deletes the payroll summary row whose id equals p and reports the outcome as the text
        /// "success" or "failure"; any exception, including one from the save, is logged through
        /// writeLog and becomes "failure", so callers check the returned string rather than catch.
        /// </summary>
        public static string deleteUserPayrollSummary(int p)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // FirstOrDefault yields null when no row has this id, and that value is passed
                    // straight to Remove.
                    var obj = (from u in db.userPayrollSummaries
                               where u.id == p
                               select u).FirstOrDefault();

                    db.userPayrollSummaries.Remove(obj);
                    // Remove only marks the tracked entity; nothing leaves the database until this
                    // SaveChanges runs.
                    db.SaveChanges();

                    return "success";
                }
            }
            catch (Exception ex)
            {
                 writeLog("Method: deleteUserPayrollSummary", ex);
                return "failure";
                
            }
        }



        /// <summary>
        /// Looks up one payroll row by userpayrollid, together with its user and UserPayrollTasks
        /// navigation rows, in a single query.
        /// </summary>
        public static userPayroll getUserPayroll(int p)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // A missing id returns null, but a failure returns a new empty userPayroll, so
                    // callers must handle both.
                    // The worker and task rows are loaded with the row: btnTaskDetail_Click reads them after the context is disposed.
                    var obj = (from u in db.userPayrolls.Include(u => u.user).Include(u => u.UserPayrollTasks)
                               where u.userpayrollid == p
                               select u).FirstOrDefault();

                    return obj;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getArchive", ex);
                return new userPayroll();
            }
        }

        /// <summary>
        /// Returns every Reason not flagged deleted = "Yes"; a failure gives an empty list, which
        /// callers cannot tell apart from having no reasons at all.
        /// </summary>
        public static List<Reason> getReason()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Deletion is soft: rows stay in the table and are filtered out by this text
                    // flag, so hiding a reason means saving it through createUpdateReason with
                    // deleted set to "Yes".
                    var comments = (from r in db.Reasons
                                    where r.deleted != "Yes"
                                    select r).ToList();
                    return comments;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getReason Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<Reason>();
            }
        }

        /// <summary>
        /// Upserts a Reason: an id above zero updates the stored row, while zero or a negative id
        /// inserts obj as a new row; returns "success" or, after logging, "fail".
        /// </summary>
        public static string createUpdateReason(Reason obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    if (obj.id > 0)
                    {
                        var comment = (from r in db.Reasons
                                       where r.id == obj.id
                                       select r).FirstOrDefault();
                        // Only reason1 and deleted are copied onto the tracked row, so any other
                        // property set on obj is ignored on update; the change tracker turns these
                        // two assignments into the UPDATE at SaveChanges.
                        comment.reason1 = obj.reason1;
                        comment.deleted = obj.deleted;
                    }
                    else
                    {
                        // On insert the caller's own instance is added, so store-generated values
                        // are written back onto it by SaveChanges.
                        db.Reasons.Add(obj);
                    }
                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateReason Exception: " + ex.Message + " Inner " + ex.InnerException);
                return "fail";
            }
        }


        /// <summary>
        /// Lists one client's transactions limited to the two types "Charged Bill" and "Layaway";
        /// the filter runs in the database.
        /// </summary>
        public static List<ClientTransactionView> getClientTransactionView(int clientId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var transactions = (from c in db.ClientTransactionViews
                                        where c.ClientId == clientId && (c.transactionType == "Charged Bill" || c.transactionType == "Layaway")
                                        select c).ToList();
                    return transactions;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getClientTransaction Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ClientTransactionView>();
            }
        }

        public static List<ClientTransactionView> getClientTransactionView(DateTime? start, DateTime? end)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Filters by excluding the types "Qoute" and "Bill" rather than listing
                    // allowed ones, so any other type, such as "Charged Bill" or "Layaway", is
                    // returned; both date bounds are inclusive.
                    var transactions = (from c in db.ClientTransactionViews
                                        where c.transactionType != "Qoute" && c.transactionType != "Bill" &&
                                        (c.orderDate >= start && c.orderDate <= end)
                                        select c).ToList();
                    return transactions;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getClientTransaction Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ClientTransactionView>();
            }
        }
        /// <summary>
        /// Forwards unchanged to the three-argument overload in Selsanex.Logic.logic, so its
        /// filtering rules live there, not in this class.
        /// </summary>
        public static List<ClientTransactionView> getClientTransactionView(DateTime? start, DateTime? end, int clientId) => Selsanex.Logic.logic.getClientTransactionView(start, end, clientId);



        /// <summary>
        /// Inserts one systemLog row in its own context and save; failures are logged and
        /// swallowed, so callers get no signal that the audit entry was lost.
        /// </summary>
        public static void addSystemLog(systemLog obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    db.systemLogs.Add(obj);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: addSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
            }
        }

        /// <summary>
        /// Writes an audit entry plus one systemLogProduct row per sold item, linked to the entry
        /// through logId.
        /// </summary>
        public static void addSystemLog(systemLog obj, List<ProductSaleTransaction> prods)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> objs = new List<systemLogProduct>();
                    // The header is saved first, through the single-entry overload and its
                    // separate context, so that any key the database generates for obj is already
                    // present when logId is read below.
                    addSystemLog(obj);
                    // Each ProductSaleTransaction is copied field by field into a new
                    // systemLogProduct; an empty prods list adds no children and the later
                    // SaveChanges has nothing to write.
                    prods.ForEach(i => objs.Add(new systemLogProduct
                    {
                        logId = obj.logId,
                        productId = i.productId,
                        productTransactionId = i.productTransactionId,
                        barcode = i.barcode,
                        description = i.description
                    }));
                    objs.ForEach(o => db.systemLogProducts.Add(o));
                    // All product rows go out in this one SaveChanges, separate from the header's
                    // earlier save.
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: addSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
            }
        }

        /// <summary>
        /// Same sequence as the list overload but for a single product: the header is saved first,
        /// then one child row is built from prod and saved in this method's own context.
        /// </summary>
        public static void addSystemLog(systemLog obj, ProductSaleTransaction prod)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> objs = new List<systemLogProduct>();

                    addSystemLog(obj);

                    objs.Add(new systemLogProduct
                    {
                        logId = obj.logId,
                        productId = prod.productId,
                        productTransactionId = prod.productTransactionId,
                        barcode = prod.barcode,
                        description = prod.description
                    });

                    objs.ForEach(o => db.systemLogProducts.Add(o));

                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: addSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
            }
        }


        /// <summary>
        /// Builds a systemLog stamped with the local time from DateTime.Now and saves it without
        /// product rows; the parameters map one to one onto transactionId, action, reason, user and
        /// authorizedBy.
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason,
         string username, string AuthorizedBy)
        {
            systemLog obj = new systemLog
            {
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = username,
                authorizedBy = AuthorizedBy,
                action = action,
                reason = reason
            };
            addSystemLog(obj);
        }

        /// <summary>
        /// Same stamping as the overload above, then hands off to the list overload, which saves
        /// the header before the product rows.
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason,
            List<ProductSaleTransaction> prods, string username, string AuthorizedBy)
        {

            systemLog obj = new systemLog
            {
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = username,
                authorizedBy = AuthorizedBy,
                action = action,
                reason = reason
            };
            addSystemLog(obj, prods);
        }

        /// <summary>
        /// Returns all log entries written on one calendar day.
        /// </summary>
        public static List<systemLog> getSystemLog(DateTime date)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var logs = (from l in db.systemLogs
                                where DbFunctions.TruncateTime(l.dateLogged) == date
                                select l).ToList();
                    return logs;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<systemLog>();
            }
        }

        /// <summary>
        /// Returns log entries from start through the whole of the end day.
        /// </summary>
        public static List<systemLog> getSystemLog(DateTime start, DateTime end)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Moving end forward a day makes a date-only end inclusive: with start at day
                    // 1 midnight and end at day 3 midnight, the query covers day 1 00:00 up to and
                    // including day 4 00:00, so entries during day 3 are returned.
                    end = end.AddDays(1);
                    var logs = (from l in db.systemLogs
                                where l.dateLogged >= start && l.dateLogged <= end
                                select l).ToList();
                    return logs;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<systemLog>();
            }
        }

        /// <summary>
        /// Though it shares the getSystemLog name, this overload returns the product rows attached
        /// to one log entry, matched on logId; an entry with no products gives an empty list.
        /// </summary>
        public static List<systemLogProduct> getSystemLog(int logId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var logs = (from l in db.systemLogProducts
                                where l.logId == logId
                                select l).ToList();
                    return logs;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<systemLogProduct>();
            }
        }

        /// <summary>
        /// Strips tax from a tax-inclusive price; the expression reduces to price / (1 + gct/100):
        /// with price 115 and gct 15, 115 / 1.15 = 100, then 115 - (115 - 100) = 100.
        /// </summary>
        public static decimal getPriceExTax(decimal price, decimal gct, bool round = false)
        {

            if (round)
                return Decimal.Subtract(price, Decimal.Subtract(price, Decimal.Divide(price, 1 + (gct / 100))));
            else
                return Decimal.Subtract(price, Decimal.Subtract(price, Decimal.Divide(price, 1 + (gct / 100))));
        }

        /// <summary>
        /// A null price returns 0, not null. A null gct makes the lifted arithmetic return null.
        /// gct / 100 is decimal division because gct is decimal?, so 15 gives 0.15, not 0.
        /// </summary>
        public static decimal? getPriceExTax(decimal? price, decimal? gct, bool round = false)
        {
            if (!price.HasValue)
                return 0;

            if (round)
                return (price - (price - ((price) / (1 + (gct / 100)))));
            else
                return (price - (price - ((price) / (1 + (gct / 100)))));
        }

        /// <summary>
        /// Adds the tax that calculateTax reports for this price and rate to the price; reading
        /// .Value throws InvalidOperationException if calculateTax returns null.
        /// </summary>
        public static decimal getPriceIncTax(decimal price, decimal gct, bool round = false)
        {
            return price + calculateTax(price, gct).Value;
        }

        /// <summary>
        /// A missing price returns 0; otherwise the result is the price plus calculateTax's tax,
        /// whose result must not be null because .Value is read on it.
        /// </summary>
        public static decimal? getPriceIncTax(decimal? price, decimal? gct, bool round = false)
        {
            if (!price.HasValue)
                return 0;

            decimal? temp = price;
            temp = calculateTax(price, gct);
            return price + temp.Value;
        }


        /// <summary>
        /// Upserts a Note the same way createUpdateReason handles reasons: an id above zero copies
        /// note1 and deleted onto the stored row, otherwise obj is inserted; returns "success" or,
        /// after logging, "Error occurred".
        /// </summary>
        public static string createUpdateNote(Note obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    if (obj.id > 0)
                    {
                        var comment = (from n in db.Notes
                                       where n.id == obj.id
                                       select n).FirstOrDefault();
                        comment.note1 = obj.note1;
                        comment.deleted = obj.deleted;
                    }
                    else
                    {
                        db.Notes.Add(obj);
                    }
                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateNote Exception: " + ex.Message + " Inner " + ex.InnerException);
                return "Error occurred";
            }
        }

        /// <summary>
        /// Returns all notes not soft-deleted with deleted = "Yes", or an empty list on failure.
        /// </summary>
        public static List<Note> getNote()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var comments = (from n in db.Notes
                                    where n.deleted != "Yes"
                                    select n).ToList();
                    return comments;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getNote Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<Note>();
            }
        }

        /// <summary>
        /// Fetches one note by id: a missing id returns null while a failure returns a new empty
        /// Note, so callers need to handle both.
        /// </summary>
        public static Note getNote(int id)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var comment = (from n in db.Notes
                                   where n.id == id
                                   select n).FirstOrDefault();
                    return comment;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getNote Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new Note();
            }
        }



        /// <summary>
        /// Converts each ProductModifierView into a ProductModifier keyed by the view's
        /// productModifierId and saves it through createUpdateProductModifier, one call per item;
        /// the loop sits inside the try, so the first exception logs and skips every remaining
        /// item, and items handled before it are not rolled back here.
        /// </summary>
        public static void updateModifierProduct(List<ProductModifierView> objs)
        {
            try
            {
                foreach (var obj in objs)
                {
                    ProductModifier mod = new ProductModifier
                    {
                        productModifierId = obj.productModifierId,
                        productId = obj.productId,
                        modifierId = obj.modifierId,
                        saleUnitId = obj.saleUnitId
                    };
                    createUpdateProductModifier(mod);
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: updateMofierProduct Exception: " + ex.Message + " Inner " + ex.InnerException);
            }
        }

        /// <summary>
        /// Resolves a product's modifiers to full Product rows in two queries: the view gives the
        /// modifier ids, then Products supplies the rows.
        /// </summary>
        public static List<Product> getProductModifier(int productId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    var modifierProds = (from p in db.ProductModifierViews
                                         where p.productId == productId
                                         select p).ToList();

                    // The modifierId values are gathered in memory from the first query's results
                    // and fed to the Products query, where Contains becomes an SQL IN list; a
                    // product with no modifiers yields an empty ids list and an empty result.
                    var ids = (from s in modifierProds
                               select s.modifierId).ToList();

                    var products = (from i in db.Products
                                    where ids.Contains(i.productId)
                                    select i).ToList();

                    return products;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getProductModifier Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<Product>();
            }
        }

        public static List<ProductModifierView> getProductModifierView(int productId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    var modifierProds = (from p in db.ProductModifierViews
                                         where p.productId == productId
                                         select p).ToList();
                    return modifierProds;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getProductModifierView Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ProductModifierView>();
            }
        }

        /// <summary>
        /// Loads modifier rows for many products in one query; Contains on productIds becomes an IN
        /// list, and productId.Value unwraps the view's nullable column inside the translated
        /// query.
        /// </summary>
        public static List<ProductModifierView> getProductModifierView(List<int> productIds)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    var modifierProds = (from p in db.ProductModifierViews
                                         where productIds.Contains(p.productId.Value)
                                         select p).ToList();

                    return modifierProds;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getProductModifierView(list ids) Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ProductModifierView>();
            }
        }

        /// <summary>
        /// Returns every row of ProductModifierViews with no filter.
        /// </summary>
        public static List<ProductModifierView> getProductModifierView()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    var modifierProds = (from p in db.ProductModifierViews
                                         select p).ToList();

                    return modifierProds;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getProductModifierView Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ProductModifierView>();
            }
        }

        /// <summary>
        /// Forwards unchanged to Selsanex.Logic.logic, so the lookup by modifier and product id is
        /// defined there.
        /// </summary>
        public static ProductModifierView getProductModifierView(int modifierId, int productId) => Selsanex.Logic.logic.getProductModifierView(modifierId, productId);

        public static IEnumerable<systemLog> getSystemLogView()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Date drops the time, so called at 15:00 on some day this is midnight at the
                    // start of the day two days earlier; the result spans that day, the next, and
                    // today so far.
                    var since = DateTime.Now.AddDays(-2).Date;
                    var c = db.systemLogs.Where(d => d.dateLogged >= since).ToList();
                    return c;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getSystemLog Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<systemLog>();
            }
        }
    }
}
