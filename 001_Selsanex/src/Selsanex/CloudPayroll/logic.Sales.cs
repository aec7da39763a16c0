/*
 * Applies a sale transaction's line items to product stock and reads transactions, sessions and
 * sale views for a user or branch. CommitSale loads the transaction through one context and its
 * products through a second, adjusts each product's quantity, layaway quantity, last-sold time and
 * buy-down count according to the transaction's type, status, committed and cancelled strings,
 * saves the products, and then marks the transaction "Yes" and saves it. The read helpers each
 * open a short-lived context from getConnection and run one query. On any exception they return an
 * empty list, zero or a new object, and most of them log through writeLog.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        
        /// <summary>
        /// Returns true only when both SaveChanges calls report at least one written row. A missing
        /// transaction, or any exception, gives false. InventoryDelivery "Yes" makes the
        /// non-layaway refund/cancel branch and the invoice branch count deliveryAmount instead of
        /// quantityTendered.
        /// </summary>
        public static bool CommitSale(int transactionId, string InventoryDelivery)
        {
            try
            {
                var pk = -1;
                // The products are tracked by dbSelsanex and the transaction and its line items by
                // dbLocal, so each SaveChanges below writes only its own context's changes.
                SelsanexDb dbSelsanex = new SelsanexDb(getConnection());
                SelsanexDb dbLocal = new SelsanexDb(getConnection());
                var gSaleTransaction = dbLocal.Transactions.FirstOrDefault(s => s.transactionId == transactionId);
                        
                // A null lookup returns false before any stock is touched.
                if (!(gSaleTransaction != null && gSaleTransaction.transactionId == transactionId)) return false;

                var productSaleTransactions = gSaleTransaction.ProductSaleTransactions.ToList();
                var ids = productSaleTransactions.Select(s => s.productId);
                var prods = dbSelsanex.Products.Where(p => ids.Contains(p.productId));

                productSaleTransactions.ForEach(it =>
                {
                    var decMuliplicator = 1;
                    var decRemover = -1;
                    var i = prods.First(p => p.productId == it.productId);
                    // quantityBefore is set on a line item tracked by dbLocal, so it is written
                    // only by the second SaveChanges.
                    it.quantityBefore = i.quantity;
                    // A null or zero caseQuantity becomes 1, which keeps the division below from
                    // dividing by zero.
                    var factor = i.caseQuantity == 0 || i.caseQuantity == null ? 1m : i.caseQuantity.Value;
                    // Units of stock per sold unit: the matching sale unit's UnitQuantity divided
                    // by factor. It falls back to 1 when the product has no sale units or when no
                    // unit matches (the null from FirstOrDefault). For example, UnitQuantity 6
                    // with caseQuantity 12 gives 0.5, so selling 4 moves 2 units.
                    var defInventoryQuantity = Convert.ToDecimal(((i.ProductSaleUnits.Count > 0 ? i.ProductSaleUnits.Where(p => p.productId == it.productId && p.saleUnit == it.sellingUnit)
                        .Select(p => p.UnitQuantity).FirstOrDefault() : decMuliplicator) ?? 1m) / factor);
                  
                    // && binds tighter than ||, so this reads (Refund and not cancelled) or
                    // Cancelled. Either way, stock is given back.
                    if (gSaleTransaction.transactionStatus == "Refund" && gSaleTransaction.cancelled != "Yes" ||
                        gSaleTransaction.transactionStatus == "Cancelled")
                    {
                        // Contains matches any type containing "Layaway". The absolute tendered
                        // amount moves from layaway back to quantity: -3 with a factor of 1 adds 3
                        // to quantity and removes 3 from layawayQuantity.
                        if (gSaleTransaction.transactionType.Contains("Layaway"))
                        {
                            decimal? inventory = null;
                            if (it.quantityTendered < 0)
                                inventory = it.quantityTendered * decRemover;
                            else
                                inventory = it.quantityTendered;
                            var result = inventory * defInventoryQuantity;
                            i.quantity = i.quantity + result;
                            i.layawayQuantity = i.layawayQuantity - result;
                            i.lastSold = DateTime.Now;
                        }
                        else
                        {
                            decimal? inventory = 0;
                            decimal? result = 0;
                            // With delivery counting, only the delivered amount returns to stock.
                            if (InventoryDelivery == "Yes")
                            {
                                if (it.deliveryAmount < 0)
                                    inventory = it.deliveryAmount * decRemover;
                                else
                                    inventory = it.deliveryAmount;
                                result = inventory * defInventoryQuantity;
                                i.quantity = i.quantity + result;
                            }
                            else
                            {
                                if (it.quantityTendered < 0)
                                    inventory = it.quantityTendered * decRemover;
                                else
                                    inventory = it.quantityTendered;
                                result = inventory * defInventoryQuantity;
                                i.quantity = i.quantity + result;
                            }
                            i.lastSold = DateTime.Now;
                        }
                    }
                    else if (gSaleTransaction.transactionType == "Layaway" && gSaleTransaction.transactionStatus == "Open")
                    {
                        var sale = it.quantityTendered * defInventoryQuantity;
                        i.quantity = i.quantity - sale;
                        i.layawayQuantity = i.layawayQuantity + sale;
                        i.lastSold = DateTime.Now;
                    }
                    else if (gSaleTransaction.transactionType == "Layaway" && gSaleTransaction.transactionStatus == "Paid")
                    {
                        var localInv = it.quantityTendered * defInventoryQuantity;
                        i.layawayQuantity = i.layawayQuantity - localInv;
                    }
                    else if (gSaleTransaction.transactionType == "Consignment" && gSaleTransaction.transactionStatus == "Pending")
                    {
                        var localInv = it.quantityTendered * defInventoryQuantity;
                        i.quantity = i.quantity - localInv;
                    }
                    else if (gSaleTransaction.Committed == "Close Bill" && gSaleTransaction.cancelled == "Yes")
                    {
                        var localInv = it.quantityTendered * defInventoryQuantity;
                        i.quantity = i.quantity + localInv;
                    }
                    else if (gSaleTransaction.invoiceId > 0 || gSaleTransaction.Committed == "Close Bill" ||
                             gSaleTransaction.transactionStatus == "Complimentary")
                    {
                        decimal? inventory = 0;
                        if (InventoryDelivery == "Yes")
                        {
                            // The sign is flipped only for a cancelled refund. Otherwise the
                            // signed amount is used, so a negative amount raises stock. Example:
                            // tendered -2 on a cancelled refund gives 2, and quantity drops by 2 ×
                            // defInventoryQuantity. In any other case, -2 raises quantity by that
                            // much.
                            if (it.deliveryAmount < 0 && gSaleTransaction.transactionStatus == "Refund" && gSaleTransaction.cancelled == "Yes")
                                inventory = it.deliveryAmount < 0 ? it.deliveryAmount * decRemover : it.deliveryAmount;
                            else
                                inventory = it.deliveryAmount;
                        }
                        else
                        {
                            if (it.quantityTendered < 0 && gSaleTransaction.transactionStatus == "Refund" && gSaleTransaction.cancelled == "Yes")
                                inventory = it.quantityTendered < 0 ? it.quantityTendered * decRemover : it.quantityTendered;
                            else
                                inventory = it.quantityTendered;
                        }

                        var localInv = inventory * defInventoryQuantity;
                        i.quantity = i.quantity - localInv;
                        i.lastSold = DateTime.Now;
                    }
                    // This runs after whichever branch matched, or none. It subtracts the raw
                    // quantityTendered, not scaled by defInventoryQuantity.
                    if (i.discountTypeId == 2)
                        i.buyDownLeft = i.buyDownLeft - it.quantityTendered;
                });
                // SaveChanges returns the number of entries written, so 0 means no product row
                // changed and the transaction stays uncommitted.
                pk = dbSelsanex.SaveChanges();
                if (pk >= 1)
                {
                    // Committed is set only after product rows are written. This save also
                    // persists the quantityBefore values.
                    gSaleTransaction.Committed = "Yes";   
                    pk = dbLocal.SaveChanges();
                }
     
                return pk >= 1 ? true : false;
            }
            catch (DbEntityValidationException ex)
            {
                writeLog("Method: CommitSale Validation", ex);
                return false;
            }
            catch (Exception ex)
            {
                writeLog("Method: CommitSale", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the branch's transactions whose Committed equals p. Any exception yields an
        /// empty list without logging.
        /// </summary>
        private static List<Transaction> getTransaction(string p, int branchId)
        {
            try
            {
                using (var dbSelsanex = new SelsanexDb(getConnection()))
                {
                    return dbSelsanex.Transactions.Where(t => t.Committed == p && t.branchId == branchId).ToList();
                }
            }
            catch (Exception)
            {
                return new List<Transaction>();
            }
        }

        /// <summary>
        /// Highest transactionId among this username's user-transaction rows. Failures are logged
        /// and return 0 rather than null.
        /// </summary>
        public static int? getLastTransaction(string username)
        {
            try
            {
                using (var dbSelsanex = new SelsanexDb(getConnection()))
                {
                    return dbSelsanex.UserTransactions.Where(u => u.username == username).Max(t => t.transactionId);
                }
            }
            catch (Exception ex)
            {
                writeLog($"Method: getLastTransaction Exception: {ex.Message} {ex.InnerException}");
                return 0;
            }
        }

        /// <summary>
        /// Same lookup keyed by userId.
        /// </summary>
        public static int? getLastTransaction(int userid)
        {
            try
            {
                using (var dbSelsanex = new SelsanexDb(getConnection()))
                {
                    return dbSelsanex.UserTransactions.Where(u => u.userId == userid).Max(t => t.transactionId);
                }
            }
            catch (Exception ex)
            {
                writeLog($"Method: getLastTransaction Exception: {ex.Message} {ex.InnerException}");
                return 0;
            }
        }

        /// <summary>
        /// The subquery picks the user's highest sessionId, and the outer query returns the first
        /// row with it. That is null when nothing matches, but a new empty UserSaleSession on
        /// exception, so callers can see either.
        /// </summary>
        public static UserSaleSession getUserLastSession(int userId)
        {
            try
            {
               using (var db = new SelsanexDb(getConnection()))
                {
                    return
                        db.UserSaleSessions.Where(
                            u => u.userId == userId &&
                                 u.sessionId == db.UserSaleSessions.Where(s => s.userId == userId).Max(s => s.sessionId))
                            .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserSaleSession", ex);
                return new UserSaleSession();
            }
        }

        public static List<ProductSaleView> getProductSaleView(DateTime? start, int branchId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // A null start throws here and returns an empty list through the catch. .Date
                    // moves the bound to midnight, so the whole start day is included.
                    var date = start.Value.Date;
                    return db.ProductSaleViews.Where(s =>
                                                        s.transactionDate >= date &&
                                                        s.branchid == branchId).ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog($"Method: getProductSaleView(start) Exception: {ex.Message}Inner: {ex.InnerException}");
                return new List<ProductSaleView>();
            }
        }

        /// <summary>
        /// Filters on user, branch and session. Quote transactions are included only when isPending
        /// is true.
        /// </summary>
        public static List<ProductSaleView> getProductSaleView(int userid, DateTime? StartTrans, DateTime? endTrans, int branchId, int SessionId, bool isPending = false)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var prodSale = new List<ProductSaleView>();

                    if (isPending)
                        prodSale =
                            db.ProductSaleViews.Where(
                                s => s.userId == userid &&
                                s.branchid == branchId && 
                                s.SessionId == SessionId).ToList();
                    else
                        prodSale =
                            db.ProductSaleViews.Where(
                                s => s.userId == userid &&
                                s.branchid == branchId &&
                                s.SessionId == SessionId
                                && s.transactionType != "Quote").ToList();
                    
                    return prodSale;
                }
            }
            catch (Exception ex)
            {
                // Logs and returns an empty list, so callers cannot tell a failure from a session
                // with no sales.
                writeLog($"Method: getProductSaleView(username, starttrans, endtrans) Exception: {ex.Message}Inner: {ex.InnerException}");
                return new List<ProductSaleView>();
            }
        }
        
        
    }
}
