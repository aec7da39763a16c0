/*
 * Applies sale transactions to stock. It loads a transaction and its lines, converts each line's
 * tendered or delivered quantity into stock units, and adds it to or removes it from either the
 * product's total quantity or its row at the configured sale location. The transaction's type,
 * status and close state decide the direction. Each processed line records the stock it saw and is
 * flagged as inventory-updated; the loaders check that flag to skip lines already applied, except
 * CommitSale on refunded or cancelled sales. After saving, the transaction may be marked
 * committed, and products at or below their minimum can trigger a low-stock email. A separate
 * helper recalculates six tiered prices from a selling price.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic.Connections;
using Selsanex.Shared.API;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Shared.Logic
{
    /// <summary>
    /// Holds no state of its own; every call opens fresh database contexts, so tracked entities are
    /// never shared between calls.
    /// </summary>
    public static class SharedLogic
    {
        #region Functions

        /// <summary>
        /// Gets the connection string for the given connection type.
        /// </summary>
        /// <param name="conType">The connection type (Sale, Inventory).</param>
        /// <returns>The connection string.</returns>
        public static string getConnection(string conType) =>
            new SelsanexConnection().getConnection(conType, false);

        /// <summary>
        /// Commits a sale transaction, updating inventory and sending notifications for low stock items.
        /// </summary>
        /// <param name="transactionId">The ID of the transaction to commit.</param>
        /// <param name="InventoryDelivery">"Yes" to use delivery amounts, "No" to use sale quantities. Default "No".</param>
        /// <param name="isExchange">True when committing an exchange, which returns the negated tendered quantity to inventory.</param>
        /// <returns>True if inventory was successfully updated, false otherwise.</returns>
        public async static Task<bool> CommitSale(int transactionId, string InventoryDelivery = "No", bool isExchange = false)
        {
            // Stays -1 until a save runs; the method returns true only when the saves report at
            // least one written row.
            int valueUpdated = -1;

            try
            {
                // One context serves both the transaction and the products here, so line flags and
                // stock changes are written by the same save.
                SelsanexDb selsanexDb = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));

                Transaction gSaleTransaction = selsanexDb.Transactions.FirstOrDefault(s => s.transactionId == transactionId);

                // A missing transaction skips all work and falls through to the final return
                // false.
                if (gSaleTransaction != null && gSaleTransaction.transactionId == transactionId)
                {
                    List<ProductSaleTransaction> gProductSale = gSaleTransaction.ProductSaleTransactions.ToList();

                    // Refunds and cancellations reprocess every line, including ones already
                    // flagged; other statuses take only unflagged lines, so committing the same
                    // sale twice does not move stock twice.
                    if (gSaleTransaction.transactionStatus != TransactionStatus.Refund && gSaleTransaction.transactionStatus != TransactionStatus.Cancelled)
                        gProductSale = gProductSale.Where(s => s.InventoryUpdated != true).ToList();

                    // ids and prods are deferred queries that run against the database each time
                    // they are used; the context returns the same tracked Product instance for a
                    // key, so changes made for earlier lines are kept.
                    var ids = gProductSale.Select(s => s.productId);

                    var prods = selsanexDb.Products.Where(p => ids.Contains(p.productId));

                    List<ProductLocation> locations = new List<ProductLocation>();

                    // Only rows at the configured sale location are loaded; each line uses its own
                    // product's row.
                    locations = selsanexDb.ProductLocations.Where(p => ids.Contains(p.ProductId)
                                                                 && Settings.Default.InventorySaleLocation == p.LocationId).ToList();

                    // Location mode needs both the setting and at least one matching row;
                    // otherwise every change below goes to the product's total quantity.
                    bool haslocation = Settings.Default.UseInventorySaleLocation && locations.Count() > 0;

                    decimal unitAmt = 1;

                    gProductSale.ForEach(it =>
                    {
                        int negate = -1;
                        // Include loads the product's sale units with it so getUnitAmount can look
                        // up the size of the line's selling unit.
                        Product prod = prods.Include(product => product.ProductSaleUnits).First(p => p.productId == it.productId);
                        ProductLocation location = locations.FirstOrDefault(l => l.ProductId == it.productId);

                        // Stock before this line's change is stored on the line; a null product
                        // quantity is recorded as 0.
                        it.quantityBefore = prod.quantity ?? 0;

                        // Conversion factor from the line's selling unit to stock units, e.g. a
                        // unit of 12 over a product unitQuantity of 1 gives 12.
                        unitAmt = getUnitAmount(prod, it);

                        // Per-line try: a failure is logged and that line is left unflagged, while
                        // the remaining lines and the save still go ahead.
                        try
                        {
                            // Reversal path: a refund on a bill that is not cancelled, or any
                            // cancelled transaction, puts goods back into stock.
                            if ((gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled != "Yes")
                                || gSaleTransaction.transactionStatus == TransactionStatus.Cancelled)
                            {
                                if (gSaleTransaction.transactionType == TransactionType.Layaway)
                                {
                                    // A negative tendered quantity is flipped positive, so -3 and
                                    // 3 both return 3 times unitAmt to stock, and the same amount
                                    // leaves the layaway count.
                                    var itemAmount = it.quantityTendered < 0 ? it.quantityTendered * negate : it.quantityTendered;

                                    var amount = itemAmount * unitAmt;

                                    addAmountToInventory(location, prod, amount, haslocation);

                                    prod.layawayQuantity -= amount;

                                    prod.lastSold = DateTime.Now;
                                }
                                else
                                {
                                    decimal? valueTendered = null;

                                    // For an exchange the tendered quantity is negated before
                                    // scaling, so a line of -2 with unitAmt 1 adds 2 back, while a
                                    // line of 2 adds -2 and takes 2 out.
                                    if (isExchange)
                                        valueTendered = it.quantityTendered * negate * unitAmt;
                                    else
                                        valueTendered = getValueTendered(it, gSaleTransaction, InventoryDelivery, unitAmt);

                                    addAmountToInventory(location, prod, valueTendered, haslocation);

                                    prod.lastSold = DateTime.Now;
                                }
                            }
                            else if (gSaleTransaction.transactionType == TransactionType.Layaway)
                            {
                                // Open layaways move stock into the layaway count; a Paid layaway
                                // only lowers the layaway count and leaves stock as it is.
                                var amount = it.quantityTendered * unitAmt;

                                if (gSaleTransaction.transactionStatus == TransactionStatus.Open)
                                {
                                    removeValueFromInventory(location, prod, amount, haslocation);

                                    prod.layawayQuantity += amount;
                                }
                                else if (gSaleTransaction.transactionStatus == TransactionStatus.Paid)
                                    prod.layawayQuantity -= amount;

                                prod.lastSold = DateTime.Now;
                            }
                            else if (gSaleTransaction.transactionType == TransactionType.Consignment && gSaleTransaction.transactionStatus == TransactionStatus.Pending)
                            {
                                // A pending consignment takes its goods out of stock.
                                removeValueFromInventory(location, prod, it.quantityTendered * unitAmt, haslocation);
                            }
                            else if (gSaleTransaction.Committed == "Close Bill" && gSaleTransaction.cancelled == "Yes")
                            {
                                // A closed bill that was cancelled returns its tendered quantity
                                // to stock, with no sign flipping and no delivery amounts.
                                addAmountToInventory(location, prod, it.quantityTendered * unitAmt, haslocation);
                            }
                            else if (gSaleTransaction.invoiceId > 0 || gSaleTransaction.Committed == "Close Bill" || gSaleTransaction.transactionStatus == TransactionStatus.Complimentary)
                            {
                                // Any invoiced transaction, a closed bill or a complimentary sale
                                // removes stock; getValueTendered chooses between the delivery
                                // amount and the tendered quantity.
                                removeValueFromInventory(location, prod, getValueTendered(it, gSaleTransaction, InventoryDelivery, unitAmt), haslocation);

                                prod.lastSold = DateTime.Now;
                            }
                            else if (gSaleTransaction.transactionType == TransactionType.Quote && Selsanex.Database.Properties.Settings.Default.RemoveInventoryOnHold)
                            {
                                // Quotes hold stock only when RemoveInventoryOnHold is on;
                                // otherwise they fall through with no stock change.
                                removeValueFromInventory(location, prod, getValueTendered(it, gSaleTransaction, InventoryDelivery, unitAmt), haslocation);

                                prod.lastSold = DateTime.Now;
                            }

                            // Reached after whichever branch ran, including when none matched, so
                            // such lines are flagged without any stock change.
                            it.InventoryUpdated = true;
                        }
                        catch (Exception ex)
                        {
                            Selsanex.Core.logging.writeLog("CommitSale(ForEach))", ex);
                            it.InventoryUpdated = false;
                        }
                    });

                    // First save writes stock, location rows, quantityBefore and line flags
                    // together.
                    valueUpdated = await selsanexDb.SaveChangesAsync();

                    if (valueUpdated >= 1)
                    {
                        // Committed is left unchanged for quotes and whenever
                        // RemoveInventoryOnHold is on; otherwise the second save writes it, and
                        // the two row counts are added.
                        if (gSaleTransaction.transactionType != TransactionType.Quote && !Settings.Default.RemoveInventoryOnHold)
                            gSaleTransaction.Committed = "Yes";

                        int committedSaved = valueUpdated;
                        valueUpdated = await selsanexDb.SaveChangesAsync();
                        valueUpdated = committedSaved + valueUpdated;
                    }

                    // prods runs against the database again here, after the save, so the check
                    // sees the new quantities.
                    if (prods.Any(s => s.quantity <= s.MinQuantity))
                    {
                        try
                        {
                            if (Selsanex.Database.Properties.Settings.Default.Notify)
                            {
                                string body = EmailService.getBody(prods.Where(s => s.quantity <= s.MinQuantity).ToList());
                                // Takes the second pipe-separated part of NotifyEmail; a value
                                // without a pipe throws here and is only logged by the catch
                                // below, leaving the result unchanged.
                                string email = Selsanex.Database.Properties.Settings.Default.NotifyEmail.Split('|')[1];

                                await EmailService.sendMail(email, string.Empty, "Items Low", body);
                            }
                        }
                        catch (Exception ex)
                        {
                            Selsanex.Core.logging.writeLog("CommitSale(Notify)", ex);
                        }
                    }

                    // Runs outside the notify try and after both saves; an exception from it goes
                    // to the outer catch, which returns false while the saved changes remain
                    // stored.
                    if (Selsanex.Database.Properties.Settings.Default.HasAuthenticator)
                        await SelsanexAPI.PushSaleSummary(transactionId);

                    return valueUpdated >= 1;
                }
            }
            catch (DbEntityValidationException ex)
            {
                // Entity validation failures raised by a save are logged under their own label,
                // apart from other errors.
                Selsanex.Core.logging.writeLog("CommitSale Validation", ex);
                return false;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("CommitSale", ex);
                return false;
            }

            // Reached only when no transaction with this id was found.
            return false;
        }

        /// <summary>
        /// Returns the given sale items back into inventory.
        /// </summary>
        /// <param name="gProductSale">The lines of the sale to return.</param>
        /// <returns>True if the items were returned, false otherwise.</returns>
        public static bool ReturnSaleItems(List<ProductSaleTransaction> gProductSale)
        {
            int valueUpdated = -1;

            try
            {
                // An empty list counts as success without opening any database.
                if (gProductSale.Count == 0)
                    return true;

                var ids = gProductSale.Select(s => s.productId);

                SelsanexDb selsanexDb = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                SelsanexDb baseselsanexDb = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));

                // Products and their location rows come from the Inventory context; only changes
                // tracked by that context are written by the save below.
                var prods = selsanexDb.Products.Where(p => ids.Contains(p.productId));

                List<ProductLocation> locations = new List<ProductLocation>();

                locations = selsanexDb.ProductLocations.Where(p => ids.Contains(p.ProductId)
                                                             && Settings.Default.InventorySaleLocation == p.LocationId).ToList();

                bool haslocation = Settings.Default.UseInventorySaleLocation && locations.Count() > 0;

                gProductSale.ForEach(it =>
                {
                    Product prod = prods.First(p => p.productId == it.productId);
                    ProductLocation location = locations.FirstOrDefault(l => l.ProductId == it.productId);

                    // Null stock is set to 0 first so the addition yields a number; on nullable
                    // decimals null plus an amount stays null.
                    prod.quantity = prod.quantity ?? 0;

                    it.quantityBefore = prod.quantity ?? 0;

                    // Here the divisor is caseQuantity rather than the unitQuantity used by
                    // getUnitAmount. The sale unit is matched on product as well as selling unit.
                    // Example: a unit of 6 with caseQuantity 12 gives 0.5, so returning 4 adds 2.
                    decimal qty = prod.caseQuantity == 0 || prod.caseQuantity == null ? 1 : (decimal)prod.caseQuantity;
                    var unit = prod.ProductSaleUnits.Count > 0 ? prod.ProductSaleUnits.Where(p => p.productId == it.productId && p.saleUnit == it.sellingUnit).Select(p => p.UnitQuantity).FirstOrDefault() : 1;

                    unit = unit == null ? 1 : unit;

                    var unitAmt = Convert.ToDecimal((decimal)unit / qty);

                    var amount = it.quantityTendered * (decimal)unitAmt;

                    addAmountToInventory(location, prod, amount, haslocation);

                    // For discount type 2 products, the buy-down allowance grows by the tendered
                    // quantity in sale units, not scaled by unitAmt.
                    if (prod.discountTypeId == 2)
                        prod.buyDownLeft += it.quantityTendered;

                    it.InventoryUpdated = true;
                });

                // Returns true only when at least one row was written.
                valueUpdated = selsanexDb.SaveChanges();

                return valueUpdated >= 1;
            }
            catch (DbEntityValidationException ex)
            {
                Selsanex.Core.logging.writeLog("ReturnSaleItems Validation", ex);
                return false;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("ReturnSaleItems", ex);
                return false;
            }
        }

        /// <summary>
        /// Applies a sale's pending items to inventory according to the transaction's type and status,
        /// marks the sale committed and sends a notice for items at or below their minimum quantity.
        /// Handles delivery vs. quantity-based amounts and updates location or global inventory accordingly.
        /// </summary>
        /// <param name="transactionId">The transaction ID to return items from.</param>
        /// <param name="InventoryDelivery">"Yes" to use delivery amounts instead of quantity, "No" to use quantity.</param>
        /// <returns>True if inventory was successfully updated, false otherwise.</returns>
        public async static Task<bool> ReturnSaleItems(int transactionId, string InventoryDelivery = "No")
        {
            int valueUpdated = -1;

            try
            {
                SelsanexDb selsanexDb = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // The transaction and its lines come from the Sale database while stock comes from
                // Inventory, so the two contexts are saved separately below.
                SelsanexDb baseselsanexDb = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));

                Transaction gSaleTransaction = baseselsanexDb.Transactions.FirstOrDefault(s => s.transactionId == transactionId);

                if (gSaleTransaction != null && gSaleTransaction.transactionId == transactionId)
                {
                    // Unlike CommitSale, lines already flagged are skipped for every status.
                    List<ProductSaleTransaction> gProductSale = gSaleTransaction.ProductSaleTransactions.Where(s => s.InventoryUpdated != true).ToList();

                    var ids = gProductSale.Select(s => s.productId);

                    var prods = selsanexDb.Products.Where(p => ids.Contains(p.productId));

                    List<ProductLocation> locations = new List<ProductLocation>();

                    locations = selsanexDb.ProductLocations.Where(p => ids.Contains(p.ProductId)
                                                                 && Settings.Default.InventorySaleLocation == p.LocationId).ToList();

                    bool haslocation = Settings.Default.UseInventorySaleLocation && locations.Count() > 0;

                    gProductSale.ForEach(it =>
                    {
                        int negate = -1;
                        Product prod = prods.First(p => p.productId == it.productId);
                        ProductLocation location = locations.FirstOrDefault(l => l.ProductId == it.productId);

                        prod.quantity = prod.quantity ?? 0;

                        it.quantityBefore = prod.quantity ?? 0;

                        // Same caseQuantity-based conversion as the list overload: the selling
                        // unit's size, or 1, divided by caseQuantity, or 1.
                        decimal qty = prod.caseQuantity == 0 || prod.caseQuantity == null ? 1 : (decimal)prod.caseQuantity;
                        var unit = prod.ProductSaleUnits.Count > 0 ? prod.ProductSaleUnits.Where(p => p.productId == it.productId && p.saleUnit == it.sellingUnit).Select(p => p.UnitQuantity).FirstOrDefault() : 1;

                        unit = unit == null ? 1 : unit;

                        var unitAmt = Convert.ToDecimal((decimal)unit / qty);

                        decimal? amount = 0;

                        // Reversal path: a negative delivery or tendered amount is flipped
                        // positive whatever the type, e.g. a delivery of -5 at unitAmt 2 returns
                        // 10 to stock.
                        if ((gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled != "Yes")
                            || gSaleTransaction.transactionStatus == TransactionStatus.Cancelled)
                        {
                            if (gSaleTransaction.transactionType == TransactionType.Layaway)
                            {
                                var itemAmount = it.quantityTendered < 0 ? it.quantityTendered * negate : it.quantityTendered;

                                amount = itemAmount * unitAmt;

                                addAmountToInventory(location, prod, amount, haslocation);

                                prod.layawayQuantity -= amount;
                                prod.lastSold = DateTime.Now;
                            }
                            else
                            {
                                if (InventoryDelivery == "Yes")
                                    amount = (it.deliveryAmount < 0 ? it.deliveryAmount * negate : it.deliveryAmount) * unitAmt;
                                else
                                    amount = (it.quantityTendered < 0 ? it.quantityTendered * negate : it.quantityTendered) * unitAmt;

                                addAmountToInventory(location, prod, amount, haslocation);

                                prod.lastSold = DateTime.Now;
                            }
                        }
                        else if(gSaleTransaction.transactionType == TransactionType.Layaway && gSaleTransaction.transactionStatus == TransactionStatus.Open)
                        {
                            // Open layaway: stock drops and the layaway count rises by the same
                            // scaled amount.
                            amount = it.quantityTendered * unitAmt;

                            if (haslocation)
                                location.Quantity -= amount;
                            else
                                prod.quantity -= amount;

                            prod.layawayQuantity += amount;
                            prod.lastSold = DateTime.Now;
                        }
                        else if(gSaleTransaction.transactionType == TransactionType.Layaway && gSaleTransaction.transactionStatus == TransactionStatus.Paid)
                        {
                            // Paid layaway: only the layaway count drops; stock is left as it is.
                            amount = it.quantityTendered * unitAmt;

                            prod.layawayQuantity -= amount;
                        }
                        else if (gSaleTransaction.transactionType == TransactionType.Consignment && gSaleTransaction.transactionStatus == TransactionStatus.Pending)
                        {
                            // A pending consignment takes its goods out of stock.
                            amount = it.quantityTendered * unitAmt;

                            if (haslocation)
                                location.Quantity -= amount;
                            else
                                prod.quantity -= amount;
                        }
                        else if (gSaleTransaction.Committed == "Close Bill" && gSaleTransaction.cancelled == "Yes")
                        {
                            // A closed bill that was cancelled returns its tendered quantity to
                            // stock without sign flipping.
                            amount = it.quantityTendered * (decimal)unitAmt;

                            addAmountToInventory(location, prod, amount, haslocation);
                        }
                        else if (gSaleTransaction.invoiceId > 0 || gSaleTransaction.Committed == "Close Bill" || gSaleTransaction.transactionStatus == TransactionStatus.Complimentary)
                        {
                            // Every branch gives the quantity in sale units; itemTendered scales it
                            // to stock units once.
                            decimal? valueTendered = InventoryDelivery == "Yes" && it.deliveryAmount != null
                                                     && it.deliveryAmount < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled == "Yes"
                                                     ? it.deliveryAmount * negate
                                                     : InventoryDelivery == "Yes" && it.deliveryAmount != null ? it.deliveryAmount
                                                     : it.quantityTendered < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled == "Yes" ? it.quantityTendered * negate
                                                     : it.quantityTendered;

                            // Other refunds took the reversal branch, so a Refund here always has
                            // cancelled set to "Yes"; a tendered -2 at unitAmt 3 becomes 2 and
                            // removes 6.
                            decimal? itemTendered = valueTendered * unitAmt;

                            if (haslocation)
                                location.Quantity -= itemTendered;
                            else
                                prod.quantity -= itemTendered;

                            prod.lastSold = DateTime.Now;
                        }
                        else if (gSaleTransaction.transactionType == TransactionType.Quote && Selsanex.Database.Properties.Settings.Default.RemoveInventoryOnHold)
                        {
                            // Quotes hold stock only when RemoveInventoryOnHold is on, using the
                            // same amount selection as the branch above.
                            decimal? valueTendered = InventoryDelivery == "Yes" && it.deliveryAmount != null
                                                     && it.deliveryAmount < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled == "Yes"
                                                     ? it.deliveryAmount * negate
                                                     : InventoryDelivery == "Yes" && it.deliveryAmount != null ? it.deliveryAmount
                                                     : it.quantityTendered < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund && gSaleTransaction.cancelled == "Yes" ? it.quantityTendered * negate
                                                     : it.quantityTendered;

                            decimal? itemTendered = valueTendered * unitAmt;

                            if (haslocation)
                                location.Quantity -= itemTendered;
                            else
                                prod.quantity -= itemTendered;

                            prod.lastSold = DateTime.Now;
                        }

                        // Applied after whichever branch ran, using the unscaled tendered
                        // quantity.
                        if (prod.discountTypeId == 2)
                            prod.buyDownLeft -= it.quantityTendered;

                        // The flag sits on a Sale-context entity, so it is written by the second
                        // save, not the first.
                        it.InventoryUpdated = true;
                    });

                    // Saves the Inventory context only: stock, location rows and layaway counts.
                    valueUpdated = await selsanexDb.SaveChangesAsync();

                    // The Sale-side save, which carries the flags, quantityBefore and Committed,
                    // runs only when the inventory save wrote at least one row.
                    if (valueUpdated >= 1)
                    {
                        if (gSaleTransaction.transactionType != TransactionType.Quote && !Settings.Default.RemoveInventoryOnHold)
                            gSaleTransaction.Committed = "Yes";

                        // The result is the Sale-context row count alone, not a sum as in
                        // CommitSale.
                        valueUpdated = await baseselsanexDb.SaveChangesAsync();
                    }

                    // Items at or below their minimum get a notice while Notify is on, sent to the
                    // address in the second part of the pipe-separated notify setting.
                    // As in CommitSale, a setting with no pipe is only logged, so the result stands.
                    if (Selsanex.Database.Properties.Settings.Default.Notify && prods.Any(s => s.quantity <= s.MinQuantity))
                    {
                        try
                        {
                            string body = EmailService.getBody(prods.Where(s => s.quantity <= s.MinQuantity).ToList());

                            await EmailService.sendMail(Selsanex.Database.Properties.Settings.Default.NotifyEmail.Split('|')[1], string.Empty, "Items Low", body);
                        }
                        catch (Exception ex)
                        {
                            Selsanex.Core.logging.writeLog("ReturnSaleItems(Notify)", ex);
                        }
                    }

                    // True only when the Sale-side save wrote at least one row.
                    return valueUpdated >= 1;
                }
            }
            catch (DbEntityValidationException ex)
            {
                Selsanex.Core.logging.writeLog("CommitSale Validation", ex);
                return false;
            }
            catch (Exception ex)
            {
                Selsanex.Core.logging.writeLog("CommitSale", ex);
                return false;
            }

            // Reached only when no transaction with this id was found in the Sale database.
            return false;
        }

        /// <summary>
        /// Recomputes each of the six tier prices from sellingPrice and that tier's discount when
        /// the discount is above zero; a zero or null discount keeps the stored price. Only the
        /// entity passed in changes; saving is left to the caller.
        /// </summary>
        public static void adjustWholesalePrice(Product gProduct, decimal? sellingPrice)
        {
            gProduct.lvl1Price = gProduct.lvl1Disc > 0 && gProduct.lvl1Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl1Disc) : gProduct.lvl1Price;
            gProduct.lvl2Price = gProduct.lvl2Disc > 0 && gProduct.lvl2Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl2Disc) : gProduct.lvl2Price;
            gProduct.lvl3Price = gProduct.lvl3Disc > 0 && gProduct.lvl3Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl3Disc) : gProduct.lvl3Price;
            gProduct.lvl4Price = gProduct.lvl4Disc > 0 && gProduct.lvl4Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl4Disc) : gProduct.lvl4Price;
            gProduct.lvl5Price = gProduct.lvl5Disc > 0 && gProduct.lvl5Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl5Disc) : gProduct.lvl5Price;
            gProduct.lvl6Price = gProduct.lvl6Disc > 0 && gProduct.lvl6Disc != null ? Selsanex.Core.quickMaths.getPriceExTax(sellingPrice, gProduct.lvl6Disc) : gProduct.lvl6Price;
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Stock units per selling unit: the selling unit's UnitQuantity divided by the product's
        /// unitQuantity. The numerator is 1 when the product has no sale units or none match, and
        /// the divisor is 1 when unitQuantity is zero or null. Example: 24 over 2 gives 12.
        /// </summary>
        private static decimal getUnitAmount(Product prod, ProductSaleTransaction it)
        {
            decimal qty = prod.unitQuantity == 0 || prod.unitQuantity == null ? 1 : (decimal)prod.unitQuantity;
            var unit = prod.ProductSaleUnits.Count > 0 ? prod.ProductSaleUnits.Where(p => p.saleUnit == it.sellingUnit).Select(p => p.UnitQuantity).FirstOrDefault() : 1;

            unit = unit == null ? 1 : unit;

            return Convert.ToDecimal((decimal)unit / qty);
        }

        /// <summary>
        /// Used by CommitSale; unlike the inline selection in ReturnSaleItems, it flips negatives
        /// on any Refund, cancelled or not. Example: delivery mode "Yes", deliveryAmount -4 on a
        /// refund and unitAmt 0.5 give 2.
        /// </summary>
        private static decimal? getValueTendered(ProductSaleTransaction it, Transaction gSaleTransaction, string InventoryDelivery, decimal unitAmt)
        {
            int negate = -1;

            // A delivery amount is used only when delivery mode is "Yes" and the line has one;
            // otherwise the tendered quantity is used. Either is scaled by unitAmt, and a negative
            // value on a refund is flipped positive first.
            if (InventoryDelivery == "Yes" && it.deliveryAmount.HasValue)
                return it.deliveryAmount < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund
                       ? it.deliveryAmount * negate * unitAmt
                       : it.deliveryAmount * unitAmt;

            // Example: quantityTendered 3 on a non-refund with unitAmt 12 gives 36.
            return it.quantityTendered < 0 && gSaleTransaction.transactionStatus == TransactionStatus.Refund
                   ? it.quantityTendered * negate * unitAmt
                   : it.quantityTendered * unitAmt;
        }

        /// <summary>
        /// Adds to the sale-location row in location mode, else to the product total; a null amount
        /// or null current quantity yields null. A non-null location is required whenever
        /// haslocation is true.
        /// </summary>
        private static void addAmountToInventory(ProductLocation location, Product prod, decimal? amount, bool haslocation)
        {
            if (haslocation)
                location.Quantity = location.Quantity + amount;
            else
                prod.quantity = prod.quantity + amount;
        }

        /// <summary>
        /// Mirror of addAmountToInventory that subtracts instead. It also lowers buyDownLeft by the
        /// same stock-unit amount for discount type 2 products, which CommitSale relies on;
        /// ReturnSaleItems adjusts buyDownLeft itself.
        /// </summary>
        private static void removeValueFromInventory(ProductLocation location, Product prod, decimal? amount, bool haslocation)
        {
            if (haslocation)
                location.Quantity = location.Quantity - amount;
            else
                prod.quantity = prod.quantity - amount;

            if (prod.discountTypeId == 2)
                prod.buyDownLeft = prod.buyDownLeft - amount;
        }
        #endregion
    }
}
