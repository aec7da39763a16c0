using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared.Helpers;
using Selsanex.Shared.Logic;
using Selsanex.Shared.ViewModels;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class OnlineSalesTests
    {
        private readonly DatabaseFixture fixture;

        public OnlineSalesTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
            Settings.Default.FXRate = 1;
            Settings.Default.FXCurrency = "JMD";
            Settings.Default.ProductDiscount = "No";
            Settings.Default.ServiceCharge = 0;
            Settings.Default.UseInventorySaleLocation = false;
            Settings.Default.RemoveInventoryOnHold = false;
            Settings.Default.Notify = false;
            Settings.Default.HasAuthenticator = false;
        }

        private static Transaction stored(int transactionId)
        {
            using (var db = new Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale, true)))
                return db.Transactions.Include("ProductSaleTransactions").Include("UserTransactions").Include("ClientTransactions").Single(t => t.transactionId == transactionId);
        }

        private static int invoices(int transactionId)
        {
            using (var db = new Database.Context.SelsanexDb(logic.getConnection(DatabaseConnectionType.Sale, true)))
                return db.InvoiceTrackers.Count(i => i.transactionId == transactionId);
        }

        [Fact]
        public async Task OnlineOrderIsAQuoteUntilItsTendersCoverTheTotal()
        {
            Product jerk = SalesTests.newProduct("Online Jerk", 1000, 15, 20);
            string rep = "web" + DateTime.Now.Ticks;
            var order = new Order { SaleRep = rep, ClientName = "Ann Lee", BillingAddress = "1 Hope Rd", AccountNum = "A-9", InvoiceDate = new DateTime(2024, 5, 1, 12, 0, 0),
                TenderType = "Cash", AmountTendered = 0, SubTotal = 2000, TotalTax = 300, GrandTotal = 2300, InvoiceNote = "Ring bell" };
            order.OrderItems.Add(new OrderItem { ProductId = jerk.productId, Barcode = jerk.barcode, ItemDescription = "Online Jerk", AmountSold = 2, UnitPrice = 1000, TaxRate = 15, SubTotal = 2000, TotalTax = 300 });

            Assert.True(await MobileSales.addOnlineSales(order));
            Assert.NotEqual(0, order.TransactionId);
            Transaction quote = stored(order.TransactionId);
            Assert.Equal(TransactionType.Quote, quote.transactionType);
            Assert.Equal(TransactionStatus.Pending, quote.transactionStatus);
            Assert.Equal(2300, quote.grandTotal);
            Assert.Equal("CASH", quote.PaymentType);
            ProductSaleTransaction line = Assert.Single(quote.ProductSaleTransactions);
            Assert.Equal(new decimal?[] { 2, 2000, 300, 2300 }, new[] { line.quantityTendered, line.sellingPrice, line.sellingTax, line.sellingPriceTax });
            Assert.Equal(rep, Assert.Single(quote.UserTransactions).clerkName);
            Assert.Equal("1 Hope Rd", Assert.Single(quote.ClientTransactions).shippingAddress);
            user online = PayrollLogic.getUser(rep);
            Assert.Equal("Online Orders", online.firstname + " " + online.lastname);
            using (var db = fixture.Open(DatabaseConnectionType.Sale))
                Assert.Equal(order.TransactionId, db.Orders.Single(o => o.SaleRep == rep).TransactionId);

            order.AmountTendered = 1000;
            Assert.True(await MobileSales.addOnlineSales(order));
            Assert.Equal(TransactionStatus.Pending, stored(order.TransactionId).transactionStatus);
            Assert.Equal(TransactionType.Quote, stored(order.TransactionId).transactionType);
            Assert.Equal(0, invoices(order.TransactionId));

            order.AmountTendered = 2300;
            Assert.True(await MobileSales.addOnlineSales(order));
            Transaction bill = stored(order.TransactionId);
            Assert.Equal(TransactionType.Bill, bill.transactionType);
            Assert.Equal(TransactionStatus.Paid, bill.transactionStatus);
            Assert.Equal(2300, bill.cashTenderred);
            Assert.NotNull(bill.invoiceId);
            Assert.Equal(1, invoices(order.TransactionId));
            Assert.Equal("Yes", bill.Committed);
            Assert.Equal(18, logic.getProduct(jerk.productId).quantity);

            // A quote made with a part payment stays a quote when that payment is lowered
            var part = new Order { SaleRep = rep, ClientName = "Ann Lee", BillingAddress = "1 Hope Rd", InvoiceDate = new DateTime(2024, 5, 2, 12, 0, 0),
                TenderType = "Cash", AmountTendered = 1500, SubTotal = 2000, TotalTax = 300, GrandTotal = 2300 };
            part.OrderItems.Add(new OrderItem { ProductId = jerk.productId, Barcode = jerk.barcode, ItemDescription = "Online Jerk", AmountSold = 2, UnitPrice = 1000, TaxRate = 15, SubTotal = 2000, TotalTax = 300 });
            Assert.True(await MobileSales.addOnlineSales(part));
            part.AmountTendered = 1000;
            Assert.True(await MobileSales.addOnlineSales(part));
            Assert.Equal(TransactionStatus.Pending, stored(part.TransactionId).transactionStatus);
        }

        [Fact]
        public void GloriaFoodOrdersBecomeKitchenQuotesTotalledFromTheirLines()
        {
            Product patty = SalesTests.newProduct("Gloria Patty", 200, 15);
            string rep = "gloria" + DateTime.Now.Ticks;
            PayrollLogic.createUpdateUser(new user { username = rep, firstname = "Gloria", lastname = "Food" });
            var order = new Order { SaleRep = rep, ClientName = "Bob Gray", BillingAddress = "2 King St", DineType = "Delivery", InvoiceDate = new DateTime(2024, 5, 2, 18, 0, 0),
                TenderType = "Card", AmountTendered = 690, GrandTotal = 1 };
            order.OrderItems.Add(new OrderItem { ProductId = patty.productId, Barcode = patty.barcode, ItemDescription = "Gloria Patty", AmountSold = 3, UnitPrice = 200, TaxRate = 15, Kitchen = "Grill", Options = "Extra hot" });

            Transaction sale = Assert.Single(MobileSales.addGlobalFoodSales(new List<Order> { order }));
            Assert.Equal(sale.transactionId, order.TransactionId);
            Transaction saved = stored(sale.transactionId);
            Assert.Equal(TransactionType.Quote, saved.transactionType);
            Assert.Equal(TransactionStatus.Pending, saved.transactionStatus);
            Assert.Equal(new decimal?[] { 600, 90, 690, 690, 0 }, new[] { saved.subTotal, saved.totalTax, saved.grandTotal, saved.creditDebitTenderred, saved.billBalance });
            Assert.Null(saved.invoiceId);
            ProductSaleTransaction line = Assert.Single(saved.ProductSaleTransactions);
            Assert.Equal(new object[] { 3m, 690m, "Grill", "Extra hot", "No" }, new object[] { line.quantityTendered, line.sellingPriceTax, line.Kitchen, line.lineNote, line.sentToKitchen });
            Assert.Equal("Delivery", Assert.Single(saved.ClientTransactions).DineType);
            Assert.Equal(rep, Assert.Single(saved.UserTransactions).username);
        }

        private static TransactionViewModel delivery(Product product, string status, string rep)
        {
            var model = new TransactionViewModel();
            model.Transaction = new Invoice { SaleRep = rep, DeliveryRep = "Driver Dan", ClientName = "Cara Reid", BillingAddress = "3 Duke St", InvoiceDate = new DateTime(2024, 5, 3, 9, 0, 0),
                InvoiceNumber = "D-" + status, Status = status, TenderType = "Cash", AmountTendered = 460, SubTotal = 400, TotalTax = 60, GrandTotal = 460 };
            model.ProductSaleTransactions.Add(new ProductSale { ProductId = product.productId, barcode = product.barcode, ItemDescription = product.description, AmountSold = 2, UnitPrice = 200, TaxRate = 15, SubTotal = 400, TotalTax = 60 });
            return model;
        }

        [Fact]
        public void DeliverySaleIsAQuoteWhenPendingAndAnInvoicedBillOnceDelivered()
        {
            Product rum = SalesTests.newProduct("Delivery Rum", 200, 15);
            string rep = "driver" + DateTime.Now.Ticks;
            PayrollLogic.createUpdateUser(new user { username = rep, firstname = "Dan", lastname = "Driver" });

            TransactionViewModel pending = delivery(rum, TransactionStatus.Pending, rep);
            MobileSales.addDeliverySales(pending);
            Transaction quote = stored(pending.Transaction.TransactionId.Value);
            Assert.Equal(new object[] { TransactionType.Quote, TransactionStatus.Pending, 460m, null }, new object[] { quote.transactionType, quote.transactionStatus, quote.billBalance, quote.invoiceId });
            ProductSaleTransaction line = Assert.Single(quote.ProductSaleTransactions);
            Assert.Equal(new decimal?[] { 2, 400, 460, 100 }, new[] { line.quantityTendered, line.sellingPrice, line.sellingPriceTax, line.productCostPrice });

            var reopened = new TransactionViewModel();
            reopened.getDeliveryOrder(quote);
            Assert.Equal("Delivery Rum", Assert.Single(reopened.ProductSaleTransactions).ItemDescription);
            reopened.Transaction.TenderType = "Cash";
            reopened.Transaction.Status = TransactionStatus.Paid;
            reopened.Transaction.DeliveryStatus = true;
            MobileSales.addDeliverySales(reopened);
            Transaction bill = stored(quote.transactionId);
            Assert.Equal(new object[] { TransactionType.Bill, TransactionStatus.Paid, "Yes", "Delivered", 460m }, new object[] { bill.transactionType, bill.transactionStatus, bill.Committed, bill.deliveryStatus, bill.cashTenderred });
            Assert.NotNull(bill.invoiceId);

            TransactionViewModel paid = delivery(rum, "", rep);
            MobileSales.addDeliverySales(paid);
            Transaction sale = stored(paid.Transaction.TransactionId.Value);
            Assert.Equal(new object[] { TransactionStatus.Paid, "Yes", 0m, "CASH" }, new object[] { sale.transactionStatus, sale.Committed, sale.billBalance, sale.PaymentType });
            Assert.Equal(1, invoices(sale.transactionId));
            Assert.Single(sale.ProductSaleTransactions);
        }

        [Fact]
        public void DeliverySalesSentTogetherAreEachAnInvoicedBillWithTheirLines()
        {
            Product soup = SalesTests.newProduct("Delivery Soup", 200, 15);
            string rep = "batch" + DateTime.Now.Ticks;
            PayrollLogic.createUpdateUser(new user { username = rep, firstname = "Bea", lastname = "Batch" });
            TransactionViewModel first = delivery(soup, TransactionStatus.Paid, rep), second = delivery(soup, TransactionStatus.Paid, rep);
            second.Transaction.InvoiceNumber = "D-2";
            second.Transaction.TransactionId = 0;

            MobileSales.addDeliverySales(new List<TransactionViewModel> { first, second });
            using (var db = fixture.Open(DatabaseConnectionType.Sale))
            {
                List<Transaction> bills = db.Transactions.Include("ProductSaleTransactions").Include("UserTransactions").Where(t => t.OrderNumber == "D-Paid" || t.OrderNumber == "D-2").ToList();
                Assert.Equal(2, bills.Count);
                Assert.All(bills, b =>
                {
                    Assert.Equal(new object[] { TransactionType.Bill, TransactionStatus.Paid, "Yes", 460m }, new object[] { b.transactionType, b.transactionStatus, b.Committed, b.grandTotal });
                    Assert.NotNull(b.invoiceId);
                    Assert.Equal("Driver Dan", Assert.Single(b.UserTransactions).DelClerkName);
                    Assert.Equal(400m, Assert.Single(b.ProductSaleTransactions).sellingPrice);
                });
            }
        }

        [Fact]
        public void MobileInventoryIsATreeWithoutDeletedDepartments()
        {
            Product kept = SalesTests.newProduct("Mobile Kept", 100);
            Product gone = SalesTests.newProduct("Mobile Gone", 100);
            using (var db = fixture.Open(DatabaseConnectionType.Inventory))
            {
                db.Products.Include("Category.Department").Single(p => p.productId == gone.productId).Category.Department.Deleted = "Yes";
                db.SaveChanges();
                List<Product> products = db.Products.Include("Category.Department").Where(p => p.productId == kept.productId || p.productId == gone.productId).ToList();
                products.Add(new Product { description = " ", Category = products[0].Category });

                MobileDepartment store = Assert.Single(MobileHelper.getMobileInventory(products));
                Assert.Equal(kept.Category.Department.departmentId, store.departmentId);
                MobileCategory category = Assert.Single(store.Categories);
                Assert.Equal("Mobile Kept", Assert.Single(category.Products).description);
            }
        }
    }
}
