/*
 * Decides how a product enters, or is checked against, the point-of-sale cart, which is the shared
 * ObservableCollection of ProductSaleTransaction lines that most methods take. IsItemAvailable and
 * inStock compare the cart's tendered quantities with stock and settings. populateSaleProduct
 * builds a line from a Product and then adds it, nests it under the selected line, or swaps in an
 * existing line, before recomputing costs on every line. validateRefund checks requested refund
 * lines against the original sale and earlier refunds. updateClientHistory records a
 * credit-history entry for a client's payment, bill or sale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using Selsanex.Database;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Logic;
using System.Data.Entity;
using System.Drawing.Imaging;
using System.ComponentModel;
using Selsanex.Core.Extensions;
using System.Windows.Forms;
namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Only units with a non-blank saleUnit count, so empty placeholder rows on the product are
        /// dropped.
        /// </summary>
        public static List<ProductSaleUnit> GetSaleUnits(Product pr)
        {
            return pr.ProductSaleUnits.Where(s => !string.IsNullOrWhiteSpace(s.saleUnit)).ToList();
        }
        /// <summary>
        /// Sums quantityTendered over all cart lines for this product and returns true while that
        /// total is at or below MinQuantity; for example lines of 2 and 3 against MinQuantity 5
        /// give true. Null quantities add nothing, and a null MinQuantity makes the comparison
        /// false.
        /// </summary>
        public static bool minQuantity(Product pr, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            decimal? quantityOnSale = gProductSale.Where(p => p.productId == pr.productId).Sum(s => s.quantityTendered);
            return quantityOnSale <= pr.MinQuantity;
        }
        public static bool IsItemAvailable(Product pro, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            var isAvailable = false;
            var negativeQty = Database.Properties.Settings.Default.NegativeQty;

            // A null product is reported as available, so callers are not blocked.
            if (pro == null)
                return true;

            // Ingredients and items in the Modifier department skip the active and stock checks
            // entirely.
            if (pro.Category.category1 == "Ingredient" || pro.Category.Department.department1 == "Modifier")
            {
                isAvailable = true;
            }
            else
            {
                // A null active flag counts as active; only an explicit value other than "Yes"
                // blocks the item. Being out of stock blocks it only when the item is tracked and
                // the NegativeQty setting is not "Yes".
                if (pro.active != null && pro.active != "Yes")
                    isAvailable = false;
                else if (!inStock(pro, gProductSale) && pro.trackItem == "Yes" && negativeQty != "Yes")
                    isAvailable = false;
                else
                    isAvailable = true;
            }

            return isAvailable;
        }
        /// <summary>
        /// Builds a new cart line from the product and places it in gProductSale according to the
        /// cart contents, the selected line and the NewLine setting, then returns the line. Any
        /// exception is logged, and the line is returned as far as it was filled.
        /// </summary>
        public static ProductSaleTransaction populateSaleProduct(Product pr, ObservableCollection<ProductSaleTransaction> gProductSale, Transaction gSaleTransaction, ProductSaleTransaction gSelectedItem, List<ProductSaleTransaction> gProductRemoved, bool isModifier = false)
        {
            ProductSaleTransaction p = new ProductSaleTransaction();

            try
            {

                var NewLine = Database.Properties.Settings.Default.NewLine;
                // Computed before pr is dereferenced below; more than one non-blank sale unit
                // always forces the new line to be added as its own entry.
                bool multipleSaleUnitValue = pr != null && pr.ProductSaleUnits.Where(ni => !string.IsNullOrWhiteSpace(ni.saleUnit)).Count() > 1;

                p.productId = pr.productId;
                p.barcode = pr.barcode;
                p.referenceNum = pr.referenceCode;
                p.description = pr.description;
                p.systemPrice = pr.sellingPrice;
                p.taxable = pr.taxable;
                p.department = pr.Category.Department.department1;
                p.category = pr.Category.category1;
                p.model = pr.model;
                p.size = pr.size;
                p.discount = 0;
                p.allowDiscount = pr.discount;
                p.authQuantity = pr.authorizationQuantity == null ? null : pr.authorizationQuantity;
                p.authDiscount = pr.maxDiscount;
                // discountTypeId picks the pricing mode: 1 marks wholesale, 2 buy-down and 3
                // sale-out; at most one of these flags is "Y".
                p.wholesale = pr.discountTypeId == 1 ? "Y" : "N";
                p.whLevelPrice = 0;
                p.whLevelQty = 0;


                p.buyDown = pr.discountTypeId == 2 ? "Y" : "N"; ;
                p.buyDownPrice = p.buyDown == "Y" ? pr.buyDownPric : 0;
                p.buyDownBefore = p.buyDown == "Y" ? pr.buyDownLeft : 0;


                p.saleOut = pr.discountTypeId == 3 ? "Y" : "N"; ;
                p.saleOutStartDate = p.saleOut == "Y" ? pr.saleOutfrom : null;
                p.saleOutEndDate = p.saleOut == "Y" ? pr.saleOutTo : null;
                p.saleOutPrice = p.saleOut == "Y" ? pr.saleOutPrice : 0;

                p.productCostPrice = pr.costPrice;
                p.sentToKitchen = "No";
                // The department's printer wins; the product's own isKitchen value is used only
                // when that printer is blank.
                p.Kitchen = !string.IsNullOrWhiteSpace(pr.Category.Department.Printer) ? pr.Category.Department.Printer : pr.isKitchen;
                p.amountSentToKitchen = 0;
                p.hasModifier = pr.hasModifier;
                p.isPackage = pr.isPackage;
                p.modifierId = pr.modifierId;
                p.packageId = pr.packageId;
                p.FXRate = gSaleTransaction.FXRate;
                p.FXCurrency = gSaleTransaction.FXCurrency;
                // The product's ServiceCharge value is copied only when charges are on by default
                // or the transaction already has a service charge; otherwise the line gets "No".
                p.hasCharge = Database.Properties.Settings.Default.ChargeDefault == "Yes" || gSaleTransaction.serviceCharge > 0 ? pr.ServiceCharge : "No";
                p.ShelfNumber = pr.ShelfNumber1;
                p.ShelfNumber2 = pr.ShelfNumber2;
                p.ShelfNumber3 = pr.ShelfNumber3;
                if (p.buyDown == "Y")
                {
                    p.buyDownPrice = pr.buyDownPric;
                    p.buyDownBefore = pr.buyDownLeft;
                }

                if (p.saleOut == "Y")
                {
                    p.saleOutStartDate = pr.saleOutfrom;
                    p.saleOutEndDate = pr.saleOutTo;
                    // Overwrites the raw saleOutPrice set above with the value computed by
                    // getSaleDiscountPrice.
                    p.saleOutPrice = getSaleDiscountPrice(pr);
                }
                p.gct = pr.GCT;
                p.lineDiscount = "No";
                p.WholesalePrice = pr.WholesalePrice;
                // With sale locations enabled, the line takes its name and starting quantity from
                // the matching ProductLocation; when none matches, or the setting is off, it falls
                // back to "Shelf" and the product's overall quantity.
                if (Database.Properties.Settings.Default.UseInventorySaleLocation)
                {
                    var inventorySaleLocation = pr.ProductLocations.Where(l => l.LocationId == Database.Properties.Settings.Default.InventorySaleLocation).FirstOrDefault();
                    if (inventorySaleLocation != null)
                    {
                        p.location = inventorySaleLocation.LocationName;
                        p.quantityBefore = inventorySaleLocation.Quantity;
                    }
                    else
                    {
                        p.location = "Shelf";
                        p.quantityBefore = pr.quantity;
                    }
                }
                else
                {
                    p.location = "Shelf";
                    p.quantityBefore = pr.quantity;
                }

                p.percDiscount = 0;
                // A missing default tender quantity means one unit.
                p.quantityTendered = pr.qtyTendDefault == null ? 1 : pr.qtyTendDefault;
                if (pr.packageId == gSelectedItem?.productId)
                    p.PackageItemQuantity = pr.qtyTendDefault;

                // During an active event a positive wholesale price replaces the selling price; a
                // zero or lower wholesale price keeps the selling price.
                p.unitPrice = Database.Properties.Settings.Default.ActiveEvent == false ? pr.sellingPrice :
                    pr.WholesalePrice > 0 ? pr.WholesalePrice : pr.sellingPrice;
                p.sellingUnit = pr.mainUnit;
                // When the transaction currency matches the configured one, the FX price is the
                // unit price divided by the configured rate, so 100 at a rate of 2 gives 50; a
                // different currency is priced through getProductPrices.
                p.unitPriceFX = Database.Properties.Settings.Default.FXCurrency != gSaleTransaction.FXCurrency ? getProductPrices(pr, p, gSaleTransaction.FXCurrency) : p.unitPrice / Database.Properties.Settings.Default.FXRate;
                p.systemPriceFX = p.unitPriceFX;

                // This branch runs when the cart already holds modifier or package lines.
                if (gProductSale.Where(s => s.isModifier == "Yes" || s.isPackage == "Yes").ToList().Count > 0)
                {
                    if (multipleSaleUnitValue)
                    {
                        addPackageModifier();
                    }
                    else if (NewLine == "No" && !isModifier)
                    {
                        // With NewLine "No", modifier or package lines whose productId equals the
                        // selected line's productId are removed. p is then replaced by the
                        // existing plain line of the same product, so nothing is added here, and p
                        // is null when no such line exists.
                        gProductSale.Where(s => s.isModifier == "Yes" || s.isPackage == "Yes").ForEachIn(s => { if (s.productId == gSelectedItem?.productId && !isModifier)removeModifier(s); });
                        p = gProductSale.Where(s => (s.productId == pr.productId && s.isModifier == null && s.isPackage == null)).FirstOrDefault();

                    }
                    else if (gSelectedItem != null)
                    {
                        if (gSelectedItem.hasModifier == "Yes" || gSelectedItem.isPackage == "Yes")
                        {
                            // The new product belongs under the selected line only when its
                            // modifierId or packageId points at it; then it is inserted into that
                            // line's subgroup instead of being appended.
                            if (gSelectedItem.productId == pr.modifierId || gSelectedItem.productId == pr.packageId)
                                insertPackageModifier();
                            else
                                addPackageModifier();
                        }
                        else
                        {
                            addPackageModifier();
                        }
                    }
                    else
                    {
                        addPackageModifier();
                    }
                }
                else
                {
                    if (gSelectedItem != null)
                    {
                        if (gSelectedItem.hasModifier == "Yes" || gSelectedItem.isPackage == "Yes")
                        {
                            if (gSelectedItem.productId == pr.modifierId || gSelectedItem.productId == pr.packageId)
                                insertPackageModifier();
                            else
                                addPackageModifier();
                        }
                        else
                        {
                            addPackageModifier();
                        }
                    }
                    else
                    {
                        addPackageModifier();
                    }
                }

                // Each line's buy-down, sale-out and quantity costs are recomputed after the cart
                // changes, not only those of the new line.
                gProductSale.ForEachIn((s) =>
                {
                    updateBuyDownCosts(s);
                    updateSaleOutCosts(s);
                    updateQuantityCosts(s);
                });


            }
            catch (Exception ex)
            {
                logging.writeLog("populateSaleProduct", ex, null);
            }
            // These local functions read p when they are called, so they use its value at that
            // point.
            void addPackageModifier() => addProductSaleTransaction(gProductSale, p, pr);
            void insertPackageModifier() => sortSubGroupProductSaleTransactions(gProductSale, p, gSelectedItem);
            void removeModifier(ProductSaleTransaction m) => RemoveSaleItem(new List<ProductSaleTransaction> { m }, gProductSale, gProductRemoved);
            return p;
        }



        /// <summary>
        /// Returns true only when every check passes. A null cart, a requested line with no
        /// original line of the same productId and saleIndex, or any other exception gives false.
        /// </summary>
        public static bool validateRefund(Transaction gRefundSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            int qtyReversal = -1;
            try
            {
                List<bool> products = new List<bool>();
                if (gProductSale == null)
                {
                    return false;
                }

                List<ProductSaleTransaction> SaleTransProds = logic.getProductSaleTrans(gRefundSaleTransaction.transactionId).ToList();

                // Checks the cart total against the original sale total before checking each line;
                // null quantities are skipped by Sum.
                decimal? saleQty = gProductSale.Sum(p => p.quantityTendered);
                decimal? transQty = SaleTransProds.Sum(t => t.quantityTendered);
                if (saleQty > transQty)
                    products.Add(false);
                else
                    products.Add(true);

                var refunds = logic.getRefund(gRefundSaleTransaction.transactionId);
                foreach (var sale in gProductSale)
                {
                    decimal? transProdQty = SaleTransProds.Where(p => p.productId == sale.productId && p.saleIndex == sale.saleIndex).First().quantityTendered;
                    if (refunds.Count > 0)
                    {
                        decimal? totalRefunded = 0;
                        foreach (var refund in refunds)
                        {
                            // Each earlier refund's lines are loaded, and the first line for this
                            // product gives its refunded quantity; refund lines stored as
                            // negatives are flipped by qtyReversal. Example: sold 5, earlier
                            // refunds of -2 and -1, asking 3: after the first refund 2+3=5 passes,
                            // after the second 3+3=6 fails.
                            List<ProductSaleTransaction> saleRefundTrans = logic.getProductSaleTrans(refund.refundTransactionId.Value).ToList();

                            int it = saleRefundTrans.Where(e => e.productId == sale.productId).Count();

                            decimal? saleTransProdQty = it > 0 ? saleRefundTrans.Where(e => e.productId == sale.productId).First().quantityTendered : 0;

                            decimal? refundedQty = saleTransProdQty < 0 ? (saleTransProdQty * qtyReversal) : saleTransProdQty;

                            refundedQty = it > 0 ? refundedQty : 0;

                            totalRefunded += refundedQty;

                            // Earlier refunds are added up: their refunded amounts plus
                            // what is asked now must not exceed the sold quantity.
                            if (totalRefunded + sale.quantityTendered > transProdQty)
                                products.Add(false);
                            else
                                products.Add(true);
                        }
                    }
                    else
                    {
                        // Without earlier refunds, each line is compared directly with the
                        // quantity originally sold.
                        if (sale.quantityTendered > transProdQty)
                            products.Add(false);
                    }
                }

                return products.Any(s => s == false) ? false : true;
            }
            catch (Exception ex)
            {
                logging.writeLog("validateRefund", ex, null);
                return false;
            }

        }

        /// <summary>
        /// Writes one credit-history entry only for a client with a positive ClientId. The amount
        /// depends on type: tendered totals for payments and layaway bills or cancels, chargeAmount
        /// for other bills or cancels, grandTotal otherwise. Any exception is caught, and no entry
        /// is written then.
        /// </summary>
        public static void updateClientHistory(string type, Client gSaleClient, Transaction gSaleTransaction)
        {
            try
            {
                if (gSaleClient != null && gSaleClient.ClientId > 0)
                {
                    var clientHistory = new CreditHistory
                    {
                        description = gSaleTransaction.transactionType + " (" + gSaleTransaction.transactionStatus + ")",
                        ajustedBy = Database.Properties.Settings.Default.username
                    };
                    decimal? d, c;
                    // A payment's amount is cash plus cheque plus card, with each null treated as
                    // zero.
                    if (type == "Payment")
                    {
                        var c1 = gSaleTransaction.cashTenderred == null ? 0 : gSaleTransaction.cashTenderred;
                        // A null cash amount counts as zero.
                        var c2 = gSaleTransaction.chequeTenderred == null ? 0 : gSaleTransaction.chequeTenderred;
                        d = c1 + c2;
                        c = gSaleTransaction.creditDebitTenderred == null ? 0 : gSaleTransaction.creditDebitTenderred;
                        clientHistory.adjustedAmount = d + c;
                        clientHistory.description += " Payment #" + gSaleTransaction.transactionId;
                    }
                    else if (type == "Bill" || type.ToUpper().Contains("CANCEL"))
                    {

                        if (gSaleTransaction.transactionType == "Layaway")
                        {
                            var c1 = gSaleTransaction.cashTenderred == null ? 0 : gSaleTransaction.cashTenderred;
                            var c2 = gSaleTransaction.chequeTenderred == null ? 0 : gSaleTransaction.chequeTenderred;
                            c = c1 + c2;
                            d = gSaleTransaction.creditDebitTenderred == null ? 0 : gSaleTransaction.creditDebitTenderred;
                            clientHistory.adjustedAmount = c + d;
                        }
                        else
                            clientHistory.adjustedAmount = gSaleTransaction.chargeAmount;

                        clientHistory.description += " Invoice #" + gSaleTransaction.invoiceId;
                    }
                    else
                    {
                        clientHistory.adjustedAmount = gSaleTransaction.grandTotal;
                        clientHistory.description += " Invoice #" + gSaleTransaction.invoiceId;
                    }
                    clientHistory.adjustedDate = System.DateTime.Now;
                    clientHistory.clientId = gSaleClient.ClientId;
                    // Records the client's available credit as it stands on the passed Client
                    // object when the entry is made.
                    clientHistory.availableCredit = gSaleClient.availableCredit;
                    clientHistory.TransactionId = gSaleTransaction.transactionId;
                    ClientLogic.createUpdateCreditHistory(clientHistory);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The company name is used only when the ClientCompany setting is "Yes" and the company is
        /// not blank; otherwise the name is first and last name joined by one space.
        /// </summary>
        public static string getClientName(Client cl)
        {
            if (Database.Properties.Settings.Default.ClientCompany == "Yes" && !string.IsNullOrWhiteSpace(cl.company))
                return cl.company;
            else
                return cl.firstname + " " + cl.lastname;
        }

        /// <summary>
        /// Gives the next sale index: 0 for an empty list, otherwise the highest index plus one, so
        /// indexes 0, 1 and 4 give 5.
        /// </summary>
        public static int? getSaleIndex(IEnumerable<ProductSaleTransaction> list)
        {
            return !list.Any() ? 0 : (list.Max(s => s.saleIndex) + 1);
        }

        /// <summary>
        /// Changes the passed product in place and returns it. The description always becomes " - "
        /// plus the old description, and modifierId points at the selected line's product when one
        /// is selected.
        /// </summary>
        public static Product createModifierItem(Product item, ProductSaleTransaction gSelectedItem)
        {
            string modifierDescription = " - " + item.description;
            if (item.sellingPrice > 0 && gSelectedItem != null)
            {
                // The modifier price and unit are taken only when the item has a positive selling
                // price and a sale line is selected; otherwise the item keeps its own unit and price and only gets the " - "
                // description prefix and the modifier link.
                ProductModifierView Modifier = logic.getProductModifierView(item.productId, (int)gSelectedItem.productId);
                item.mainUnit = Modifier.modifierUnit;
                item.sellingPrice = Modifier.modifierPrice;
                Category category = logic.getProductCategory(Modifier.modifierId);
                // The category name is written onto the Category object the item already
                // references, and categoryId is set to the modifier's category.
                item.Category.category1 = category.category1;
                item.categoryId = category.categoryId;
            }
            item.description = modifierDescription;
            if (gSelectedItem != null) item.modifierId = gSelectedItem.productId;
            return item;
        }
        /// <summary>
        /// Strictly less than: with 3 on hand and 3 already in the cart the item is no longer in
        /// stock, whereas minQuantity uses at-or-below.
        /// </summary>
        public static bool inStock(Product pr, IEnumerable<ProductSaleTransaction> gProductSale)
        {

            decimal? quantityOnSale = gProductSale.Where(p => p.productId == pr.productId).Sum(s => s.quantityTendered);
            return quantityOnSale < pr.quantity;
        }
    }
}
