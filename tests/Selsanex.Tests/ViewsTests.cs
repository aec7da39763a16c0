using System;
using System.Linq;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic;
using Xunit;

namespace Selsanex.Tests
{
    [Collection("Database")]
    public class ViewsTests
    {
        private readonly DatabaseFixture fixture;

        public ViewsTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FreshDatabaseHasTheViews()
        {
            using (var db = fixture.Open())
            {
                var views = db.Database.SqlQuery<string>("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS").ToList();
                // The count is exact, so every view added to the schema must change this number.
                Assert.Equal(36, views.Count);
                Assert.Contains("ProductSaleView", views);
                Assert.Contains("ProductExport", views);
            }
        }

        [Fact]
        public void SalesTaxSumsTheMonthsSalesAndPurchasesPerRate()
        {
            // A fixed day inside the month that getSalesTax is asked for below.
            var march = new DateTime(2019, 3, 12);
            using (var db = fixture.Open())
            {
                int productId = AddProduct(db, "Tax Item", 0);
                var sale = new Transaction { transactionType = "Bill", orderDate = march, transactionDate = march };
                sale.UserTransactions.Add(new UserTransaction { username = "cashier" });
                sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = productId, gct = 15, sellingPrice = 100, sellingTax = 15 });
                // At rate 15, sales are 100 + 200 = 300 and tax is 15 + 30 = 45.
                sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = productId, gct = 15, sellingPrice = 200, sellingTax = 30 });
                db.Transactions.Add(sale);
                var po = new SupplierPurchaseOrder { poDateNow = march, status = "Received" };
                // The purchase side for the same rate is 80, with 12 tax.
                po.PurchaseOrderProducts.Add(new PurchaseOrderProduct { productId = productId, GCT = 15, SubTotal = 80, totalTax = 12 });
                db.SupplierPurchaseOrders.Add(po);
                db.SaveChanges();
            }

            // Single means this month must hold no other rate rows. Other tests must keep their
            // sales out of this month.
            var tax = Assert.Single(AccountsLogic.getSalesTax(2019, 3).Result);
            Assert.Equal(15m, tax.TaxRate);
            Assert.Equal(300m, tax.Sales);
            Assert.Equal(45m, tax.SalesTax);
            Assert.Equal(80m, tax.Purchases);
            Assert.Equal(12m, tax.PurchaseTax);
        }

        [Fact]
        public void SnapshotActivityFollowsTheDaysSales()
        {
            using (var db = fixture.Open())
            {
                int productId = AddProduct(db, "Snapshot Item", 10);
                db.InventorySnapshots.Add(new InventorySnapshot { SnapShotDate = DateTime.Today, ProductId = productId, Description = "Snapshot Item", Quantity = 10 });
                var sale = new Transaction { transactionType = "Bill", orderDate = DateTime.Now, transactionDate = DateTime.Now };
                sale.UserTransactions.Add(new UserTransaction { username = "cashier" });
                // Snapshot stock is 10 and 3 are sold today, so the end stock is 10 - 3 = 7.
                sale.ProductSaleTransactions.Add(new ProductSaleTransaction { productId = productId, quantityTendered = 3 });
                db.Transactions.Add(sale);
                db.SaveChanges();
            }

            // The date is passed as yyyy-MM-dd and the year as a string.
            var rows = SaleLogic.getSnapshotActivity(DateTime.Today.ToString("yyyy-MM-dd"), "Daily", DateTime.Today.Year.ToString());
            var row = Assert.Single(rows, r => r.Item == "Snapshot Item");
            Assert.Equal(DateTime.Today, row.StartingOn);
            Assert.Equal(10m, row.StartStock);
            Assert.Equal(3m, row.AmountSold);
            Assert.Equal(7m, row.EndStock);
        }

        /// <summary>
        /// Each call adds a new department and category. It uses the description as the barcode, so
        /// each test needs its own description.
        /// </summary>
        private static int AddProduct(SelsanexDb db, string description, decimal quantity)
        {
            var department = new Department { department1 = "Grocery" };
            var category = new Category { category1 = "Dry Goods" };
            department.Categories.Add(category);
            db.Departments.Add(department);
            db.SaveChanges();
            var product = new Product { description = description, barcode = description, quantity = quantity, categoryId = category.categoryId, Deleted = "No" };
            db.Products.Add(product);
            db.SaveChanges();
            return product.productId;
        }
    }
}
