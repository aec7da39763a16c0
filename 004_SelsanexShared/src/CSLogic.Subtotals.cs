/*
 * Computes sale totals and applies discounts for a transaction and its product lines, reading
 * switches and rates from Settings.Default. calculateSubTotalHS and calculateCashierSubTotal each
 * fill the local-currency totals and bill balance and then call calculateSubTotalFX, which derives
 * the foreign-currency figures from those local values, so the local totals must be set first. The
 * discount methods change line prices and discount fields, and resetSaleDiscount undoes them.
 * Errors in the totals and bulk discount methods are logged and swallowed, leaving fields already
 * assigned in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Recomputes local totals with a fresh service charge, then the balance owed after tenders
        /// and tip. With an empty collection the totals keep their old values but the balance is
        /// still recalculated from them.
        /// </summary>
        public static void calculateSubTotalHS(Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            try
            {
                if (gProductSale == null) { return; }
                if (gProductSale.Count >= 1)
                {
                    // Every line counts in these three sums, including deleted or returned lines;
                    // only the service charge base below filters them out.
                    gSaleTransaction.subTotal = gProductSale.Sum(s => s.sellingPrice);
                    gSaleTransaction.totalTax = gProductSale.Sum(s => s.sellingTax);
                    gSaleTransaction.grandTotal = gProductSale.Sum(s => s.sellingPriceTax);
                    var serviceChargeValue = gProductSale.Where(c => c.hasCharge == "Yes" & c.deleted != "Yes" & c.isReturn != "Yes").Sum(c => c.sellingPrice);
                    // ServiceCharge is a percentage: a setting of 10 gives 0.1, so a charge base
                    // of 200 yields a service charge of 20.
                    decimal serviceChargePercent = Convert.ToDecimal(Settings.Default.ServiceCharge / 100);
                    gSaleTransaction.serviceCharge = serviceChargeValue * serviceChargePercent;
                    
                    //add service charge tax if applicable
                    if (Settings.Default.TaxOnCharge == "Yes")
                    {
                        //calculate taxes
                        gSaleTransaction.serviceChargeTax = quickMaths.calculateTax(gSaleTransaction.serviceCharge, Settings.Default.gct);

                        gSaleTransaction.totalServiceCharge = gSaleTransaction.serviceCharge + gSaleTransaction.serviceChargeTax;
                    }
                    else
                    {
                        gSaleTransaction.serviceChargeTax = 0;
                        gSaleTransaction.totalServiceCharge = gSaleTransaction.serviceCharge + gSaleTransaction.serviceChargeTax;
                    }
                    // totalServiceCharge is nullable, so a missing value adds nothing rather than
                    // nulling the grand total.
                    gSaleTransaction.grandTotal = gSaleTransaction.grandTotal + (gSaleTransaction.totalServiceCharge ?? 0);

                    // With product discounts on, the grand total is left as is and only the summed
                    // line discounts are recorded, floored at 0; otherwise a sale-level
                    // totalDiscount already on the transaction is subtracted.
                    if (Settings.Default.ProductDiscount == "Yes")
                    {
                        gSaleTransaction.totalDiscount = gProductSale.Sum(s => s.discount) < 0 ? 0 : gProductSale.Sum(s => s.discount);
                    }
                    else
                    {
                        gSaleTransaction.grandTotal = gSaleTransaction.grandTotal - (gSaleTransaction.totalDiscount ?? 0);
                    }

                }
                // Each tender counts as 0 when null; e.g. a grand total of 1000 with 600 cash and
                // 300 card leaves 100.
                gSaleTransaction.billBalance = (gSaleTransaction.grandTotal - ((gSaleTransaction.cashTenderred ?? 0) + (gSaleTransaction.chequeTenderred ?? 0) + (gSaleTransaction.creditDebitTenderred ?? 0) + (gSaleTransaction.chargeAmount ?? 0) + (gSaleTransaction.loyaltyUsed ?? 0) + (gSaleTransaction.otherTendered ?? 0)));

                //add tip if specified
                var tip = gSaleTransaction.tipAmount ?? 0;
                // The tip raises the amount owed, and writing it back replaces a null tip with 0.
                gSaleTransaction.billBalance = gSaleTransaction.billBalance + tip;
                gSaleTransaction.tipAmount = tip;
                // Must run last, because the FX figures divide the service charge and tax just set
                // here.
                calculateSubTotalFX(gProductSale, gSaleTransaction);
            }
            catch (Exception ex)
            {
                logging.writeLog("calculateSubTotal", ex);
            }
        }
        /// <summary>
        /// Does not recompute the service charge but adds what is stored, preferring
        /// totalServiceCharge and falling back to serviceCharge. The balance is set to the grand
        /// total alone, ignoring tenders and tip.
        /// </summary>
        public static void calculateCashierSubTotal(Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            try
            {
                if (gProductSale == null) { return; }
                if (gProductSale.Count >= 1)
                {
                    gSaleTransaction.subTotal = gProductSale.Sum(s => s.sellingPrice);
                    gSaleTransaction.totalTax = gProductSale.Sum(s => s.sellingTax);
                    gSaleTransaction.grandTotal = gProductSale.Sum(s => s.sellingPriceTax);
                    gSaleTransaction.grandTotal = gSaleTransaction.grandTotal + (gSaleTransaction.totalServiceCharge ?? gSaleTransaction.serviceCharge ?? 0);

                    if (Settings.Default.ProductDiscount == "Yes")
                    {
                        gSaleTransaction.totalDiscount = gProductSale.Sum(s => s.discount) < 0 ? 0 : gProductSale.Sum(s => s.discount);
                    }
                    else
                    {
                        gSaleTransaction.grandTotal = gSaleTransaction.grandTotal - (gSaleTransaction.totalDiscount ?? 0);
                    }
                }
                gSaleTransaction.billBalance = (gSaleTransaction.grandTotal);
                calculateSubTotalFX(gProductSale, gSaleTransaction);
            }
            catch (Exception ex)
            {
                logging.writeLog("calculateSubTotal", ex);
            }
        }

        /// <summary>
        /// Product sums use the lines' own FX fields, while service charge values and tenders
        /// without an FX field are divided by the transaction's FXRate; e.g. at a rate of 150 a
        /// service charge of 300 becomes 2. There is no null check on the collection, so a null one
        /// throws on Count and is only logged.
        /// </summary>
        public static void calculateSubTotalFX(ObservableCollection<ProductSaleTransaction> gProductSale, Transaction gSaleTransaction)
        {
            try
            {
                if (gProductSale.Count >= 1)
                {
                    gSaleTransaction.subTotalFX = gProductSale.Sum(s => s.sellingPriceFX);
                    gSaleTransaction.totalTaxFX = gProductSale.Sum(s => s.sellingTaxFX);
                    gSaleTransaction.grandTotalFX = gProductSale.Sum(s => s.sellingPriceTaxFX);
                    gSaleTransaction.serviceChargeFX = gSaleTransaction.serviceCharge / gSaleTransaction.FXRate;
                    gSaleTransaction.serviceChargeTaxFX = (gSaleTransaction.serviceChargeTax ?? 0) / gSaleTransaction.FXRate;
                    gSaleTransaction.totalServiceChargeFX = gSaleTransaction.totalServiceCharge / gSaleTransaction.FXRate;
                    gSaleTransaction.grandTotalFX = gSaleTransaction.grandTotalFX + (gSaleTransaction.totalServiceChargeFX ?? 0);
                    // Same discount rule as the local methods, applied to the FX fields.
                    if (Settings.Default.ProductDiscount == "Yes")
                    {
                        gSaleTransaction.totalDiscountFX = gProductSale.Sum(s => s.discountFX) < 0 ? 0 : gProductSale.Sum(s => s.discountFX);
                    }
                    else
                    {
                        gSaleTransaction.grandTotalFX = gSaleTransaction.grandTotalFX - (gSaleTransaction.totalDiscountFX ?? 0);
                    }
                }
                // Charge, loyalty and other tenders are held only in local currency, so they are converted
                // by FXRate. The cash, cheque and card tenders already have FX fields.
                gSaleTransaction.billBalanceFX = ((gSaleTransaction.grandTotalFX - ((gSaleTransaction.cashTenderredFX ?? 0) + (gSaleTransaction.chequeTenderredFX ?? 0) + (gSaleTransaction.creditDebitTenderredFX ?? 0) + ((gSaleTransaction.chargeAmount ?? 0) / gSaleTransaction.FXRate) + ((gSaleTransaction.loyaltyUsed ?? 0) / gSaleTransaction.FXRate) + (gSaleTransaction.otherTendered ?? 0) / gSaleTransaction.FXRate)));
                //add tip if specified
                var tip = gSaleTransaction.tipAmountFX == null ? 0 : gSaleTransaction.tipAmountFX;
                gSaleTransaction.billBalanceFX = gSaleTransaction.billBalanceFX + tip;
                gSaleTransaction.tipAmountFX = tip;
                // change is only converted here; this method never computes it.
                gSaleTransaction.changeFX = (gSaleTransaction.change / gSaleTransaction.FXRate);

            }
            catch (Exception ex)
            {
                logging.writeLog("calculateSubTotalFX", ex);
            }
        }

        /// <summary>
        /// Restores each line with a positive discount to its system price and clears the sale's
        /// discount and authorisation. Lines with zero or negative discount are untouched.
        /// </summary>
        public static void resetSaleDiscount(ObservableCollection<ProductSaleTransaction> gProductSale, Transaction gSaleTransaction)
        {
            //reset sale line discounted prices

            foreach (ProductSaleTransaction it in gProductSale.Where(s => s.discount > 0).ToList())
            {
                it.unitPrice = it.systemPrice;
                // Uses the line's own FXRate, not the transaction rate reloaded below, which
                // leaves line rates as they were.
                it.systemPriceFX = it.systemPrice / it.FXRate;
                it.unitPriceFX = it.systemPriceFX;
                it.discount = 0;
                it.discountFX = 0;
                it.percDiscount = 0;
                // Called after prices and discounts are reset so derived line amounts use the
                // restored price.
                updateQuantityCosts(it);
            }
            //sale discounted
            gSaleTransaction.totalDiscount = 0;
            gSaleTransaction.discountAuthBy = string.Empty;
            gSaleTransaction.discountAuthDate = null;
            gSaleTransaction.FXRate = Settings.Default.FXRate;
            gSaleTransaction.FXCurrency = Settings.Default.FXCurrency;
        }

        /// <summary>
        /// Applies a percentage discount to lines allowing discounts. Nothing happens unless at
        /// least one such line is not deleted and disc is below 100; the loop itself does not skip
        /// deleted lines.
        /// </summary>
        public static void calculateDiscount(ObservableCollection<ProductSaleTransaction> gProductSale, decimal disc)
        {
            int dCount = gProductSale.Where(d => d.allowDiscount == "Yes" & d.deleted != "Yes").Count();
            if (dCount > 0)
            {
                decimal setDisc = 0;

                try
                {
                    if (disc < 100)
                    {
                        setDisc = disc / 100;

                        foreach (ProductSaleTransaction it in gProductSale.Where(d => d.allowDiscount == "Yes"))
                        {
                            it.percDiscount = setDisc * 100;
                            // Taken from the current unitPrice, so a second call compounds: 10 on
                            // 200 gives 20 off and 180, and another 10 gives 18 off and 162.
                            it.discount = it.unitPrice * setDisc;
                            // Must be computed before unitPrice is reduced: 200 at rate 150 gives
                            // about 1.333, then discountFX about 0.133 and a final unitPriceFX
                            // about 1.2.
                            it.unitPriceFX = it.unitPrice / it.FXRate;
                            it.unitPrice = it.unitPrice - it.discount;
                            it.discountFX = it.unitPriceFX * setDisc;
                            it.unitPriceFX = it.unitPriceFX - it.discountFX;
                            it.discountAuthDate = DateTime.Now;
                            // Runs after both prices are reduced so derived amounts use the
                            // discounted values.
                            updateQuantityCosts(it);
                            it.discAuthorized = "Yes";
                            it.discountAuthBy = Settings.Default.AuthorizedBy;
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
        /// Takes lineDis percent of systemPrice, so repeated calls replace rather than compound:
        /// systemPrice 500 at 20 gives discount 100 and unitPrice 400, and at FXRate 125 a
        /// unitPriceFX of 3.2 and discountFX of 0.8. There is no range check, and unlike the
        /// collection overload it does not call updateQuantityCosts.
        /// </summary>
        public static void calculateDiscount(ProductSaleTransaction it, decimal lineDis)
        {
            if (it == null) return;
            it.percDiscount = lineDis;
            it.discount = (lineDis / 100) * (it.systemPrice);
            it.unitPrice = it.systemPrice - it.discount;
            it.unitPriceFX = it.unitPrice / it.FXRate;
            it.discountFX = it.discount / it.FXRate;
            it.discAuthorized = "Yes";
            it.discountAuthDate = DateTime.Now;
            it.discountAuthBy = Settings.Default.AuthorizedBy;
        }
    }
}
