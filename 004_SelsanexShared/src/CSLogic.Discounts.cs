/*
 * Applies a sale discount given as a percentage, a money amount or a target total, and holds the
 * helpers that settle a sale. Each discount mode is turned into a percentage, which is handed to
 * the per-line calculateDiscount(it, pct) and then updateQuantityCosts. The ProductDiscount
 * setting chooses between changing each line and storing one totalDiscount on the transaction.
 * Target-total mode then adjusts that percentage repeatedly, recalculating totals after each pass.
 * The other helpers remove deleted lines, total profit, set the transaction type and status from
 * the client type, choose foreign-currency prices and link documents to a transaction; several of
 * them log exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Shared.Helpers;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        #region Methods

        /// <summary>
        /// Works on the whole sale. Only lines that allow discount, are not deleted and have a
        /// positive systemPrice count toward count and sum. A money or target amount is spread as
        /// one shared percentage of that sum, so every discountable line gets the same rate.
        /// </summary>
        public static void calculateDiscount(ObservableCollection<ProductSaleTransaction> gProductSale, Transaction gSaleTransaction,
                                               bool IsPercentage, bool IsDollar, bool IsTotal, decimal Amount)
        {
            // The gap is divided by 1 when the discount is adjusted, so the step is 1 when the gap
            // is above 1, and 0.01 otherwise.
            int numberOfDecimals = 1;
            //calculate item count
            int count = gProductSale.Where(d => d.allowDiscount == "Yes" && d.deleted != "Yes" && d.systemPrice > 0).Count();
            //calculate item sum
            decimal? sum = gProductSale.Where(d => d.allowDiscount == "Yes" && d.deleted != "Yes" && d.systemPrice > 0)
                                    .Sum(s => s.sellingPrice);
            // With no eligible lines nothing is changed, so a sale made only of non-discountable
            // or zero-price lines keeps its totals.
            if (count > 0)
            {
                decimal dcAmt = 0;
                decimal dsPct = 0;

                dcAmt = Amount;
                try
                {
                    // Percentages of 100 or more fall through this branch and leave the sale
                    // unchanged.
                    if (IsPercentage)
                    {
                        if (dcAmt < 100)
                        {

                            dsPct = dcAmt;
                            if (Settings.Default.ProductDiscount == "Yes")
                            {
                                // This loop also includes lines with a zero systemPrice, unlike
                                // the filter used for count and sum.
                                foreach (ProductSaleTransaction it in gProductSale.Where(
                                    d => d.allowDiscount == "Yes"
                                    && d.deleted != "Yes"))
                                {
                                    CSLogic.calculateDiscount(it, dsPct);
                                    CSLogic.updateQuantityCosts(it);
                                }
                            }
                            else
                            {
                                // Transaction-level percentage: subTotal 200 at 10 gives 200 *
                                // 0.10 = 20. The FX figure is that amount divided by the sale's
                                // FXRate.
                                dcAmt = Convert.ToDecimal(gSaleTransaction.subTotal) * (dcAmt / 100);
                                gSaleTransaction.totalDiscount = dcAmt;
                                gSaleTransaction.totalDiscountFX = dcAmt / gSaleTransaction.FXRate;
                            }
                        }
                    }
                    else if (IsDollar)
                    {
                        // Converts the money amount into a share of the eligible selling prices,
                        // e.g. 15 off a sum of 150 gives 15 / 150 * 100 = 10 percent.
                        dsPct = Convert.ToDecimal(dcAmt / sum) * 100;

                        if (Settings.Default.ProductDiscount == "Yes")
                        {
                            foreach (ProductSaleTransaction it in gProductSale.Where(
                                    d => d.allowDiscount == "Yes"
                                    && d.deleted != "Yes"))
                            {
                                CSLogic.calculateDiscount(it, dsPct);
                                CSLogic.updateQuantityCosts(it);
                            }
                        }
                        else
                        {
                            gSaleTransaction.totalDiscount = dcAmt;
                            gSaleTransaction.totalDiscountFX = dcAmt / gSaleTransaction.FXRate;
                        }
                    }
                    else if (IsTotal)
                    {
                        decimal total = Convert.ToDecimal(Amount);
                        // The discount needed is the gap between the current grand total and the
                        // wanted total; a wanted total above the grand total is ignored by the
                        // return below.
                        dcAmt = (decimal)gSaleTransaction.grandTotal - total;

                        if (total > gSaleTransaction.grandTotal)
                            return;

                        dsPct = Convert.ToDecimal(dcAmt / sum) * 100;

                        if (Settings.Default.ProductDiscount == "Yes")
                        {
                            foreach (ProductSaleTransaction it in gProductSale.Where(
                                d => d.allowDiscount == "Yes"
                                && d.deleted != "Yes"))
                            {
                                CSLogic.calculateDiscount(it, dsPct);
                                CSLogic.updateQuantityCosts(it);
                            }

                            // Subtotals are recalculated here so the loop below compares the
                            // wanted total against the grand total after the per-line discounts.
                            CSLogic.calculateSubTotal(gSaleTransaction, gProductSale);

                            decimal prevGT = 0;
                            int maxRepeats = 8;
                            int counter = 0;

                            // Line rounding and tax can leave the grand total slightly off the
                            // target, so the discount amount is nudged and reapplied until the
                            // totals match. Example: grand total 100, target 90, first pass gives
                            // 90.03; the gap of 0.03 is not above 1, so dcAmt rises from 10 to
                            // 10.01 and all lines are recalculated.
                            while (gSaleTransaction.grandTotal != total)
                            {

                                if (gSaleTransaction.grandTotal < total)
                                {
                                    dcAmt = dcAmt - ((total - gSaleTransaction.grandTotal) / numberOfDecimals > 1 ? 1 : 0.01m);
                                    // counter grows only when the total is under the target and
                                    // has not moved since the previous under-target pass; the loop
                                    // stops after 8 such stalls.
                                    if (prevGT == gSaleTransaction.grandTotal)
                                        counter += 1;
                                    prevGT = (decimal)gSaleTransaction.grandTotal;
                                }
                                else
                                {
                                    dcAmt = dcAmt + ((gSaleTransaction.grandTotal - total) / numberOfDecimals > 1 ? 1 : 0.01m);
                                }

                                dsPct = Convert.ToDecimal(dcAmt / sum) * 100;

                                foreach (ProductSaleTransaction it in gProductSale.Where(
                                    d => d.allowDiscount == "Yes"
                                    && d.deleted != "Yes"))
                                {
                                    CSLogic.calculateDiscount(it, dsPct);
                                    CSLogic.updateQuantityCosts(it);
                                }

                                CSLogic.calculateSubTotal(gSaleTransaction, gProductSale);

                                if (maxRepeats == counter)
                                    break;
                            }

                        }
                        else
                        {
                            // With line discounts off, the difference itself is stored as the
                            // transaction discount in both the base currency and FX.
                            gSaleTransaction.totalDiscount = dcAmt;
                            gSaleTransaction.totalDiscountFX = dcAmt / gSaleTransaction.FXRate;
                        }
                    }
                }
                catch (Exception ex)
                {
                    logging.writeLog("calculateDiscount", ex);
                }
            }
        }

        /// <summary>
        /// Single-line version. Every mode ends as a percentage for calculateDiscount(it, pct), and
        /// lines whose allowDiscount is not "Yes" are left alone.
        /// </summary>
        public static void calculateDiscount(ProductSaleTransaction it, Transaction gSaleTransaction, bool IsPercentage, bool IsDollar, 
                                             bool IsTotal, decimal Amount)
        {
            int multiplier = 100;
            int numberOfDecimals = 1;
            decimal dcAmt = Amount;

            try
            {
                if (it.allowDiscount == "Yes")
                {
                    if (IsPercentage)
                    {
                        // The amount is used as the percentage directly, with none of the
                        // under-100 check the whole-sale version makes.
                        CSLogic.calculateDiscount(it, dcAmt);
                        CSLogic.updateQuantityCosts(it);
                    }
                    else
                    {
                        decimal amount;
                        if (IsDollar)
                        {
                            // Money off as a percentage of systemPrice, e.g. 5 off a systemPrice
                            // of 50 gives 5 / 50 * 100 = 10. This mode applies to the line
                            // whatever the ProductDiscount setting is.
                            decimal? amt = dcAmt / it.systemPrice;
                            decimal? amt1 = amt * multiplier;
                            amount = (decimal)amt1;
                            //Calculate Discount amount
                            CSLogic.calculateDiscount(it, amount);
                            CSLogic.updateQuantityCosts(it);
                        }
                        else if (IsTotal)
                        {
                            decimal total = Convert.ToDecimal(Amount);
                            // The target is compared with the tax-inclusive price, but the
                            // percentage below is taken against sellingPrice.
                            dcAmt = (decimal)it.sellingPriceTax - total;

                            decimal? sellingPrice = it.sellingPrice;

                            if (total > it.sellingPriceTax)
                                return;

                            decimal? amountDiscount = dcAmt / sellingPrice;
                            amount = Convert.ToDecimal(amountDiscount) * multiplier;


                            if (Settings.Default.ProductDiscount == "Yes")
                            {
                                CSLogic.calculateDiscount(it, amount);
                                CSLogic.updateQuantityCosts(it);

                                decimal prevSP = 0;
                                int count = 4;
                                int counter = 0;
                                // Same convergence as the whole-sale version, against this line's
                                // sellingPriceTax; it stops when the price matches or after 4
                                // passes where the price stays below the target and unchanged.
                                while (it.sellingPriceTax != total)
                                {

                                    if (it.sellingPriceTax < (decimal)total)
                                    {
                                        decimal? amt = ((decimal)total - it.sellingPriceTax);
                                        decimal? amt1 = amt / numberOfDecimals;
                                        dcAmt = dcAmt - (amt1 > 1 ? 1 : 0.01m);
                                        if (prevSP == (decimal)it.sellingPriceTax)
                                            counter += 1;
                                        prevSP = (decimal)it.sellingPriceTax;
                                    }
                                    else
                                    {
                                        decimal? amt = (it.sellingPriceTax - total);
                                        decimal? amt1 = amt / numberOfDecimals;
                                        dcAmt = dcAmt + (amt1 > 1 ? 1 : 0.01m);
                                    }
                                    decimal? amtDiscount = dcAmt / sellingPrice;
                                    amount = Convert.ToDecimal(amtDiscount) * multiplier;

                                    CSLogic.calculateDiscount(it, amount);
                                    CSLogic.updateQuantityCosts(it);

                                    if (count == counter)
                                        break;
                                }
                            }
                            else
                            {
                                // Line discounts are off, so the money gap for this line is stored
                                // as the transaction's totalDiscount.
                                gSaleTransaction.totalDiscount = dcAmt;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("calculateDiscount", ex);
            }

        }

        /// <summary>
        /// Removes the lines collected as deleted and returns false only if a removal reported
        /// failure or an exception was raised. step records the last stage reached, so the log
        /// shows where it failed.
        /// </summary>
        public static bool removeDeletedProducts(List<ProductSaleTransaction> gProductRemoved)
        {
            string step = string.Empty;
            try
            {
                step = "remove null";
                if (gProductRemoved == null)
                {
                    // A null or empty list counts as nothing to remove, so both return success.
                    return true;
                }

                if (gProductRemoved.Count == 0)
                {
                    step = "removed 0";
                    return true;
                }

                // Only the hospitality sale screen sends lines marked as returns through
                // ReturnSaleItems before removal.
                if (Settings.Default.SaleScreen == Core.SaleUI.Hospitality)
                {
                    step = "get returns";
                    var returns = gProductRemoved.Where(s => s.isReturn == "Yes");
                    if (returns != null && returns.Count() > 0)
                    {
                        step = "has returns";
                        Logic.SharedLogic.ReturnSaleItems(returns.ToList());
                    }
                }

                // Seeded with true so the list is never empty; the final check looks only for a
                // false result.
                List<bool> allTrue = new List<bool> { true };

                step = "to remove";
                // Only lines with a stored productTransactionId are removed through
                // removeProductSaleItem; lines that were never saved are just dropped by the Clear
                // below.
                var toRemove = gProductRemoved.Where(s => s.productTransactionId > 0);

                if (toRemove == null)
                {
                    return true;
                }

                if (toRemove.Count() > 0)
                {
                    step = "has removable";
                    // toRemove is a deferred query over gProductRemoved, so it must be enumerated
                    // here, before the list is cleared, or it would yield nothing.
                    toRemove.ForEachIn(p => allTrue.Add(Selsanex.Logic.logic.removeProductSaleItem(p)));
                }

                step = "clear removed";
                // The list is emptied whatever the removal results are, so failed lines are not
                // retried on a later call.
                if (gProductRemoved != null)
                    gProductRemoved.Clear();

                step = "all true";
                if (allTrue.Any(a => a == false))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("removeDeletedProducts: " + step, ex);
                return false;
            }

        }

        /// <summary>
        /// A client with ClientId of 0 or less counts as no client.
        /// </summary>
        public static bool saleHasClient(Client gSaleClient)
        {
            return (gSaleClient != null && gSaleClient.ClientId > 0) ? true : false;
        }

        /// <summary>
        /// Profit is the sum of sellingPrice, taken as it is, minus productCostPrice times
        /// quantityTendered, over lines not deleted. E.g. sellingPrice 30, cost 8, quantity 3 gives
        /// 30 - 24 = 6. By nullable arithmetic, one null value on any line makes the result null.
        /// </summary>
        public static Nullable<decimal> calProfitLoss(ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            Nullable<decimal> profitLs = new Nullable<decimal>(0);
            Nullable<decimal> subTotal = new Nullable<decimal>(0);
            Nullable<decimal> totalCost = new Nullable<decimal>(0);
            foreach (ProductSaleTransaction it in gProductSale.Where(d=>d.deleted != "Yes"))
            {
                subTotal = subTotal + it.sellingPrice;
                totalCost = totalCost + (it.productCostPrice * it.quantityTendered);
            }
            profitLs = subTotal - totalCost;
            return profitLs;
        }

        /// <summary>
        /// Sets the transaction type and status from the client type and adjusts the client's
        /// credit or outstanding balances. It returns "done", or a message when the sale cannot be
        /// charged as asked.
        /// </summary>
        public static string updateClientOnSale(Client gSaleClient, Transaction gSaleTransaction)
        {
            string state = "done";
            //Check whether client is credit customer first
            if (isCreditCustomer(gSaleClient))
            {
                bool success = true;
                //Client has enough credit to cover bill
                if (gSaleClient.availableCredit < gSaleTransaction.chargeAmount)
                {
                    // A shortfall fails unless overrideLimit is "Yes"; without the override the
                    // sale becomes a pending quote and no balance is changed.
                    success = false;
                    //Override limit is set to Yes
                    if (gSaleClient.overrideLimit == "Yes")
                    {
                        success = true;
                    }
                    else
                    {
                        //no override limit available
                        state = "Insufficient credit";

                        //Set to Quote
                        gSaleTransaction.transactionType = TransactionType.Quote;
                        gSaleTransaction.transactionStatus = TransactionStatus.Pending;

                        success = false;
                    }
                }

                // The transaction is still valid, charge the client account correspondingly
                if (success)
                {
                    //Update client credit
                    if (gSaleClient.clientCategory != "Complimentary")
                        gSaleClient.availableCredit = gSaleClient.availableCredit - gSaleTransaction.chargeAmount;

                    //PrepaidClient
                    if (gSaleClient.clientType == ClientType.PREPAID)
                    {
                        //Check if client has Outstanding Amount
                        if (gSaleTransaction.chargeAmount > 0)
                        {
                            // prepaidAmount is copied after availableCredit has been reduced by
                            // the charge above, so it holds the remaining prepaid funds.
                            gSaleTransaction.transactionType = TransactionType.PrepaidBill;
                            gSaleTransaction.transactionStatus = TransactionStatus.Paid;
                            gSaleClient.prepaidAmount = gSaleClient.availableCredit;
                            gSaleClient.outstandingAmt = 0;
                        }
                        else
                        {
                            //Charge Bill
                            gSaleTransaction.transactionStatus = TransactionStatus.Paid;
                            gSaleTransaction.transactionType = TransactionType.Bill;
                        }
                    }
                    else
                    {
                        if (gSaleTransaction.chargeAmount > 0)
                        {
                            //Charge Transaction
                            gSaleTransaction.transactionType = TransactionType.ChargedBill;
                            gSaleTransaction.transactionStatus = TransactionStatus.Charged;
                        }
                        else
                        {
                            gSaleTransaction.transactionType = TransactionType.Bill;
                            gSaleTransaction.transactionStatus = TransactionStatus.Paid;
                        }

                    }

                    // Complimentary clients override the type and status chosen above, and their
                    // credit and outstanding amount are zeroed instead of going through
                    // updateClientBalance.
                    if (gSaleClient.clientCategory == "Complimentary")
                    {
                        gSaleTransaction.transactionType = TransactionType.ChargedBill;
                        gSaleTransaction.transactionStatus = TransactionStatus.Complimentary;
                        gSaleClient.availableCredit = 0;
                        gSaleClient.outstandingAmt = 0;
                    }
                    else
                    {
                        //Update Credit balance on client account
                        updateClientBalance(gSaleClient, gSaleTransaction.chargeAmount, false);
                    }
                }

            }
            // Client is Layaway type
            else if (gSaleClient.clientType == ClientType.LAYAWAY)
            {
                // Only a transaction without an id opens a layaway and adds to the outstanding
                // amount, so calling this again for a saved layaway does not add the same total
                // twice.
                if (gSaleTransaction.transactionId == 0)
                {
                    gSaleTransaction.transactionType = TransactionType.Layaway;
                    gSaleTransaction.transactionStatus = TransactionStatus.Open;
                    gSaleClient.outstandingAmt = gSaleClient.outstandingAmt + gSaleTransaction.grandTotal;
                }
            }
            else if (gSaleClient.clientType == ClientType.CONSIGNMENT)
            {
                gSaleTransaction.transactionType = TransactionType.Consignment;
                // The balance is compared at its display rounding, and only a zero or negative
                // balance marks it paid; otherwise the status is left as it was.
                if (Convert.ToDecimal(gSaleTransaction.billBalance.FormatDP()) <= 0)
                    gSaleTransaction.transactionStatus = TransactionStatus.Paid;
            }
            else
            {
                // Clients of any other type cannot be charged: the charge is cleared and the
                // message is returned without changing type or status.
                if (gSaleTransaction.chargeAmount > 0)
                {
                    gSaleTransaction.chargeAmount = 0;
                    return "Client not valid for charge";
                }
                gSaleTransaction.transactionStatus = TransactionStatus.Paid;
                gSaleTransaction.transactionType = TransactionType.Bill;
            }
            return state;

        }

        /// <summary>
        /// Chooses a line's price in the currency fXCurrency. If it is the configured FX currency
        /// and the line already has an FX price, systemPrice is used as it is.
        /// </summary>
        public static Nullable<decimal> getProductPrices(Product product, ProductSaleTransaction productSale, string fXCurrency)
        {
            Nullable<decimal> price;
            try
            {
                if (fXCurrency == Settings.Default.FXCurrency && productSale.hasFXPrice)
                {
                    price = productSale.systemPrice;
                }
                else
                {
                    // The first product price whose rate matches the currency, trimmed on both
                    // sides, wins; it marks the line as having an FX price and is returned at
                    // once.
                    foreach (ProductPrice p in product.ProductPrices.Where(s => s.rate.Trim() == fXCurrency.Trim()))
                    {
                        productSale.hasFXPrice = true;
                        productSale.systemPriceFX = p.price;
                        return p.price;
                    }
                    // With no stored price the price is converted, e.g. unitPrice 20 at FXRate 4
                    // gives 5.
                    productSale.systemPriceFX = productSale.systemPrice / productSale.FXRate;
                    price = productSale.unitPrice / productSale.FXRate;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductPrices", ex);
                // After an error the base systemPrice is returned so the caller still gets a
                // price.
                price = productSale.systemPrice;
            }

            return price;
        }

        /// <summary>
        /// Each document gets the id the transaction holds when this is called, before it is
        /// created or updated, so it should be called once the transaction has its id.
        /// </summary>
        public static void commitTransactionDocument(Transaction gSaleTransaction, List<TransactionDocument> transactionDocuments)
        {
            transactionDocuments.ForEach(t =>
            {
                t.transactionId = gSaleTransaction.transactionId;
                Selsanex.Logic.logic.createUpdateTransactionDocument(t);
            });
        }
        #endregion Methods

    }
}
