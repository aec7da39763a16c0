/*
 * Data-access helpers on the static partial logic class for payment logs, product deliveries,
 * close-out reports, purchase-order templates, unsold products and per-product activity history.
 * Each method gets a connection string from getConnection for the Sale, Inventory or Database
 * connection type, opens its own context or SqlConnection, runs one query or save, and returns.
 * Most methods catch every exception, log it through logging.writeLog and hand back an empty list,
 * false or nothing, so callers cannot tell a failure from an empty result. getUnsoldProducts
 * briefly flips the shared isSideA setting, which changes what any getConnection call made in the
 * meantime returns.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// isCharge chooses whether id is matched against ChargeId or against PaymentId, and
        /// clientId must match in both cases; for example id 42, clientId 7 and isCharge false
        /// returns the rows with PaymentId 42 and ClientId 7.
        /// </summary>
        public static List<PaymentLog> getPaymentLogs(int id, int clientId, bool isCharge = true)
        {
            List<PaymentLog> pay;
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    if (isCharge)
                        pay = db.PaymentLogs.Where(s => s.ChargeId == id && s.ClientId == clientId).ToList();
                    else
                        pay = db.PaymentLogs.Where(s => s.PaymentId == id && s.ClientId == clientId).ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPaymentLogs Exception: " + ex.Message);
                pay = new List<PaymentLog>();
            }
            return pay;
        }
        /// <summary>
        /// Unlike getPaymentLogs, there is no client filter here. The default flag matches
        /// PaymentId, while the default of getPaymentLogs matches ChargeId, so callers relying on
        /// defaults get different columns.
        /// </summary>
        public static List<PaymentLog> getPaymentLog(int transactionId, bool isPayment = true)
        {
            List<PaymentLog> pay;
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    if (isPayment)
                        pay = db.PaymentLogs.Where(s => s.PaymentId == transactionId).ToList();
                    else
                        pay = db.PaymentLogs.Where(s => s.ChargeId == transactionId).ToList(); ;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPaymentLogs Exception: " + ex.Message);
                pay = new List<PaymentLog>();
            }
            return pay;
        }
        /// <summary>
        /// An Id of zero or less skips the database entirely. The row is looked up again by Id in
        /// this method's own context because Remove only works on entities that context is
        /// tracking, not on the object passed in.
        /// </summary>
        public static void deletePaymentLog(PaymentLog pymnt)
        {
            try
            {
                if (pymnt.Id > 0)
                {
                    using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                    {
                        var payment = db.PaymentLogs.Where(s => s.Id == pymnt.Id).FirstOrDefault();
                        db.PaymentLogs.Remove(payment);
                        db.SaveChanges();

                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("deletePaymentLog Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Every item is added as a new row and all of them are committed by one SaveChanges call;
        /// a failure is only logged, so the caller gets no signal.
        /// </summary>
        public static void createUpdateProductDelivery(List<ProductSaleDelivery> prList)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    prList.ForEach(s => db.ProductSaleDeliveries.Add(s));
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateProductDelivery Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the delivery rows whose transactionId equals p, or an empty list after logging
        /// an error.
        /// </summary>
        public static List<ProductSaleDelivery> getProductDelivery(int p)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                List<ProductSaleDelivery> pd = db.ProductSaleDeliveries.Where(s => s.transactionId == p).ToList();
                return pd;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductDelivery Exception: " + ex.Message);
                return new List<ProductSaleDelivery>();
            }
        }
        /// <summary>
        /// Both date bounds are inclusive, so a maxDate at midnight excludes orders later that day.
        /// The cashier list becomes an IN test on the server, and an empty list matches no rows.
        /// </summary>
        public static List<TransCloseOutView> getCloseOutReport(DateTime? minDate, DateTime? maxDate, List<string> cashier)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate <= maxDate && cashier.Contains(s.cashier)).ToList();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        /// <summary>
        /// Exact equality on transactionDate, so any time part on either side must match as well.
        /// </summary>
        public static List<TransCloseOutView> getCloseOutReport(DateTime? date)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => s.transactionDate == date).ToList();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        public static List<TransCloseOutView> getCloseOutReport(DateTime? minDate, DateTime? maxDate)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    // When both dates fall on the same calendar day, the exclusive upper bound
                    // becomes midnight of the next day. For example, 09:00 to 17:00 on one day
                    // becomes 09:00 to next midnight, covering the rest of that day while still
                    // excluding orders before 09:00. On different days maxDate is kept and is
                    // exclusive. A null date makes .Value throw, which ends in the empty-list
                    // path.
                    maxDate = minDate.Value.Date == maxDate.Value.Date ? (DateTime?)maxDate.Value.AddDays(1).Date : maxDate;
                    List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate < maxDate).ToList();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        public static List<TransCloseOutView> getCloseOutSession(DateTime? minDate, DateTime? maxDate, int sessionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    // Same same-day widening as the date-range report, with rows further limited
                    // to one sessionId.
                    maxDate = minDate.Value.Date == maxDate.Value.Date ? (DateTime?)maxDate.Value.AddDays(1).Date : maxDate;
                    List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate < maxDate && s.sessionId == sessionId).ToList();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        public static List<TransCloseOutView> getCloseOutSession(DateTime? minDate, DateTime? maxDate )
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                // Same date handling as the session overload above, without the session filter.
                maxDate = minDate.Value.Date == maxDate.Value.Date ? (DateTime?)maxDate.Value.AddDays(1).Date : maxDate;
                List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate < maxDate).ToList();
                return pd;
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        public static List<TransCloseOutView> getCloseOutReport(List<int> ids)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    // Matches transaction ids through an IN test; an empty ids list returns no
                    // rows.
                    List<TransCloseOutView> pd = db.TransCloseOutViews.Where(s => ids.Contains(s.transactionid)).ToList();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCloseOutReport(list int) Exception: " + ex.Message);
                return new List<TransCloseOutView>();
            }
        }
        /// <summary>
        /// Method that Updates item quantity to zero(0)
        /// </summary>
        /// <param name="ids">ids of the products to update</param>
        /// <param name="AllInventory">also zero backroom and warehouse quantities</param>
        /// <returns></returns>
        public static bool ZeroItemQuantity(List<int> ids, bool AllInventory = false)
        {
            // The ids are joined with commas into the IN list, so ids 3 and 8 give "in (3,8)".
            // Success or failure is whatever runScript reports.
            string str = "Update product set quantity = 0 where productid in (" + string.Join(",", ids) + ")";
            // With AllInventory, backroom and warehouse totals are zeroed in the same statement as
            // the shelf quantity.
            if (AllInventory)
                str = "Update product set quantity = 0, totalBackroom = 0, totalWarehouseQuantity = 0 where productid in (" + string.Join(",", ids) + ")";
            return runScript(str);
        }
        /// <summary>
        /// Method that update/create purchse order template
        /// </summary>
        /// <param name="poTemplate">template rows to be saved</param>
        /// <returns>true if success or false if otherwise</returns>
        public static bool createUpdatePurchaseOrderTemplate(List<PurchaseOrderTemplate> poTemplate)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                {
                    // The supplier is taken from the first row only, so only that supplier's old
                    // rows are replaced. For an empty list, supplierId is the default value of its
                    // type.
                    var supplierId = poTemplate.Select(p => p.supplierId).FirstOrDefault();
                    IQueryable<PurchaseOrderTemplate> oldpotemp = db.PurchaseOrderTemplates.Where(s => s.supplierId == supplierId);
                    // ToList materialises the old rows before removing them, so the query is not
                    // being enumerated while the set changes. Count issues its own round trip
                    // before that.
                    if (oldpotemp != null && oldpotemp.Count() > 0)
                        oldpotemp.ToList().ForEach(o => db.PurchaseOrderTemplates.Remove(o));
                    poTemplate.ForEach(n => db.PurchaseOrderTemplates.Add(n));
                }
                // Removals and additions are committed by this single SaveChanges, so the old
                // template is not dropped unless the new rows are saved with it.
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdatePurchaseOrderTemplate Exception: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Method to get purchase order template
        /// </summary>
        /// <param name="supplierId">supplierId to be used</param>
        /// <returns>list of purchase order template</returns>
        public static List<PurchaseOrderTemplate> getPOTemplate(int supplierId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                return db.PurchaseOrderTemplates.Where(s => s.supplierId == supplierId).ToList();
            }
            catch (Exception)
            {
                // Errors here are swallowed without logging and show up only as an empty list.
                return new List<PurchaseOrderTemplate>();
            }
        }
        /// <summary>
        /// Method to get products not sold in the last 60 days
        /// </summary>
        /// <returns></returns>
        public static List<Product> getUnsoldProducts()
        {
            try
            {

                var sales = new List<ProductSaleView>();
                var sideSales = new List<ProductSaleView>();
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    // The 60-day window is counted back from the current time of day, not from
                    // midnight.
                    DateTime date = DateTime.Now.AddDays(-60);
                    sales = db.ProductSaleViews.Where(s => s.orderDate >= date).ToList();

                }
                // When ExtendSale is "Yes", the isSideA setting is flipped before a second Sale
                // connection is opened, so that query reads the other side's sales. The flag is
                // switched back once that query finishes, so later getConnection calls see the
                // original value.
                if (Selsanex.Database.Properties.Settings.Default.ExtendSale == "Yes")
                {
                    Selsanex.Database.Properties.Settings.Default.isSideA = Selsanex.Database.Properties.Settings.Default.isSideA ? false : true;
                    try
                    {
                    using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                    {
                        DateTime date = DateTime.Now.AddDays(-60);
                        sideSales = db.ProductSaleViews.Where(s => s.orderDate >= date).ToList();
                    }
                    }
                    finally
                    {
                        Selsanex.Database.Properties.Settings.Default.isSideA = !Selsanex.Database.Properties.Settings.Default.isSideA;
                    }
                }

                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory)))
                {
                    // Each id list is null when its side had no sales in the window. When the
                    // current side has none, the method returns an empty list whatever the other
                    // side sold.
                    IEnumerable<int?> ids = sales.Count > 0 ? sales.Select(s => s.productId) : null;
                    IEnumerable<int?> idsa = sideSales.Count > 0 ? sideSales.Select(s => s.productId) : null;
                    if (ids != null)
                    {
                        // The current side's ids are excluded on the server. The other side's ids
                        // are then removed in memory from the loaded products, so a product is
                        // returned only if neither side sold it in the window.
                        var p = db.Products.Where(s => !ids.Contains(s.productId)).ToList();
                        if (idsa != null)
                            p = p.Where(s => !idsa.Contains(s.productId)).ToList();
                        return p;
                    }

                    return new List<Product>();

                }




            }
            catch (Exception ex)
            {
                logging.writeLog("getUnsoldProducts Exception: " + ex.Message);
                return new List<Product>();
            }
        }

        public static void deleteProductIngredient(ProductIngredient item)
        {
            try
            {
                // The ingredient is fetched by Id in this context so that Remove acts on a tracked
                // entity, then the deletion is saved; errors go to the exception overload of
                // writeLog.
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                var pi = db.ProductIngredients.Where(s => s.Id == item.Id).FirstOrDefault();
                db.ProductIngredients.Remove(pi);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteProductIngredient", ex);
            }
        }
        /// <summary>
        /// Builds one activity timeline for a product from raw SQL rather than the entity context,
        /// optionally limited by start and end dates, and returns an empty list after logging if
        /// anything fails.
        /// </summary>
        public static List<ProductActivityView> getProductActivity(int productId, DateTime? start = null, DateTime? end = null)
        {
            try
            {
                List<ProductActivityView> lpa = new List<ProductActivityView>();
                // The connection is in a using block and is closed on every path.
                using (SqlConnection obj1Connection = new SqlConnection())
                {
                obj1Connection.ConnectionString = getConnection(DatabaseConnectionType.Database);
                using (SqlCommand obj1Command = new SqlCommand())
                {

                    obj1Command.Connection = obj1Connection;
                    // Five sources are unioned into the same nine columns: committed stock counts,
                    // transfers, damage entries, purchases and sales. Quote sales count only when
                    // InventoryUpdated is 1. Sale quantities are negated so they read as stock
                    // leaving, and ROW_NUMBER numbers the combined rows by activity date.
                    string sql = "select ROW_NUMBER () OVER (ORDER BY activitydate) AS rownumber, ac.productId, ac.activityId, ac.activity, ac.activityDate, ac.itemDescription, ac.[user], ac.[value], ac.otherInfo " +
                        " from ( select 'Stock Count '+LocationName activity,sc.stockCountId activityId, sc.dateCompleted activityDate, productId, description itemDescription, [counter] [user], cast(totalUserCount as nvarchar(max)) value, totalQuantity otherInfo from UserStockCountView sc " +
                        "where countStatus = 'Committed' and productid = " + productId.ToString() +
                        " union all select 'Transfer from'+coalesce(trasferredFrom,'') +' to '+coalesce(trasferredTo,''), ut.transferId, dateTransferred, productId,description, transferredBy[user], cast(quantityTransferred as nvarchar(max)), amountInFrom from UserTransferView ut where  productid = " + productId.ToString() +
                        " union all select coalesce(EntryType +' in '+EntryLocation,'Damage') activity, damageId, dateReported, productId,itemDescription, reportedBy, cast(amount as nvarchar(max)), null  from DamagedProduct where  productid = " + productId.ToString() +
                        " union all select 'Purchase '+po.ItemStatus+' to '+updatedLocation activity, po.purchaseOrderId, po.poDateNow activityDate, po.productId, po.description, supplierName, cast(po.receivedQty as nvarchar(max)), cast(po.shelfQty as nvarchar(max)) from ProductPurchaseView po where  productid = " + productId.ToString() +
                        " union all select 'Sale '+transactionType+' '+transactionStatus activity, sa.transactionId activityid, sa.orderDate activitydate, sa.productid, sa.description itemdescription, sa.username[user], cast(sa.quantityTendered*-1 as nvarchar(max)) value, cast(quantityBefore as nvarchar(max)) otherInfo from ProductSaleView sa where  productid = " + productId.ToString() +
                        " AND (sa.transactiontype != 'Quote'  OR  sa.InventoryUpdated = 1)" +
                        ") ac";
                    // With only start, rows from that day on are kept. With both dates, the upper
                    // bound is end plus one day through an inclusive BETWEEN, so all of the end
                    // day is kept; an end with no start applies no filter. Dates are written as
                    // dd-MMM-yyyy literals.
                    if (start != null && end == null)
                        sql += " where activitydate >= '" + start.Value.ToString("dd-MMM-yyyy") + "'";
                    else if (start != null && end != null)
                        sql += " where activitydate between '" + start.Value.ToString("dd-MMM-yyyy") + "' and '" + end.Value.AddDays(1).ToString("dd-MMM-yyyy") + "'";
                    obj1Command.CommandText = sql;
                    // The connection opens only after the full command text is built, just before
                    // the reader is needed.
                    obj1Connection.Open();
                    using (SqlDataReader obj1DataReader = obj1Command.ExecuteReader())
                    while (obj1DataReader.Read())
                    {
                        // Null columns fall back to defaults: a row number of 0, the requested
                        // productId, "No Activity", the current time for the date and empty
                        // strings for text. A row with a missing date therefore appears as
                        // happening now.
                        lpa.Add(new ProductActivityView()
                        {
                            rownumber = obj1DataReader.IsDBNull(0) ? 0 : Convert.ToInt32(obj1DataReader[0]),
                            productId = obj1DataReader.IsDBNull(1) ? productId : Convert.ToInt32(obj1DataReader[1]),
                            activityId = obj1DataReader.IsDBNull(2) ? 0 : Convert.ToInt32(obj1DataReader[2]),
                            activity = obj1DataReader.IsDBNull(3) ? "No Activity" : obj1DataReader[3].ToString(),
                            activityDate = obj1DataReader.IsDBNull(4) ? DateTime.Now : Convert.ToDateTime(obj1DataReader[4]),
                            itemDescription = obj1DataReader.IsDBNull(5) ? string.Empty : obj1DataReader[5].ToString(),
                            user = obj1DataReader.IsDBNull(6) ? string.Empty : obj1DataReader[6].ToString(),
                            value = obj1DataReader.IsDBNull(7) ? string.Empty : obj1DataReader[7].ToString(),
                            otherInfo = obj1DataReader.IsDBNull(8) ? string.Empty : obj1DataReader[8].ToString()

                        });
                    }

                }
                }
                // An empty list here means the query ran and found nothing, whereas the catch
                // below returns an empty list after a failure.
                return lpa;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductActivity", ex);
                return new List<ProductActivityView>();
            }
        }
    }
}
