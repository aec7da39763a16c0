/*
 * Applies the side effects of a point-of-sale bill: client balance changes on refund or cancel,
 * running tender totals in the session's cash drawer, printable receipt rows, and edits to the
 * in-memory list of sale lines. Transactions, clients and drawers come in as parameters, while the
 * current user and session come from Settings.Default. Lines taken off a sale always leave the
 * observable sale collection and join the removed list, so both must be passed together.
 * Persistence goes through ClientLogic, logic and SaleLogic, and the drawer and lost-sale saves
 * run on background tasks.
 */
using Selsanex.Core;
using Selsanex.Logic;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Db = Selsanex.Database.Db;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {
        /// <summary>
        /// Returns true unless an exception is thrown, in which case it is logged and false is
        /// returned. Only clients that isCreditCustomer accepts, or layaway clients, have their
        /// balance touched. The client is always reloaded by id, so the gSaleClient passed in is
        /// replaced before use.
        /// </summary>
        public static bool RefundCancelBill(Db.Transaction gSaleTransaction, ClientTransaction gClientTransaction, Client gSaleClient,
    bool isCancel = false)
        {
            try
            {
                if (gClientTransaction.clientId != null && gClientTransaction.clientId > 0)
                {
                    gSaleClient = ClientLogic.getClient(gClientTransaction.clientId);

                    if (gSaleClient != null && gSaleClient.ClientId > 0 && ((isCreditCustomer(gSaleClient)) || gSaleClient.clientType == ClientType.LAYAWAY))
                    {
                        // Account payments and credit notes pass false as the third argument to
                        // updateClientBalance, and every other transaction type uses that method's
                        // default.
                        if ( gSaleTransaction.transactionType == TransactionType.AccountPayment || gSaleTransaction.transactionType == TransactionType.CreditNote)
                            updateClientBalance(gSaleClient, gSaleTransaction.grandTotal, false);
                        else
                            updateClientBalance(gSaleClient, gSaleTransaction.grandTotal);

                        // Outstanding is recomputed from the updated available credit. For
                        // example, a limit of 1000 with 700 available gives an outstanding amount
                        // of 300.
                        gSaleClient.outstandingAmt = gSaleClient.creditlimit - gSaleClient.availableCredit;
                        Db.Client client = gSaleClient;
                        ClientLogic.createUpdateClient(client);
                    }
                }
                // The cancel fields are set on the passed transaction object only; nothing here
                // saves them, so the caller must persist the transaction.
                if (isCancel)
                {
                    gSaleTransaction.cancelled = "Yes";
                    gSaleTransaction.dateCancelled = DateTime.Now;
                    gSaleTransaction.cancelledBy = Settings.Default.username;
                    // A refund keeps its Refund status while still being stamped as cancelled, by
                    // whom and when.
                    if (gSaleTransaction.transactionStatus != TransactionStatus.Refund)
                        gSaleTransaction.transactionStatus = TransactionStatus.Cancelled;
                }
                return true;
            }
            catch (Exception ts)
            {
                logging.writeLog("RefundCancelBill", ts);
                return false;
            }
        }
        /// <summary>
        /// type selects which running totals the transaction adds to: "Sale", "Cancel", "Pay" or
        /// "Drop". Any other value changes no totals but still recalculates ActualAmount and saves
        /// the drawer.
        /// </summary>
        public static void updateCashDraw(string type, CashDraw gCashDraw, Db.Transaction gSaleTransaction, Client gSaleClient)
        {
            int getMul = -1;
            try
            {
                if (gCashDraw == null)
                    gCashDraw = new CashDraw();
               
                    // The drawer is always reloaded for the current session, whatever was passed
                    // in, so the totals build on the stored record.
                    gCashDraw = logic.getCashDraw(Settings.Default.SessionId);
                
                // When the session has no stored drawer yet, the record is tied to the current
                // user and session so that the save creates it for them.
                if (gCashDraw == null || gCashDraw.CashDrawId == 0)
                {
                    if (gCashDraw == null)
                        gCashDraw = new CashDraw();
                    gCashDraw.CashDrawUser = Settings.Default.username;
                    gCashDraw.userId = Settings.Default.UserId;
                    gCashDraw.SessionId = Settings.Default.SessionId;
                }
                gCashDraw.CashDrawDate = DateTime.Now.Date;
                // A CashDrawId of 0 marks a drawer that has not been saved yet, so its totals
                // start from zero before this transaction is added.
                if (gCashDraw.CashDrawId == 0)
                {
                    gCashDraw.TotalCash = 0;
                    gCashDraw.TotalCheque = 0;
                    gCashDraw.TotalChargeAmount = 0;
                    gCashDraw.TotalDebitCredit = 0;
                    gCashDraw.TotalCCash = 0;
                    gCashDraw.TotalCCheque = 0;
                    gCashDraw.TotalCChargeAmount = 0;
                    gCashDraw.TotalCDebitCredit = 0;
                    gCashDraw.PaidOutAmount = 0;
                    gCashDraw.DropAmount = 0;
                    gCashDraw.ActualAmount = 0;

                }


                if (type == "Sale")
                {
                    // Cash in the drawer is the cash tendered minus the change given back. For
                    // example, 100 tendered with 20 change adds 80. Null tenders count as 0.
                    decimal getTotalcash = (gSaleTransaction.cashTenderred ?? 0) - (gSaleTransaction.change ?? 0);
                    gCashDraw.TotalCash = gCashDraw.TotalCash + getTotalcash;
                    gCashDraw.TotalCheque = gCashDraw.TotalCheque + (gSaleTransaction.chequeTenderred ?? 0);
                    gCashDraw.TotalChargeAmount = gCashDraw.TotalChargeAmount + (gSaleTransaction.chargeAmount ?? 0);
                    gCashDraw.TotalDebitCredit = gCashDraw.TotalDebitCredit + (gSaleTransaction.creditDebitTenderred ?? 0);


                    gCashDraw.TotalWallet = gCashDraw.TotalWallet + (gSaleTransaction.WalletTenderred ?? 0);
                    gCashDraw.TotalGiftCard = gCashDraw.TotalGiftCard + (gSaleTransaction.GiftCardTenderred ?? 0);
                }
                else if (type == "Cancel")
                {
                    // Cancellations go into the separate TotalC* totals rather than being
                    // subtracted from the sale totals, using the same net-cash rule as sales.
                    decimal getTotalcash = (gSaleTransaction.cashTenderred ?? 0) - (gSaleTransaction.change ?? 0);
                    gCashDraw.TotalCCash = gCashDraw.TotalCCash + getTotalcash;
                    gCashDraw.TotalCCheque = gCashDraw.TotalCCheque + (gSaleTransaction.chequeTenderred ?? 0);
                    gCashDraw.TotalCChargeAmount = gCashDraw.TotalCChargeAmount + (gSaleTransaction.chargeAmount ?? 0);
                    gCashDraw.TotalCDebitCredit = gCashDraw.TotalCDebitCredit + (gSaleTransaction.creditDebitTenderred ?? 0);

                    gCashDraw.TotalCWallet = gCashDraw.TotalCWallet + (gSaleTransaction.WalletTenderred ?? 0);
                    gCashDraw.TotalCGiftCard = gCashDraw.TotalCGiftCard + (gSaleTransaction.GiftCardTenderred ?? 0);
                }
                else if (type == "Pay")
                {
                    // Pay-outs are stored as a negative running total (getMul is -1) and leave
                    // the drawer. A pay-out of 50 moves PaidOutAmount from 0 to -50 and TotalCash
                    // down by 50.
                    gCashDraw.PaidOutAmount = gCashDraw.PaidOutAmount + (gSaleTransaction.grandTotal ?? 0) * getMul;
                    gCashDraw.TotalCash = gCashDraw.TotalCash + (gSaleTransaction.grandTotal ?? 0) * getMul;
                }
                else if (type == "Drop")
                {
                    // Drops follow the same signs as pay-outs. A drop of 200 takes DropAmount and
                    // TotalCash down by 200.
                    gCashDraw.DropAmount = gCashDraw.DropAmount + (gSaleTransaction.grandTotal ?? 0) * getMul;
                    gCashDraw.TotalCash = gCashDraw.TotalCash + (gSaleTransaction.grandTotal ?? 0) * getMul;
                }
                // ActualAmount is rebuilt on every call from the counted cash, cheque and card
                // amounts, independently of the type handled above.
                gCashDraw.ActualAmount = gCashDraw.ActualCash + gCashDraw.ActualCheque +
                    gCashDraw.ActualCard;

                // The save runs on a started but unawaited task, so the method returns before the
                // drawer is stored. An exception thrown inside that task does not reach the catch
                // block below.
                var obj = new Task(() => logic.createUpdateCashDraw(gCashDraw));
                obj.Start();
            }
            catch (Exception s)
            {
                logging.writeLog("updateCashDraw", s);
            }
        }

        /// <summary>
        /// Builds one row per visible sale line, and each row repeats the company, clerk, client
        /// and transaction header fields. The result can therefore be bound as a single flat list.
        /// An empty list is returned when the transaction is null or unsaved.
        /// </summary>
        public static List<TransactionView> getTransactionView(Company gCompany, Db.Transaction gSaleTransaction,
                                       ObservableCollection<ProductSaleTransaction> gProductSale,
                                       UserTransaction gUserTransaction,
                                       ClientTransaction gClientTransaction)
        {
            // Company details are loaded only when the caller did not supply them.
            if(gCompany == null)
            gCompany = PayrollLogic.getCompanyInfo();

            List<TransactionView> listObject = new List<TransactionView>();
            TransactionView obj;
            // The line collection, user and client transactions are read only inside this branch.
            // They must be non-null whenever the transaction has a positive id.
            if (gSaleTransaction != null && gSaleTransaction.transactionId > 0)
            {
                // Lines that are deleted, in the "Ingredient" category, or marked as returns are
                // left out of the rows.
                foreach (ProductSaleTransaction temp in gProductSale.Where(d =>
                           d.deleted != "Yes" && d.category != "Ingredient" && d.isReturn != "Yes").ToList())
                {
                    obj = new TransactionView();
                    obj.CompanyName = gCompany.CompanyName;
                    obj.CompanyStreet1 = gCompany.CompanyStreet1;
                    obj.CompanyStreet2 = gCompany.CompanyStreet2;
                    obj.CompanyPhone = gCompany.CompanyPhone;
                    obj.CompanyGctNo = gCompany.CompanyGctNo;
                    obj.CompanyEmail = gCompany.CompanyEmail;

                    obj.generalNote = gCompany.generalNote;
                    obj.quoteNote = gCompany.quoteNote;
                    obj.layawayNote = gCompany.layawayNote;

                    obj.username = gUserTransaction.username;
                    obj.clerkName = gUserTransaction.clerkName;
                    obj.DelClerkName = gUserTransaction.DelClerkName;
                    obj.clientName = gClientTransaction.clientName;
                    obj.clientType = gClientTransaction.clientType;
                    obj.loyaltyEarned = gClientTransaction.loyaltyEarned;

                    obj.transactionType = gSaleTransaction.transactionType;
                    obj.transactionStatus = gSaleTransaction.transactionStatus;
                    obj.invoiceId = gSaleTransaction.invoiceId;
                    obj.orderDate = gSaleTransaction.orderDate;
                    obj.orderEnd = gSaleTransaction.orderEnd;
                    obj.orderStart = gSaleTransaction.orderStart;
                    obj.cashTenderred = gSaleTransaction.cashTenderred;
                    obj.chargeAmount = gSaleTransaction.chargeAmount;
                    obj.creditDebitTenderred = gSaleTransaction.creditDebitTenderred;
                    obj.chequeTenderred = gSaleTransaction.chequeTenderred;
                    obj.otherTendered = gSaleTransaction.otherTendered;
                    obj.otherTenderType = gSaleTransaction.otherTenderType;

                    obj.loyaltyUsed = gSaleTransaction.loyaltyUsed;

                    obj.transactionId = gSaleTransaction.transactionId;
                    obj.billNote = gSaleTransaction.billNote;

                    obj.subTotal = gSaleTransaction.subTotal;
                    obj.totalTax = gSaleTransaction.totalTax;
                    obj.serviceCharge = gSaleTransaction.serviceCharge;
                    obj.serviceChargeTax = gSaleTransaction.serviceChargeTax;
                    obj.totalServiceCharge = gSaleTransaction.totalServiceCharge;
                    obj.tipAmount = gSaleTransaction.tipAmount;
                    obj.totalDiscount = gSaleTransaction.totalDiscount;
                    obj.grandTotal = gSaleTransaction.grandTotal;
                    obj.change = gSaleTransaction.change;
                    obj.billBalance = gSaleTransaction.billBalance;
                    obj.OrderNumber = gSaleTransaction.OrderNumber;
                    obj.OrderId = gSaleTransaction.OrderId;

                    obj.FXCurrency = gSaleTransaction.FXCurrency;
                    obj.FXRate = gSaleTransaction.FXRate;
                    obj.grandTotalFX = gSaleTransaction.grandTotalFX;
                    obj.serviceChargeFX = gSaleTransaction.serviceChargeFX;
                    obj.serviceChargeTaxFX = gSaleTransaction.serviceChargeTaxFX;
                    obj.totalServiceChargeFX = gSaleTransaction.totalServiceChargeFX;
                    obj.subTotalFX = gSaleTransaction.subTotalFX;
                    obj.tipAmountFX = gSaleTransaction.tipAmountFX;
                    obj.totalDiscountFX = gSaleTransaction.totalDiscountFX;
                    obj.totalTaxFX = gSaleTransaction.totalTaxFX;
                    obj.cashTenderredFX = gSaleTransaction.cashTenderredFX;
                    obj.creditDebitTenderredFX = gSaleTransaction.creditDebitTenderredFX;
                    obj.chargeAmountFX = gSaleTransaction.chargeAmountFX;
                    obj.chequeTenderredFX = gSaleTransaction.chequeTenderredFX;
                    obj.billBalanceFX = gSaleTransaction.billBalanceFX;
                    obj.changeFX = gSaleTransaction.changeFX;

                    obj.barcode = temp.barcode;
                    obj.referenceNum = temp.referenceNum;
                    obj.description = temp.description;
                    obj.sellingUnit = temp.sellingUnit;
                    obj.systemPrice = temp.systemPrice;
                    obj.unitPrice = temp.unitPrice;
                    obj.sellingPriceTax = temp.sellingPriceTax;
                    obj.sellingPrice = temp.sellingPrice;
                    obj.sellingTax = temp.sellingTax;
                    obj.quantityTendered = temp.quantityTendered;
                    obj.lineNote = temp.lineNote;
                    obj.department = temp.department;

                    obj.sellingPriceFX = temp.sellingPriceFX;
                    obj.sellingTaxFX = temp.sellingTaxFX;
                    obj.sellingPriceTaxFX = temp.sellingPriceTaxFX;
                    obj.productId = temp.productId;
                    obj.wholesale = temp.wholesale;
                // The row's location is taken from the line's ShelfNumber.
                obj.location = temp.ShelfNumber;

                    listObject.Add(obj);
                }
            }
            return listObject;
        }


        /// <summary>
        /// Each given line is removed from the live sale collection and appended to
        /// gProductRemoved, in that order.
        /// </summary>
        public static void RemoveSaleItem(List<ProductSaleTransaction> items,
                                          ObservableCollection<ProductSaleTransaction> gProductSale, 
                                          List<ProductSaleTransaction> gProductRemoved, 
                                          bool IsCleanup = false)
        {
            items.ForEach((g => gProductSale.Remove(g)));
            items.ForEach((g => gProductRemoved.Add(g)));
            // Outside cleanup, only lines that already have a stored productTransactionId are
            // handed to SaleLogic.addLostSale, on a background task. Merges pass IsCleanup as
            // true, so folding duplicates together records no lost sale.
            if (!IsCleanup)
                Task.Run(() => items.Where(s => s.productTransactionId > 0)
                   .ForEachIn(g => SaleLogic.addLostSale(g)));

        }

        /// <summary>
        /// Lines count as duplicates when product id, description, selling unit and unit price all
        /// match. The same product at two prices therefore stays as two lines.
        /// </summary>
        public static void ConsolidateDuplicateItems(ObservableCollection<ProductSaleTransaction> gProductSale, List<ProductSaleTransaction> gProductRemoved)
        {
            // Distinct on the anonymous type compares these four values, so each key appears once
            // in the list.
            var duplicates = gProductSale.Select(s => new { s.productId, s.description, s.sellingUnit, s.unitPrice })
                    .Distinct().ToList();
            foreach (var pr in duplicates)
            {
                int cnt = gProductSale.Where(s => s.productId == pr.productId
                     && s.description == pr.description &&
                     s.sellingUnit == pr.sellingUnit &&
                     s.unitPrice == pr.unitPrice).Count();
                if (cnt > 1)
                {
                    var itemsToMerge = gProductSale.Where(s => s.productId == pr.productId
                     && s.description == pr.description &&
                     s.sellingUnit == pr.sellingUnit &&
                     s.unitPrice == pr.unitPrice).ToList();
                    var itemToupdate = itemsToMerge.First();
                    itemToupdate.quantityTendered = itemsToMerge.Sum(q => q.quantityTendered);
                    itemsToMerge.Remove(itemToupdate);
                    RemoveSaleItem(itemsToMerge,gProductSale,gProductRemoved,true);
                    // The kept line's quantity has changed, so its dependent amounts are
                    // recomputed through updateQuantityCosts after the other lines are removed.
                    updateQuantityCosts(itemToupdate);
                }
            }
        }
        /// <summary>
        /// A discount type of "PERCENTAGE", matched case-insensitively, takes that percent off the
        /// selling price, and any other type subtracts the discount as a fixed amount. For example,
        /// a price of 200 with a discount of 10 gives 180 as a percentage and 190 as a fixed
        /// amount.
        /// </summary>
        public static decimal? getSaleDiscountPrice(Product pr)
        {
            return pr.sellingPrice - (pr.saleOutDiscType.ToUpper() == "PERCENTAGE" ?
                (pr.saleOutDiscount / 100) * pr.sellingPrice : pr.saleOutDiscount);
        }

    }
}
