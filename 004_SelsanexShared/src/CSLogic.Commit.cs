/*
 * Finalizes a point-of-sale sale. commitSaleTransaction fills in defaults and timestamps on the
 * sale header, saves it, assigns an invoice number and reads back the order id and order number.
 * The other commit methods each save one related record, keyed by the sale's transactionId: the
 * user record, the client record, and the product lines, whose taxes are then added to tax
 * accounts. They read transactionId, and for product lines also OrderNumber and sessionId, from
 * the sale object, so they get whatever values commitSaleTransaction left there. Helper methods
 * compute totals and balance, loyalty points and a client's address, and change a line's selling
 * unit.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database;
using Selsanex.Database.Db;
using Db = Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {

        /// <summary>
        /// Changes the passed sale in place. It returns false when the save reports "fail" or when
        /// any step throws; exceptions are logged, not rethrown.
        /// </summary>
        public static bool commitSaleTransaction( Db.Transaction gSaleTransaction)
        {
            try
            {

                // The branch always comes from local settings, even when the sale already had one.
                gSaleTransaction.branchId = Settings.Default.branchId;

                // One timestamp is captured so that every date field set below gets the same
                // moment.
                DateTime SystemTime = DateTime.Now;

                // Only a new sale that is not cancelled (no invoice id yet) has its cancel fields
                // cleared and its dates reset. An invoiced sale keeps its stored transactionDate
                // and orderDate.
                if (gSaleTransaction.cancelled != "Yes" && (gSaleTransaction.invoiceId == null || gSaleTransaction.invoiceId == 0))
                {
                    gSaleTransaction.cancelled = "No";
                    gSaleTransaction.dateCancelled = null;
                    gSaleTransaction.transactionDate = SystemTime.Date;
                    gSaleTransaction.orderDate = SystemTime;
                }

                gSaleTransaction.Deleted = "No";

                // deliveryDate copies orderDate, which for an invoiced sale is the stored value,
                // not now.
                gSaleTransaction.deliveryDate = gSaleTransaction.orderDate;
                gSaleTransaction.taxExempt = string.IsNullOrEmpty(gSaleTransaction.taxExempt) ? "No" : gSaleTransaction.taxExempt;

                // orderStart is stamped on the first commit and kept on every later one.
                gSaleTransaction.orderStart = gSaleTransaction.orderStart == null ? SystemTime : gSaleTransaction.orderStart;
                // A cancelled sale keeps its orderEnd. A "Pending" sale keeps its current
                // orderEnd, which may be null. Any other status closes the order now.
                if (gSaleTransaction.cancelled != "Yes")
                    gSaleTransaction.orderEnd = gSaleTransaction.transactionStatus == "Pending" ? gSaleTransaction.orderEnd : SystemTime;
                gSaleTransaction.billNote = string.IsNullOrEmpty(gSaleTransaction.billNote) ? string.Empty : gSaleTransaction.billNote;

                // if transaction is a reprint, dont update committed
                gSaleTransaction.Committed = gSaleTransaction.Committed == "Close Bill" || gSaleTransaction.Committed == "Yes" ? gSaleTransaction.Committed :(gSaleTransaction.invoiceId > 0? gSaleTransaction.Committed : Environment.MachineName);
                // This works like Committed above. An invoiced sale keeps the session it was first
                // committed in, and a new sale takes the current session from settings.
                gSaleTransaction.sessionId = gSaleTransaction.invoiceId > 0 ? gSaleTransaction.sessionId : Settings.Default.SessionId;

                // Save failure is signalled by the string "fail". Resetting invoiceId to 0 makes a
                // retry pass the new-sale checks above again.
                if (logic.createUpdateTransaction(gSaleTransaction) == "fail")
                {
                    gSaleTransaction.invoiceId = 0;
                    return false;
                }

                // Credit notes, account payments, drops, payouts and cancelled sales get no
                // invoice number. Every other sale calls newInvoiceId after each save, including
                // the re-commit of an already invoiced sale.
                if (!(gSaleTransaction.transactionType == TransactionType.CreditNote
                    || gSaleTransaction.transactionType == TransactionType.AccountPayment
                    || gSaleTransaction.transactionType == TransactionType.Drop
                    || gSaleTransaction.transactionType == TransactionType.PayOut
                || gSaleTransaction.transactionStatus == TransactionStatus.Cancelled))
                    gSaleTransaction.invoiceId = logic.newInvoiceId(gSaleTransaction);

                // details[0] must be numeric, because it is converted to the order id; details[1]
                // is the order number. If this throws, the method returns false even though the
                // sale was already saved above.
                List<string> details = getOrderId(gSaleTransaction.transactionId);
                gSaleTransaction.OrderId = Convert.ToInt32(details[0]);
                gSaleTransaction.OrderNumber = details[1];

                return true;
            }
            catch (Exception exc)
            {
                logging.writeLog("commitSaleTransaction", exc);

                return false;
            }
        }

        /// <summary>
        /// Links the user record to the sale and stamps who handled it from the current login. A
        /// null argument is replaced by a new object that the caller never sees.
        /// </summary>
        public static void commitUserTransaction(UserTransaction gUserTransaction, Db.Transaction gSaleTransaction)
        {
            try
            {
                if (gUserTransaction == null)
                    gUserTransaction = new UserTransaction();

                gUserTransaction.transactionId = gSaleTransaction.transactionId;

                // Role matching is by substring, so any role containing "Clerk" counts. A clerk
                // only fills the clerk fields, and only when they are empty; the cashier and
                // delivery-clerk fields are left alone.
                if (Settings.Default.Role.Contains("Clerk"))
                {
                    if (string.IsNullOrWhiteSpace(gUserTransaction.clerkName))
                    {
                        gUserTransaction.clerkName = Settings.Default.username;
                        gUserTransaction.clerkId = Settings.Default.UserId;
                        gUserTransaction.clerkUnit = Environment.MachineName;
                    }
                }
                else if (!Settings.Default.Role.Contains("Clerk"))
                {
                    // Any other role always overwrites the cashier fields, so the last non-clerk
                    // to commit becomes the recorded cashier.
                    gUserTransaction.username = Settings.Default.username;
                    gUserTransaction.userId = Settings.Default.UserId;
                    gUserTransaction.cashierUnit = Environment.MachineName;

                    // The clerk and delivery-clerk fields are only defaulted when blank, so
                    // whoever filled them first keeps them.
                    if (string.IsNullOrWhiteSpace(gUserTransaction.clerkName))
                    {
                        gUserTransaction.clerkName = Settings.Default.username;
                        gUserTransaction.clerkId = Settings.Default.UserId;
                        gUserTransaction.clerkUnit = Environment.MachineName;
                    }

                    if (string.IsNullOrWhiteSpace(gUserTransaction.DelClerkName))
                    {
                        gUserTransaction.DelClerkName = Settings.Default.username;
                        gUserTransaction.DelClerkId = Settings.Default.UserId;
                        gUserTransaction.DelClerkUnit = Environment.MachineName;
                    }
                }

                // The save result is not checked. Only an exception reaches the caller.
                logic.createUpdateUserTransaction(gUserTransaction);
            }
            catch (Exception e)
            {
                logging.writeLog("commitUserTransaction", e);

                // Unlike commitSaleTransaction, this logs and then rethrows, so the caller must
                // handle the failure.
                throw e;
            }
        }

        /// <summary>
        /// The table-side variant only sets transactionId and saves the record as given. No user or
        /// machine fields are stamped.
        /// </summary>
        public static void commitTableSideUserTransaction(UserTransaction gUserTransaction, Db.Transaction gSaleTransaction)
        {
            try
            {
                if (gUserTransaction == null)
                    gUserTransaction = new UserTransaction();

                gUserTransaction.transactionId = gSaleTransaction.transactionId;

                logic.createUpdateUserTransaction(gUserTransaction);
            }
            catch (Exception exc)
            {
                logging.writeLog("commitUserTransaction", exc);

                throw exc;
            }
        }

        /// <summary>
        /// Saves the client record for the sale. It returns true unless the save reports "fail" or
        /// an exception occurs, which is logged.
        /// </summary>
        public static bool commitClientTransaction(ClientTransaction gClientTransaction, Db.Transaction gSaleTransaction)
        {
            try
            {

                if (gClientTransaction == null)
                    gClientTransaction = new ClientTransaction();

                gClientTransaction.transactionId = gSaleTransaction.transactionId;

                // Payment status is always overwritten: Refund for a refund sale, Outstanding for
                // everything else.
                if (gSaleTransaction.transactionStatus == Core.TransactionStatus.Refund)
                    gClientTransaction.paymentStatus = Core.PaymentStatus.Refund;
                else
                    gClientTransaction.paymentStatus = Core.PaymentStatus.Outstanding;

                // The balance source depends on the type. An account payment uses grandTotal, a
                // layaway uses the remaining billBalance, and any other sale uses chargeAmount.
                if (gSaleTransaction.transactionType == TransactionType.AccountPayment)
                    gClientTransaction.transactionBalance = gSaleTransaction.grandTotal;
                else if (gSaleTransaction.transactionType == Core.TransactionType.Layaway)
                    gClientTransaction.transactionBalance = gSaleTransaction.billBalance;
                else
                    gClientTransaction.transactionBalance = gSaleTransaction.chargeAmount;

                // A sale with no client id (0 or null) gets a generated account number; for
                // example, transaction 152 becomes "Customer152". A blank name takes the first
                // comma-separated field of DefaultSaleCust, so "Walk In,0" gives "Walk In".
                if (gClientTransaction.clientId == 0 || gClientTransaction.clientId == null)
                {
                    gClientTransaction.accountNum = "Customer" + gSaleTransaction.transactionId;
                    gClientTransaction.clientType = "Customer";

                    gClientTransaction.clientName = string.IsNullOrWhiteSpace(gClientTransaction.clientName) ? Settings.Default.DefaultSaleCust.Split(',')[0] : gClientTransaction.clientName;
                }

                // Null addresses become empty strings, and all addresses are trimmed before
                // saving.
                gClientTransaction.billingAddress = (gClientTransaction.billingAddress ?? string.Empty).Trim();
                gClientTransaction.shippingAddress = (gClientTransaction.shippingAddress ?? string.Empty).Trim();

                return logic.createUpdateClientTransaction(gClientTransaction) != "fail";
            }
            catch (Exception e)
            {
                logging.writeLog("commitClientTransaction", e);

                return false;
            }
        }

        /// <summary>
        /// Picks the line by product id and saleIndex, so two lines of the same product stay apart.
        /// It sets the unit and copies the unit's price into both systemPrice and unitPrice, then
        /// recalculates costs for that same line.
        /// </summary>
        public static void updateSellingUnit(ProductSaleUnit unit, ProductSaleTransaction item, System.Collections.ObjectModel.ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            gProductSale.Where(g => g.productId == unit.productId && g.saleIndex == item.saleIndex).FirstOrDefault().sellingUnit = unit.saleUnit;
            gProductSale.Where(g => g.productId == unit.productId && g.saleIndex == item.saleIndex).FirstOrDefault().systemPrice = unit.UnitPrice;
            gProductSale.Where(g => g.productId == unit.productId && g.saleIndex == item.saleIndex).FirstOrDefault().unitPrice = unit.UnitPrice;

            //quantity cost calculation
            updateQuantityCosts(gProductSale.Where(g => g.productId == unit.productId && g.saleIndex == item.saleIndex).FirstOrDefault());
        }

        public static string getClientAddress(Db.Client gSaleClient)
        {
            string clientAddress = gSaleClient.addressLine1 + (!string.IsNullOrWhiteSpace(gSaleClient.addressLine2) ? Environment.NewLine + gSaleClient.addressLine2 : string.Empty) + (!string.IsNullOrWhiteSpace(gSaleClient.addressCity) ? Environment.NewLine + gSaleClient.addressCity : string.Empty) + (!string.IsNullOrWhiteSpace(gSaleClient.addressParishState) ? Environment.NewLine + gSaleClient.addressParishState : string.Empty) + (!string.IsNullOrWhiteSpace(gSaleClient.addressCountry) ? Environment.NewLine + gSaleClient.addressCountry : string.Empty);

            return clientAddress;
        }

        public static decimal calculateLoyalty(Db.Transaction transaction, List<ProductSaleTransaction> productSales)
        {
            // Only cash, cheque and card tenders, minus change, count as paid. Charge, wallet,
            // gift card, loyalty and other tenders do not count.
            decimal total = ((transaction.cashTenderred ?? 0) + (transaction.chequeTenderred ?? 0) + (transaction.creditDebitTenderred ?? 0)) - (transaction.change ?? 0);

            decimal? allowDiscTotal = productSales.Where(s => s.allowDiscount == "Yes").Sum(g => g.sellingPriceTax);

            // Points are earned on the smaller of the amount paid and the tax-inclusive total of
            // lines that allow discount.
            decimal? netAmt = allowDiscTotal < total ? allowDiscTotal : total;

            // LoyaltyThreshold holds "rate,points". With "100,1", an eligible amount of 180 earns
            // 180 / 100 * 1 = 1.8 points.
            decimal rate = Convert.ToDecimal(Settings.Default.LoyaltyThreshold.Split(',')[0]);
            decimal loyaltypts = Convert.ToDecimal(Settings.Default.LoyaltyThreshold.Split(',')[1]);
            decimal? LoyaltyEarned = (netAmt / rate) * loyaltypts;

            //Apply deductions
            decimal? loyaltyEarned = LoyaltyEarned - (transaction.loyaltyUsed ?? 0);

            // If loyaltyUsed exceeds the points earned, the result is negative. For example, 1.8
            // earned minus 2 used gives -0.2.
            return (decimal)loyaltyEarned;
        }

        /// <summary>
        /// Call this after commitSaleTransaction, because every line copies the sale's OrderNumber,
        /// sessionId and transactionId. It returns false if the line save fails or anything throws;
        /// exceptions are logged.
        /// </summary>
        public static bool commitProductTransaction(IEnumerable<ProductSaleTransaction> gProductSale, Db.Transaction gSaleTransaction)
        {
            try
            {
                gProductSale.ForEachIn(s => { s.OrderNumber = gSaleTransaction.OrderNumber; s.SessionId = gSaleTransaction.sessionId; s.transactionId = gSaleTransaction.transactionId;     
                    if(gSaleTransaction.invoiceId > 0){
                        // A leading "-" is stripped only on lines of an invoiced sale. A
                        // description shorter than two characters is left as it is.
                        if (s.description != null && s.description.Length >= 2 && s.description.Substring(0, 2).Trim() == "-")
                            s.description = s.description.Substring(2).Trim();
                    }
                });

                // If the line save fails, it returns before any tax account is touched.
                if (!logic.createUpdateProductTransaction(gProductSale))
                    return false;

                // Only distinct positive tax rates are used, so zero-rated lines add nothing to
                // any account.
                var uniqueGCT = gProductSale.Where(g => g.gct > 0).Select(s => s.gct).Distinct();
                // Each rate's account is looked up by the tax name followed by the rate's text,
                // and rates with no such account are skipped. A found account gets the sum of
                // sellingTax for lines at that rate, dated at the sale's orderDate.
                var taxratelist = ConfigLogic.getTaxRate(uniqueGCT);

                //update tax accounts
                taxratelist.ForEachIn(p => { var acc = AccountsLogic.getAccountCategory(p.TaxName + p.TaxRate1.ToString()); if (acc != null) AccountsLogic.updateAccountBalance(acc.Id, gProductSale.Where(g => g.gct == p.TaxRate1).Sum(s => s.sellingTax), true, gSaleTransaction.orderDate); });

                // It returns true even when some rates had no matching account.
                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("commitProductTransaction", e);

                return false;
            }
        }

        /// <summary>
        /// Calculates the subtotal, tax, grand total and balance due of a sale
        /// </summary>
        /// <param name="gSaleTransaction">The sale transaction</param>
        /// <param name="gProductSale">The product lines of the sale</param>
        public static void calculateSubTotal(Db.Transaction gSaleTransaction, System.Collections.ObjectModel.ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            try
            {
                // A null collection leaves every field unchanged, including the balance.
                if (gProductSale == null)
                    return;              

                // With an empty collection the totals are not recomputed. The balance below is
                // then worked out from the grandTotal already stored.
                if (gProductSale.Count >= 1)
                {
                    gSaleTransaction.subTotal = gProductSale.Sum(s => s.sellingPrice);

                    gSaleTransaction.totalTax = gProductSale.Sum(s => s.sellingTax);

                    gSaleTransaction.grandTotal = gProductSale.Sum(s => s.sellingPriceTax);

                    // The service charge is added into grandTotal itself.
                    gSaleTransaction.grandTotal = gSaleTransaction.grandTotal + (gSaleTransaction.serviceCharge ?? 0);    // tip affects balance, not total
                    // When ProductDiscount is "Yes", totalDiscount becomes the sum of line
                    // discounts, with a negative sum clamped to 0, and grandTotal is left as is.
                    // Otherwise the sale's existing totalDiscount is subtracted from grandTotal.
                    if (Settings.Default.ProductDiscount == "Yes")
                        gSaleTransaction.totalDiscount = gProductSale.Sum(s => s.discount) < 0 ? 0 : gProductSale.Sum(s => s.discount);
                    else
                        gSaleTransaction.grandTotal = gSaleTransaction.grandTotal - (gSaleTransaction.totalDiscount ?? 0);
                }

                // Set the gross total related fields.
                decimal TotalTender;

                // Every tender type counts toward what has been covered, including charge, wallet,
                // gift card, loyalty and other.
                TotalTender = (gSaleTransaction.cashTenderred ?? 0)
                    + (gSaleTransaction.chequeTenderred ?? 0)
                    + (gSaleTransaction.creditDebitTenderred ?? 0)
                                    + (gSaleTransaction.chargeAmount ?? 0)
                                    + (gSaleTransaction.WalletTenderred ?? 0)
                                    + (gSaleTransaction.GiftCardTenderred ?? 0)
                                    + (gSaleTransaction.loyaltyUsed ?? 0)
                                    + (gSaleTransaction.otherTendered ?? 0);

                // For example, a grandTotal of 100 with 60 cash and 30 charged leaves a balance of
                // 10. A tip of 5 then raises it to 15.
                gSaleTransaction.billBalance = gSaleTransaction.grandTotal - TotalTender;

                // A null tip is treated as 0 and written back as 0.
                decimal gTipamount = gSaleTransaction.tipAmount ?? 0;

                gSaleTransaction.billBalance = gSaleTransaction.billBalance + gTipamount;

                //Tip amount never reduces due balance; it just increases the amount to be paid
                gSaleTransaction.tipAmount = gTipamount;

                //Calculate display currency subtotal, tax and grand total
                calculateSubTotalFX(gProductSale, gSaleTransaction);
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed. The caller may see fields that were only
                // partly updated.
                logging.writeLog("calculateSubTotal", e);
            }
        }
    }
}
