/*
 * Reads and writes supplier purchase orders, their product lines and their notes through Entity
 * Framework. Each method opens its own SelsanexDb on the Inventory connection from getConnection,
 * runs one query or one save, and turns any exception into an empty list or the string "fail". A
 * completed save returns "success". The create-or-update methods choose a path by the key: a
 * positive id loads the stored row and copies the incoming values over it with SetValues, and any
 * other id adds the object as a new row. Some catch blocks log through logging.writeLog first,
 * while others return without logging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using Selsanex.Database.Context;
using Selsanex.Core;
using Selsanex.Database.Db;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Microsoft.Synchronization.Data.SqlServer;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization;
using System.Data.Entity;
using System.Net.NetworkInformation;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        #region SupplierPurchaseOrder

        /// <summary>
        /// Filters by supplier. A call with a plain int binds to the purchaseOrderId overload below
        /// instead, so the argument must be typed int? to search by supplier.
        /// </summary>
        public static List<SupplierPurchaseOrder> getSupplierPurchaseOrder(int? supplierId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // Rows whose Deleted is exactly "Yes" are left out; every other value counts as
                // live.
                var supplierPO = db.SupplierPurchaseOrders.Where(p => p.Deleted != "Yes" && p.supplierId == supplierId).ToList();
                return supplierPO;
            }
            catch (Exception ex)
            {
                logging.writeLog("getSupplierPurchaseOrder", ex, null);
                return new List<SupplierPurchaseOrder>();
            }
        }

        /// <summary>
        /// Returns a list that is empty both when nothing matches and when the query throws,
        /// because this catch does not log.
        /// </summary>
        public static List<SupplierPurchaseOrder> getSupplierPurchaseOrder(int purchaseOrderId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                var supplierPO = db.SupplierPurchaseOrders.Where(p => p.Deleted != "Yes" && p.purchaseOrderId == purchaseOrderId).ToList();
                return supplierPO;
            }
            catch (Exception)
            {
                return new List<SupplierPurchaseOrder>();
            }
        }

        public static string createUpdateSupplierPurchaseOrder(SupplierPurchaseOrder obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // A positive id means update. If no stored row matches, spo is null, Entry throws,
                // and the caller gets "fail".
                if (obj.purchaseOrderId > 0)
                {
                    SupplierPurchaseOrder spo = db.SupplierPurchaseOrders.Where(s => s.purchaseOrderId == obj.purchaseOrderId).FirstOrDefault();
                    db.Entry(spo).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.SupplierPurchaseOrders.Add(obj);
                }

                // Neither path is written to the database until this single SaveChanges call.
                db.SaveChanges();

                return "success";
            }
            catch (Exception)
            {
                return "fail";
            }
        }

        /// <summary>
        /// All lines go through one context and one SaveChanges, so a failure while saving stores
        /// none of this batch. An empty list still returns "success".
        /// </summary>
        public static string createUpdatePurchaseOrderProduct(List<PurchaseOrderProduct> objs)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                foreach (var obj in objs)
                {
                    if (obj.purchaseOrderProdId > 0)
                    {
                        PurchaseOrderProduct pop = db.PurchaseOrderProducts.Find(obj.purchaseOrderProdId);
                        // An update id with no stored row is skipped silently here, whereas the
                        // single-item overload fails on it.
                        if (pop != null)
                            db.Entry(pop).CurrentValues.SetValues(obj);
                    }
                    else
                    {
                        db.PurchaseOrderProducts.Add(obj);
                    }
                }
                db.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdatePurchaseOrderProduct", ex, null);
                return "fail";
            }
        }

        public static string createUpdatePurchaseOrderProduct(PurchaseOrderProduct obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                if (obj.purchaseOrderProdId > 0)
                {
                    // Find checks entities this context already tracks before it queries. A
                    // missing row leaves pop null, so Entry throws, and the error is logged before
                    // "fail" is returned.
                    PurchaseOrderProduct pop = db.PurchaseOrderProducts.Find(obj.purchaseOrderProdId);
                    db.Entry(pop).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.PurchaseOrderProducts.Add(obj);
                }

                db.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdatePurchaseOrderProduct", ex, null);
                return "fail";
            }
        }

        /// <summary>
        /// Only obj's purchaseOrderProdId is used. The row is fetched again because Remove needs an
        /// entity tracked by this context.
        /// </summary>
        public static string removePurchaseOrderProduct(PurchaseOrderProduct obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                var purchaseOrderProduct = db.PurchaseOrderProducts.Where(p => p.purchaseOrderProdId == obj.purchaseOrderProdId).FirstOrDefault();
                // If no row matches, Remove receives null and throws, so the method returns "fail"
                // without logging.
                db.PurchaseOrderProducts.Remove(purchaseOrderProduct);
                db.SaveChanges();

                return "success";
            }
            catch (Exception)
            {
                return "fail";
            }
        }

        public static string createUpdatePONote(PurchaseOrderNote obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // Same update-or-insert choice as the other create-or-update methods: a missing
                // stored note makes Entry throw and yields "fail".
                if (obj.purchaseOrderNoteId > 0)
                {
                    PurchaseOrderNote PON = db.PurchaseOrderNotes.Where(p => p.purchaseOrderNoteId == obj.purchaseOrderNoteId).FirstOrDefault();
                    db.Entry(PON).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.PurchaseOrderNotes.Add(obj);
                }

                db.SaveChanges();

                return "success";
            }
            catch (Exception)
            {
                return "fail";
            }
        }

        public static List<PurchaseOrderNoteView> getPONoteView(int? poId, string type)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // The stored noteType is upper-cased before the comparison and type is not, so
                // callers must pass type in upper case; for example, "credit" matches nothing
                // while "CREDIT" matches stored "Credit".
                var PON = db.PurchaseOrderNoteViews.Where(p => p.purchaseOrderId == poId && p.noteType.ToUpper() == type).ToList();
                return PON;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPONote", ex, null);
                return new List<PurchaseOrderNoteView>();
            }
        }

        public static List<PurchaseOrderNote> getPONote(int? poId, string type)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // Same filter as getPONoteView, but it reads the note table rather than the view,
                // and type again has to be given in upper case.
                var PON = db.PurchaseOrderNotes.Where(p => p.purchaseOrderId == poId && p.noteType.ToUpper() == type).ToList();
                return PON;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPONote", ex, null);
                return new List<PurchaseOrderNote>();
            }
        }

        public static List<PurchaseOrderNote> getPONote(int? supplierId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));

                // Matches every noteType that contains CREDIT in any case, such as "Supplier
                // Credit", across all of the supplier's orders.
                var PON = db.PurchaseOrderNotes.Where(p => p.supplierId == supplierId && p.noteType.ToUpper().Contains("CREDIT")).ToList();
                // The sort runs in memory after ToList and puts the highest note id first.
                var PONSorted = PON.OrderByDescending(s => s.purchaseOrderNoteId).ToList();
                return PONSorted;
            }
            catch (Exception ex)
            {
                logging.writeLog("getPONote(supplierId)", ex, null);
                return new List<PurchaseOrderNote>();
            }
        }
        #endregion
    }
}
