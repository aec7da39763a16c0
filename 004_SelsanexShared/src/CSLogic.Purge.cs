/*
 * Builds and saves records around a point-of-sale transaction: adjusts a client's balance after a
 * payment or charge, turns sale lines into kitchen views and stores them as a pending kitchen
 * order, puts unreturned consignment stock back into inventory, and copies a sale into a fresh
 * transaction with fresh line items. getProductTrView produces the list that sendOrderToExpeditor
 * expects, and sendOrderToExpeditor takes its order header from the first element of that list.
 * The other methods stand alone and read or write through the shared logic, InventoryLogic,
 * logging and Settings.Default objects. Several methods change the objects passed to them in place
 * instead of returning copies.
 */
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selsanex.Core;
using Selsanex.Core.Extensions;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Changes the client in place and saves nothing; isPayment chooses between a payment that
        /// lowers the debt and a charge that raises it. Client types other than prepaid, credit
        /// customers and layaway are left unchanged.
        /// </summary>
        public static void updateClientBalance(Client gSaleClient, decimal? amount, bool isPayment = true)
        {
            if (isPayment)
            {
                // For a prepaid client, availableCredit is the running prepaid balance. Example:
                // limit 1000, available 200, payment 50 gives available 250, prepaidAmount 250 and
                // outstanding 750. A null amount makes availableCredit null through lifted
                // nullable arithmetic.
                if (gSaleClient.clientType == ClientType.PREPAID)
                {
                    gSaleClient.availableCredit += amount;
                    gSaleClient.prepaidAmount = gSaleClient.availableCredit;
                    gSaleClient.outstandingAmt = gSaleClient.creditlimit - gSaleClient.availableCredit;

                }
                else if (isCreditCustomer(gSaleClient) || gSaleClient.clientType == ClientType.LAYAWAY)
                {
                    // Example: outstanding 400 and payment 100 gives 300. Only CHARGE clients then
                    // recompute availableCredit as limit minus outstanding, which is 700 with a
                    // limit of 1000. A null outstanding counts as 0 in that step.
                    gSaleClient.outstandingAmt -= amount;
                    if (gSaleClient.clientType == ClientType.CHARGE)
                        gSaleClient.availableCredit = gSaleClient.creditlimit - (gSaleClient.outstandingAmt ?? 0);
                }
            }
            else
            {
                // Reverse of the payment branch. Example: limit 1000, available 250, charge 50
                // gives available 200 and outstanding 800.
                if (gSaleClient.clientType == ClientType.PREPAID)
                {
                    gSaleClient.availableCredit -= amount;
                    gSaleClient.prepaidAmount = gSaleClient.availableCredit;
                    gSaleClient.outstandingAmt = gSaleClient.creditlimit - gSaleClient.availableCredit;

                }
                else if (isCreditCustomer(gSaleClient) || gSaleClient.clientType == ClientType.LAYAWAY)
                {
                    // Charges raise the debt. Example: outstanding 300 plus 100 gives 400, and a
                    // CHARGE client with limit 1000 then has 600 available.
                    gSaleClient.outstandingAmt += amount;
                    if (gSaleClient.clientType == ClientType.CHARGE)
                        gSaleClient.availableCredit = gSaleClient.creditlimit - (gSaleClient.outstandingAmt ?? 0);
                }
            }
        }

        /// <summary>
        /// Returns one view per active sale line that has not yet been sent to the kitchen. Each
        /// view carries the clerk, the user, the client label and the kitchen destination that
        /// sendOrderToExpeditor uses.
        /// </summary>
        public static List<ProductTransactionView> getProductTrView(UserTransaction gUserTransaction, List<ProductSaleTransaction> gProductSale, ClientTransaction gClientTransaction, object sender = null)
        {
            string clerk = string.Empty;
            string shelvedUser = string.Empty;
            // These fallbacks to the settings username only reach the output when the user
            // transaction has no id. For a saved transaction (id > 0), its own clerkName and
            // username are used even if they are null.
            shelvedUser = gUserTransaction.username ?? Settings.Default.username;
            clerk = gUserTransaction.clerkName ?? Settings.Default.username;

            // When sender's ToString() is "order", only lines that already have a
            // productTransactionId above 0 are kept. Otherwise unsaved lines pass too. Deleted and
            // returned lines are always dropped.
            var sales = sender != null && sender.ToString() == "order" ? gProductSale.Where(d => d.deleted != "Yes" && d.productTransactionId > 0 && d.isReturn != "Yes") : gProductSale.Where(d => d.deleted != "Yes" && d.isReturn != "Yes");

            var kitchen = new List<ProductTransactionView>();
            foreach (var item in sales.Where(g => g.sentToKitchen != "Yes"))
            {
                var pKitchen = new ProductTransactionView
                {
                    transactionId = item.transactionId,
                    productId = item.productId,
                    barcode = item.barcode,
                    referenceNum = item.referenceNum,
                    description = item.description,
                    quantityTendered = item.quantityTendered,
                    isKitchen = item.Kitchen,
                    sentToKitchen = item.sentToKitchen,
                    ShelfNumber = item.ShelfNumber,
                    ShelfNumber2 = item.ShelfNumber2,
                    ShelfNumber3 = item.ShelfNumber3,
                    sellingPrice = item.sellingPrice,
                    sellingPriceTax = item.sellingPriceTax,
                    sellingTax = item.sellingTax
                };

                // A missing kitchen on the sale line is looked up from the product and written
                // back onto the source item. Later calls with the same list therefore skip the
                // lookup.
                if (String.IsNullOrWhiteSpace(item.Kitchen) && item.productId != null)
                {
                    var pro = logic.getProduct(item.productId);
                    item.Kitchen = pro.isKitchen;
                }
                pKitchen.amountSentToKitchen = item.amountSentToKitchen;
                // Lines with no kitchen set, even after the product lookup, go to "Printer 1".
                // Both Kitchen and isKitchen on the view get the same value.
                pKitchen.Kitchen = pKitchen.isKitchen = String.IsNullOrWhiteSpace(item.Kitchen) ? "Printer 1" : item.Kitchen;

                pKitchen.sellingUnit = String.IsNullOrWhiteSpace(item.sellingUnit) ? "Each" : item.sellingUnit;
                pKitchen.clerkName = gUserTransaction.transactionId > 0 ? gUserTransaction.clerkName : clerk;
                pKitchen.username = gUserTransaction.transactionId > 0 ? gUserTransaction.username : shelvedUser;
                // The label joins the name and dine type with a space, so a missing dine type
                // still leaves a trailing space.
                pKitchen.clientName = gClientTransaction.clientName + " " + gClientTransaction.DineType;

                pKitchen.lineNote = item.lineNote;

                pKitchen.OrderNumber = item.OrderNumber;
                pKitchen.category = item.category;
                pKitchen.department = item.department;
                pKitchen.location = item.location;
                pKitchen.ShelfNumber = item.ShelfNumber;
                pKitchen.ShelfNumber2 = item.ShelfNumber2;
                pKitchen.ShelfNumber3 = item.ShelfNumber3;

                pKitchen.saleIndex = item.saleIndex;
                pKitchen.productTransactionId = item.productTransactionId;
                kitchen.Add(pKitchen);
            }

            // With the OrderIngredient setting at "No", lines in the "Ingredient" category are
            // removed after the views are built, so they never reach the kitchen.
            if (Settings.Default.OrderIngredient == "No")
                kitchen = kitchen.Where(s => s.category != "Ingredient").ToList();

            return kitchen;
        }

        /// <summary>
        /// The list must not be empty: the header fields are read from the first element without a
        /// null check, and no exception is caught here. Header values from later elements are
        /// ignored.
        /// </summary>
        public static KitchenOrder sendOrderToExpeditor(List<ProductTransactionView> kitchen)
        {
            var firstRecord = kitchen.FirstOrDefault();
            var order = new KitchenOrder
            {
                clerkName = firstRecord.clerkName,
                clientName = firstRecord.clientName,
                Kitchen = firstRecord.Kitchen,
                OrderNumber = firstRecord.OrderNumber,
                TimeSent = DateTime.Now,
                transactionId = firstRecord.transactionId,
                username = firstRecord.username,
                status = TransactionStatus.Pending
            };
            // Each view is copied into a new KitchenOrderItem. Prices, shelf numbers and saleIndex
            // are not carried over.
            kitchen.ForEach(ki => order.KitchenOrderItems.Add(new KitchenOrderItem()
            {
                amountSentToKitchen = ki.amountSentToKitchen,
                barcode = ki.barcode,
                category = ki.category,
                department = ki.department,
                description = ki.description,
                lineNote = ki.lineNote,
                productId = ki.productId,
                quantityTendered = ki.quantityTendered,
                referenceNum = ki.referenceNum,
                sellingUnit = ki.sellingUnit,
                sentToKitchen = ki.sentToKitchen,
                productTransactionId = ki.productTransactionId
            }));
            // The order is saved with status Pending and the current local time as TimeSent before
            // it is returned.
            logic.addKitchenOrder(order);
            return order;
        }

        /// <summary>
        /// Returns false without touching inventory if any saved line has a smaller quantity than
        /// its current line in gProductSale.
        /// </summary>
        public static bool returnConsignment(Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            try
            {
                var sold = logic.getProductSaleTrans(gSaleTransaction.transactionId);
                // Every saved line needs a matching productTransactionId in gProductSale. A
                // missing match gives null, and the resulting exception is caught below and
                // reported as false.
                if (sold.Any(i => (i.quantityTendered - gProductSale.FirstOrDefault(p => p.productTransactionId == i.productTransactionId).quantityTendered) < 0))
                    return false;

                // Updates are saved one product at a time. If a later line throws, the earlier
                // inventory changes stay saved and the method still returns false.
                sold.ForEachIn(i =>
                    {
                        var fromSold = gProductSale.FirstOrDefault(p => p.productTransactionId == i.productTransactionId);
                        var product = logic.getProduct(i.productId);
                        var qty = i.quantityTendered - fromSold.quantityTendered;
                        // The quantity that remains unreturned is converted from selling units
                        // back into stock units. Example: sold 10, current 4, qty 6, caseQuantity
                        // 12, sale-unit UnitQuantity 3 gives mValue 4 and adds 1.5 to stock. A
                        // null UnitQuantity counts as 1.
                        var mValue = product.caseQuantity / (logic.getAllSaleUnit(i.productId, i.sellingUnit).UnitQuantity ?? 1);
                        var result = qty / mValue;
                        product.quantity += result;
                        product.lastSold = DateTime.Now;
                        InventoryLogic.createUpdateProduct(product);
                    }
                );
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("returnConsignment", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a new transaction from the sale's header fields and, for refunds and
        /// consignments, replaces the contents of gProductSale with fresh copies of its lines.
        /// Returns false after logging if anything throws.
        /// </summary>
        public static bool purgeTransaction(UserTransaction gUserTransaction, Transaction gSaleTransaction, bool isRefund, Transaction gRefundSaleTransaction, ClientTransaction gClientTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {
            try
            {
                var _transaction = new Transaction();
                var saleOutProduct = new List<ProductSaleTransaction>();

                //------ assign sale transaction to new transaction ------
                gUserTransaction = new UserTransaction();
                _transaction.transactionType = gSaleTransaction.transactionType;
                _transaction.transactionStatus = gSaleTransaction.transactionStatus;
                _transaction.transactionDate = gSaleTransaction.transactionDate;
                _transaction.subTotal = gSaleTransaction.subTotal;

                _transaction.cashTenderred = gSaleTransaction.cashTenderred;
                _transaction.creditDebitTenderred = gSaleTransaction.creditDebitTenderred;
                _transaction.creditDebitNumber = gSaleTransaction.creditDebitNumber;
                _transaction.chequeTenderred = gSaleTransaction.chequeTenderred;
                _transaction.change = gSaleTransaction.change;

                _transaction.totalTax = gSaleTransaction.totalTax;
                _transaction.billBalance = gSaleTransaction.billBalance;

                _transaction.grandTotal = gSaleTransaction.grandTotal;

                _transaction.serviceCharge = gSaleTransaction.serviceCharge;

                _transaction.orderDate = gSaleTransaction.orderDate;
                _transaction.deliveryDate = gSaleTransaction.deliveryDate;
                _transaction.taxExempt = gSaleTransaction.taxExempt;
                _transaction.chargeAmount = gSaleTransaction.chargeAmount;
                _transaction.orderStart = gSaleTransaction.orderStart;
                _transaction.orderEnd = gSaleTransaction.orderEnd;
                _transaction.billNote = gSaleTransaction.billNote;
                _transaction.purchaseOrderNumber = gSaleTransaction.purchaseOrderNumber;
                _transaction.cancelled = gSaleTransaction.cancelled;
                _transaction.refundBillNumber = gSaleTransaction.refundBillNumber;

                _transaction.totalDiscount = gSaleTransaction.totalDiscount;
                _transaction.cancelled = gSaleTransaction.cancelled;
                _transaction.dateCancelled = gSaleTransaction.dateCancelled;
                _transaction.tipAmount = gSaleTransaction.tipAmount;
                _transaction.billReason = gSaleTransaction.billReason;

                _transaction.discountAuthBy = gSaleTransaction.discountAuthBy;
                _transaction.discountAuthDate = gSaleTransaction.discountAuthDate;

                _transaction.FXAmount = gSaleTransaction.FXAmount;
                _transaction.FXCurrency = gSaleTransaction.FXCurrency;
                _transaction.FXRate = gSaleTransaction.FXRate;
                _transaction.grandTotalFX = gSaleTransaction.grandTotalFX;
                _transaction.serviceChargeFX = gSaleTransaction.serviceChargeFX;
                _transaction.subTotalFX = gSaleTransaction.subTotalFX;
                _transaction.tipAmountFX = gSaleTransaction.tipAmountFX;
                _transaction.totalDiscountFX = gSaleTransaction.totalDiscountFX;
                _transaction.totalTaxFX = gSaleTransaction.totalTaxFX;
                _transaction.serviceChargeFX = gSaleTransaction.serviceChargeFX;
                _transaction.sessionId = gSaleTransaction.sessionId;
                _transaction.branchId = gSaleTransaction.branchId;
                _transaction.PaymentType = gSaleTransaction.PaymentType;

                // Both sides of this non-short-circuit '&' are evaluated. The new header is marked
                // "Refunded" only when inventory delivery is on and this is a refund.
                if (Settings.Default.InventoryDelivery == "Yes" & isRefund)
                    _transaction.deliveryStatus = "Refunded";

                _transaction.Deleted = "No";

                // A quote is marked deleted and saved straight away, before the line items are
                // rebuilt. If a later step fails, that deletion stays saved.
                if (gSaleTransaction.transactionType == TransactionType.Quote)
                {
                    gSaleTransaction.Deleted = "Yes";
                    logic.createUpdateTransaction(gSaleTransaction);
                }

                // For a refund with no separate refund transaction, or one whose id is 0, the sale
                // itself is used as the refund source.
                if (isRefund && (gRefundSaleTransaction == null || gRefundSaleTransaction.transactionId == 0))
                    gRefundSaleTransaction = gSaleTransaction;

                var saleclient = new ClientTransaction()
                {
                    clientName = gClientTransaction.clientName,
                    terms = gClientTransaction.terms,
                    outstandingBalance = gClientTransaction.outstandingBalance,
                    availableCredit = gClientTransaction.availableCredit,
                    billingAddress = gClientTransaction.billingAddress,
                    shippingAddress = gClientTransaction.shippingAddress,
                    accountNum = gClientTransaction.accountNum,
                    clientType = gClientTransaction.clientType,
                    tableAmount = gClientTransaction.tableAmount,
                    clientId = gClientTransaction.clientId,
                };
                gClientTransaction = new ClientTransaction();
                gClientTransaction = saleclient;
                gSaleTransaction = new Transaction { FXCurrency = FXCurrencyType.JMD, FXRate = 1 };
                gSaleTransaction = _transaction;

                // Lines are only carried over for refunds or consignment sales. In every other
                // case gProductSale ends up empty after the Clear below.
                if (isRefund || gSaleTransaction.transactionType == TransactionType.Consignment)
                {
                    foreach (var item in gProductSale)
                    {
                        // The copy sets no productTransactionId or transactionId, so each line is
                        // a new record. Null authorisation, buy-down and wholesale quantities
                        // become 0, and a null deleted flag becomes "No".
                        var productSale = new ProductSaleTransaction
                        {
                            productId = item.productId,
                            barcode = item.barcode,
                            referenceNum = item.referenceNum,
                            description = item.description,
                            quantityTendered = item.quantityTendered,
                            quantityBefore = item.quantityBefore,
                            unitPrice = item.unitPrice,
                            systemPrice = item.systemPrice,
                            lineDiscount = item.lineDiscount,
                            percDiscount = item.percDiscount,
                            discount = item.discount,
                            taxable = item.taxable,
                            gct = item.gct,
                            sellingPrice = item.sellingPrice,
                            sellingPriceTax = item.sellingPriceTax,
                            sellingTax = item.sellingTax,
                            sellingUnit = item.sellingUnit,
                            department = item.department,
                            category = item.category,

                            model = item.model,
                            size = item.size,
                            location = item.location,

                            buyDown = item.buyDown,
                            buyDownAfter = item.buyDownAfter ?? 0,
                            buyDownBefore = item.buyDownBefore ?? 0,
                            buyDownPrice = item.buyDownPrice,

                            authQuantity = item.authQuantity ?? 0,
                            qtyAuthorized = item.qtyAuthorized,
                            qtyAuthBy = item.qtyAuthBy,
                            qtyAuthDate = item.qtyAuthDate,

                            authDiscount = item.authDiscount ?? 0,
                            discAuthorized = item.discAuthorized,
                            discountAuthBy = item.discountAuthBy,
                            discountAuthDate = item.discountAuthDate,

                            supplierName = item.supplierName,
                            productCostPrice = item.productCostPrice,

                            wholesale = item.wholesale,
                            whLevelUsed = item.whLevelUsed,
                            whLevelQty = item.whLevelQty ?? 0,
                            whLevelPrice = item.whLevelPrice ?? 0,

                            allowDiscount = item.allowDiscount,

                            deleted = item.deleted == null ? "No" : item.deleted,

                            saleOut = item.saleOut,
                            saleOutStartDate = item.saleOutStartDate,
                            saleOutEndDate = item.saleOutEndDate,
                            saleOutPrice = item.saleOutPrice,
                            amountSentToKitchen = item.amountSentToKitchen,
                            sentToKitchen = item.sentToKitchen,
                            saleIndex = item.saleIndex,
                            hasCharge = item.hasCharge,

                            discountFX = item.discountFX,
                            FXCurrency = item.FXCurrency,
                            FXRate = item.FXRate,
                            sellingPriceFX = item.sellingPriceFX,
                            sellingPriceTaxFX = item.sellingPriceTaxFX,
                            sellingTaxFX = item.sellingTaxFX
                        };

                        // Unlike the header, each copied line is marked "Refunded" whenever
                        // inventory delivery is on, including for a consignment that is not a
                        // refund.
                        if (Settings.Default.InventoryDelivery == "Yes")
                            productSale.deliveryStatus = "Refunded";
                        saleOutProduct.Add(productSale);
                    }

                }
                // The caller's collection is emptied and refilled in place, so anything bound to
                // it sees the new lines.
                gProductSale.Clear();
                saleOutProduct.ForEachIn(s => gProductSale.Add(s));

                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("purgeTransaction", ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the third comma-separated field of the LoyaltyThreshold setting. A value that
        /// cannot be parsed gives 0. A setting with fewer than three fields throws an index
        /// exception, which is not caught here.
        /// </summary>
        public static decimal? redeemableLoyalty()
        {
            decimal points = 0;
            decimal.TryParse(Settings.Default.LoyaltyThreshold.Split(',')[2], out points);
            return points;
        }
    }
}
