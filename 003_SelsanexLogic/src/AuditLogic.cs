/*
 * Writes and reads audit records in the log database: system log entries for a transaction,
 * optionally with product lines, and field-level change records. Every method opens its own
 * SelsanexDb context on the connection string from getConnection. Overloads taking plain values
 * build a systemLog stamped with the current time and the settings' username and AuthorizedBy,
 * then hand it to the overloads taking entities. Writes catch and log exceptions without
 * rethrowing. Reads return an empty list on failure, so callers see an error as no rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;

namespace Selsanex.Logic
{
    public static class AuditLogic
    {
        /// <summary>
        /// Asks SelsanexConnection for the Log connection string; every read and write in this
        /// class goes through it.
        /// </summary>
        public static string getConnection()
        {
            Connections.SelsanexConnection con = new Connections.SelsanexConnection();
            return con.getConnection(DatabaseConnectionType.Log, false);
        }
        /// <summary>
        /// Inserts and saves the entry in a context of its own. On failure the exception is logged
        /// and swallowed, so a caller carries on without knowing the row was not stored.
        /// </summary>
        public static void addSystemLog(systemLog obj)
        {
            try
            {
                using (var context = new SelsanexDb(getConnection()))
                {
                    context.systemLogs.Add(obj);
                    context.SaveChanges();
                }
            }
            catch (Exception ex) { logging.writeLog("addSystemLog1", ex); }
        }
        public static void addSystemLog(systemLog obj, List<ProductSaleTransaction> prods)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> product = new List<systemLogProduct>();

                    // The parent entry is saved first, in a separate context, so that obj.logId
                    // holds the key its product rows reference once this call returns.
                    addSystemLog(obj);
                    // Builds one systemLogProduct per sale line by copying its ids, description
                    // and barcode; an empty list gives no child rows and the save below has
                    // nothing to insert.
                    prods.ForEach(i => product.Add(new systemLogProduct() { logId = obj.logId, productId = i.productId, productTransactionId = i.productTransactionId, description = i.description, barcode = i.barcode }));
                    product.ForEach(o => db.systemLogProducts.Add(o));

                    db.SaveChanges();
                }
            }
            catch (Exception ex) { logging.writeLog("addSystemLog2", ex); }
        }
        public static void addSystemLog(systemLog obj, ProductSaleTransaction prod)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> product = new List<systemLogProduct>();

                    addSystemLog(obj);
                    // Same as the list overload, but for a single sale line.
                    product.Add(new systemLogProduct() { logId = obj.logId, productId = prod.productId, productTransactionId = prod.productTransactionId, description = prod.description, barcode = prod.barcode });
                    product.ForEach(o => db.systemLogProducts.Add(o));

                    db.SaveChanges();
                }
            }
            catch (Exception ex) { logging.writeLog("addSystemLog3", ex); }
        }
        /// <summary>
        /// Builds an entry with no product lines; the user and AuthorizedBy values come from
        /// application settings at the moment of the call, not from the caller.
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason)
        {
            systemLog obj = new systemLog()
            {
                action = action,
                authorizedBy = Settings.Default.AuthorizedBy,
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = Settings.Default.username,
                reason = reason
            };
            addSystemLog(obj);
        }

        /// <summary>
        /// Builds the same entry as the overload above, then attaches one product line through the
        /// entity overload.
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason, ProductSaleTransaction prod)
        {
            systemLog obj = new systemLog()
            {
                action = action,
                authorizedBy = Settings.Default.AuthorizedBy,
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = Settings.Default.username,
                reason = reason
            };
            addSystemLog(obj, prod);
        }
        /// <summary>
        /// Builds the same entry, then attaches one product line per list item.
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason, List<ProductSaleTransaction> prod)
        {
            systemLog obj = new systemLog()
            {
                action = action,
                authorizedBy = Settings.Default.AuthorizedBy,
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = Settings.Default.username,
                reason = reason
            };
            addSystemLog(obj, prod);
        }
        /// <summary>
        /// TruncateTime runs in the database and strips the time from each row, so the date passed
        /// in must be at midnight; a value with a time part matches nothing.
        /// </summary>
        public static List<systemLog> getSystemLog(DateTime date)
        {
            try
            {
                using (var context = new SelsanexDb(getConnection()))
                {
                    return context.systemLogs.Where(d => DbFunctions.TruncateTime(d.dateLogged) == date).ToList();
                }
            }
            catch (Exception ex) { logging.writeLog("getSystemLog1", ex); return new List<systemLog>(); }
        }
        public static List<systemLog> getSystemLog(DateTime start, DateTime end)
        {
            try
            {
                using (var context = new SelsanexDb(getConnection()))
                {
                    // The end moves to midnight after the end day and is used as an exclusive
                    // bound, so every row from that whole day is included. For example, an end of
                    // 14:00 on some day becomes 00:00 on the next day. The start keeps any time
                    // part it has.
                    end = end.AddDays(1).Date;

                    return context.systemLogs.Where(d => d.dateLogged >= start && d.dateLogged < end).ToList();
                }
            }
            catch (Exception ex) { logging.writeLog("getSystemLog2", ex); return new List<systemLog>(); }
        }
        /// <summary>
        /// Returns the product lines stored under one log entry.
        /// </summary>
        public static List<systemLogProduct> getSystemLog(int logId)
        {
            try
            {
                    var context = new SelsanexDb(getConnection());
                return context.systemLogProducts.Where(l => l.logId == logId).ToList();
            }
            catch (Exception ex) { logging.writeLog("getSystemLog3", ex); return new List<systemLogProduct>(); }
        }
        public static List<systemLogView> getSystemLogView()
        {
            try
            {
                    var context = new SelsanexDb(getConnection());
                {
                    // The view's datecode is compared as an integer of the form year*10000 +
                    // month*100 + day. Numeric order then matches calendar order, so this returns
                    // rows from two days back onward.
                    var now = DateTime.Now;
                    now = now.AddDays(-2);
                    int dc = Convert.ToInt32(now.ToString("yyyyMMdd"));

                    return context.systemLogViews.Where(d => d.datecode >= dc).ToList();
                }
            }
            catch (Exception ex) { logging.writeLog("getSystemLog", ex); return new List<systemLogView>(); }
        }

        public static List<systemLogView> getSystemLogView(DateTime start)
        {
            try
            {
                using (var context = new SelsanexDb(getConnection()))
                {
                    // Only the day of start is used; its time part is dropped by the format.
                    int dc = Convert.ToInt32(start.ToString("yyyyMMdd"));
                    return context.systemLogViews.Where(d => d.datecode >= dc).ToList();
                }
            }
            catch (Exception ex) { logging.writeLog("getSystemLogView", ex); return new List<systemLogView>(); }
        }
        public static List<systemLogView> getSystemLogView(DateTime start, DateTime end)
        {
            try
            {
                    var context = new SelsanexDb(getConnection());
                {
                    int dc = Convert.ToInt32(start.ToString("yyyyMMdd"));
                    int dc1 = Convert.ToInt32(end.ToString("yyyyMMdd"));
                    // Both bounds are whole days and inclusive, so a start and end on the same day
                    // return just that day.
                    return context.systemLogViews.Where(d => d.datecode >= dc && d.datecode <= dc1).ToList();
                }
            }
            catch (Exception ex) { logging.writeLog("getSystemLogView", ex); return new List<systemLogView>(); }
        }
        /// <summary>
        /// Records one changed field of a product. The product's description becomes itemType and
        /// its productId becomes itemId. Any exception here, such as from a null prod, is discarded
        /// without logging.
        /// </summary>
        public static void CreateTableAudit(string field, Product prod, string oldValue, string newValue)
        {
            try
            {
                TableAudit obj = new TableAudit()
                {
                    changedBy = Settings.Default.username,
                    changedDate = DateTime.Now,
                    changedFeild = field,
                    changedFrom = oldValue,
                    changedTo = newValue,
                    itemType = prod.description,
                    itemId = prod.productId
                };

                CreateTableAudit(obj);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Because this is async void, callers cannot await it or see its errors; control returns
        /// to them at the first await. A failure only reaches the log.
        /// </summary>
        public static async void CreateTableAudit(List<TableAudit> audits)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                audits.ForEach(a => db.TableAudits.Add(a));
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("CreateTableAudit Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Single-record form of the method above; it also returns to the caller before the save
        /// completes.
        /// </summary>
        public static async void CreateTableAudit(TableAudit audits)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                
                db.TableAudits.Add(audits);
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("CreateTableAudit Exception: " + ex.Message);
            }
        }
        public static List<TableAudit> getAuditLog(DateTime from, DateTime to)
        {
            try
            {
                var context = new SelsanexDb(getConnection());
                // Both bounds are inclusive and compared with their full time part. The filter
                // runs in the database.
                var data = context.TableAudits.Where(s => s.changedDate >= from && s.changedDate <= to).ToList();
                // Sorting happens in memory after the query, newest id first.
                return data.OrderByDescending(s => s.id).ToList();
            }
            catch (Exception ex)
            {
                return new List<TableAudit>();
            }
        }
        public static List<TableAudit> getAuditLog(DateTime date)
        {
            try
            {
                using (var context = new SelsanexDb(getConnection()))
                {
                    // Matches whole calendar days the same way as getSystemLog(DateTime), so date
                    // must be at midnight.
                    return context.TableAudits.Where(s => DbFunctions.TruncateTime(s.changedDate) == date).ToList();
                }
            }
            catch (Exception ex)
            { return new List<TableAudit>(); }
        }
        /// <summary>
        /// This entry has no reason set.
        /// </summary>
        public static void addSystemLog(string action, int transactionId, ProductSaleTransaction item)
        {
            systemLog obj = new systemLog()
            {
                action = action,
                authorizedBy = Settings.Default.AuthorizedBy,
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = Settings.Default.username
            };
            // The product line is added to the entry's navigation collection instead of a separate
            // set. The single save in addSystemLog(obj) then inserts the entry and its line
            // together, with no need to read logId first.
            obj.systemLogProducts.Add(new systemLogProduct()
            {
                barcode = item.barcode,
                description = item.description,
                productId = item.productId,
                productTransactionId = item.productTransactionId
            });
            addSystemLog(obj);
        }
        /// <summary>
        /// Builds the same entry and product line as the overload above.
        /// </summary>
        public static void addSystemLog(string action, int transactionId, ProductSaleTransaction item,decimal quantity)
        {
            systemLog obj = new systemLog()
            {
                action = action,
                authorizedBy = Settings.Default.AuthorizedBy,
                dateLogged = DateTime.Now,
                transactionId = transactionId,
                user = Settings.Default.username
            };
            obj.systemLogProducts.Add(new systemLogProduct()
            {
                barcode = item.barcode,
                description = item.description,
                productId = item.productId,
                productTransactionId = item.productTransactionId
            });
            addSystemLog(obj);
        }
    }
}
