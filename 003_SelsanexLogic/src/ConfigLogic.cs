/*
 * Provides static helpers that each open their own SelsanexDb on the connection from getConnection
 * to read or write commission rates, central settings, tax rates, system log entries with their
 * product rows and table audits. They also run SQL Server full and differential backups into
 * folders on disk. Most methods catch their own exceptions and return an empty list, a blank
 * object, a status string or false, while the raw-SQL systemBackup overload rethrows. Every
 * addSystemLog overload ends in the single-entity one, which saves the log row first so product
 * rows can copy its logId.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic;
using Selsanex.Logic.Connections;
using Selsanex.Logic.Sync;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Transactions;

namespace Selsanex.Logic
{
    /// <summary>
    /// This is the main CONFIGURATION logic for the SYSTEM
    /// Configurations, logs, audits and backups
    /// </summary>
    public static class ConfigLogic
    {

        /// <summary>
        /// Excel import connection for the file extension
        /// </summary>
        /// <returns></returns>
        public static string getExcelImportConnection(string extension)
        {
            // Only the exact lower-case strings ".xls" and ".xlsx" match; any other value, such as
            // ".XLSX" or an extension without its dot, falls through the switch and the empty
            // string is returned.
            string excelImportConnection = "";
            switch (extension)
            {
                case ".xls": //Excel 97-03
                    excelImportConnection = Selsanex.Database.Properties.Settings.Default.Excel03ConString;
                    break;
                case ".xlsx": //Excel 07
                    excelImportConnection = Selsanex.Database.Properties.Settings.Default.Excel07ConString;
                    break;
            }
            return excelImportConnection;

        }

        /// <summary>
        /// Connection to write to
        /// </summary>
        /// <returns></returns>
        public static string getConnection()
        {
            // Every query and write in this class goes through this string, which asks
            // SelsanexConnection for the Log connection type, so settings, tax rates, logs and
            // audits all come from wherever that connection points.
            SelsanexConnection con = new SelsanexConnection();
            return con.getConnection(DatabaseConnectionType.Log, false);
        }

        /// <summary>
        /// Commission Rates
        /// </summary>
        public static List<commissionRate> getCommissionRate()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Sorting by dateChanged newest first and taking one row gives a list of at most
                // one element holding the latest rate; no rows, or a failed query, give an empty
                // list.
                var x = db.commissionRates.OrderByDescending(s => s.dateChanged).Take(1).ToList();
                return x;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getCommissionRate", ex, null);
                return new List<commissionRate>();
            }

        }

        /// <summary>
        /// Central Setting creation or updating
        /// </summary>
        public static string CreateUpdateCentralSetting(CentralSetting cs)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // The lookup is by Name alone, so the name acts as the key here; if several rows
                // share a name, FirstOrDefault takes whichever the database returns first.
                CentralSetting col = db.CentralSettings.Where(s => s.Name == cs.Name).FirstOrDefault();

                // On a match only Active, DateActivated and Description are copied onto the
                // tracked row, so Name and any other fields of cs are ignored; with no match the
                // whole cs object is inserted as given.
                if (col != null && col.Id > 0)
                {
                    col.Active = cs.Active;
                    col.DateActivated = cs.DateActivated;
                    col.Description = cs.Description;
                }
                else
                {
                    db.CentralSettings.Add(cs);
                }
                // One SaveChanges covers either path, and any failure in the lookup or the save is
                // logged and reported as the string "failed" instead of an exception.
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("CreateUpdateCentralSetting", ex, null);
                return "failed";
            }
        }

        /// <summary>
        /// Getting central settings
        /// </summary>
        public static List<CentralSetting> GetCentralSettings()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var x = db.CentralSettings.ToList();
                return x;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("GetCentralSettings", ex, null);
                return new List<CentralSetting>();
            }
        }

        /// <summary>
        /// Get a particular central setting
        /// </summary>
        public static CentralSetting GetCentralSettings(string settinName)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Returns null when no setting has this name, but a new blank CentralSetting when
                // the query throws, so null means not found while a blank object comes back after
                // an error.
                CentralSetting col = db.CentralSettings.Where(s => s.Name == settinName).FirstOrDefault();
                return col;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("GetCentralSettings", ex, null);
                return new CentralSetting();
            }
        }

        /// <summary>
        /// Get tax rate
        /// </summary>
        public static IEnumerable<TaxRate> getTaxRate()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                return db.TaxRates.ToList();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getTaxRate", ex, null);
                return new List<TaxRate>();
            }

        }

        /// <summary>
        /// Get particular tax rate
        /// </summary>
        public static IEnumerable<TaxRate> getTaxRate(IEnumerable<decimal?> rates)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Entity Framework turns Contains on the listed values into a set test run in the
                // database, returning every tax rate whose TaxRate1 equals one of them; an empty
                // list matches no rows.
                return db.TaxRates.Where(r => rates.ToList().Contains(r.TaxRate1)).ToList();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getTaxRate", ex, null);
                return new List<TaxRate>();
            }
        }

        /// <summary>
        /// Delete tax rate
        /// </summary>
        public async static void DeleteTaxRate(TaxRate g)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Being async void, this method cannot be awaited, so the caller does not learn
                // when the delete finished or whether it worked, and errors only reach the log.
                // With an Id of zero or less nothing is tracked and the save writes nothing.
                if (g.Id > 0)
                {
                    TaxRate tax = await db.TaxRates.FirstOrDefaultAsync(r => r.Id == g.Id);
                    // When no row has this Id, tax is null and Remove throws, which lands in the
                    // catch below and is logged instead of surfacing.
                    db.TaxRates.Remove(tax);
                }
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("DeleteTaxRate", ex, null);
            }
        }

        /// <summary>
        /// Create or Update Tax Rate
        /// </summary>
        public async static void createUpdateTaxRate(TaxRate g)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // An Id above zero means an existing row: it is loaded and DateAdded, TaxName,
                // TaxRate1 and IsDefault are copied across. If no row has that Id, tax is null,
                // the first assignment throws and the error is only logged.
                if (g.Id > 0)
                {
                    TaxRate tax = await db.TaxRates.FirstOrDefaultAsync(r => r.Id == g.Id);
                    tax.DateAdded = g.DateAdded;
                    tax.TaxName = g.TaxName;
                    tax.TaxRate1 = g.TaxRate1;
                    tax.IsDefault = g.IsDefault;
                }
                else
                {
                    // An Id of zero or less inserts g itself, with every field as the caller set
                    // it.
                    db.TaxRates.Add(g);
                }

                // As with DeleteTaxRate, this async void method may return to its caller before
                // the save is done.
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("createUpdateTaxRate", ex, null);
            }
        }

        /// <summary>
        /// Add system log
        /// </summary>
        public static void addSystemLog(systemLog obj)
        {
            try
            {
                // This is the overload every other addSystemLog ends in; the product-row overloads
                // read obj.logId once it returns, so they depend on this save setting the key on
                // obj.
                using (var db = new SelsanexDb(getConnection()))
                {
                    db.systemLogs.Add(obj);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a calling overload carries on even if the
                // log row was not stored.
                Selsanex.Core.logging.writeLog("addSystemLog1", ex, null);
            }
        }

        /// <summary>
        /// Add system log with related product
        /// </summary>
        public static void addSystemLog(systemLog obj, List<ProductSaleTransaction> prods)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> p = new List<systemLogProduct>();
                    // The log row is saved through its own context before the product rows are
                    // built, because each systemLogProduct copies obj.logId. The two saves are
                    // separate, so the log row stays stored if the product save then fails.
                    addSystemLog(obj);
                    // One systemLogProduct is built per ProductSaleTransaction, copying its ids,
                    // barcode and description. An empty list adds nothing and the save below
                    // writes no rows, while a null list throws after the log row is already
                    // stored.
                    prods.ForEach(i => p.Add(new systemLogProduct
                    {
                        logId = obj.logId,
                        productId = i.productId,
                        productTransactionId = i.productTransactionId,
                        barcode = i.barcode,
                        description = i.description
                    }));
                    p.ForEach(o => db.systemLogProducts.Add(o));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("addSystemLog2", ex, null);
            }
        }

        /// <summary>
        /// Add system log with related product
        /// </summary>
        public static void addSystemLog(systemLog obj, ProductSaleTransaction prod)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    List<systemLogProduct> p = new List<systemLogProduct>();
                    // Same order as the list overload: the log row is saved first so its logId can
                    // be copied into the single product row.
                    addSystemLog(obj);
                    p.Add(new systemLogProduct
                    {
                        logId = obj.logId,
                        productId = prod.productId,
                        productTransactionId = prod.productTransactionId,
                        barcode = prod.barcode,
                        description = prod.description
                    });
                    p.ForEach(o => db.systemLogProducts.Add(o));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("addSystemLog3", ex, null);
            }
        }

        /// <summary>
        /// Add log
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason, string username, string AuthorizedBy)
        {
            try
            {
                // dateLogged takes the local clock time at the moment of logging, which the date
                // queries below compare against.
                systemLog systemLog = new systemLog
                {
                    dateLogged = DateTime.Now,
                    transactionId = transactionId,
                    user = username,
                    authorizedBy = AuthorizedBy,
                    action = action,
                    reason = reason
                };
                // Errors from the save are caught and logged inside that overload under its own
                // name, not here.
                addSystemLog(systemLog);
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("addSystemLog4", ex, null);
            }
        }

        /// <summary>
        /// Add log
        /// </summary>
        public static void addSystemLog(int transactionId, string action, string reason, List<ProductSaleTransaction> prods, string username, string AuthorizedBy)
        {
            try
            {
                systemLog systemLog = new systemLog
                {
                    dateLogged = DateTime.Now,
                    transactionId = transactionId,
                    user = username,
                    authorizedBy = AuthorizedBy,
                    action = action,
                    reason = reason
                };
                // Delegates to the list overload, which saves the log row and then one product row
                // per transaction.
                addSystemLog(systemLog, prods);
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("addSystemLog5", ex, null);
            }
        }


        /// <summary>
        /// Add log
        /// </summary>
        public static void addSystemLog(int transactionId, string action, ProductSaleTransaction prods, string username)
        {
            try
            {
                // This form sets no reason or authorizedBy, so those fields keep whatever default
                // systemLog gives them.
                systemLog systemLog = new systemLog
                {
                    dateLogged = DateTime.Now,
                    transactionId = transactionId,
                    user = username,
                    action = action
                };
                // Hands off to the single-product overload, which stores the log row and then one
                // linked product row.
                addSystemLog(systemLog, prods);
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("addSystemLog6", ex, null);
            }
        }

        /// <summary>
        /// Get system log of a given time
        /// </summary>
        public static List<systemLog> getSystemLog(DateTime date)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // TruncateTime drops the time from dateLogged inside the database and the
                    // result must equal date exactly. A bare date at midnight finds that day's
                    // entries, while a value such as 09:15 on the wanted day matches nothing.
                    var v = db.systemLogs.Where(d => DbFunctions.TruncateTime(d.dateLogged) == date).ToList();
                    return v;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLog1", ex, null);
                return new List<Selsanex.Database.Db.systemLog>();
            }
        }

        /// <summary>
        /// Get system log of a given time
        /// </summary>
        public static List<systemLog> getSystemLog(DateTime start, DateTime end)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // end becomes midnight starting the next day and the filter below uses < on
                    // it, so an end of 15:30 still takes entries logged at 23:59 that day. start
                    // keeps its time of day, so earlier entries on the start day are left out
                    // unless start is midnight.
                    end = end.AddDays(1).Date;
                    var v = db.systemLogs.Where(d => d.dateLogged >= start && d.dateLogged < end).ToList();
                    return v;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLog2", ex, null);
                return new List<Selsanex.Database.Db.systemLog>();
            }
        }

        /// <summary>
        /// Get system log of a given time
        /// </summary>
        public static List<systemLogProduct> getSystemLog(int logId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Unlike its namesakes, this overload returns the product rows attached to one log
                // entry, matched on logId.
                var v = db.systemLogProducts.Where(l => l.logId == logId).ToList();
                return v;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLog3", ex, null);
                return new List<Selsanex.Database.Db.systemLogProduct>();
            }
        }

        /// <summary>
        /// Get system log view within 2 days
        /// </summary>
        public static List<systemLogView> getSystemLogView()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                DateTime d = DateTime.Now;
                // Two days are taken off the current local time, and only the date part survives
                // the yyyyMMdd formatting below, so the window starts at the beginning of the day
                // two days ago and has no upper bound.
                d = d.AddDays(-2);
                // An eight-digit yyyyMMdd number sorts in the same order as the dates it encodes,
                // because the year fills the high digits and month and day the lower ones, so an
                // integer comparison against the view's datecode column acts as a date comparison.
                var datecode = Convert.ToInt32(d.ToString("yyyyMMdd"));
                var v = db.systemLogViews.Where(x => x.datecode >= datecode).ToList();
                return v;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLog", ex, null);
                return new List<Selsanex.Database.Db.systemLogView>();
            }
        }

        /// <summary>
        ///Get system log view from a selected date
        /// </summary>
        public static List<systemLogView> getSystemLogView(DateTime start)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Only the date of start counts; its time of day is dropped by the format, and
                    // every later day is returned too.
                    var datecode = Convert.ToInt32(start.ToString("yyyyMMdd"));
                    var v = db.systemLogViews.Where(x => x.datecode >= datecode).ToList();
                    return v;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLogView", ex, null);
                return new List<Selsanex.Database.Db.systemLogView>();
            }
        }

        /// <summary>
        /// Get system log between 2 selected dates
        /// </summary>
        public static List<systemLogView> getSystemLogView(DateTime start, DateTime end)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
              
                var datecode = Convert.ToInt32(start.ToString("yyyyMMdd"));
                var datecode2 = Convert.ToInt32(end.ToString("yyyyMMdd"));
                // Both ends are inclusive whole days, so a start and end on the same date return
                // that one day.
                var v = db.systemLogViews.Where(x => x.datecode >= datecode && x.datecode <= datecode2).ToList();
                return v;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSystemLogView", ex, null);
                return new List<Selsanex.Database.Db.systemLogView>();
            }
        }

        /// <summary>
        /// Create table audit
        /// </summary>
        public static void CreateTableAudit(string item, string feild, string from, string to, string username)
        {
            try
            {
                // Errors here are swallowed without being logged, and the audit time is the local
                // clock at the call.
                var db = new SelsanexDb(getConnection());
                db.TableAudits.Add(new TableAudit
                {
                    changedBy = username,
                    changedDate = DateTime.Now,
                    changedFeild = feild,
                    changedFrom = from,
                    changedTo = to,
                    itemType = item
                });
                db.SaveChanges();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create table audits
        /// </summary>
        public async static void CreateTableAudit(List<TableAudit> audits)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Every audit in the list is added to one context and saved in a single
                // SaveChangesAsync. As an async void method it cannot be awaited, and only the
                // exception message is logged; a null list throws and is logged the same way.
                audits.ForEach(a => db.TableAudits.Add(a));
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("CreateTableAudit Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Create table audit
        /// </summary>
        public static void CreateTableAudit(TableAudit audits)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                db.TableAudits.Add(audits);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("CreateTableAudit Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Get audit log
        /// </summary>
        public static List<Selsanex.Database.Db.TableAudit> getAuditLog(DateTime from, DateTime to)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Both bounds are inclusive and compared with the full date and time, so a to
                // value at midnight leaves out everything later that day, unlike getSystemLog with
                // two dates, which moves its end to the next midnight.
                var ta = db.TableAudits.Where(s => s.changedDate >= from && s.changedDate <= to).ToList();
                // Rows are ordered newest id first in memory after the query, and errors return an
                // empty list without any log entry.
                return ta.OrderByDescending(s => s.id).ToList();
            }
            catch (Exception ex)
            {
                return new List<Selsanex.Database.Db.TableAudit>();
            }
        }

        /// <summary>
        /// Get audit log
        /// </summary>
        public static List<Selsanex.Database.Db.TableAudit> getAuditLog(string dateCode)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // The first ToList loads every TableAudit row before filtering, and each
                // changedDate is formatted as yyyyMMdd and compared as text, so dateCode must use
                // that eight-digit form. A row with no changedDate makes Value throw, and the
                // catch then returns an empty list for the whole call.
                var ta = db.TableAudits.ToList().Where(s => s.changedDate.Value.ToString("yyyyMMdd") == dateCode).ToList();
                return ta.OrderByDescending(s => s.id).ToList();
            }
            catch (Exception ex)
            {
                return new List<Selsanex.Database.Db.TableAudit>();
            }
        }

        /// <summary>
        /// Get audit log
        /// </summary>
        public static List<Selsanex.Database.Db.TableAudit> getAuditLog(DateTime date)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Same rule as getSystemLog for one date: changedDate is truncated in the
                    // database and must equal date exactly, and rows come back in database order.
                    var ta = db.TableAudits.Where(s => DbFunctions.TruncateTime(s.changedDate) == date).ToList();
                    return ta;
                }
            }
            catch (Exception ex)
            {
                return new List<Selsanex.Database.Db.TableAudit>();
            }
        }

        /// <summary>
        /// System Backup
        /// </summary>
        public static bool systemBackup(string ExtendSale, string SystemBackup, bool updateSchedule = false)
        {
            try
            {
                // isRunning is reset on both the success and the failure path below.
                Selsanex.Database.Properties.Settings.Default.isRunning = true;
                List<string> scripts = new List<string>();
                // SystemBackup is a comma list: the first entry is not read here, the second is
                // the backup folder, the third is a number of days added to now for the next
                // scheduled date, and the fourth is how many older full backups DeleteDirectory
                // keeps. Fewer than four entries throw, which the catch turns into false.
                string[] s = SystemBackup.Split(',');
                string path = s[1];
                string retention = s[2];
                int retentionInt = 4;
                // TryParse sets retentionInt to 0, not 4, when the fourth entry is not a number,
                // and DeleteDirectory treats 0 as deleting every folder under basePath.
                Int32.TryParse(s[3], out retentionInt);

                var getDate = DateTime.Now;
                // The folder name is the start time to the second, so each run normally writes
                // into a fresh folder under basePath.
                string year = getDate.ToString("yyyyMMdd_HHmmss");
                string basePath = path + "\\Selsanex Backup" + "\\";
                string PathToBackup = basePath + year + "\\";

                //Updating local setting for schedule
                if (updateSchedule)
                {
                    getDate = DateTime.Now;
                    // A non-numeric third entry throws here, before anything is pruned or created,
                    // and the method returns false.
                    getDate = getDate.AddDays(Convert.ToInt32(retention));
                    // The stored string is rebuilt with the next run's date first, then the path
                    // and both numbers unchanged. SystemBackup is reassigned too, so the
                    // description saved to local settings below carries the new date. The date
                    // text comes from ToString with no format and so follows the current culture.
                    Selsanex.Database.Properties.Settings.Default.SystemBackup = SystemBackup = getDate.Date.ToString() + "," + path + "," + retention + "," + retentionInt;
                    // Old folders are pruned before the new one is created, so a run leaves
                    // retentionInt older full backups plus its own; with 4 kept, five remain.
                    // Differential date folders share basePath and are not counted; they go with
                    // the full backups they follow.
                    DeleteDirectory(basePath, retentionInt);
                }                

                //Create path for backup
                DirectoryInfo dir = new DirectoryInfo(@PathToBackup);
                // Create also builds any missing parent folders, including Selsanex Backup, and
                // does nothing if the folder already exists.
                dir.Create();

                // The path is embedded as a SQL string literal with each single quote doubled, so
                // a quote in the folder name stays inside the literal; the procedure receives the
                // folder with its trailing backslash.
                scripts.Add("EXEC SP_SelsanexBackup '" + PathToBackup.Replace("'", "''") + "'");
                List<bool> isFine = logic.runScript(scripts);
                if (updateSchedule)
                {
                    SystemSettings systemSetting = new SystemSettings
                    {
                        activated = "Yes",
                        settingsDescription = SystemBackup,
                        settingsName = "System Backup",
                        dateActivated = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt"),
                        Deleted = "No"
                    };
                    // Only a scheduled run records the new SystemBackup string in the local
                    // "System Backup" setting, with dateActivated written day first in 12-hour
                    // form with an AM/PM marker.
                    localConfig.createUpdateSystemSetting(systemSetting);
                }

                Selsanex.Database.Properties.Settings.Default.isRunning = false;
                // True when runScript reports at least one true entry; an empty list or all false
                // gives false.
                return isFine.Any(a => a == true);
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("systemBackup", ex, null);
                Selsanex.Database.Properties.Settings.Default.isRunning = false;
                return false;
            }

        }

        /// <summary>
        /// Delete Older Backup
        /// </summary>
        static void DeleteDirectory(string baseDir, int retention = 0)
        {
            try
            {
                var dirInfo = new DirectoryInfo(baseDir);
                // Keeps the newest retention full backups (yyyyMMdd_HHmmss) by LastWriteTime, with
                // the differential date folders made since the oldest of them, and deletes the
                // rest; a retention of 0 deletes every folder.
                var all = dirInfo.GetDirectories().OrderByDescending(x => x.LastWriteTime).ToList();
                // Skip(retention - 1) picks the retention-th newest underscore folder as the last
                // one kept. With folders newest first F3, D2, F2, D1, F1 (F full, D differential)
                // and retention 2, oldestKept is F2, so D1 and F1 are deleted. With fewer full
                // backups than retention, oldestKept is null, SkipWhile passes over every folder
                // and nothing is deleted.
                var oldestKept = all.Where(x => x.Name.Contains("_")).Skip(retention - 1).FirstOrDefault();
                var directories = retention == 0 ? all : all.SkipWhile(x => x != oldestKept).Skip(1);
                directories.ForEachIn(dir =>
                {
                    var files = dir.GetFiles();
                    var folders = dir.GetDirectories();

                    foreach (var file in files)
                    {
                        // Clearing the attributes first lets File.Delete remove read-only files,
                        // which it would otherwise refuse.
                        File.SetAttributes(file.FullName, FileAttributes.Normal);
                        File.Delete(file.FullName);
                    }

                    foreach (DirectoryInfo subDirectory in folders)
                    {
                        // Each call passes dir.FullName, not subDirectory, with the default
                        // retention of 0, so the first pass deletes every subfolder of dir with
                        // its contents and any further passes find none left.
                        DeleteDirectory(dir.FullName);
                    }

                    // The non-recursive Delete only succeeds on an empty folder, which is why
                    // files and subfolders are removed first; if any removal throws, the catch
                    // logs it.
                    Directory.Delete(dir.FullName, false);
                });
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("DeleteDirectory", ex, null);
            }
        }

        /// <summary>
        /// Differential Backup
        /// </summary>
        public static bool differentialBackup(string ExtendSale, string SystemBackup)
        {
            try
            {
                Selsanex.Database.Properties.Settings.Default.isRunning = true;
                List<string> scripts = new List<string>();
                string[] s = SystemBackup.Split(',');
                // Only the folder entry is used here, and this method prunes nothing.
                string path = s[1];
                string retention = s[2];

                string getDate = DateTime.Now.ToString("yyyyMMdd");

                string getTime = DateTime.Now.ToString("HHmmss");

                string basePath = path + "\\Selsanex Backup" + "\\";
                // Runs on the same day share the yyyyMMdd folder, and each gets its own HHmmss
                // subfolder.
                string PathToBackup = basePath + getDate + "\\" + getTime + "\\";

                //Create path for backup
                DirectoryInfo dir = new DirectoryInfo(@PathToBackup);
                dir.Create();

                // WITH DIFFERENTIAL makes SQL Server write only the changes since the database's
                // last full backup, so a restore needs that full backup first. The path is quoted
                // as in the full backup, and STATS = 10 reports progress every ten percent.
                scripts.Add("BACKUP DATABASE [SelsanexDb] TO DISK = N'" + PathToBackup.Replace("'", "''") + "SelsanexDb.bak' WITH DIFFERENTIAL, NOFORMAT, NOINIT, NAME = N'SelsanexDb-Diff Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10");

                List<bool> isFine = logic.runScript(scripts);

                Selsanex.Database.Properties.Settings.Default.isRunning = false;
                // As for the full backup, true only when the backup statement ran.
                return isFine.Any(a => a == true);
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("differentialBackup", ex, null);
                Selsanex.Database.Properties.Settings.Default.isRunning = false;
                return false;
            }

        }

        /// <summary>
        /// Runs the given SQL text as one command on the Database connection type from
        /// logic.getConnection, not the Log connection the rest of the class uses, and returns true
        /// when it completes.
        /// </summary>
        public static bool systemBackup(string s)
        {
            try
            {
                SqlConnection cn = new SqlConnection
                {
                    ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true).Trim()
                };
                using (SqlCommand cmd = new SqlCommand())
                {

                    cn.Open();
                    cmd.Connection = cn;
                    cmd.CommandText = s;

                    try
                    {
                        // Nothing is parameterized, so s must be complete SQL. Unlike the other
                        // methods here, errors are rethrown to the caller instead of being logged
                        // or turned into false.
                        cmd.ExecuteNonQuery();
                    }

                    catch (Exception ex)
                    {
                        throw ex;
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

    }
}
