/*
 * Reads and writes sale, payment, cash-drawer, refund, purchase-order and audit records through
 * the SelsanexDb context. Each method opens its own context on a connection that getConnection
 * picks for the Sale, Inventory or Log database, and no state is shared between calls. Every
 * method catches its own exceptions and returns a fallback value instead of throwing: an empty
 * list, a blank new entity, false, or a status string, usually after logging the error under a
 * label. The RecPayment, CashDraw and RefundTransaction save methods decide between inserting and
 * updating by whether the entity's key is greater than zero.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// Returns every sale transaction row for the product, materialized with ToList before the
        /// context is disposed. On any error it logs and returns an empty list, so an empty result
        /// can mean either no rows or a failure.
        /// </summary>
        public static List<ProductSaleTransaction> getProductSaleTransaction(int productId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    return db.ProductSaleTransactions.Where(t => t.productId == productId).ToList();
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getProductSaleTransaction", ex);
                return new List<ProductSaleTransaction>();
            }
        }

        public static ClientTransaction getClientTransaction(int? transactionid)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // First throws when no row matches, and the catch below handles that, so a
                    // missing id yields a blank ClientTransaction rather than null.
                    return db.ClientTransactions.Where(t => t.transactionId == transactionid).First();

                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getClientTransaction", ex);
                return new ClientTransaction();

            }
        }

        public static List<ClientTransaction> getClientTransaction(List<long?> transactionid)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Contains on the id list becomes a set-membership test in the query, so an
                    // empty list matches nothing and gives an empty result.
                    return db.ClientTransactions.Where(t => transactionid.Contains(t.transactionId)).ToList();

                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getClientTransaction(list)", ex);
                return new List<ClientTransaction>();

            }
        }

        public static bool removeProductSaleItem(ProductSaleTransaction obj)
        {
            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                // Only productTransactionId is read from the argument; the row is reloaded by that
                // key so this context tracks it before removal.
                var objToDelete = db.ProductSaleTransactions.Where(d => d.productTransactionId == obj.productTransactionId).FirstOrDefault();
                // A false result covers two cases: no row with that key, and a failed delete
                // caught below.
                if (objToDelete != null)
                {
                    db.ProductSaleTransactions.Remove(objToDelete);
                    db.SaveChanges();

                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("removeProductSaleItem", ex);

                return false;
            }
        }

        public static bool removeProductSaleUnit(ProductSaleUnit obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // First throws if no unit has this saleUnitId, and the catch then returns false.
                var objToDelete = db.ProductSaleUnits.Where(d => d.saleUnitId == obj.saleUnitId).First();
                objToDelete.Deleted = "Yes";
                db.ProductSaleUnits.Remove(objToDelete);
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("removeProductSaleItem", ex);

                return false;
            }
        }

        /// <summary>
        /// Deletes the ProductSimilarTo row with the same similarId from the Inventory database; a
        /// missing row makes First throw, and the method returns false.
        /// </summary>
        public static bool removeProductSimilarTo(ProductSimilarTo obj)
        {
            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var objToDelete = db.ProductSimilarToes.Where(d => d.similarId == obj.similarId).First();
                db.ProductSimilarToes.Remove(objToDelete);
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("removeProductSimilarTo", ex);

                return false;
            }
        }

        public static bool removeProductSaleItem(List<ProductSaleTransaction> prodList)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Each item is reloaded by productTransactionId and marked for removal.
                    // Nothing is written until the single SaveChanges below, so all removals are
                    // saved together in one call.
                    prodList.ForEach(i => db.ProductSaleTransactions.Remove(db.ProductSaleTransactions.Where(p => p.productTransactionId == i.productTransactionId).FirstOrDefault()));
                    // With an empty list, SaveChanges has nothing to write and the method still
                    // returns true.
                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("removeProductSaleItem", ex);
                return false;
            }
        }

        public static String createUpdateRecPayment(RecPayment obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // A positive RecPaymentId means an existing row to update; zero or a negative
                    // id inserts obj as a new row.
                    if (obj.RecPaymentId > 0)
                    {

                        // ToList reads the whole RecPayments table into memory before the key
                        // filter runs. First throws, and the catch below handles it, if the id is
                        // absent.
                        var objToUpdate = db.RecPayments.ToList().Where(g => g.RecPaymentId == obj.RecPaymentId).First();
                        // SetValues copies obj's property values onto the tracked row, so
                        // SaveChanges writes them as an update; obj itself is not attached to the
                        // context.
                        db.Entry(objToUpdate).CurrentValues.SetValues(obj);

                    }
                    else
                    {
                        db.RecPayments.Add(obj);
                    }
                    db.SaveChanges();
                    // Callers test for the literal "success"; any failure returns "error" after
                    // logging.
                    return "success";
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("createUpdateRecPayment", ex);

                return "error";
            }
        }

        public static String createUpdateRefundTransaction(RefundTransaction obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Only a key that is not positive changes the context here, by adding obj as a
                    // new refund row.
                    if (obj.RefundId > 0)
                    {

                    }
                    else
                    {
                        db.RefundTransactions.Add(obj);
                    }
                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                // Unlike the other save methods, this one does not log the failure and returns the
                // exception message itself, so any result other than "success" is error text.
                return ex.Message;
            }
        }

        public static List<RecPayment> getRecPayment(int? billTransactionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Returns all payments recorded against the bill. Errors are swallowed without
                    // logging and give an empty list.
                    return db.RecPayments.Where(g => g.billTransactionId == billTransactionId).ToList();

                }
            }
            catch (Exception)
            {
                return new List<RecPayment>();

            }
        }

        public static RecPayment getPayment(int? paymentTransactionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var result = db.RecPayments.Where(g => g.paymentTransactionId == paymentTransactionId).ToList();

                    // When several payments share the id, the first is returned. When none do,
                    // First throws and the catch returns a blank RecPayment without logging.
                    return result.First();
                }
            }
            catch (Exception)
            {
                return new RecPayment();

            }
        }

        public static CashDraw getCashDraw(string userName, int? sessionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var result = db.CashDraws.Where(d => d.CashDrawUser == userName && d.SessionId == sessionId).ToList();
                    // The Count check returns a blank CashDraw when no row matches user and
                    // session. The not-found case raises no exception, yet the caller gets the
                    // same blank object as on error.
                    CashDraw cd = result.Count > 0 ? result.First() : new CashDraw();

                    return cd;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getCashDraw(username, sessionid)", ex);
                return new CashDraw();
            }
        }

        public static CashDraw getCashDraw(int? sessionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Same lookup as the overload above but by session only, so if several rows
                    // share the session it returns whichever the query yields first.
                    var result = db.CashDraws.Where(d => d.SessionId == sessionId).ToList();
                    CashDraw cd = result.Count > 0 ? result.First() : new CashDraw();

                    return cd;
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getCashDraw(sessionId)", ex);
                return new CashDraw();
            }
        }

        public static String createUpdateCashDraw(CashDraw obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Same insert-or-update rule as createUpdateRecPayment, keyed on CashDrawId,
                    // but a failure returns "fail" rather than "error".
                    if (obj.CashDrawId > 0)
                    {

                        var objToUpdate = db.CashDraws.ToList().Where(d => d.CashDrawId == obj.CashDrawId).First();
                        db.Entry(objToUpdate).CurrentValues.SetValues(obj);

                    }
                    else
                    {
                        db.CashDraws.Add(obj);
                    }
                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("createUpdateCashDraw", ex);

                return "fail";
            }
        }

        public static List<RefundTransaction> getRefund(int? billTransactionId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    // Returns all refunds for the bill, or an empty list after logging on error.
                    return db.RefundTransactions.Where(r => r.billTransactionId == billTransactionId).ToList();

                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getRefund", ex);
                return new List<RefundTransaction>();
            }
        }


        public static IEnumerable<PurchaseOrderView> getPurchaseOrder(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // Both bounds are inclusive, rows with Deleted equal to "Yes" are excluded, and
                // results are newest first. If end has a time of midnight, orders later on that
                // calendar day fall outside the range.
                var list = db.PurchaseOrderViews.Where(p => p.Deleted != "Yes" && (p.poDateNow >= start && p.poDateNow <= end)).OrderByDescending(p => p.poDateNow);

                // The ordered query is returned without ToList, so it runs against the database
                // when the caller enumerates it. Any error raised then surfaces at the caller, not
                // in the catch below.
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrder", ex);
                return new List<PurchaseOrderView>();
            }
        }

        /// <summary>
        /// A plain int argument binds to this overload and filters by supplierId. An int? argument
        /// binds to the overload below, which filters by purchaseOrderId.
        /// </summary>
        public static List<PurchaseOrderView> getPurchaseOrder(int supplierId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var result = db.PurchaseOrderViews.Where(p => p.Deleted != "Yes" && p.supplierId == supplierId).ToList();
                return result;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrder(int)", ex);
                return new List<PurchaseOrderView>();
            }
        }

        public static List<PurchaseOrderView> getPurchaseOrder(int? purchId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var result = db.PurchaseOrderViews.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == purchId).ToList();
                return result;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrder(int?)", ex);
                return new List<PurchaseOrderView>();
            }
        }

        public static List<PurchaseOrderProduct> getPurchaseOrderProd()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // Returns every purchase-order product line not marked Deleted = "Yes", across all
                // orders.
                var list = db.PurchaseOrderProducts.Where(p => p.Deleted != "Yes").ToList();
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrderProd", ex);
                return new List<PurchaseOrderProduct>();
            }

        }

        public static SupplierPurchaseOrder getSupplierPO(int purchaserOrderId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // FirstOrDefault yields null when no order has this id, while an exception yields
                // a blank SupplierPurchaseOrder, so callers must handle both.
                var result = db.SupplierPurchaseOrders.FirstOrDefault(s => s.purchaseOrderId == purchaserOrderId);

                return result;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSupplierPO", ex);
                return new SupplierPurchaseOrder();
            }
        }
        public static void createUpdateUserAudit(UserAudit obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Log, true)))
                {
                    // Always inserts obj into the Log database. A failure is logged and swallowed,
                    // so the caller gets no signal that the audit row was not saved.
                    db.UserAudits.Add(obj);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("createUpdateUserAudit", ex);
            }
        }

        /// <summary>
        /// A plain int binds here and an int? binds to the overload further down. Both filter on
        /// purchaseOrderId and skip rows marked Deleted = "Yes".
        /// </summary>
        public static List<PurchaseOrderProduct> getPurchaseOrderProd(int purchId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var list = db.PurchaseOrderProducts.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == purchId).ToList();
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrderProd", ex);
                return new List<PurchaseOrderProduct>();
            }

        }

        public static List<PurchaseOrderProduct> getPurchaseOrderProd(List<int> poIds)
        {
            try
            {
                // Copies the ints into a List<int?> so Contains has the same element type as
                // purchaseOrderId, which the query compares against.
                List<int?> ids = new List<int?>();
                poIds.ForEach(i => ids.Add(i));

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // Include eager-loads each line's SupplierPurchaseOrder so it is filled in on the
                // returned objects, and this overload does not filter on Deleted. For ids {3, 7},
                // it returns every line of orders 3 and 7.
                var list = db.PurchaseOrderProducts.Include("SupplierPurchaseOrder").Where(s => ids.Contains(s.purchaseOrderId)).ToList();
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrderProd(List)", ex);
                return new List<PurchaseOrderProduct>();

            }

        }

        public static List<PurchaseOrderProduct> getPurchaseOrderProd(int? prodId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // Despite the parameter name, the filter compares purchaseOrderId, so the result
                // matches the int overload for the same value.
                var list = db.PurchaseOrderProducts.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == prodId).ToList();
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getPurchaseOrderProd", ex);
                return new List<PurchaseOrderProduct>();
            }

        }

        public static List<SupplierPurchaseOrder> getSupplierPurchaseOrder()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                // Returns every supplier purchase order not marked Deleted = "Yes", or an empty
                // list after logging on error.
                var list = db.SupplierPurchaseOrders.Where(p => p.Deleted != "Yes").ToList();
                return list;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("getSupplierPurchaseOrder", ex);
                return new List<SupplierPurchaseOrder>();
            }
        }
    }
}
