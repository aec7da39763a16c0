using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Logic.Connections;
using Selsanex.Shared;
using Selsanex.Shared.Logic;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class SalesTests
    {
        private readonly DatabaseFixture fixture;

        public SalesTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
            Settings.Default.FXRate = 1;
            Settings.Default.FXCurrency = "JMD";
            Settings.Default.ProductDiscount = "No";
            Settings.Default.UseInventorySaleLocation = false;
            Settings.Default.RemoveInventoryOnHold = false;
            Settings.Default.username = "cashier1";
            Settings.Default.UserId = 7;
            Settings.Default.SessionId = 0;
        }

        /// <summary>A product in a category and department of its own, saved through SelsanexDb.</summary>
        internal static Product newProduct(string description, decimal price, decimal gct = 15, decimal quantity = 50)
        {
            using (var db = new SelsanexDb(new SelsanexConnection().getConnection(DatabaseConnectionType.Inventory)))
            {
                var category = new Category { category1 = "Hardware", Deleted = "No", Department = new Department { department1 = "Store", Deleted = "No" } };
                var product = new Product { description = description, barcode = description, sellingPrice = price, costPrice = price / 2, GCT = gct, taxable = gct > 0 ? "Yes" : "No",
                    quantity = quantity, active = "Yes", discount = "Yes", mainUnit = "Each", Deleted = "No", Category = category };
                db.Products.Add(product);
                db.SaveChanges();
                return db.Products.Include("Category.Department").Include("ProductSaleUnits").Include("ProductLocations").Single(p => p.productId == product.productId);
            }
        }

        private static ProductSaleTransaction line(decimal price, decimal qty, decimal gct = 15)
        {
            return CSLogic.updateQuantityCosts(new ProductSaleTransaction { systemPrice = price, unitPrice = price, quantityTendered = qty, gct = gct, allowDiscount = "Yes", FXRate = 1 });
        }

        [Fact]
        public void CartAddsLinesInOrderWithModifiersAfterTheirParent()
        {
            var sale = new Transaction { FXCurrency = "JMD" };
            var cart = new ObservableCollection<ProductSaleTransaction>();
            var burger = newProduct("Burger", 100);
            burger.hasModifier = "Yes";
            var fries = newProduct("Fries", 40, 0);
            var first = CSLogic.populateSaleProduct(burger, cart, sale, null, new List<ProductSaleTransaction>());
            CSLogic.populateSaleProduct(fries, cart, sale, null, new List<ProductSaleTransaction>());
            Assert.Equal(new[] { "Burger", "Fries" }, cart.Select(s => s.description));
            Assert.Equal(115, first.sellingPriceTax);
            Assert.Equal(CSLogic.getSaleIndex(cart), CSLogic.getSaleIndex(cart.ToList()));
            Assert.Equal(CSLogic.getSaleIndex(new ObservableCollection<ProductSaleTransaction>()), CSLogic.getSaleIndex(new List<ProductSaleTransaction>()));

            var cheese = newProduct("Cheese", 20);
            cheese.modifierId = burger.productId;
            CSLogic.populateSaleProduct(cheese, cart, sale, first, new List<ProductSaleTransaction>());
            Assert.Equal(new[] { "Burger", "Cheese", "Fries" }, cart.Select(s => s.description));
            Assert.Equal(first.saleIndex, cart[1].parentSaleIndex);
            Assert.Equal(cart.Count, cart.Select(s => s.saleIndex).Distinct().Count());

            // Once the line before it is removed, a modifier still goes right after its parent
            var order = new ObservableCollection<ProductSaleTransaction>();
            CSLogic.populateSaleProduct(fries, order, sale, null, new List<ProductSaleTransaction>());
            var second = CSLogic.populateSaleProduct(burger, order, sale, null, new List<ProductSaleTransaction>());
            CSLogic.RemoveSaleItem(new List<ProductSaleTransaction> { order[0] }, order, new List<ProductSaleTransaction>());
            CSLogic.populateSaleProduct(cheese, order, sale, second, new List<ProductSaleTransaction>());
            Assert.Equal(new[] { "Burger", "Cheese" }, order.Select(s => s.description));
            Assert.Equal(second.saleIndex, order[1].parentSaleIndex);
            Assert.True(order[1].saleIndex > second.saleIndex);
        }

        [Fact]
        public void LinePricesFollowWholesaleBuyDownAndSaleOutRules()
        {
            var bricks = newProduct("Bricks", 100);
            using (var db = fixture.Open(DatabaseConnectionType.Inventory))
            {
                var p = db.Products.Find(bricks.productId);
                p.lvl1Quantity = 10; p.lvl1Price = 90; p.lvl2Quantity = 20; p.lvl2Price = 80;
                db.SaveChanges();
            }
            var wholesale = new ProductSaleTransaction { productId = bricks.productId, wholesale = "Y", systemPrice = 100, unitPrice = 100, quantityTendered = 12, gct = 0, FXRate = 1 };
            CSLogic.updateWholesaleCosts(wholesale);
            Assert.Equal(90, wholesale.unitPrice);

            var buyDown = new ProductSaleTransaction { buyDown = "Y", buyDownPrice = 70, buyDownBefore = 5, systemPrice = 100, unitPrice = 100, quantityTendered = 3, gct = 0, FXRate = 1 };
            CSLogic.updateBuyDownCosts(buyDown);
            Assert.Equal(70, buyDown.unitPrice);
            buyDown.quantityTendered = 6;
            CSLogic.updateBuyDownCosts(buyDown);
            Assert.Equal(100, buyDown.unitPrice);

            var saleOut = new ProductSaleTransaction { saleOut = "Y", saleOutPrice = 60, saleOutStartDate = DateTime.Today, saleOutEndDate = DateTime.Today.AddDays(1), systemPrice = 100, unitPrice = 100, quantityTendered = 1, gct = 0, FXRate = 1 };
            CSLogic.updateSaleOutCosts(saleOut);
            Assert.Equal(60, saleOut.unitPrice);
        }

        [Fact]
        public void DiscountsBogoAndLoyaltyReduceTheRightLines()
        {
            var cart = new ObservableCollection<ProductSaleTransaction> { line(100, 1), line(200, 1) };
            var bill = new Transaction { subTotal = 300, FXRate = 1 };
            CSLogic.calculateDiscount(cart, bill, true, false, false, 10);
            Assert.Equal(30, bill.totalDiscount);
            Settings.Default.ProductDiscount = "Yes";
            CSLogic.calculateDiscount(cart, bill, true, false, false, 10);
            Assert.Equal(new decimal?[] { 90, 180 }, cart.Select(s => s.unitPrice));
            Assert.Equal(new decimal?[] { 10, 20 }, cart.Select(s => s.discount));
            Settings.Default.ProductDiscount = "No";

            Settings.Default.BOGODiscPerc = 50;
            var pair = new List<ProductSaleTransaction> { line(100, 1, 0), line(40, 1, 0), line(30, 1, 0) };
            Assert.False(CSLogic.updateBOGODiscount(pair));
            Assert.Equal(new decimal?[] { 100, 20, 30 }, pair.Select(s => s.unitPrice));

            Settings.Default.LoyaltyThreshold = "100,5,50";
            var paid = new Transaction { cashTenderred = 300, change = 50 };
            Assert.Equal(12.5m, CSLogic.calculateLoyalty(paid, new List<ProductSaleTransaction> { line(200, 1, 0), line(100, 1, 0) }));
        }

        [Fact]
        public void TotalsCountEveryTenderTipAndServiceCharge()
        {
            var cart = new ObservableCollection<ProductSaleTransaction> { line(100, 2), line(50, 1, 0) };
            var sale = new Transaction { serviceCharge = 10, totalDiscount = 5, cashTenderred = 100, creditDebitTenderred = 50, chargeAmount = 20, tipAmount = 15, FXRate = 1 };
            CSLogic.calculateSubTotal(sale, cart);
            Assert.Equal(250, sale.subTotal);
            Assert.Equal(30, sale.totalTax);
            Assert.Equal(285, sale.grandTotal);
            Assert.Equal(130, sale.billBalance);
        }

        [Fact]
        public void CommitSavesTheSaleWithInvoiceLinesUserClientAndPostsStock()
        {
            Settings.Default.Role = new System.Collections.Specialized.StringCollection { "Cashier" };
            Settings.Default.DefaultSaleCust = "Walk In,Cash";
            var nails = newProduct("Nails", 100, quantity: 50);
            var paint = newProduct("Paint", 200, quantity: 20);
            var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, FXCurrency = "JMD", FXRate = 1 };
            var cart = new ObservableCollection<ProductSaleTransaction>();
            CSLogic.populateSaleProduct(nails, cart, sale, null, new List<ProductSaleTransaction>());
            CSLogic.populateSaleProduct(paint, cart, sale, null, new List<ProductSaleTransaction>());
            cart[0].quantityTendered = 3;
            CSLogic.updateQuantityCosts(cart[0]);
            CSLogic.calculateSubTotal(sale, cart);
            sale.cashTenderred = sale.grandTotal;

            Assert.True(CSLogic.commitSaleTransaction(sale));
            Assert.True(sale.invoiceId > 0);
            Assert.Equal(sale.transactionId, logic.GetInvoiceTracker(sale.invoiceId).transactionId);
            Assert.True(CSLogic.commitProductTransaction(cart, sale));
            CSLogic.commitUserTransaction(null, sale);
            Assert.True(CSLogic.commitClientTransaction(null, sale));
            Assert.True(SharedLogic.CommitSale(sale.transactionId).Result);

            Assert.Equal(2, logic.getProductSaleTrans(sale.transactionId).Count());
            Assert.Equal("cashier1", logic.getUserTrans(sale.transactionId).username);
            Assert.Equal("Customer" + sale.transactionId, logic.getClientTransaction(sale.transactionId).accountNum);
            Assert.Equal("Yes", logic.getTransaction(sale.transactionId).Committed);
            Assert.Equal(47, logic.getProduct(nails.productId).quantity);
            Assert.Equal(19, logic.getProduct(paint.productId).quantity);
            Assert.False(SharedLogic.CommitSale(sale.transactionId).Result);
            Assert.Equal(47, logic.getProduct(nails.productId).quantity);

            // A line with a one-letter description is saved too
            var second = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, FXCurrency = "JMD", FXRate = 1 };
            var one = new ObservableCollection<ProductSaleTransaction>();
            CSLogic.populateSaleProduct(newProduct("Q", 100), one, second, null, new List<ProductSaleTransaction>());
            CSLogic.calculateSubTotal(second, one);
            second.cashTenderred = second.grandTotal;
            Assert.True(CSLogic.commitSaleTransaction(second));
            Assert.True(CSLogic.commitProductTransaction(one, second));
            Assert.Equal("Q", Assert.Single(logic.getProductSaleTrans(second.transactionId)).description);
        }

        [Fact]
        public void StockPostsToEachProductsOwnLocationRow()
        {
            Settings.Default.UseInventorySaleLocation = true;
            var bolts = newProduct("Bolts", 10);
            var nuts = newProduct("Nuts", 5);
            using (var db = fixture.Open(DatabaseConnectionType.Inventory))
            {
                var front = db.InventoryLocations.Add(new InventoryLocation { InvLocation = "Front" });
                db.SaveChanges();
                Settings.Default.InventorySaleLocation = front.Id;
                db.ProductLocations.Add(new ProductLocation { ProductId = bolts.productId, LocationId = front.Id, LocationName = "Front", Quantity = 30 });
                db.ProductLocations.Add(new ProductLocation { ProductId = nuts.productId, LocationId = front.Id, LocationName = "Front", Quantity = 40 });
                db.SaveChanges();
            }
            var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, invoiceId = 1, cancelled = "No" };
            sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = bolts.productId, quantityTendered = 2, sellingUnit = "Each" });
            sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = nuts.productId, quantityTendered = 5, sellingUnit = "Each" });
            Assert.Equal("success", logic.createUpdateTransaction(sale));
            Assert.True(SharedLogic.CommitSale(sale.transactionId).Result);

            var lines = new List<ProductSaleTransaction> { new ProductSaleTransaction { productId = nuts.productId, quantityTendered = 1, sellingUnit = "Each" } };
            Assert.True(SharedLogic.ReturnSaleItems(lines));
            Settings.Default.UseInventorySaleLocation = false;
            using (var db = fixture.Open(DatabaseConnectionType.Inventory))
            {
                Assert.Equal(28, db.ProductLocations.Single(l => l.ProductId == bolts.productId).Quantity);
                Assert.Equal(36, db.ProductLocations.Single(l => l.ProductId == nuts.productId).Quantity);
            }
        }

        [Fact]
        public void RefundsCancellationsAndConsignmentReturnStock()
        {
            var tiles = newProduct("Tiles", 50, quantity: 100);
            using (var db = fixture.Open(DatabaseConnectionType.Inventory))
            {
                db.ProductSaleUnits.Add(new ProductSaleUnit { productId = tiles.productId, saleUnit = "Box", UnitQuantity = 10 });
                db.Products.Find(tiles.productId).caseQuantity = 1;
                db.SaveChanges();
            }
            var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, invoiceId = 5, cancelled = "No" };
            sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = tiles.productId, quantityTendered = 2, sellingUnit = "Box" });
            logic.createUpdateTransaction(sale);
            Assert.True(SharedLogic.CommitSale(sale.transactionId).Result);
            Assert.Equal(80, logic.getProduct(tiles.productId).quantity);

            var refund = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Refund, invoiceId = 6, cancelled = "No" };
            refund.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = tiles.productId, quantityTendered = -1, sellingUnit = "Box" });
            logic.createUpdateTransaction(refund);
            Assert.True(SharedLogic.CommitSale(refund.transactionId).Result);
            Assert.Equal(90, logic.getProduct(tiles.productId).quantity);

            var closed = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Refund, invoiceId = 7, cancelled = "Yes" };
            closed.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = tiles.productId, quantityTendered = -1, sellingUnit = "Box" });
            logic.createUpdateTransaction(closed);
            Assert.True(SharedLogic.ReturnSaleItems(closed.transactionId).Result);
            Assert.Equal(80, logic.getProduct(tiles.productId).quantity);

            var consign = new Transaction { transactionType = TransactionType.Consignment, transactionStatus = TransactionStatus.Pending, cancelled = "No" };
            consign.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = tiles.productId, quantityTendered = 3, sellingUnit = "Box" });
            logic.createUpdateTransaction(consign);
            Assert.True(SharedLogic.CommitSale(consign.transactionId).Result);
            Assert.Equal(50, logic.getProduct(tiles.productId).quantity);
            var kept = new ObservableCollection<ProductSaleTransaction>(logic.getProductSaleTrans(consign.transactionId).Select(s => new ProductSaleTransaction { productTransactionId = s.productTransactionId, quantityTendered = 1 }));
            Assert.True(CSLogic.returnConsignment(consign, kept));
            Assert.Equal(70, logic.getProduct(tiles.productId).quantity);

            // In delivery mode the delivered amount is taken in stock units too: one box of ten
            var delivered = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, invoiceId = 8, cancelled = "No" };
            delivered.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = tiles.productId, quantityTendered = 2, deliveryAmount = 1, sellingUnit = "Box" });
            logic.createUpdateTransaction(delivered);
            Assert.True(SharedLogic.CommitSale(delivered.transactionId, "Yes").Result);
            Assert.Equal(60, logic.getProduct(tiles.productId).quantity);
        }

        [Fact]
        public async System.Threading.Tasks.Task StockFallingBelowItsMinimumSendsTheLowStockNotice()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var received = ServicesTests.ReceiveMail(listener);
                Settings.Default.AlertEmail = new StringCollection();
                Settings.Default.AlertEmail.AddRange(new[] { "alerts@bmt.example", "pw", "127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port.ToString(), "false" });
                Settings.Default.NotifyEmail = "Stock|stock@bmt.example";
                Settings.Default.Notify = true;
                var rope = newProduct("Rope", 40, quantity: 10);
                using (var db = fixture.Open(DatabaseConnectionType.Inventory))
                {
                    db.Products.Find(rope.productId).MinQuantity = 5;
                    db.SaveChanges();
                }
                var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, invoiceId = 9, cancelled = "No" };
                sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = rope.productId, quantityTendered = 7, sellingUnit = "Each" });
                logic.createUpdateTransaction(sale);

                Assert.True(await SharedLogic.ReturnSaleItems(sale.transactionId));
                Assert.Equal(3, logic.getProduct(rope.productId).quantity);
                Assert.Same(received, await System.Threading.Tasks.Task.WhenAny(received, System.Threading.Tasks.Task.Delay(10000)));
                Assert.Equal("Items Low", received.Result.Subject);
                Assert.Equal("stock@bmt.example", received.Result.To.Mailboxes.Single().Address);
            }
            finally
            {
                Settings.Default.Notify = false;
                listener.Stop();
            }
        }

        [Fact]
        public void RefundsAreCheckedAgainstWhatWasSoldAndEarlierRefundsAndGiveCreditNotes()
        {
            int hose = newProduct("Hose", 100).productId;
            var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, cancelled = "No" };
            sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = hose, saleIndex = 0, quantityTendered = 5, description = "Hose" });
            logic.createUpdateTransaction(sale);
            var earlier = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Refund, cancelled = "No" };
            earlier.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = hose, saleIndex = 0, quantityTendered = -2, description = "Hose" });
            logic.createUpdateTransaction(earlier);
            Assert.True(CSLogic.validateRefund(sale, new ObservableCollection<ProductSaleTransaction> { new ProductSaleTransaction { productId = hose, saleIndex = 0, quantityTendered = 4 } }));
            Assert.Equal("success", logic.createUpdateRefundTransaction(new RefundTransaction { billTransactionId = sale.transactionId, refundTransactionId = earlier.transactionId, refundAmount = 200, refundDate = DateTime.Now }));
            Assert.Single(logic.getRefund(sale.transactionId));
            var asked = new ObservableCollection<ProductSaleTransaction> { new ProductSaleTransaction { productId = hose, saleIndex = 0, quantityTendered = 4, description = "Hose" } };
            Assert.False(CSLogic.validateRefund(sale, asked));
            asked[0].quantityTendered = 3;
            Assert.True(CSLogic.validateRefund(sale, asked));

            var client = new Client { firstname = "Neville", lastname = "Grant", accountnum = "NG1", clientType = ClientType.CHARGE, Deleted = "No" };
            ClientLogic.createUpdateClient(client);
            Assert.True(CSLogic.addCreditNote(sale, client, asked, 300));
            var note = ClientLogic.getClientCreditHistory(client.ClientId).Single();
            Assert.Equal(300, note.adjustedAmount);
            var noteSale = logic.getClientTransaction(note.TransactionId);
            Assert.Equal("Unused", noteSale.paymentStatus);
            Assert.Equal(TransactionType.CreditNote, logic.getTransaction(note.TransactionId).transactionType);

            // Earlier refunds are added up: with 2 and 2 of the 5 refunded, 2 more is too many
            var second = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Refund, cancelled = "No" };
            second.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = hose, saleIndex = 0, quantityTendered = -2, description = "Hose" });
            logic.createUpdateTransaction(second);
            Assert.Equal("success", logic.createUpdateRefundTransaction(new RefundTransaction { billTransactionId = sale.transactionId, refundTransactionId = second.transactionId, refundAmount = 200, refundDate = DateTime.Now }));
            asked[0].quantityTendered = 2;
            Assert.False(CSLogic.validateRefund(sale, asked));
        }

        [Fact]
        public void InvoiceNumbersGoOnlyToBilledRefundedOrPaidSales()
        {
            var quote = new Transaction { transactionType = TransactionType.Quote, transactionStatus = TransactionStatus.Pending, cancelled = "No" };
            logic.createUpdateTransaction(quote);
            Assert.Equal(0, logic.newInvoiceId(quote));
            var cancelled = new Transaction { transactionType = "Charged Bill", transactionStatus = TransactionStatus.Charged, cancelled = "Yes" };
            logic.createUpdateTransaction(cancelled);
            Assert.Equal(0, logic.newInvoiceId(cancelled));
            var first = new Transaction { transactionType = "bill", transactionStatus = TransactionStatus.Charged, cancelled = "No" };
            logic.createUpdateTransaction(first);
            var second = new Transaction { transactionType = TransactionType.Quote, transactionStatus = TransactionStatus.Paid, cancelled = "No" };
            logic.createUpdateTransaction(second);
            int? a = logic.newInvoiceId(first), b = logic.newInvoiceId(second);
            Assert.True(b > a && a > 0);
            Assert.Equal(b, logic.getTransaction(second.transactionId).invoiceId);
        }

        [Fact]
        public void SessionsCashDrawAndCloseOut()
        {
            int userId;
            using (var db = fixture.Open())
            {
                var cashier = db.users.Add(new user { username = "cashier1", firstname = "Carl", lastname = "Shaw", Deleted = "No" });
                db.SaveChanges();
                userId = cashier.userId;
            }
            Settings.Default.UserId = userId;
            var session = new UserSaleSession { userId = userId, sessionDate = DateTime.Now, SessionDay = DateTime.Today, SessionStart = DateTime.Now, isClosed = "No" };
            string id = logic.createUpdateUserSession(session);
            Assert.Equal(session.sessionId.ToString(), id);
            Assert.Single(logic.getUnclosedSession(userId));
            Settings.Default.SessionId = session.sessionId;

            CSLogic.updateCashDraw("Sale", null, new Transaction { cashTenderred = 500, change = 100, creditDebitTenderred = 250 }, null);
            var draw = waitForDraw(session.sessionId, d => d.TotalCash == 400);
            Assert.Equal(250, draw.TotalDebitCredit);
            CSLogic.updateCashDraw("Pay", null, new Transaction { grandTotal = 50 }, null);
            draw = waitForDraw(session.sessionId, d => d.PaidOutAmount == -50);
            CSLogic.updateCashDraw("Drop", null, new Transaction { grandTotal = 200 }, null);
            draw = waitForDraw(session.sessionId, d => d.DropAmount == -200);
            Assert.Equal(150, draw.TotalCash);

            var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, cashTenderred = 400, grandTotal = 400, invoiceId = 1, cancelled = "No",
                transactionDate = DateTime.Today, orderDate = DateTime.Now, sessionId = session.sessionId };
            logic.createUpdateTransaction(sale);
            logic.createUpdateUserTransaction(new UserTransaction { transactionId = sale.transactionId, userId = userId, username = "cashier1" });
            Assert.NotEmpty(logic.getCloseOutReport(DateTime.Today, DateTime.Today));

            session.isClosed = "Yes";
            logic.createUpdateUserSession(session);
            Assert.Single(logic.getClosedSession(userId));
        }

        private static CashDraw waitForDraw(int sessionId, Func<CashDraw, bool> done)
        {
            CashDraw draw = null;
            for (int i = 0; i < 50 && (draw == null || !done(draw)); i++)
            {
                System.Threading.Thread.Sleep(100);
                draw = logic.getCashDraw(sessionId);
            }
            Assert.True(done(draw));
            return draw;
        }

        [Fact]
        public void CommissionPeriodsAreReadExactlyInsideARangeOrByMonth()
        {
            DateTime start = new DateTime(DateTime.Today.Year, 3, 1), end = new DateTime(DateTime.Today.Year, 3, 31);
            using (var db = fixture.Open(DatabaseConnectionType.Sale))
            {
                db.SaleRepCommissions.Add(new SaleRepCommission { startDate = start, endDate = end, Month = "March", Year = start.Year, repUsername = "rep1", commission = 120 });
                db.SaleRepCommissions.Add(new SaleRepCommission { startDate = start.AddDays(20), endDate = end.AddDays(20), Month = "April", Year = start.Year, repUsername = "rep1", commission = 80 });
                db.SaveChanges();
            }
            Assert.Equal(120, Assert.Single(logic.getCommission(start, end)).commission);
            Assert.Single(logic.getCommissionReport(start, end.AddDays(1)));
            Assert.Single(logic.getCommission("April"));
        }

        #region Sales-rep commission (generateCommission)

        /// <summary>A rep (a user with one role) and paid sales of theirs, committed as the till commits them.</summary>
        private static void repSales(string name, string role, params decimal[] subTotals)
        {
            var rep = new user { username = name, firstname = name, lastname = "Rep", Deleted = "No" };
            Assert.Equal("success", PayrollLogic.createUpdateUser(rep));
            Assert.Equal("success", PayrollLogic.createUpdateUser(new UserRole { userId = rep.userId, role = role, Deleted = "No" }));
            Settings.Default.username = name;
            Settings.Default.UserId = rep.userId;
            Settings.Default.Role = new StringCollection { role };
            foreach (decimal subTotal in subTotals)
            {
                var sale = new Transaction { transactionType = TransactionType.Bill, transactionStatus = TransactionStatus.Paid, subTotal = subTotal, totalTax = subTotal * 0.15m, grandTotal = subTotal * 1.15m };
                Assert.True(CSLogic.commitSaleTransaction(sale));
                CSLogic.commitUserTransaction(null, sale);
            }
        }

        [Fact]
        public void CommissionIsGeneratedForEachRepAtTheLatestRateOfTheirType()
        {
            DateTime today = DateTime.Today;
            using (fixture.OwnStore("Commission"))
            {
                repSales("ann", "Cashier", 1000);
                repSales("bob", "Clerk", 400, 600);
                Assert.True(logic.createUpdateCommission(new commissionRate { repType = "Cashier", rate = 2, dateChanged = today.AddDays(-30) }));
                Assert.True(logic.createUpdateCommission(new commissionRate { repType = "Cashier", rate = 5, dateChanged = today.AddDays(-1) }));
                Assert.True(logic.createUpdateCommission(new commissionRate { repType = "Clerk", rate = 10, dateChanged = today.AddDays(-1) }));
                Settings.Default.isSideA = true;
                Assert.True(logic.generateCommission(today, today));
                Assert.True(logic.generateCommission(today, today));
                Settings.Default.isSideA = false;

                var rows = logic.getCommissionReport(today, today).OrderBy(r => r.repUsername).ToList();
                Assert.Equal(new[] { "ann", "bob" }, rows.Select(r => r.repUsername));
                Assert.Equal(new[] { "Cashier", "Clerk" }, rows.Select(r => r.repType));
                Assert.Equal(new decimal?[] { 1000, 1000 }, rows.Select(r => r.subtotal));
                Assert.Equal(new decimal?[] { 1150, 1150 }, rows.Select(r => r.grandTotal));
                Assert.Equal(new decimal?[] { 50, 100 }, rows.Select(r => r.commission));
                Assert.Equal(today.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture), rows[0].Month);
                Assert.Equal((today.Month + 2) / 3, rows[0].Quarter);
            }
        }

        [Fact]
        public void OffSideATheCommissionIsMadeInSaleDbA()
        {
            using (var master = new SqlConnection(Regex.Replace(Settings.Default.SelsanexDb, "Initial Catalog=[^;]*", "Initial Catalog=master")))
            {
                master.Open();
                new SqlCommand("IF DB_ID('saledbA') IS NOT NULL DROP DATABASE saledbA", master).ExecuteNonQuery();
            }
            using (fixture.NamedStore("saledbA"))
                repSales("cyd", "Clerk", 200);
            Settings.Default.isSideA = false;
            Assert.True(logic.generateCommission(DateTime.Today, DateTime.Today));
            using (fixture.NamedStore("saledbA"))
                Assert.Equal("cyd", Assert.Single(logic.getCommissionReport(DateTime.Today, DateTime.Today)).repUsername);
        }

        #endregion
    }
}
