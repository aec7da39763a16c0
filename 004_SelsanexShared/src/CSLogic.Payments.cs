/*
 * Applies payments against layaway bills or credit-client charges and logs each one, flags
 * refunded sale lines, builds the text shown with authorization requests, names the tenders used
 * on a sale, forwards line items and card sales to a Verifone client, and creates credit notes.
 * Most methods read and write records through the `logic` object and read the current user,
 * branch, session and Verifone flags from Settings.Default. updateTransactionBalance settles a
 * charge first and then reduces the payment's own balance. addCreditNote saves the transaction
 * before any record that refers to its id.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Logic.Payments;
using Selsanex.Shared.API;
using Selsanex.Shared.Logic;
using Selsanex.Shared.Payments;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Shared
{
    public static partial class CSLogic
    {

        /// <summary>
        /// Applies `amount` from a payment to the charge whose id is stored in the payment's
        /// purchaseOrderNumber. It then lowers the payment's own balance and writes a PaymentLog
        /// row. Because the method is async void, callers cannot await it, and failures reach them
        /// only through the log.
        /// </summary>
        public static async void updateTransactionBalance(decimal? amount, Client gSaleClient, Transaction paymentTransaction)
        {
            try
            {
                // Stays 0 when the client is neither layaway nor credit, or when no charge record
                // is found, so the log row then records a ChargeId of 0.
                int? chargeId = 0;
                if (gSaleClient.clientType == ClientType.LAYAWAY)
                {
                    // Convert.ToInt32 throws on a non-numeric purchaseOrderNumber; the catch below
                    // logs it.
                    Transaction layawayTrans = logic.getTransaction(Convert.ToInt32(paymentTransaction.purchaseOrderNumber));
                    // Nullable arithmetic: a null amount makes billBalance null, and null <= 0 is
                    // false, so the status becomes Open.
                    layawayTrans.billBalance -= amount;
                    layawayTrans.transactionStatus = layawayTrans.billBalance <= 0 ? TransactionStatus.Paid : TransactionStatus.Open;

                    // A fully paid layaway is set to Committed "No", and its product lines are
                    // marked not inventory-updated and saved, before CommitSale runs on it.
                    if (layawayTrans.transactionStatus == TransactionStatus.Paid)
                    {
                        layawayTrans.Committed = "No";
                        List<ProductSaleTransaction> layawayProds = layawayTrans.ProductSaleTransactions.ToList();
                        layawayProds.ForEach(s => s.InventoryUpdated = false);
                        logic.createUpdateProductTransaction(layawayProds);
                    }
                    chargeId = layawayTrans.transactionId; 
                    logic.createUpdateTransaction(layawayTrans);
                    // CommitSale runs only after createUpdateTransaction has saved the Paid
                    // status.
                    if (layawayTrans.transactionStatus == TransactionStatus.Paid)
                        await SharedLogic.CommitSale(layawayTrans.transactionId, "No", false);

                    // First() throws when the layaway has no client transaction; otherwise the new
                    // bill balance is copied onto that record.
                    ClientTransaction cl = layawayTrans.ClientTransactions.First();
                    cl.transactionBalance = layawayTrans.billBalance;
                    logic.createUpdateClientTransaction(cl);
                }
                else if (isCreditCustomer(gSaleClient))
                {
                    // For credit clients the purchaseOrderNumber is looked up as a client
                    // transaction id instead. A null result or a non-positive id skips the update.
                    ClientTransaction PaidTrans = logic.getClientTransaction(Convert.ToInt32(paymentTransaction.purchaseOrderNumber));
                    if (PaidTrans != null && PaidTrans.transactionId > 0)
                    {
                        PaidTrans.transactionBalance = PaidTrans.transactionBalance - amount;
                        // Example: a balance of 200 with an amount of 50 leaves 150, so the status
                        // is Partial; an amount of 200 leaves 0, so it is Paid.
                        PaidTrans.paymentStatus = PaidTrans.transactionBalance <= 0 ? PaymentStatus.Paid : PaymentStatus.Partial;
                        logic.createUpdateClientTransaction(PaidTrans);
                        chargeId = PaidTrans.transactionId;
                    }
                }

                ClientTransaction clientPayment = logic.getClientTransaction(paymentTransaction.transactionId);
                // The balance is recomputed from grandTotal, not from the stored balance. Example:
                // a grandTotal of 100 and an amount of 60 give 40 (Partial); an amount of 100
                // gives 0 (Used).
                clientPayment.transactionBalance = paymentTransaction.grandTotal - amount;
                clientPayment.paymentStatus = clientPayment.transactionBalance <= 0 ? PaymentStatus.Used : PaymentStatus.Partial;

                logic.createUpdateClientTransaction(clientPayment);
                // Writes one log row per call, linking the payment id to the charge id that was
                // set above.
                logic.createUpdatePaymentLog(new PaymentLog
                {
                    Amount = amount,
                    ChargeId = chargeId,
                    PaymentId = clientPayment.transactionId,
                    ClientId = gSaleClient.ClientId,
                    DateApplied = DateTime.Now,
                    UserId = Settings.Default.UserId,
                });
            }
            catch(Exception ex)
            {
                // Exceptions are only logged. Saves made before the failing step are not undone.
                logging.writeLog("updateTransactionBalance", ex);
            }

        }

        /// <summary>
        /// Sets Refunded on each displayed sale line from the refund records of this transaction.
        /// </summary>
        public static void setRefundHiglight(Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale)
        {

            List<RefundTransaction> refunded = logic.getRefund(gSaleTransaction.transactionId);

            // Uses id matching only when every refund record lists ProductSaleIDs. With no refund
            // records, Any is false, so this branch runs and every line is set to false.
            if (!refunded.Any(s => string.IsNullOrWhiteSpace(s.ProductSaleIDs)))
            {
                // A line counts as refunded when any record's ProductSaleIDs text contains the
                // line's productTransactionId.
                gProductSale.ForEachIn(p => p.Refunded = refunded.Any(s => s.ProductSaleIDs.Contains(p.productTransactionId.ToString())));
            }
            else
            {
                // Fallback matching by productId, so every line of the same product is flagged. An
                // empty result leaves all flags as they were.
                List<ProductSaleTransaction> refundedProduct = logic.getRefundProducts(gSaleTransaction.transactionId);
                if (refundedProduct.Count > 0)
                    gProductSale.ForEachIn(p => p.Refunded = refundedProduct.Any(s => s.productId == p.productId));
            }
        }

        /// <summary>
        /// CHARGE, PREPAID and COD clients are treated as credit customers; LAYAWAY is handled
        /// separately in updateTransactionBalance.
        /// </summary>
        public static bool isCreditCustomer(Client gSaleClient)
        {
            return gSaleClient.clientType == ClientType.CHARGE ||
                   gSaleClient.clientType == ClientType.PREPAID || gSaleClient.clientType == ClientType.COD;
        }

        /// <summary>
        /// Returns the detail text for an authorization request. Any type not matched here gets the
        /// plain text "Authorization", and the overloads below follow the same fallback.
        /// </summary>
        public static string getAuthorizationDetails(string AuthType, Transaction gSaleTransaction)
        {

            if (AuthType == AuthRequestType.Discount)
                return "\nAmount:" + gSaleTransaction.totalDiscount.ToString();
            else if (AuthType == AuthRequestType.Refund)
                return "Reason:" + gSaleTransaction.billReason;
            else if (AuthType == AuthRequestType.NegativeSale)
                return "Reason:" + gSaleTransaction.billReason;
            else if (AuthType == AuthRequestType.Payout)
                return "Amount: " + gSaleTransaction.grandTotal.FormatDPText() + " To: " + gSaleTransaction.payOutTo + " Reason: " + gSaleTransaction.billReason;
            else if (AuthType == AuthRequestType.Drop)
                return "Amount: " + gSaleTransaction.grandTotal.FormatDPText() + " To: " + gSaleTransaction.dropTo + " Reason: " + gSaleTransaction.billReason;
            else if (AuthType == AuthRequestType.Cancel)
                return "Reason:" + gSaleTransaction.billReason;
            else
                return "Authorization";

        }

        public static string getAuthorizationDetails(string AuthType, Client gClient)
        {
            if (AuthType == AuthRequestType.ChargeBill)
                return "Client:" + gClient.company;
            else
                return "Authorization";

        }
        public static string getAuthorizationDetails(string AuthType, Client gClient, Transaction gSaleTransaction)
        {
            // A taxExempt of "Yes" produces "Add"; any other value, including null, produces
            // "Remove".
            if (AuthType == AuthRequestType.TaxExempt)
                return (gSaleTransaction.taxExempt == "Yes" ? "Add" : "Remove") + "Tax for Client:" + gClient.company + " Bill";
            else
                return "Authorization";
        }
        public static string getAuthorizationDetails(string AuthType, ProductSaleTransaction gSelectedItem)
        {
            if (AuthType == AuthRequestType.PriceChange)
                return "Item: " + gSelectedItem.description + "Current Price: " + gSelectedItem.unitPrice.FormatDPText();
            else
                return "Authorization";

        }


        /// <summary>
        /// Concatenates the names of tenders whose amounts are above zero, in the fixed order
        /// below, with no separator. Example: cash 20 and card 30 give TenderType.Cash followed
        /// directly by TenderType.Card. Null amounts compare false and add nothing.
        /// </summary>
        public static string getPaymentType(Transaction gSaleTransaction)
        {
            string[] payments =
            {
                gSaleTransaction.cashTenderred > 0 ? TenderType.Cash : string.Empty,
                gSaleTransaction.chequeTenderred > 0 ? TenderType.Cheque : string.Empty,
                gSaleTransaction.loyaltyUsed > 0 ? TenderType.Loyalty : string.Empty,
                gSaleTransaction.WalletTenderred > 0 ? TenderType.Wallet : string.Empty,
                gSaleTransaction.GiftCardTenderred > 0 ? TenderType.GiftCard : string.Empty,
                gSaleTransaction.creditDebitTenderred > 0 ? TenderType.Card : string.Empty,
                gSaleTransaction.otherTendered > 0 ? gSaleTransaction.otherTenderType : string.Empty,
            };

            // string.Concat skips the empty entries, so a sale with no positive tender returns an
            // empty string.
            return string.Concat(payments);

        }


        /// <summary>
        /// Returns false and sends nothing unless both Verifone settings are on. With no operation
        /// and a non-empty sale, the device list is cleared and every line is re-sent as ADD.
        /// REMOVE sends the removed lines, any other operation sends only the selected item, and no
        /// operation with an empty sale just clears the list.
        /// </summary>
        public static async Task<bool> SendCardLineItem(VerifoneClient VerifoneClient, ProductSaleTransaction gSelectedItem, ObservableCollection<ProductSaleTransaction> gProductSale, List<ProductSaleTransaction> gProductRemoved, Transaction gSaleTransaction, string operation = null)
        {
            // add to PaymentProvider
            if (Settings.Default.VerifonePayments && Settings.Default.VerifoneLineItemSupport)
            {
                if (operation == null && gProductSale.Count > 0)
                {
                    await VerifoneClient.LineItem(RequestBuilder.RemoveLineItemRequest());
                    await VerifoneClient.LineItem(RequestBuilder.CreateLineItemRequest(gProductSale.ToList(), gSaleTransaction, OperationType.ADD));
                }
                else if (operation == OperationType.REMOVE)
                {
                    await VerifoneClient.LineItem(RequestBuilder.CreateLineItemRequest(gProductRemoved, gSaleTransaction, operation));
                }
                else if (operation != null)
                {
                    await VerifoneClient.LineItem(RequestBuilder.CreateLineItemRequest(gSelectedItem, gSaleTransaction, operation));
                }
                else
                {
                    await VerifoneClient.LineItem(RequestBuilder.RemoveLineItemRequest());
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// A card request is sent only when card tender is positive and Verifone payments are
        /// enabled. In every other case the result is Valid true with a null Response.
        /// </summary>
        public static async Task<CardResponse> SendCardPayment(VerifoneClient VerifoneClient, Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale, List<ProductSaleTransaction> gProductRemoved, UserTransaction gUserTransaction, ClientTransaction gClientTransaction)
        {
            var valid = true;
            PaymentResponseInfo response = null;
            if (gSaleTransaction.creditDebitTenderred > 0)
            {
                if (Settings.Default.VerifonePayments)
                {
                    // A sale with id 0 is saved through SaveSale before the sale request is built
                    // from it.
                    if (gSaleTransaction.transactionId == 0)
                        SaveSale(gSaleTransaction, gProductSale, gProductRemoved, gUserTransaction, gClientTransaction);
                    response = await VerifoneClient.Payment(RequestBuilder.CreateSaleRequest(gSaleTransaction));
                    // Only a "SUCCESS" result marks the sale as a paid Bill; any other result
                    // returns Valid false and leaves the status unchanged.
                    if (response.PaymentResponse.Response.Result == "SUCCESS")
                    {
                        valid = true;
                        gSaleTransaction.transactionStatus = TransactionStatus.Paid;
                        gSaleTransaction.transactionType = TransactionType.Bill;
                    }
                    else
                    {
                        valid = false;
                    }
                }
            }

            return new CardResponse(){ Valid = valid , Response = response };
        }

        /// <summary>
        /// Creates a paid CreditNote transaction for `tend` that points to the refunded bill, then
        /// writes a client transaction, a user transaction and a credit-history entry for it.
        /// Returns false only when the transaction save returns "fail"; the later saves are not
        /// checked.
        /// </summary>
        public static bool addCreditNote(Transaction gRefundSaleTransaction, Client gSaleClient, ObservableCollection<ProductSaleTransaction> gProductSale, decimal? tend)
        {

            // The rate is fixed at 1 and the currency at JMD, whatever the client uses.
            int userCurrencyRate = 1;

            Transaction tr = new Transaction { FXCurrency = FXCurrencyType.JMD, FXRate = userCurrencyRate };
            UserTransaction userTransaction = new UserTransaction();
            ClientTransaction cl = new ClientTransaction();

            tr.transactionType = TransactionType.CreditNote;
            tr.transactionStatus = TransactionStatus.Paid;
            tr.refundBillNumber = gRefundSaleTransaction.transactionId;
            tr.branchId = Settings.Default.branchId;
            var d = DateTime.Now;
            tr.cancelled = "No";
            tr.dateCancelled = null;
            tr.transactionDate = d.Date;
            tr.orderDate = d;
            tr.chargeAmount = 0;
            tr.grandTotal = tend;
            tr.Deleted = "No";
            tr.deliveryDate = tr.orderDate;
            tr.taxExempt = "No";
            tr.orderStart = d;
            tr.orderEnd = d;
            // On this new object these coalesces only replace nulls with defaults; billNote is
            // overwritten again below.
            tr.billNote = tr.billNote ?? string.Empty;
            // The due date is now plus the client's terms in days, for example 30 days ahead for
            // terms of 30. It is now when there is no client or no terms.
            tr.dueDate = gSaleClient != null ? (gSaleClient.terms == null ? DateTime.Now : DateTime.Now.AddDays(Convert.ToInt64(gSaleClient.terms))) : DateTime.Now;
            tr.Committed = "Yes";
            tr.tipAmount = tr.tipAmount ?? 0;
            tr.ProfitLoss = tr.ProfitLoss ?? 0;
            tr.change = tr.change ?? 0;
            tr.sessionId = Settings.Default.SessionId;

            tr.billNote = "Credit Note for Items Refunded";
            // Each refunded line adds a new line holding its formatted quantity and description.
            gProductSale.ForEachIn(n => tr.billNote += Environment.NewLine + n.quantityTendered.FormatDP() + " " + n.description);


            // The child records below use tr.transactionId, so they are written only after this
            // save succeeds.
            if (logic.createUpdateTransaction(tr) == "fail")
            {
                return false;
            }
            cl.transactionId = tr.transactionId;
            cl.clientName = getClientName(gSaleClient);
            cl.clientId = gSaleClient.ClientId;
            cl.terms = gSaleClient.terms;
            cl.outstandingBalance = gSaleClient.outstandingAmt;
            cl.availableCredit = gSaleClient.availableCredit;
            cl.billingAddress = string.Empty;
            cl.shippingAddress = string.Empty;
            cl.accountNum = gSaleClient.accountnum;
            cl.clientType = gSaleClient.clientType;
            // The credit starts as "Unused", with its balance equal to the full credit-note
            // amount.
            cl.paymentStatus = "Unused";
            cl.transactionBalance = tr.grandTotal;
            logic.createUpdateClientTransaction(cl);

            userTransaction = new UserTransaction();
            userTransaction.transactionId = tr.transactionId;
            userTransaction.username = Settings.Default.username;
            userTransaction.userId = Settings.Default.UserId;
            userTransaction.cashierUnit = Environment.MachineName;
            logic.createUpdateUserTransaction(userTransaction);

            // Records the credit-note amount against the client, together with the client's
            // availableCredit at that moment.
            ClientLogic.createUpdateCreditHistory(new CreditHistory
            {
                adjustedAmount = tr.grandTotal,
                adjustedDate = DateTime.Now,
                ajustedBy = Settings.Default.username,
                availableCredit = gSaleClient.availableCredit,
                clientId = gSaleClient.ClientId,
                description = "Credit Note Payment to Account",
                TransactionId = tr.transactionId
            });
            return true;
        }


        /// <summary>
        /// Pairs the validity flag with the raw device response; Response is null whenever no card
        /// request was sent.
        /// </summary>
        public class CardResponse
        {
            public bool Valid { get; set; }
            public PaymentResponseInfo Response { get; set; }
        }
    }
}
