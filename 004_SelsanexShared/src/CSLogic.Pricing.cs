/*
 * Works out the prices and totals of sale lines. A line's unit price starts at its system price
 * and can be replaced by a client price, a wholesale tier, a buy-down price or a sale-out price.
 * The line's totals, discount and foreign-currency figures are then recomputed from that unit
 * price. UpdateQuantity is the main entry point: on a non-refund it runs the price rules in a
 * fixed order, then the category or BOGO discount, then updateQuantityCosts, which in turn calls
 * updateFXQuantityCosts.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Applies each client price whose product is on the sale and recomputes that line's
        /// totals. Only the first sale line for a product is repriced. If a product has several
        /// client prices, the last one processed wins. Returns true when any line's unit price
        /// differs from its system price; any exception is logged and gives false.
        /// </summary>
        public static bool updateClientSalePrice(List<ClientPrice> gClientSalePrice, IEnumerable<ProductSaleTransaction> gProductSale)
        {
            try
            {
                foreach (ClientPrice pric in gClientSalePrice.Where(p => gProductSale.Any(s => s.productId == p.productId)))
                {
                    gProductSale.First(left => left.productId == pric.productId).unitPrice = pric.sellingPrice;

                    updateQuantityCosts(gProductSale.Where(s => s.productId == pric.productId).First());
                }

                return gProductSale.Any(s => s.systemPrice != s.unitPrice);
            }
            catch (Exception ex)
            {
                logging.writeLog("updateClientSalePrice", ex, null);
                return false;
            }

        }

        /// <summary>
        /// Single-line form of the method above. It returns whether the line's unit price now
        /// differs from its system price, or false after logging an exception.
        /// </summary>
        public static bool updateClientSalePrice(List<ClientPrice> gClientSalePrice, ProductSaleTransaction gProductSale)
        {
            try
            {
                foreach (ClientPrice pric in gClientSalePrice.Where((ClientPrice p) => gProductSale.productId == p.productId))
                {
                    if (gProductSale != null)
                    {
                        gProductSale.unitPrice = pric.sellingPrice;

                        updateQuantityCosts(gProductSale);
                    }
                }

                return gProductSale.unitPrice != gProductSale.systemPrice;
            }
            catch (Exception ex)
            {
                logging.writeLog("updateClientSalePrice", ex, null);
                return false;
            }

        }

        /// <summary>
        /// Recomputes one line after its quantity changes. Outside a refund, the price rules run in
        /// order: wholesale, buy-down, then sale-out. A later rule that applies overwrites the unit
        /// price set by an earlier one. Only one of the category and BOGO discounts runs, and
        /// category is checked first. A refund skips all of this and only recomputes the totals.
        /// </summary>
        public static void UpdateQuantity(ProductSaleTransaction item, ObservableCollection<ProductSaleTransaction> gProductSale, Transaction gSaleTransaction, Boolean isRefund, Boolean isWholesale = false)
        {

            if (isRefund == false)
            {
                // When isWholesale is true, the unit price already on the item is kept, so no tier
                // price replaces it.
                if (isWholesale == false) updateWholesaleCosts(item);

                updateBuyDownCosts(item);

                updateSaleOutCosts(item);

                if (Selsanex.Database.Properties.Settings.Default.CategoryDiscount == "Yes")
                {
                    updateCategoryDiscount(gProductSale.Where(s => s.category == item.category && s.allowDiscount == "Yes").ToList());

                    // The check sums discounts over the whole sale, so the reason is recorded
                    // whenever any line carries a discount.
                    if (gProductSale.Sum(t => t.discount) > 0) gSaleTransaction.discountAuthBy = "Category Quantity Discount";

                }
                else if (Selsanex.Database.Properties.Settings.Default.BOGODiscount)
                {
                    // Existing discounts are cleared before BOGO is worked out again. This keeps
                    // discounts from an earlier pass from adding up.
                    resetSaleDiscount(gProductSale, gSaleTransaction);

                    if (updateBOGODiscount(gProductSale.Where(s => s.allowDiscount == "Yes").ToList())) gSaleTransaction.discountAuthBy = "BOGO";
                }
            }
            // Runs last so that the totals use the unit price chosen by the rules above.
            updateQuantityCosts(item);

            if (Selsanex.Database.Properties.Settings.Default.UpdateUnitOnQuantityChange) updateUnitLabel(item);
        }

        /// <summary>
        /// With OverwriteQty set to "Yes", the given quantity replaces the current one; otherwise
        /// it is added to it. For example, a current quantity of 2 and a qty of 3 gives 3 or 5. The
        /// kitchen amount is set to qty in both cases.
        /// </summary>
        public static void setQuantity(ProductSaleTransaction item, decimal qty)
        {
            if (Selsanex.Database.Properties.Settings.Default.OverwriteQty == "Yes")
            {
                item.quantityTendered = qty;
                item.amountSentToKitchen = qty;
            }
            else
            {
                item.quantityTendered = item.quantityTendered + qty;
                item.amountSentToKitchen = qty;
            }
        }

        /// <summary>
        /// Turns the per-unit price into line totals. Tax is computed on a single unit and then
        /// multiplied by the quantity. For example, a unit price of 100 with quantity 3 gives a
        /// sellingPrice of 300 and a sellingTax of 3 times the per-unit tax.
        /// </summary>
        public static ProductSaleTransaction updateQuantityCosts(ProductSaleTransaction item)
        {
            item.sellingPrice = item.unitPrice;

            item.sellingTax = quickMaths.calculateTax(item.sellingPrice, item.gct);

            item.sellingPriceTax = item.sellingPrice + item.sellingTax;

            // From this line on, sellingPrice, sellingTax and sellingPriceTax hold whole-line
            // amounts, not per-unit ones.
            item.sellingPrice = item.sellingPrice * item.quantityTendered;

            item.sellingTax = item.sellingTax * item.quantityTendered;

            item.sellingPriceTax = item.sellingPriceTax * item.quantityTendered;

            if (Selsanex.Database.Properties.Settings.Default.ProductDiscount == "Yes")
            {
                // The discount is the shortfall below the system price, times the quantity. For
                // example, a system price of 120, a unit price of 100 and a quantity of 3 give a
                // discount of 60. When ProductDiscount is not "Yes", the existing discount is left
                // as it is.
                if ((item.unitPrice < item.systemPrice) && (item.unitPrice != null && item.systemPrice != null))
                {
                    item.discount = (item.systemPrice - item.unitPrice) * item.quantityTendered;
                }
                else
                {
                    item.discount = 0;
                }
            }

            updateFXQuantityCosts(item);

            return item;
        }

        public static ProductSaleTransaction updateFXQuantityCosts(ProductSaleTransaction item)
        {
            // The rate and currency are taken from settings only when an FX price is still unset.
            // After that, the item keeps the rate it captured first.
            if (item.unitPriceFX == null || item.systemPriceFX == null)
            {
                item.FXRate = Selsanex.Database.Properties.Settings.Default.FXRate;
                item.FXCurrency = Selsanex.Database.Properties.Settings.Default.FXCurrency;

                item.systemPriceFX = (item.systemPrice / item.FXRate);
                item.unitPriceFX = (item.unitPrice / item.FXRate);
            }

            // The FX unit price is always worked out again from the current unit price, so changes
            // made by the price rules carry through.
            item.unitPriceFX = (item.unitPrice / item.FXRate);

            item.sellingPriceFX = item.unitPriceFX;

            // Uses the same per-unit-then-multiply steps as the base-currency totals, this time in
            // the foreign currency.
            item.sellingTaxFX = quickMaths.calculateTax(item.sellingPriceFX, item.gct);

            item.sellingPriceTaxFX = item.sellingPriceFX + item.sellingTaxFX;

            item.sellingPriceFX = item.sellingPriceFX * item.quantityTendered;

            item.sellingTaxFX = item.sellingTaxFX * item.quantityTendered;

            item.sellingPriceTaxFX = item.sellingPriceTaxFX * item.quantityTendered;

            if (Selsanex.Database.Properties.Settings.Default.ProductDiscount == "Yes")
            {
                if ((item.unitPriceFX < item.systemPriceFX) && (item.unitPriceFX != null && item.systemPriceFX != null))
                {
                    item.discountFX = (item.systemPriceFX - item.unitPriceFX) * item.quantityTendered;
                }
                else
                {
                    item.discountFX = 0;
                }
            }

            return item;
        }

        /// <summary>
        /// Chooses the highest wholesale tier the quantity reaches. A tier is only checked if the
        /// tier below it matched. For example, with level 1 at quantity 6 for 9 and level 2 at 12
        /// for 8, a quantity of 10 gives a unit price of 9. A tier whose quantity or price is zero
        /// stops the search at that point.
        /// </summary>
        public static ProductSaleTransaction updateWholesaleCosts(ProductSaleTransaction item)
        {
            try
            {
                Boolean hasWholesale = false;

                if (item != null)
                {
                    if (item.wholesale == "Y")
                    {
                        Product iProduct = logic.getProduct(item.productId);

                        if (iProduct.lvl1Quantity > 0 && iProduct.lvl1Quantity <= item.quantityTendered && iProduct.lvl1Price > 0)
                        {
                            item.unitPrice = iProduct.lvl1Price;

                            item.whLevelQty = iProduct.lvl1Quantity;

                            item.whLevelPrice = iProduct.lvl1Price;

                            hasWholesale = true;

                            if (iProduct.lvl2Quantity > 0 && iProduct.lvl2Quantity <= item.quantityTendered && iProduct.lvl2Price > 0)
                            {
                                item.unitPrice = iProduct.lvl2Price;

                                item.whLevelQty = iProduct.lvl2Quantity;

                                item.whLevelPrice = iProduct.lvl2Price;

                                hasWholesale = true;

                                if (iProduct.lvl3Quantity > 0 && iProduct.lvl3Quantity <= item.quantityTendered && iProduct.lvl3Price > 0)
                                {
                                    item.unitPrice = iProduct.lvl3Price;

                                    item.whLevelQty = iProduct.lvl3Quantity;

                                    item.whLevelPrice = iProduct.lvl3Price;

                                    hasWholesale = true;

                                    if (iProduct.lvl4Quantity > 0 && iProduct.lvl4Quantity <= item.quantityTendered && iProduct.lvl4Price > 0)
                                    {
                                        item.unitPrice = iProduct.lvl4Price;

                                        item.whLevelQty = iProduct.lvl4Quantity;

                                        item.whLevelPrice = iProduct.lvl4Price;

                                        hasWholesale = true;

                                        if (iProduct.lvl5Quantity > 0 && iProduct.lvl5Quantity <= item.quantityTendered && iProduct.lvl5Price > 0)
                                        {
                                            item.unitPrice = iProduct.lvl5Price;

                                            item.whLevelQty = iProduct.lvl5Quantity;

                                            item.whLevelPrice = iProduct.lvl5Price;

                                            hasWholesale = true;

                                            if (iProduct.lvl6Quantity > 0 && iProduct.lvl6Quantity <= item.quantityTendered && iProduct.lvl6Price > 0)
                                            {
                                                item.unitPrice = iProduct.lvl6Price;

                                                item.whLevelQty = iProduct.lvl6Quantity;

                                                item.whLevelPrice = iProduct.lvl6Price;

                                                hasWholesale = true;

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The quantity is below the first tier, so the line falls back to the
                            // system price in the step below.
                            item.whLevelQty = 0;
                            item.whLevelPrice = 0;
                            hasWholesale = false;
                        }

                        if (!hasWholesale)
                        {
                            item.unitPrice = item.systemPrice;
                            item.whLevelQty = 0;
                            item.whLevelPrice = 0;
                        }

                        // The FX prices are refreshed because the unit price may have changed.
                        item.systemPriceFX = (item.systemPrice / item.FXRate);
                        item.unitPriceFX = (item.unitPrice / item.FXRate);
                    }
                    else
                    {
                        item.whLevelQty = 0;
                        item.whLevelPrice = 0;
                    }
                }



            }
            catch (Exception ex)
            {
                // Any exception is logged, and the item is returned as it stood when the error
                // happened.
                logging.writeLog("updateWholesaleCosts", ex, null);
            }
            return item;
        }

        /// <summary>
        /// buyDownBefore is the quantity still allowed at the buy-down price. If it covers the
        /// whole line, the buy-down price applies and the allowance is reduced; for example, 10
        /// allowed and 4 sold leaves 6. Otherwise the whole line goes back to the client price or
        /// the system price, and the allowance is left unchanged.
        /// </summary>
        public static ProductSaleTransaction updateBuyDownCosts(ProductSaleTransaction item, List<ClientPrice> gClientSalePrice = null)
        {
            try
            {
                if (item != null)
                {
                    if (item.buyDown == "Y")
                    {
                        if (item.buyDownBefore >= item.quantityTendered)
                        {
                            item.unitPrice = item.buyDownPrice;

                            item.buyDownAfter = (item.buyDownBefore - item.quantityTendered);
                        }
                        else
                        {
                            if (gClientSalePrice != null && gClientSalePrice.Count > 0)
                            {
                                // Client prices marked "Yes" in deleted are skipped. If no
                                // matching entry remains, First throws; the exception is logged
                                // and the unit price keeps its earlier value.
                                item.unitPrice = gClientSalePrice.Where(s => s.productId == item.productId && s.deleted != "Yes").First().sellingPrice;
                            }
                            else
                            {
                                item.unitPrice = item.systemPrice;
                            }

                            item.buyDownAfter = item.buyDownBefore;
                        }
                        item.systemPriceFX = (item.systemPrice / item.FXRate);
                        item.unitPriceFX = (item.unitPrice / item.FXRate);
                    }
                    else
                    {
                        // Lines without a buy-down have their buy-down fields set to zero.
                        item.buyDownBefore = 0;
                        item.buyDownAfter = 0;
                        item.buyDownPrice = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("updateBuyDownCosts", ex, null);
            }
            return item;
        }

        public static ProductSaleTransaction updateSaleOutCosts(ProductSaleTransaction item)
        {
            if (item != null)
            {
                if (item.saleOut == "Y")
                {
                    // The sale-out window includes both of its ends and is checked against the
                    // local time now. Outside the window, the line goes back to the system price.
                    if ((Convert.ToDateTime(item.saleOutEndDate) >= DateTime.Now) && (Convert.ToDateTime(item.saleOutStartDate) <= DateTime.Now))
                    {
                        item.unitPrice = item.saleOutPrice;
                    }
                    else
                    {
                        item.unitPrice = item.systemPrice;
                    }
                    item.systemPriceFX = (item.systemPrice / item.FXRate);
                    item.unitPriceFX = (item.unitPrice / item.FXRate);
                }
            }
            return item;
        }
    }
}
