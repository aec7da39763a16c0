using System;
using System.Collections.Generic;
using System.Linq;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared;
using Xunit;

namespace Selsanex.Tests
{
    /// <summary>
    /// Sharing the "Database" collection gives these tests the same DatabaseFixture, and xUnit
    /// never runs tests of one collection in parallel, so the shared rows and Settings are not
    /// raced.
    /// </summary>
    [Collection("Database")]
    public class ClientTests
    {
        private readonly DatabaseFixture fixture;

        public ClientTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Every client made here has lastname "Reid", account "AC-" plus the first name, and full
        /// credit: availableCredit equals the 1000 creditlimit, with nothing outstanding.
        /// </summary>
        private static Client newClient(string first, string type = ClientType.CHARGE)
        {
            var c = new Client { firstname = first, lastname = "Reid", accountnum = "AC-" + first, clientType = type, Deleted = "No",
                clientCategory = "Gold", creditlimit = 1000, availableCredit = 1000, outstandingAmt = 0, addressLine1 = first + " Lane" };
            Assert.Equal("success", ClientLogic.createUpdateClient(c));
            return c;
        }

        [Fact]
        public void ClientsAndCategoriesAreSavedFoundAndUpdated()
        {
            Assert.Equal("success", logic.createUpdateClientCategory(new ClientCategory { category = "Gold", discount = 5, Deleted = "No" }));
            var gold = ClientLogic.getClientCategory("Gold");
            Assert.Equal(5, gold.discount);
            gold.discount = 10;
            Assert.Equal("success", logic.createUpdateClientCategory(gold));
            Assert.Equal(10, ClientLogic.getClientCategory().Single(c => c.category == "Gold").discount);

            var client = newClient("Marcia");
            // Lookup by full name is expected to ignore case: "MARCIA reid" finds Marcia Reid.
            Assert.Equal(client.ClientId, ClientLogic.getClient("MARCIA reid").ClientId);
            Assert.Equal(client.ClientId, ClientLogic.getClientByAccount("AC-Marcia").ClientId);
            // The card lookup is expected to match the account number.
            Assert.Equal(client.ClientId, ClientLogic.getClientByCard("AC-Marcia").ClientId);
            Assert.Contains(logic.getClientByCategory("Gold"), c => c.ClientId == client.ClientId);
            // Each sale address entry is expected as address and account number joined by "|".
            Assert.Contains("Marcia Lane|AC-Marcia", ClientLogic.getSaleAddress().Result);

            client.company = "Reid Hardware";
            Assert.Equal("success", ClientLogic.createUpdateClient(client));
            Assert.Equal("Reid Hardware", logic.getClient(client.ClientId).company);
            // After the update, the company name also finds the client, again ignoring case.
            Assert.Equal(client.ClientId, ClientLogic.getClient("reid hardware").ClientId);

            Assert.Equal("success", logic.removeClientCategory(gold));
            Assert.Null(ClientLogic.getClientCategory("Gold"));
        }

        [Fact]
        public void ClientPricesReplaceTheLinePriceOfTheirProduct()
        {
            // With a rate of 1 the expected prices below need no conversion.
            Settings.Default.FXRate = 1;
            logic.createUpdateClientCategory(new ClientCategory { category = "Trade", Deleted = "No" });
            var trade = ClientLogic.getClientCategory("Trade");
            var product = SalesTests.newProduct("Cement", 500m);
            var price = new ClientPrice { categoryId = trade.categoryId, productId = product.productId, sellingPrice = 450, deleted = "No" };
            Assert.Equal("success", logic.createUpdateClientPrice(price));
            Assert.Equal(450, logic.getClientPrice(price.clientPriceId).sellingPrice);
            var prices = logic.getClientPrices("Trade");
            Assert.Single(logic.getClientPrices(trade.categoryId));

            var line = new ProductSaleTransaction { productId = product.productId, systemPrice = 500, unitPrice = 500, quantityTendered = 2, gct = 15 };
            var other = new ProductSaleTransaction { productId = -1, systemPrice = 20, unitPrice = 20, quantityTendered = 1, gct = 0 };
            // The Cement line takes the Trade price of 450: 450 × 2 = 900, and with 15 GCT 900 ×
            // 1.15 = 1035. Product -1 has no client price, so its 20 stays.
            Assert.True(CSLogic.updateClientSalePrice(prices, new List<ProductSaleTransaction> { line, other }));
            Assert.Equal(900, line.sellingPrice);
            Assert.Equal(1035, line.sellingPriceTax);
            Assert.Equal(20, other.unitPrice);

            price.sellingPrice = 400;
            Assert.Equal("success", logic.createUpdateClientPrice(price));
            Assert.Equal(400, logic.getClientPrice(price.clientPriceId).sellingPrice);
            Assert.Equal("success", logic.deleteClientPrice(price));
            Assert.Empty(logic.getClientPrices(trade.categoryId));
        }

        [Fact]
        public void CreditHistoryRecordsPaymentsAndBillsNewestFirst()
        {
            var client = newClient("Andre");
            // The recorded amount is the sum of all tendered parts: 100 + 50 + 25 = 175.
            var payment = new Transaction { transactionId = 71, transactionType = TransactionType.AccountPayment, transactionStatus = TransactionStatus.Paid, cashTenderred = 100, chequeTenderred = 50, creditDebitTenderred = 25 };
            CSLogic.updateClientHistory("Payment", client, payment);
            var bill = new Transaction { transactionId = 72, invoiceId = 9, transactionType = TransactionType.ChargedBill, transactionStatus = TransactionStatus.Charged, chargeAmount = 300 };
            CSLogic.updateClientHistory("Bill", client, bill);
            // A bill for an unsaved client must not land in Andre's history, which stays at two
            // entries.
            CSLogic.updateClientHistory("Bill", new Client(), bill);

            var history = ClientLogic.getClientCreditHistory(client.ClientId);
            Assert.Equal(2, history.Count);
            // Newest first: the bill, recorded after the payment, comes back at index 0.
            Assert.Equal(300, history[0].adjustedAmount);
            Assert.Equal("Charged Bill (Charged) Invoice #9", history[0].description);
            Assert.Equal(175, history[1].adjustedAmount);
            Assert.Equal(72, history[0].TransactionId);

            // A payment by cheque alone records the cheque
            var other = newClient("Bev");
            CSLogic.updateClientHistory("Payment", other, new Transaction { transactionId = 73, transactionType = TransactionType.AccountPayment, transactionStatus = TransactionStatus.Paid, chequeTenderred = 40 });
            Assert.Equal(40, Assert.Single(ClientLogic.getClientCreditHistory(other.ClientId)).adjustedAmount);
        }

        [Fact]
        public void ClientTransactionsPaymentLogsAndReceivedPayments()
        {
            var client = newClient("Paula");
            var sale = new Transaction { transactionType = TransactionType.ChargedBill, transactionStatus = TransactionStatus.Charged, chargeAmount = 400, grandTotal = 400 };
            // The sale is committed first so that it has the transactionId the client transaction
            // and lookups below use.
            Assert.True(CSLogic.commitSaleTransaction(sale));
            var ct = new ClientTransaction { clientId = client.ClientId, clientName = "Paula Reid" };
            Assert.True(CSLogic.commitClientTransaction(ct, sale));
            var stored = logic.getClientTransaction(sale.transactionId);
            // A new charge starts with its whole 400 outstanding.
            Assert.Equal(400, stored.transactionBalance);
            Assert.Equal(PaymentStatus.Outstanding, stored.paymentStatus);
            Assert.Single(logic.getClientTransaction(new List<long?> { sale.transactionId }));

            // A window from yesterday to tomorrow takes in today's sale.
            var views = logic.getClientTransactionView(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), client.ClientId);
            var view = Assert.Single(views);
            view.transactionBalance = 150;
            view.paymentStatus = PaymentStatus.Partial;
            Assert.Equal("success", logic.createUpdateClientTransaction(views));
            Assert.Equal(150, logic.getClientTransaction(sale.transactionId).transactionBalance);

            Assert.Equal("success", logic.createUpdatePaymentLog(new PaymentLog { ChargeId = sale.transactionId, PaymentId = 900, ClientId = client.ClientId, Amount = 250, DateApplied = DateTime.Now }));
            Assert.Single(logic.getPaymentLogs(sale.transactionId, client.ClientId));
            // With the third argument false, the same log is not returned.
            Assert.Empty(logic.getPaymentLogs(sale.transactionId, client.ClientId, false));
            Assert.Single(logic.getPaymentLog(900));
            Assert.Single(logic.getClientPayments(sale.transactionId));
            logic.deletePaymentLog(logic.getPaymentLog(900).Single());
            Assert.Empty(logic.getPaymentLog(900));

            // 400 owed less 250 received leaves 150.
            Assert.Equal("success", logic.createUpdateRecPayment(new RecPayment { billTransactionId = sale.transactionId, amountReceived = 250, prevBalance = 400, newBalance = 150, paymentDate = DateTime.Now, paymentStatus = PaymentStatus.Partial }));
            Assert.Equal(150, Assert.Single(logic.getRecPayment(sale.transactionId)).newBalance);
        }

        [Fact]
        public void ClientBalancesFollowChargesPaymentsAndCreditLimits()
        {
            var charge = new Client { clientType = ClientType.CHARGE, creditlimit = 1000, outstandingAmt = 400, availableCredit = 600 };
            // A payment of 150 moves outstanding from 400 to 250 and available credit from 600 to
            // 750. With false, 100 is charged instead: 350 outstanding and 650 available.
            CSLogic.updateClientBalance(charge, 150);
            Assert.Equal(250, charge.outstandingAmt);
            Assert.Equal(750, charge.availableCredit);
            CSLogic.updateClientBalance(charge, 100, false);
            Assert.Equal(350, charge.outstandingAmt);
            Assert.Equal(650, charge.availableCredit);

            var prepaid = new Client { clientType = ClientType.PREPAID, creditlimit = 500, availableCredit = 200 };
            // Prepaid: 200 + 100 = 300 prepaid, and 500 - 300 = 200 shows as outstanding.
            CSLogic.updateClientBalance(prepaid, 100);
            Assert.Equal(300, prepaid.prepaidAmount);
            Assert.Equal(200, prepaid.outstandingAmt);

            var tooMuch = new Transaction { chargeAmount = 800, transactionType = TransactionType.ChargedBill, transactionStatus = TransactionStatus.Charged };
            // 800 exceeds the 650 available, so the sale is refused, turned into a quote, and the
            // credit is left as it was.
            Assert.Equal("Insufficient credit", CSLogic.updateClientOnSale(charge, tooMuch));
            Assert.Equal(TransactionType.Quote, tooMuch.transactionType);
            Assert.Equal(650, charge.availableCredit);
            charge.overrideLimit = "Yes";
            // With the limit overridden the charge goes through and credit goes negative: 650 -
            // 800 = -150.
            Assert.Equal("done", CSLogic.updateClientOnSale(charge, new Transaction { chargeAmount = 800 }));
            Assert.Equal(-150, charge.availableCredit);

            Assert.True(CSLogic.isCreditCustomer(new Client { clientType = ClientType.COD }));
            Assert.False(CSLogic.isCreditCustomer(new Client { clientType = ClientType.LAYAWAY }));

            var stored = newClient("Dwayne");
            var bill = new Transaction { transactionType = TransactionType.ChargedBill, transactionStatus = TransactionStatus.Charged, grandTotal = 200 };
            // Cancelling a 200 bill hands the 200 back: available 1000 + 200 = 1200, outstanding 0
            // - 200 = -200.
            Assert.True(CSLogic.RefundCancelBill(bill, new ClientTransaction { clientId = stored.ClientId }, null, true));
            Assert.Equal("Yes", bill.cancelled);
            Assert.Equal(TransactionStatus.Cancelled, bill.transactionStatus);
            var after = ClientLogic.getClient(stored.ClientId);
            Assert.Equal(1200, after.availableCredit);
            Assert.Equal(-200, after.outstandingAmt);
        }
    }
}
