/*
 * Applies pricing rules to a sale's product lines (unit labels, category quantity discounts,
 * buy-one-get-one pairs and client category discounts) by changing the ProductSaleTransaction
 * objects in place, then turns a sale into printable rows and saves it as a pending quote. The
 * discount methods recompute the prices they touch from systemPrice, convert to the foreign
 * currency by dividing by FXRate, and call updateQuantityCosts after each line they change.
 * Percentages are stored as whole numbers and divided by 100. getTransactionView copies header,
 * client, user and company data onto one row per non-deleted line. SaveSale commits the header,
 * removals, lines, user and client records in that order, and stops when a commit returns false.
 */
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Changes item.sellingUnit and returns the same object. For a quantity above 1 it either
        /// keeps a chosen non-main sale unit or builds a label from the product's largest sale
        /// unit. For a quantity of 1 or less it only falls back to the main unit when the current
        /// label matches no sale unit.
        /// </summary>
        public static ProductSaleTransaction updateUnitLabel(ProductSaleTransaction item)
        {
            // The threshold is 1, so only multi-quantity lines get a composite label.
            int UserInput = 1;
            var product = Selsanex.Logic.logic.getProduct(item.productId);
            var productUnit = (product.ProductSaleUnits).ToList();
            if (item.quantityTendered > UserInput)
            {
                // A line already set to a named sale unit other than the main unit is left
                // untouched.
                if (productUnit.Any(i => i.saleUnit == item.sellingUnit) && product.mainUnit != item.sellingUnit)
                    return item;

                // If the product has no sale units, maxProductUnit stays the newly built object,
                // and the saleUnitId > 0 test below must keep it out of the composite branch.
                decimal? maxUnit = 1;
                ProductSaleUnit maxProductUnit = new ProductSaleUnit();
                if (productUnit.Count > 0)
                {
                    maxUnit = productUnit.Max(s => s.UnitQuantity);
                    // On a tie for the largest UnitQuantity, the first matching unit in list order
                    // is used.
                    maxProductUnit = productUnit.Where(s => s.UnitQuantity == maxUnit).FirstOrDefault();
                }
                decimal units = 0;
                int retMod = 0;
                // The composite label needs a real sale unit, enough quantity to fill at least one
                // of it, and a unit at least as large as the product's caseQuantity. Otherwise the
                // main unit is used.
                if (maxProductUnit.saleUnitId > 0 && item.quantityTendered >= maxProductUnit.UnitQuantity && maxProductUnit.UnitQuantity >= product.caseQuantity)
                {
                    // Whole large units plus a remainder of singles. Example: quantity 27 with a
                    // 12-unit "Case" gives units 2, retMod 3 and the label "2 Case 3 Single".
                    // Quantity 24 gives "2 Case " with a trailing space and no singles.
                    units = (decimal)Math.Floor((decimal)(item.quantityTendered / maxProductUnit.UnitQuantity));
                    retMod = Convert.ToInt32(item.quantityTendered % maxProductUnit.UnitQuantity);
                    item.sellingUnit = units + " " + maxProductUnit.saleUnit + " " + (retMod > 0 ? retMod + " Single" : string.Empty);
                }
                else
                {
                    item.sellingUnit = product.mainUnit;
                }
            }
            else if (!productUnit.Any(i => i.saleUnit == item.sellingUnit))
            {
                item.sellingUnit = product.mainUnit;
            }
            return item;
        }

        /// <summary>
        /// For each category on the sale, looks up its discountQty and discount percent. When the
        /// summed quantity reaches discountQty, it discounts as many units as fit in whole
        /// multiples of discountQty and spreads them over that category's lines. Otherwise it
        /// resets those lines to systemPrice with no discount.
        /// </summary>
        public static bool updateCategoryDiscount(List<ProductSaleTransaction> ProdItems)
        {
            bool discountApplied = false;
            // Each distinct category is priced once, over all lines that share it.
            List<string> categories = ProdItems.Select(s => s.category).Distinct().ToList();
            categories.ForEach(c =>
            {
                IEnumerable<ProductSaleTransaction> products = ProdItems.Where(s => s.category == c);
                var cat = Selsanex.Logic.logic.getCategory(c);
                //if the min qty for discount is > 0
                if (cat.discountQty > 0 && cat.discountQty > 0)
                {
                    // products is already filtered to category c, so the extra Where filters
                    // nothing out.
                    var sumOfProds = products.Where(s => s.category == c).Sum(s => s.quantityTendered);
                    var retMod = sumOfProds % cat.discountQty;
                    // discRemain is the largest multiple of discountQty not above the total.
                    // Example: discountQty 5 and a total of 7 give retMod 2 and discRemain 5.
                    var discRemain = sumOfProds - retMod;

                    //if the discount qty(sumOfProds) is >= minimum qty
                    if (sumOfProds >= cat.discountQty)
                    {
                        // discRemain is shared through the closure, so earlier lines use up the
                        // discountable units before later ones, in the order ForEachIn visits
                        // them.
                        products.ForEachIn(item =>
                        {
                            int percentBase = 100;
                            decimal? disc = (decimal)0;
                            item.systemPriceFX = item.systemPrice / item.FXRate;
                            item.unitPrice = item.systemPrice;
                            item.unitPriceFX = item.systemPriceFX;
                            //if there is remaining discountable qty
                            var discItemQty = item.quantityTendered > discRemain ? discRemain : item.quantityTendered;
                            if (discRemain > (decimal)0)
                            {
                                // Worked example with a 10 percent discount and discRemain 5. Line
                                // A (quantity 4, price 10) gets disc 0.1*10*4 = 4, sellingPrice
                                // 36, unitPrice 9, and leaves discRemain 1. Line B (quantity 3,
                                // price 20) gets disc 0.1*20*1 = 2, sellingPrice 58, unitPrice
                                // about 19.33.
                                var discPerHun = (cat.discount / percentBase);
                                var itemDisc = discPerHun * item.systemPrice;
                                disc = (itemDisc * discItemQty);
                            }
                            // item.discount ends up holding the line's total discount amount, not
                            // a per-unit amount.
                            item.sellingPrice = (item.systemPrice * item.quantityTendered) - (disc);
                            item.unitPrice = item.sellingPrice / item.quantityTendered;
                            item.unitPriceFX = item.unitPrice / item.FXRate;
                            item.discountAuthBy = "Category Quantity Discount";
                            // Once discRemain reaches 0, the lines after it keep disc 0 but still
                            // get the label and are repriced at systemPrice.
                            discRemain = discRemain - discItemQty;
                            item.discount = disc;
                            updateQuantityCosts(item);
                        });
                        discountApplied = true;
                    }
                    //if the bulk quantity does not qualify for discount i.e. has not enough product sums
                    else
                    {
                        // In the non-qualifying case unitPrice and discount are reset, but
                        // sellingPrice is not set here.
                        products.ForEachIn(item =>
                        {
                            item.unitPrice = item.systemPrice;
                            item.unitPriceFX = item.unitPrice / item.FXRate;
                            item.discount = 0;
                            updateQuantityCosts(item);
                        });
                        // discountApplied is overwritten by each category whose discountQty is
                        // above 0, so the return value shows the last such category processed.
                        // Categories with no discount quantity leave it unchanged.
                        discountApplied = false;
                    }
                }
            });
            return discountApplied;
        }

        /// <summary>
        /// Walks the lines in list order and pairs them two at a time. In each full pair the lower
        /// unitPrice line has BOGODiscPerc percent of its systemPrice taken off its unitPrice. An
        /// unpaired line is reset to systemPrice and has its BOGO label cleared. Returns true only
        /// when the last line processed completed a pair, so it returns true for a non-empty list
        /// of even length and false for an odd length, an empty list or null.
        /// </summary>
        public static bool updateBOGODiscount(List<ProductSaleTransaction> gProductSale)
        {
            decimal discPer = Settings.Default.BOGODiscPerc;
            bool discountApplied = false;
            bool cheapest = false;

            List<ProductSaleTransaction> bogoPair = new List<ProductSaleTransaction>();
            if (gProductSale != null)
                gProductSale.ForEach(p =>
                {
                    // The first line of each pair also goes through the reset branch below,
                    // because the count is 1 after it is added. Its price is therefore restored
                    // before it is compared with its partner.
                    if (bogoPair.Count < 2)
                        bogoPair.Add(p);

                    if (bogoPair.Count == 2)
                    {
                        // The placeholder's unitPrice of 0 makes the first pair member become
                        // cheaper. If a real line already has unitPrice 0, the second member
                        // replaces it through the same test, cheapest stays false and that pair
                        // gets no discount.
                        var cheaper = new ProductSaleTransaction() { unitPrice = 0, systemPrice = 0 };
                        bogoPair.ForEach(i =>
                        {
                            i.discountAuthBy = "BOGO";
                            // When the second member has the same or a higher unitPrice, the first
                            // stays cheaper, so a tie discounts the earlier line. Example with 50
                            // percent: prices 10 then 8 (systemPrice 8) discount the second line
                            // to 4.
                            if (cheaper.unitPrice == 0)
                            {
                                cheaper = i;
                            }
                            else if (i.unitPrice < cheaper.unitPrice)
                            {
                                cheaper = i;
                                cheapest = true;
                            }
                            else
                            {
                                cheapest = true;
                            }

                            // cheapest only becomes true while the second member is being handled,
                            // so the discount is applied once per pair.
                            if (cheapest)
                            {
                                cheaper.systemPriceFX = (cheaper.systemPrice / cheaper.FXRate);
                                cheaper.unitPrice = cheaper.systemPrice;
                                cheaper.unitPriceFX = cheaper.systemPriceFX;
                                decimal discPerHun = (discPer / 100);
                                decimal? disc = discPerHun * cheaper.systemPrice;
                                cheaper.unitPrice = cheaper.unitPrice - disc;
                                cheaper.unitPriceFX = cheaper.unitPrice / cheaper.FXRate;
                                updateQuantityCosts(cheaper);
                            }
                        });
                        // Clearing the pair and resetting cheapest lets the next two lines form a
                        // new pair.
                        bogoPair.Clear();
                        discountApplied = true;
                        cheapest = false;
                    }
                    else
                    {
                        p.systemPriceFX = (p.systemPrice / p.FXRate);
                        p.unitPrice = p.systemPrice;
                        p.unitPriceFX = p.systemPriceFX;
                        // Unpaired lines lose any earlier "BOGO" label. p.discount is not changed
                        // here.
                        p.discountAuthBy = string.Empty;
                        updateQuantityCosts(p);
                        discountApplied = false;
                    }
                });
            return discountApplied;
        }

        /// <summary>
        /// Applies the client category's percent to every line. Each line's unitPrice becomes
        /// systemPrice minus that share, and its discount becomes the per-unit amount. Example:
        /// systemPrice 50 with a 10 percent category gives discount 5 and unitPrice 45.
        /// </summary>
        public static bool updateClientDiscount(List<ProductSaleTransaction> gProductSale, Client gSaleClient)
        {
            // Continues only when a client is given and its category name is not null.
            if (gSaleClient != null && (gSaleClient.clientCategory != null || !string.IsNullOrWhiteSpace(gSaleClient.clientCategory)))
            {
                var clientCategory = ClientLogic.getClientCategory(gSaleClient.clientCategory);
                if (clientCategory != null && clientCategory.discount > 0 && gProductSale != null)
                    gProductSale.ForEach(p =>
                    {
                        p.unitPrice = p.systemPrice;
                        p.unitPriceFX = p.unitPrice / p.FXRate;
                        var clientDiscPerc = (clientCategory.discount / 100);
                        var clientDisc = clientDiscPerc * p.systemPrice;
                        p.unitPrice = p.unitPrice - clientDisc;
                        p.unitPriceFX = p.unitPrice / p.FXRate;
                        p.discount = clientDisc;
                        updateQuantityCosts(p);
                    });
                // The result checks the lines' discount fields whether or not the loop ran, so
                // discounts left by an earlier rule also make it return true.
                var anyDiscounted = gProductSale != null && gProductSale.Any(d => d.discount > 0);
                return anyDiscounted;
            }
            return false;
        }

        /// <summary>
        /// Returns two display forms of a transaction id: a short form and a "thousands-remainder"
        /// form. Example: 12345 gives "345" and "12-345", and 42 gives "42" and "0-042".
        /// </summary>
        public static List<string> getOrderId(int transactionId)
        {
            List<string> ids = new List<string>();
            if (transactionId < 1000)
                ids.Add(transactionId.ToString());
            else
                ids.Add((transactionId % 1000).ToString());

            // D3 zero-pads the remainder to three digits, so 7007 becomes "7-007".
            var longId = ((transactionId / 1000) + "-" + (transactionId % 1000).ToString("D3"));
            ids.Add(longId);

            return ids;
        }

        /// <summary>
        /// Builds one TransactionView per non-deleted product line. Each row repeats the company,
        /// user, client and sale header fields alongside that line's own fields. Returns an empty
        /// list when there is no sale or its transactionId is not positive.
        /// </summary>
        public static List<TransactionView> getTransactionView(Company gsCompany, Transaction gSaleTransaction, ClientTransaction gClientTransaction, UserTransaction gUserTransaction, IEnumerable<ProductSaleTransaction> gProductSale, Client gSaleClient, bool isDeliver = false)
        {
            // When no company is passed in, company info is loaded and aliased as ci for the row
            // initialisers.
            if (gsCompany == null)
                gsCompany = PayrollLogic.getCompanyInfo(); var ci = gsCompany;
            List<TransactionView> transactionViewItems = new List<TransactionView>();
            // Inside this branch gProductSale, gUserTransaction and gClientTransaction are used
            // without null checks, so callers must supply them for a real sale.
            if (gSaleTransaction != null && gSaleTransaction.transactionId > 0)
            {
                // Lines whose deleted flag is "Yes" are left out. Any other value, including null,
                // keeps the line.
                var products = gProductSale.Where(d => d.deleted != "Yes").ToList();
                foreach (var pitem in products)
                {
                    TransactionView tr = new TransactionView()
                    {
                        CompanyName = ci.CompanyName,
                        CompanyStreet1 = ci.CompanyStreet1,
                        CompanyStreet2 = ci.CompanyStreet2,
                        CompanyPhone = ci.CompanyPhone,
                        CompanyFax = ci.CompanyFax,
                        CompanyGctNo = ci.CompanyGctNo,
                        generalNote = ci.generalNote,
                        quoteNote = ci.quoteNote,
                        layawayNote = ci.layawayNote,
                        CompanyEmail = ci.CompanyEmail,
                        username = gUserTransaction.username,
                        clerkName = gUserTransaction.clerkName,
                        DelClerkName = gUserTransaction.DelClerkName
                    };

                    // Delivery printouts append the client's contact1 in parentheses when a stored
                    // client with a positive ClientId is present.
                    if (isDeliver)
                        tr.clientName = gClientTransaction.clientName + (gSaleClient != null && gSaleClient.ClientId > 0 ? " (" + gSaleClient.contact1 + ")" : string.Empty);
                    else
                        tr.clientName = gClientTransaction.clientName;

                    // The category is appended in parentheses unless it is the literal "No
                    // Category".
                    tr.clientType = gClientTransaction.clientType + (gClientTransaction.CLIENTCATEGORY != "No Category" ?
                        ("(" + gClientTransaction.CLIENTCATEGORY + ")") : string.Empty);
                    tr.terms = gClientTransaction.terms;
                    tr.billingAddress = string.IsNullOrWhiteSpace(gClientTransaction.billingAddress) ? string.Empty : gClientTransaction.billingAddress.Trim();
                    tr.shippingAddress = string.IsNullOrWhiteSpace(gClientTransaction.shippingAddress) ? string.Empty : gClientTransaction.shippingAddress.Trim();
                    tr.accountNum = gClientTransaction.accountNum;
                    tr.outstandingBalance = gClientTransaction.outstandingBalance;
                    tr.loyaltyEarned = gClientTransaction.loyaltyEarned;
                    // Without a client, availableLoyalty keeps the value the new TransactionView
                    // was built with.
                    tr.availableLoyalty = gSaleClient != null ? gSaleClient.availableLoyalty : tr.availableLoyalty;
                    tr.invoiceId = gSaleTransaction.invoiceId;
                    tr.transactionId = gSaleTransaction.transactionId;
                    tr.orderDate = gSaleTransaction.orderDate;
                    tr.cashTenderred = gSaleTransaction.cashTenderred;
                    tr.cashTenderredFX = gSaleTransaction.cashTenderredFX;
                    tr.chargeAmount = gSaleTransaction.chargeAmount;
                    tr.chargeAmountFX = gSaleTransaction.chargeAmountFX;
                    tr.creditDebitTenderred = gSaleTransaction.creditDebitTenderred;
                    tr.creditDebitTenderredFX = gSaleTransaction.creditDebitTenderredFX;
                    tr.chequeTenderred = gSaleTransaction.chequeTenderred;
                    tr.chequeTenderredFX = gSaleTransaction.chequeTenderredFX;
                    tr.chequeNumber = gSaleTransaction.chequeNumber;
                    tr.loyaltyUsed = gSaleTransaction.loyaltyUsed;

                    tr.transactionId = gSaleTransaction.transactionId;
                    tr.billNote = gSaleTransaction.billNote;
                    tr.subTotal = gSaleTransaction.subTotal;
                    tr.subTotalFX = gSaleTransaction.subTotalFX;
                    tr.totalTax = gSaleTransaction.totalTax;
                    tr.totalTaxFX = gSaleTransaction.totalTaxFX;
                    tr.serviceCharge = gSaleTransaction.serviceCharge;
                    tr.serviceChargeFX = gSaleTransaction.serviceChargeFX;
                    tr.serviceChargeTax = gSaleTransaction.serviceChargeTax;
                    tr.serviceChargeTaxFX = gSaleTransaction.serviceChargeTaxFX;
                    tr.totalServiceCharge = gSaleTransaction.totalServiceCharge;
                    tr.totalServiceChargeFX = gSaleTransaction.totalServiceChargeFX;
                    tr.totalDiscount = gSaleTransaction.totalDiscount;
                    tr.totalDiscountFX = gSaleTransaction.totalDiscountFX;
                    tr.grandTotal = gSaleTransaction.grandTotal;
                    tr.grandTotalFX = gSaleTransaction.grandTotalFX;
                    tr.change = gSaleTransaction.change;
                    tr.changeFX = gSaleTransaction.changeFX;
                    tr.billBalance = gSaleTransaction.billBalance;
                    tr.billBalanceFX = gSaleTransaction.billBalanceFX;
                    tr.dueDate = gSaleTransaction.dueDate;
                    tr.billNote = gSaleTransaction.billNote;
                    tr.ProjectName = gSaleTransaction.ProjectName;
                    tr.Manager = gSaleTransaction.Manager;
                    tr.Supervisor = gSaleTransaction.Supervisor;
                    tr.transactionType = gSaleTransaction.transactionType;
                    tr.transactionStatus = gSaleTransaction.transactionStatus;
                    tr.OrderNumber = gSaleTransaction.OrderNumber;
                    tr.OrderId = gSaleTransaction.OrderId;
                    tr.refundBillNumber = gSaleTransaction.refundBillNumber;
                    tr.purchaseOrderNumber = gSaleTransaction.purchaseOrderNumber;
                    tr.deliveryStatus = gSaleTransaction.deliveryStatus;
                    tr.FXCurrency = gSaleTransaction.FXCurrency;
                    tr.FXRate = gSaleTransaction.FXRate;
                    tr.FXAmount = gSaleTransaction.FXAmount;
                    tr.WalletTenderred = gSaleTransaction.WalletTenderred;
                    tr.GiftCardTenderred = gSaleTransaction.GiftCardTenderred;
                    tr.giftCardNumber = gSaleTransaction.giftCardNumber;

                    //continue with product sale items
                    tr.description = pitem.description;
                    tr.sellingUnit = pitem.sellingUnit;
                    tr.systemPrice = pitem.systemPrice;
                    tr.systemPriceFX = pitem.systemPriceFX;
                    tr.unitPrice = pitem.unitPrice;
                    tr.unitPriceFX = pitem.unitPriceFX;
                    tr.discount = pitem.discount;
                    tr.sellingPriceTax = pitem.sellingPriceTax;
                    tr.sellingPriceTaxFX = pitem.sellingPriceTaxFX;
                    tr.sellingPrice = pitem.sellingPrice;
                    tr.sellingPriceFX = pitem.sellingPriceFX;
                    tr.sellingTax = pitem.sellingTax;
                    tr.sellingTaxFX = pitem.sellingTaxFX;
                    tr.sellingUnit = pitem.sellingUnit;
                    tr.quantityTendered = pitem.quantityTendered;
                    tr.barcode = pitem.barcode;
                    tr.lineNote = pitem.lineNote;
                    tr.deliveryAmount = pitem.deliveryAmount;
                    tr.lineNote = pitem.lineNote;
                    tr.referenceNum = pitem.referenceNum;
                    tr.location = pitem.ShelfNumber;
                    tr.wholesale = pitem.wholesale;
                    tr.category = pitem.category;
                    transactionViewItems.Add(tr);
                }
            }
            return transactionViewItems;
        }

        /// <summary>
        /// Saves the current sale as a pending quote, but only when at least one line is not marked
        /// deleted. Each later step runs only after the previous commit returns true.
        /// </summary>
        public static void SaveSale(Transaction gSaleTransaction, System.Collections.ObjectModel.ObservableCollection<ProductSaleTransaction> gProductSale
            , List<ProductSaleTransaction> gProductRemoved, Selsanex.Database.Db.UserTransaction gUserTransaction
            , ClientTransaction gClientTransaction)
        {
            try
            {
                if (gProductSale.Where(g => g.deleted != "Yes").ToList().Count > 0)
                {
                    // The type and status are set before the header commit, so any type or status
                    // the sale had before is replaced.
                    gSaleTransaction.transactionType = Selsanex.Core.TransactionType.Quote;
                    gSaleTransaction.transactionStatus = Selsanex.Core.TransactionStatus.Pending;
                    if (commitSaleTransaction(gSaleTransaction))
                    {
                        // Removed lines are deleted before the current lines are committed.
                        removeDeletedProducts(gProductRemoved);
                        if (commitProductTransaction(gProductSale, gSaleTransaction))
                        {
                            // User and client records are written only after the product lines
                            // commit successfully.
                            commitUserTransaction(gUserTransaction, gSaleTransaction);
                            commitClientTransaction(gClientTransaction, gSaleTransaction);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // Exceptions are logged and not rethrown, so the caller gets no sign that the save
                // failed partway.
                Selsanex.Core.logging.writeLog("SaveSale", er, null);
            }
        }
    }
}
