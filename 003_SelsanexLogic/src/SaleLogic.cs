/*
 * Reads and writes sale records for the point-of-sale logic layer, each method opening its own
 * SelsanexDb context on the Sale connection from getConnection. The transaction-log queries filter
 * TransactionLogViews by branch, clerk or user and by a cutoff date from
 * localConfig.determineDays, newest transaction first. The lost-sale methods turn products or sale
 * lines into LostSale rows, and getLostSale reads them back by date range. getSnapshotActivity
 * runs an embedded SQL script over plain ADO.NET, and getOnlineOrder copies a Transaction and its
 * lines onto an Order before passing it on. Most methods catch every exception, log it through
 * logging.writeLog and return an empty list instead.
 */
using Selsanex.Core;

using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;

using Selsanex.Core.Extensions;
using Selsanex.Database.Models;
using Selsanex.Database.Scripts;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Logic
{
    public static class SaleLogic
    {
        /// <summary>
        /// Builds a new SelsanexConnection on each call and returns its connection string for the
        /// Sale database, which every other method in this class passes to SelsanexDb.
        /// </summary>
        public static string getConnection()
        {
            SelsanexConnection jc = new SelsanexConnection();
            // Every sale query goes through the Sale connection from SelsanexConnection.
            return jc.getConnection(DatabaseConnectionType.Sale);
        }

        /// <summary>
        /// Returns this branch's open items dated before the cutoff, so it lists work carried over
        /// from earlier days rather than today's activity.
        /// </summary>
        public static async Task<List<TransactionLogView>> getTransactionPendingLog()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // The branch comes from the application settings, not from a parameter as it does
                // in the other log queries.
                int branchId = Selsanex.Database.Properties.Settings.Default.branchId;
                // Date drops the time of day, so a cutoff of 14:20 on a given day becomes midnight
                // of that day, and a transaction from earlier that morning is not counted as
                // older.
                var start = localConfig.determineDays().Date;
                List < TransactionLogView > li = new List < TransactionLogView >();
                // Because && binds tighter than ||, this keeps every Quote plus Charged rows whose
                // balance is above 1, so a charge with 0.50 left is dropped and one with 5.00 left
                // is kept; cancelled rows are excluded in both cases.
                li = await db.TransactionLogViews.Where(d => d.transactionDate < start && d.branchId == branchId && (d.transactionType == "Quote" || d.transactionType == "Charged" && d.transactionBalance > 1) && d.cancelled != "Yes").OrderByDescending(d=>d.transactionId).ToListAsync();
                return li;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog()", ex);
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Lists one clerk's transactions in a branch since the cutoff; onlyPending narrows it to
        /// rows whose invoiceId is 0, meaning not yet invoiced.
        /// </summary>
        public static async Task<List<TransactionLogView>> getClerkTransactionLog(int clerkid, int branchId, bool onlyPending = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Unlike getTransactionPendingLog, the cutoff keeps its time part and the test is
                // >=, so rows from the cutoff moment onward are returned.
                DateTime start = localConfig.determineDays();
                List<TransactionLogView>li;
                if (onlyPending)
                    li =new List<TransactionLogView>( await db.TransactionLogViews.Where(d => d.orderDate >= start && d.branchId == branchId && d.clerkId == clerkid && d.invoiceId==0).OrderByDescending(d => d.transactionId).ToListAsync());
                else
                    li = new List<TransactionLogView>( await db.TransactionLogViews.Where(d => d.orderDate >= start && d.branchId == branchId && d.clerkId == clerkid).OrderByDescending(d => d.transactionId).ToListAsync());
                return li;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog()", ex);
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Same query shape as getClerkTransactionLog but keyed on userId instead of clerkId.
        /// </summary>
        public static async Task<List<TransactionLogView>> getUserTransactionLog(int userid, int branchId, bool onlyPending = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                DateTime start = localConfig.determineDays();
                List<TransactionLogView> li;
                if (onlyPending)
                    li = new List<TransactionLogView>(await db.TransactionLogViews.Where(d => d.orderDate >= start && d.branchId == branchId && d.userId == userid && d.invoiceId == 0).OrderByDescending(d => d.transactionId).ToListAsync());
                else
                    li = new List<TransactionLogView>(await db.TransactionLogViews.Where(d => d.orderDate >= start && d.branchId == branchId && d.userId == userid).OrderByDescending(d => d.transactionId).ToListAsync());
                return li;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog()", ex);
                return new List<TransactionLogView>();
            }
        }
        //GetTransactionLogView
        public static List<TransactionLogView> getTransactionLogView()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var now = localConfig.determineDays();
                return db.TransactionLogViews.Where(s => s.orderDate >= now && (s.invoiceId == 0 || s.invoiceId == null) && (s.clientId == 0 || s.clientId == null)).ToList();
            }
            catch (Exception)
            {
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Pending, uncancelled transactions split by their Committed flag: isClosed true returns
        /// those marked "Yes", false returns all others, including null values.
        /// </summary>
        public static IEnumerable<TransactionLogView> getQuotes(bool isClosed = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                // The start value is computed but never used in the filter, so quotes of any age
                // are returned.
                var start = localConfig.determineDays();
                var q = db.TransactionLogViews.Where(s => (s.transactionStatus == TransactionStatus.Pending) && (s.cancelled != "Yes"));
                // The result is still an IQueryable, so the database query runs only when the
                // caller enumerates it, while this context is still open.
                return isClosed ? q.Where(s => (s.Committed == "Yes")) : q.Where(s => (s.Committed != "Yes"));
            }
            catch (Exception)
            {
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Returns pending, uncancelled transactions where the given id matches either the clerk or
        /// the user on the row.
        /// </summary>
        public static IEnumerable<TransactionLogView> getQuotes(int? userId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                var start = localConfig.determineDays();
                var q = db.TransactionLogViews.Where(s => (s.transactionStatus == TransactionStatus.Pending) && (s.cancelled != "Yes") && ((s.clerkId == userId) || (s.userId == userId)));
                return q;
            }
            catch (Exception)
            {
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Branch-wide version of the transaction log; onlyPending keeps only rows with invoiceId
        /// 0.
        /// </summary>
        public static async Task<List<TransactionLogView>> getTransactionLog(int branchId, bool onlyPending = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var da = localConfig.determineDays();
                List<TransactionLogView> li = new List<TransactionLogView>();
                if (onlyPending)
                {
                    li = await db.TransactionLogViews.Where(d => d.orderDate >= da && d.branchId == branchId && d.invoiceId == 0).OrderByDescending(d => d.transactionId).ToListAsync();
                }
                else
                {
                    li = await db.TransactionLogViews.Where(d => d.orderDate >= da && d.branchId == branchId).OrderByDescending(d => d.transactionId).ToListAsync();
                }
                return li;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransactionLog()", ex);
                return new List<TransactionLogView>();
            }
        }
        /// <summary>
        /// Records a product as a lost sale with no quantity, transaction or reason, copying its
        /// cost, selling price, description, id and reference code; failures are logged and not
        /// rethrown.
        /// </summary>
        public static void addLostSale(Database.Db.Product pr)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    LostSale ls = new LostSale()
                    {
                        cost = pr.costPrice,
                        dateRequested = DateTime.Now,
                        productDescription = pr.description,
                        productId = pr.productId,
                        ItemId = pr.referenceCode,
                        sellingPrice = pr.sellingPrice
                    };

                    db.LostSales.Add(ls);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("addLostSale1", ex);
            }
        }
        /// <summary>
        /// Records a single sale line as a lost sale, carrying its quantity, transaction id and
        /// return reason as well as the product details.
        /// </summary>
        public static void addLostSale(Database.Db.ProductSaleTransaction pr)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    LostSale ls = new LostSale()
                    {
                        cost = pr.productCostPrice,
                        dateRequested = DateTime.Now,
                        productDescription = pr.description,
                        productId = pr.productId,
                        sellingPrice = pr.sellingPrice,
                        quantity = pr.quantityTendered,
                        transactionId = pr.transactionId,
                        ItemId = pr.referenceNum,
                        lostReason = pr.ReturnReason
                    };

                    db.LostSales.Add(ls);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("addLostSale2", ex);
            }
        }
        /// <summary>
        /// Adds one LostSale per sale line to the same context and saves once, so the whole batch
        /// is written in a single SaveChanges call.
        /// </summary>
        public static void addLostSale(List<ProductSaleTransaction> prs)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // Each row gets its own DateTime.Now, so the timestamps within one batch can
                    // differ slightly.
                    prs.ForEach(pr =>
                    {
                        LostSale ls = new LostSale()
                        {
                            cost = pr.productCostPrice,
                            dateRequested = DateTime.Now,
                            productDescription = pr.description,
                            productId = pr.productId,
                            sellingPrice = pr.sellingPrice,
                            quantity = pr.quantityTendered,
                            transactionId = pr.transactionId,
                            ItemId = pr.referenceNum,
                            lostReason=pr.ReturnReason
                        };

                        db.LostSales.Add(ls);
                    });
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("addLostSale3", ex);
            }
        }
        /// <summary>
        /// Returns lost sales whose request time falls between start and end, both ends included.
        /// </summary>
        public static List<LostSale> getLostSale(DateTime? start, DateTime? end)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // With both bounds null at 15:30, the range runs from 00:00 today to 15:30
                    // today.
                    start = (start == null) ? DateTime.Now.Date : start;
                    end = (end == null) ? DateTime.Now : end;

                    List<LostSale> ls = db.LostSales.Where(s=>s.dateRequested>=start && s.dateRequested<=end).ToList();

                    return ls;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getLostSale", ex);
                return new List<LostSale>();
            }
        }

        /// <summary>
        /// Loads stock movement rows for one period from an embedded script, with the detail value
        /// choosing both the script and the filter column.
        /// </summary>
        public static List<SnapshotActivity> getSnapshotActivity(string date, string detail,string year)
        {
            try
            {
                string script = string.Empty;

                // The resource name is built from detail, so each detail value needs an embedded
                // SnapshotActivity_<detail>.sql script under Selsanex.Database.Scripts.
                string path = "Selsanex.Database.Scripts.SnapshotActivity_" + detail + ".sql";
                script = ScriptHelper.getEmbeddedScript(path);
                
                
                // This connection uses the Database connection type from logic.getConnection
                // rather than the Sale connection used elsewhere in the class.
                SqlConnection sc = new SqlConnection() { 
                    ConnectionString = logic.getConnection(DatabaseConnectionType.Database,true) 
                };

                List<SnapshotActivity> an = new List<SnapshotActivity>();
                
                using (sc)
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = sc;
                    // The WHERE clause is appended to the end of the script, so each script must
                    // end where a WHERE can follow. "Daily" filters on StartingOn; any other
                    // detail filters on DateOf and YearOf.
                    cmd.CommandText = script+" where  "+(detail== "Daily"?"StartingOn = @date":"DateOf = @date and YearOf = @year");
                    // A null date or year is sent as DBNull; @year is always added even when the
                    // Daily filter does not reference it.
                    cmd.Parameters.AddWithValue("@date", (object)date ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@year", (object)year ?? DBNull.Value);
                    sc.Open();
                    // Columns are read by position, so the script must return them in this order:
                    // detail, date number, year, start date, first and last snapshot, item, then
                    // the stock figures.
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    while (dr.Read())
                    {
                        SnapshotActivity sa = new SnapshotActivity();
                        sa.Detail = (string)dr[0];
                        sa.DateOf = (int)dr[1];
                        sa.YearOf = (int)dr[2];
                        sa.StartingOn = (DateTime)dr[3];
                        // Only columns 4, 5 and 7 are checked for NULL; a NULL in any other column
                        // makes its cast throw, and the catch below then returns an empty list.
                        if (!dr.IsDBNull(4))
                            sa.FirstSnapshot = (DateTime)dr[4];
                        if (!dr.IsDBNull(5))
                            sa.LastSnapshot = (DateTime)dr[5];
                        sa.Item = (string)dr[6];
                        if (!dr.IsDBNull(7))
                            sa.StartStock = (decimal)dr[7];
                        sa.AmountSold = (decimal)dr[8];
                        sa.Purchased = (decimal)dr[9];
                        sa.TransferredIn = (decimal)dr[10];
                        sa.EndStock = (decimal)dr[11];
                        sa.CurrentStock = (decimal)dr[12];

                        an.Add(sa);
                    }
                    return an;
                }
            }
            catch (Exception ex)
            {

                logging.writeLog("getSnapshotActivityAsync", ex);
                return new List<SnapshotActivity>();
            }
        }
        /// <summary>
        /// Copies a sale transaction onto an existing Order and its items, then passes the order
        /// on. tr must have an orderStart value and at least one UserTransaction, since both are
        /// read without a null check.
        /// </summary>
        public static Order getOnlineOrder(Transaction tr, Order Order)
        {
            UserTransaction usertr = tr.UserTransactions.FirstOrDefault();
            ClientTransaction cltr = tr.ClientTransactions.FirstOrDefault();
            Order.TransactionId = tr.transactionId;
            Order.InvoiceDate = tr.orderStart.Value;
            // An invoice number is filled in only when invoiceId has a value; otherwise it stays
            // an empty string.
            Order.InvoiceNumber = ((tr.invoiceId.HasValue) ? tr.invoiceId.ToString() : string.Empty);
            Order.SubTotal = tr.subTotal;
            Order.TotalTax = tr.totalTax;
            Order.ServiceCharge = tr.serviceCharge ?? 0;
            Order.GrandTotal = tr.grandTotal;
            Order.InvoiceNote = tr.billNote;
            // Cash tendered wins if present, then card tendered, else 0; for example cash null and
            // card 250 gives 250.
            Order.AmountTendered = tr.cashTenderred ?? tr.creditDebitTenderred ?? 0;
            Order.TenderType = tr.PaymentType;
            Order.Change = tr.change ?? 0;
            // The order's tax rate comes from the gct setting, while each item keeps its own gct
            // from its sale line.
            Order.TaxRate = Selsanex.Database.Properties.Settings.Default.gct;

            // Client fields are set only when a ClientTransaction exists; otherwise the order
            // keeps its previous client values. The shipping address is stored as the billing
            // address.
            if (cltr != null)
            {
                Order.ClientId = cltr.clientId ?? 0;
                Order.ClientName = cltr.clientName;
                Order.BillingAddress = cltr.shippingAddress;
            }
            Order.SaleRep = usertr.username;
            Order.DeliveryRep = usertr.DelClerkName;
            Order.DeliveryStatus = false;

            // Removes order items whose product no longer appears in the transaction, so items
            // dropped from the sale leave the order.
            Order.OrderItems.ForEachIn(o =>
            {
                bool orde = tr.ProductSaleTransactions.Any(p => p.productId == o.ProductId);
                if (!orde)
                    Order.OrderItems.Remove(o);
            });

            // Matching is by product id: a line whose product is already on the order overwrites
            // that item's fields, and any other line is added as a new item. With items for
            // products 1 and 2 and lines for 2 and 3, the item for 1 is removed, 2 is updated and
            // 3 is added.
            tr.ProductSaleTransactions.ForEachIn(p =>
            {
                if (Order.OrderItems.Any(o => o.ProductId == p.productId))
                {
                    // Each First call finds the first item with this product id, so if two lines
                    // share a product, the later line overwrites the earlier one's values on that
                    // one item.
                    Order.OrderItems.First(o => o.ProductId == p.productId).ProductId = p.productId;
                    Order.OrderItems.First(o => o.ProductId == p.productId).Barcode = p.barcode;
                    Order.OrderItems.First(o => o.ProductId == p.productId).ItemDescription = p.description;
                    Order.OrderItems.First(o => o.ProductId == p.productId).UnitPrice = p.unitPrice;
                    Order.OrderItems.First(o => o.ProductId == p.productId).AmountSold = p.quantityTendered;
                    Order.OrderItems.First(o => o.ProductId == p.productId).TaxRate = p.gct;
                    Order.OrderItems.First(o => o.ProductId == p.productId).SubTotal = p.sellingPrice;
                    Order.OrderItems.First(o => o.ProductId == p.productId).TotalTax = p.sellingTax;
                    Order.OrderItems.First(o => o.ProductId == p.productId).GrandTotal = p.sellingPriceTax;
                }
                else
                {
                    Order.OrderItems.Add(new OrderItem
                    {
                        ProductId = p.productId,
                        Barcode = p.barcode,
                        ItemDescription = p.description,
                        UnitPrice = p.unitPrice,
                        AmountSold = p.quantityTendered,
                        TaxRate = p.gct,
                        SubTotal = p.sellingPrice,
                        TotalTax = p.sellingTax,
                        GrandTotal = p.sellingPriceTax
                    });
                }
            });
            // The updated order is passed to logic.addUpdateOnlineOrder before the same instance
            // is returned to the caller.
            logic.addUpdateOnlineOrder(Order);
            return Order;
        }

        /// <summary>
        /// Adds the card transaction to the context and saves it, so each call writes it as a new
        /// row; errors are logged and not rethrown.
        /// </summary>
        public static void createUpdateCardTransaction(CardTransaction gCardTransaction)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    db.CardTransactions.Add(gCardTransaction);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateCardTransaction", ex);
            }
        }
    }
}
