using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Xunit;

namespace Selsanex.Tests
{
    /// <summary>Inventory jobs of 003 (products, stock, transfers, import/export; purchase orders) on the stand-in.</summary>
    [Collection("Database")]
    public class InventoryTests
    {
        private readonly DatabaseFixture fixture;

        public InventoryTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
            Settings.Default.MultiBranch = false;
            Settings.Default.SyncBranches = false;
        }

        /// <summary>A product on a new department, category and supplier, saved as the inventory windows save them.</summary>
        private Product NewProduct(string name, decimal? shelf = 0m, decimal? backroom = 0m)
        {
            var department = new Department { department1 = name + " Dept", Deleted = "No" };
            Assert.Equal("success", InventoryLogic.createUpdateDepartment(department));
            var category = new Category { category1 = name + " Cat", departmentId = department.departmentId, Deleted = "No" };
            Assert.Equal("success", InventoryLogic.createUpdateCategory(category));
            var supplier = new Supplier { supplierName = name + " Supplies" };
            Assert.Equal("success", logic.createUpdateSupplier(supplier));
            var product = new Product { barcode = name.ToUpper() + "-1", description = name, categoryId = category.categoryId, supplierId = supplier.supplierId,
                quantity = shelf, totalBackroom = backroom, totalWarehouseQuantity = 0m, sellingPrice = 100m, priceExcludeGCT = 87m, GCT = 15m, taxable = "Yes", costPrice = 60m };
            Assert.Equal("success", InventoryLogic.createUpdateProduct(product));
            return product;
        }

        [Fact]
        public void CatalogueKeepsUnitsBarcodesModifiersIngredientsSimilarAndSuppliers()
        {
            var soda = NewProduct("Soda");
            var juice = NewProduct("Juice");

            Assert.True(logic.createUpdateProductSaleUnit("Case", 24, "Case", 2200m, soda.productId) > 0);
            Assert.Equal(24, logic.getAllSaleUnit(soda.productId, "Case").UnitQuantity);
            InventoryLogic.createUpdateProductBarcode(new List<ProductBarcode> { new ProductBarcode { Barcode = "SODA-CASE", BarcodeDescription = "Case", ProductId = soda.productId } });
            var byCase = InventoryLogic.getProductByBarcode("SODA-CASE");
            Assert.Equal(soda.productId, byCase.productId);
            Assert.Equal("Soda-Case", byCase.description);
            InventoryLogic.createUpdateProductModifier(new List<ProductModifier> { new ProductModifier { productId = soda.productId, modifierId = juice.productId, modifierDescription = "Juice" } });
            Assert.True(logic.createUpdateProductIngredient(new ProductIngredient { productId = soda.productId, ingredientId = juice.productId, quantity = 2m, ingredientDescription = "Juice" }));
            Assert.Equal(2m, Assert.Single(logic.getIngredient(soda.productId)).quantity);
            // An ingredient or location under an id that is not stored is reported as not saved
            Assert.False(logic.createUpdateProductIngredient(new ProductIngredient { Id = int.MaxValue, productId = soda.productId, quantity = 1m }));
            Assert.False(logic.createUpdateProductLocation(new List<ProductLocation> { new ProductLocation { Id = int.MaxValue, ProductId = soda.productId, Quantity = 1m } }));
            Assert.Equal("success", logic.createUpdateSimilarProduct(new ProductSimilarTo { productId = soda.productId, similaryProductId = juice.productId, similarProductName = "Juice", Deleted = "No" }));
            Assert.Equal(juice.productId, Assert.Single(logic.getProductSimilarTo(soda.productId)).similaryProductId);
            Assert.Equal("success", logic.createUpdateProductSupplier(new ProductSupplier { productId = soda.productId, supplierId = juice.supplierId, cost = 55m, mainSupplier = "No", Deleted = "No" }));
            Assert.Equal(55m, logic.getProductSupplier(soda.productId, juice.supplierId).cost);
            Assert.Equal("Soda Cat", logic.getProductCategory(soda.productId).category1);
            Assert.Equal("Soda Dept", InventoryLogic.getDepartment(soda.categoryId).department1);
        }

        [Fact]
        public void PricesAndCategoryDiscountFollowTheirRules()
        {
            var rice = NewProduct("Rice");
            logic.UpdateProductPrice(rice.productId, 200m);
            // UpdateProductPrice is async void: wait for its save.
            for (int i = 0; i < 50 && logic.getProduct(rice.productId).PriceIncGCT != 230m; i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(230m, logic.getProduct(rice.productId).PriceIncGCT);

            Settings.Default.CategoryDiscount = "No";
            var category = logic.getProductCategory(rice.productId);
            category.discount = 10m;
            Assert.Equal("success", InventoryLogic.createUpdateCategory(category));
            Assert.Equal(10m, logic.getProduct(rice.productId).maxDiscount);
        }

        [Fact]
        public void CsvImportStagesRowsAndLoadsThemAsProducts()
        {
            Settings.Default.gct = 15m;
            string file = Path.Combine(Path.GetTempPath(), "import" + Guid.NewGuid().ToString("N") + ".csv");
            string[] levels = { "one", "two", "three", "four", "five", "six" };
            string header = "department,category,barcode,itemid,description,mainunit,unitcase,quantity,sellingprice,priceexgct,taxable,supplier,cost,"
                + string.Join(",", levels.Select(l => "level" + l + ",level" + l + "quantity,level" + l + "discounttype,level" + l + "discount,level" + l + "price"))
                + ",wholesaleprice,shelf1,shelf2,shelf3";
            string row = " pantry ,Canned Fish,,MK1,Mackerel,Each,12,40,230,200,yes,Ocean Foods,150," + string.Concat(Enumerable.Repeat(",,,,,", 6)) + ",,,";
            File.WriteAllLines(file, new[] { header, row });
            try
            {
                Assert.True(InventoryLogic.ImportInventory(file));
            }
            finally
            {
                File.Delete(file);
            }

            var staged = InventoryLogic.getImport().Single(p => p.description == "Mackerel");
            Assert.Equal(40m, staged.quantity);
            Assert.Equal("success", InventoryLogic.loadImport(staged));
            Assert.DoesNotContain(InventoryLogic.getImport(), p => p.productImportId == staged.productImportId);

            using (var db = fixture.Open())
            {
                var product = db.Products.Include("Category.Department").Single(p => p.description == "Mackerel");
                Assert.Equal(8, product.barcode.Length);
                Assert.Equal(1, product.caseQuantity);
                Assert.Equal(15m, product.GCT);
                Assert.Equal("CANNED FISH", product.Category.category1);
                Assert.Equal("PANTRY", product.Category.Department.department1);
                var link = db.ProductSuppliers.Single(s => s.productId == product.productId);
                Assert.Equal(150m, link.totalCost);
                Assert.Equal("Ocean Foods", db.Suppliers.Single(s => s.supplierId == link.supplierId).supplierName);
            }
        }

        [Fact]
        public void ExportListsEachProductInTheImportLayout()
        {
            var peas = NewProduct("Peas", shelf: 5m);
            var row = InventoryLogic.exportExcel().Single(r => r[0] == peas.productId.ToString());
            Assert.Equal(new[] { "Peas Dept", "Peas Cat", "PEAS-1", "", "Peas" }, row.Skip(1).Take(5));
            Assert.Equal(5m, decimal.Parse(row[8]));
            Assert.Equal("Peas Supplies", row[12]);
            Assert.Equal(60m, decimal.Parse(row[13]));
            Assert.Equal(300m, decimal.Parse(row[16]));
            Assert.Equal(47, row.Count);
        }

        [Fact]
        public void SecondProductWithTheSameBarcodeIsRefused()
        {
            var ackee = NewProduct("Ackee");
            Assert.Equal("Barcode Already Used", InventoryLogic.createUpdateProduct(new Product { barcode = ackee.barcode, description = "Other Ackee" }));
            Assert.Equal("success", InventoryLogic.createUpdateProduct(new Product { barcode = "ACKEE-2", description = "Other Ackee" }));
        }

        [Fact]
        public void StockCountIsCommittedIntoItsLocation()
        {
            var flour = NewProduct("Flour", shelf: 5m);
            var count = new UserStockCount { stockCountName = "Monthly", countStatus = "Assigned", dateAssigned = DateTime.Now, Deleted = "No" };
            Assert.Equal("success", logic.createUpdateStockCount(count));
            var line = new StockCount { userStockCountId = count.userStockCountId, productId = flour.productId, LocationName = "Backroom", totalQuantity = 0m, totalUserCount = 12m, Deleted = "No" };
            Assert.Equal("success", logic.createUpdateStockCount(line));
            Assert.Equal(12m, Assert.Single(logic.getStockCount(count.userStockCountId)).totalUserCount);

            Assert.Equal("success", logic.commitStockCount(line));
            var counted = logic.getProduct(flour.productId);
            Assert.Equal(12m, counted.totalBackroom);
            Assert.Equal(5m, counted.quantity);
        }

        [Fact]
        public void TransferCommitMovesStockLessShrinkageAndCancelRestoresIt()
        {
            var sugar = NewProduct("Sugar", shelf: 2m, backroom: 10m);
            var transfer = new UserProductTransfer { transferStatus = "Committed", dateTransferred = DateTime.Now, Deleted = "No", createdbyUserId = 7 };
            Assert.True(logic.createUpdateTransfer(transfer));
            Assert.Equal("success", logic.createUpdateTransfer(new ProductTransfer { transferId = transfer.transferId, productId = sugar.productId, barcode = sugar.barcode,
                quantityTransferred = 6m, trasferredFrom = "Backroom", trasferredTo = "Shelf", Shrinkage = 1m, Deleted = "No" }));
            Assert.Single(InventoryLogic.getTransferRequest(7));

            Assert.True(InventoryLogic.commitTransfer(transfer));
            var moved = logic.getProduct(sugar.productId);
            Assert.Equal(4m, moved.totalBackroom);
            Assert.Equal(7m, moved.quantity);

            transfer.transferStatus = "Cancelled";
            Assert.True(InventoryLogic.commitTransfer(transfer));
            var restored = logic.getProduct(sugar.productId);
            Assert.Equal(10m, restored.totalBackroom);
            Assert.Equal(2m, restored.quantity);

            // An empty backroom receives the stock
            var tea = NewProduct("Tea", shelf: 5m, backroom: null);
            var toBackroom = new UserProductTransfer { transferStatus = "Committed", dateTransferred = DateTime.Now, Deleted = "No", createdbyUserId = 8 };
            Assert.True(logic.createUpdateTransfer(toBackroom));
            Assert.Equal("success", logic.createUpdateTransfer(new ProductTransfer { transferId = toBackroom.transferId, productId = tea.productId, barcode = tea.barcode,
                quantityTransferred = 3m, trasferredFrom = "Shelf", trasferredTo = "Backroom", Deleted = "No" }));
            Assert.True(InventoryLogic.commitTransfer(toBackroom));
            Assert.Equal(new decimal?[] { 2m, 3m }, new[] { logic.getProduct(tea.productId).quantity, logic.getProduct(tea.productId).totalBackroom });
        }

        [Fact]
        public void TransferProductMovesBetweenBuiltInLocationsCountingNullAsZero()
        {
            var salt = NewProduct("Salt", shelf: 3m, backroom: null);
            InventoryLogic.TransferProduct(new ProductTransfer { productId = salt.productId, quantityTransferred = 2m, trasferredFrom = "Shelf", trasferredTo = "Backroom" });
            var moved = logic.getProduct(salt.productId);
            Assert.Equal(1m, moved.quantity);
            Assert.Equal(2m, moved.totalBackroom);
        }

        [Fact]
        public void PurchaseOrderWithLinesNotesAndTemplateIsReceivedIntoStock()
        {
            var oil = NewProduct("Oil", shelf: 1m);
            var po = new SupplierPurchaseOrder { supplierId = oil.supplierId, poNumber = "PO-1", status = "Open", updatedLocation = "Shelf", orderDate = DateTime.Today, subtotal = 500m, otherCharges = 25m, total = 525m, Deleted = "No" };
            Assert.Equal("success", logic.createUpdateSupplierPurchaseOrder(po));
            Assert.Equal("success", logic.createUpdatePurchaseOrderProduct(new List<PurchaseOrderProduct> {
                new PurchaseOrderProduct { purchaseOrderId = po.purchaseOrderId, productId = oil.productId, orderQty = 10m, receivedQty = 0m, costPrice = 50m, markupPercentage = 20m, Deleted = "No" } }));
            Assert.Equal("success", logic.createUpdatePONote(new PurchaseOrderNote { purchaseOrderId = po.purchaseOrderId, supplierId = oil.supplierId, noteType = "Credit Note" }));
            Assert.Single(logic.getPONote(po.purchaseOrderId, "CREDIT NOTE"));
            Assert.Single(logic.getPONote(oil.supplierId));
            Assert.True(logic.createUpdatePurchaseOrderTemplate(new List<PurchaseOrderTemplate> { new PurchaseOrderTemplate { supplierId = oil.supplierId } }));
            Assert.True(logic.createUpdatePurchaseOrderTemplate(new List<PurchaseOrderTemplate> { new PurchaseOrderTemplate { supplierId = oil.supplierId } }));
            Assert.Single(logic.getPOTemplate(oil.supplierId.Value));

            InventoryLogic.commitPOToInventory(po);
            var received = logic.getProduct(oil.productId);
            Assert.Equal(11m, received.quantity);
            Assert.Equal(50m, received.costPrice);
            Assert.Equal(20m, received.markup);
            var stored = logic.getSupplierPO(po.purchaseOrderId);
            Assert.Equal("Yes", stored.InventoryCommit);
            Assert.Equal(525m, stored.total);
        }
        [Fact]
        public void DamagedGoodsShowInProductActivity()
        {
            // Recorded through 001's logic (003 has no damaged-goods writer); listed newest first.
            var eggs = NewProduct("Eggs", shelf: 30m);
            Selsanex.CloudPayroll.logic.createUpdatedDamage(new DamagedProduct { productId = eggs.productId, amount = 4m, EntryType = "Damage", EntryLocation = "Shelf", ItemDescription = "Eggs", reportedBy = "jbrown", dateReported = DateTime.Now, dateCode = 20240102, timeCode = 900 });
            Selsanex.CloudPayroll.logic.createUpdatedDamage(new DamagedProduct { productId = eggs.productId, amount = 1m, EntryType = "Expired", dateCode = 20240102, timeCode = 1700 });
            Assert.Equal(new[] { "Expired", "Damage" }, Selsanex.CloudPayroll.logic.getDamagedProduct(eggs.productId).Select(d => d.EntryType));
            var activity = Assert.Single(logic.getProductActivity(eggs.productId, DateTime.Today.AddDays(-1), DateTime.Today));
            Assert.Equal("Damage in Shelf", activity.activity);
            Assert.Equal("4", activity.value.TrimEnd('0').TrimEnd('.'));
        }

        [Fact]
        public async System.Threading.Tasks.Task SnapshotKeepsOneRowPerProductForToday()
        {
            var jam = NewProduct("Jam", shelf: 8m);
            NewProduct("Honey", shelf: 3m);
            Assert.True(await Selsanex.CloudPayroll.logic.TakeInventorySnapshot());
            Assert.True(await Selsanex.CloudPayroll.logic.TakeInventorySnapshot());
            using (var db = fixture.Open())
            {
                var row = Assert.Single(db.InventorySnapshots.Where(s => s.ProductId == jam.productId));
                Assert.Equal(new object[] { DateTime.Today, "Jam Dept", "Jam Cat", 8m }, new object[] { row.SnapShotDate, row.Department, row.Category, row.Quantity });
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task PayablesListUnpaidBillsInTheirDateRange()
        {
            Assert.True(logic.createUpdateExpense(new Expense { vendor = "Ocean Foods", amount = 300m, balance = 300m, dateReceived = DateTime.Today.AddDays(-40), dateDue = DateTime.Today.AddDays(-40), paymentStatus = "Unpaid" }));
            Assert.True(logic.createUpdateExpense(new Expense { vendor = "Ocean Foods", amount = 50m, balance = 0m, dateReceived = DateTime.Today, paymentStatus = "Paid" }));
            Assert.Single(await AccountsLogic.getPayables(DateTime.Today.AddDays(-41), DateTime.Today));
        }

        [Fact]
        public async System.Threading.Tasks.Task PopularItemsRankRecentSales()
        {
            // The ranking reads every sale of the store, and one line without a barcode empties it: a store of its own.
            using (fixture.OwnStore("Popular"))
                await PopularItemsOfTheStore();
        }

        private async System.Threading.Tasks.Task PopularItemsOfTheStore()
        {
            var cake = NewProduct("Cake");
            using (var db = fixture.Open())
            {
                var sale = new Transaction { transactionType = "Sale", transactionStatus = "Paid", transactionDate = DateTime.Now, orderDate = DateTime.Now, Deleted = "No" };
                db.Transactions.Add(sale);
                db.SaveChanges();
                db.UserTransactions.Add(new UserTransaction { transactionId = sale.transactionId, username = "cashier" });
                db.ProductSaleTransactions.Add(new ProductSaleTransaction { transactionId = sale.transactionId, productId = cake.productId, barcode = cake.barcode, description = "Cake", quantityTendered = 5m });
                db.SaveChanges();
            }
            var item = (await logic.getPopularItems()).Single(i => i.productId == cake.productId);
            Assert.Equal(5m, item.total);
        }

        [Fact]
        public void BranchesListedInTheSettingsTakeNewAndChangedProductsKeepingTheOldPrice()
        {
            // The setting is "name,server": the branch server carries no port, so the stand-in's browser gives it (host\NORTH: database NORTH_<name>).
            string branchServer = (Environment.GetEnvironmentVariable("SELSANEX_TEST_SERVER") ?? "127.0.0.1").Split(',')[0] + "\\NORTH";
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(Settings.Default.SelsanexDb);
            builder.InitialCatalog = "NORTH_" + builder.InitialCatalog;
            Product Copy() { using (var branchDb = new Selsanex.Database.Context.SelsanexDb(builder.ConnectionString)) return branchDb.Products.FirstOrDefault(p => p.barcode == "PEAR-1"); }
            Copy();
            Assert.Equal("success", localConfig.createUpdateSystemSetting(new Selsanex.Database.SystemSettings { settingsName = "Company Branch", settingsDescription = "North," + branchServer }));
            Settings.Default.SyncBranches = Settings.Default.MultiBranch = true;
            try
            {
                var pear = NewProduct("Pear");
                for (int i = 0; i < 100 && Copy() == null; i++) System.Threading.Thread.Sleep(100);
                pear.sellingPrice = 120m;
                Assert.Equal("success", InventoryLogic.createUpdateProduct(pear));
                for (int i = 0; i < 100 && Copy().sellingPrice != 120m; i++) System.Threading.Thread.Sleep(100);
                Assert.Equal(new decimal?[] { 120m, 100m }, new[] { Copy().sellingPrice, Copy().prevSellingPrice });

                // A category new to the branch takes the branch's department of the same name
                string Placed() { using (var branchDb = new Selsanex.Database.Context.SelsanexDb(builder.ConnectionString)) return branchDb.Products.Where(p => p.barcode == "PEAR-1").Select(p => p.Category.category1 + "/" + p.Category.Department.department1).FirstOrDefault(); }
                var ripe = new Category { category1 = "Ripe Pear Cat", departmentId = InventoryLogic.getDepartment(pear.categoryId).departmentId, Deleted = "No" };
                Assert.Equal("success", InventoryLogic.createUpdateCategory(ripe));
                pear.categoryId = ripe.categoryId;
                Assert.Equal("success", InventoryLogic.createUpdateProduct(pear));
                for (int i = 0; i < 100 && Placed() != "Ripe Pear Cat/Pear Dept"; i++) System.Threading.Thread.Sleep(100);
                Assert.Equal("Ripe Pear Cat/Pear Dept", Placed());
            }
            finally
            {
                Settings.Default.SyncBranches = Settings.Default.MultiBranch = false;
            }
        }

        [Fact]
        public void BranchGetsProductsWithItsOwnCatalogueIdsAndTransfersByBarcode()
        {
            string server = Environment.GetEnvironmentVariable("SELSANEX_TEST_SERVER") ?? "127.0.0.1";
            // The stand-in serves host\BRANCH,port as another server: database BRANCH_<name>.
            string branchServer = server.Split(',')[0] + "\\BRANCH," + (server.Contains(",") ? server.Split(',')[1] : "1433");
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(Settings.Default.SelsanexDb);
            builder.InitialCatalog = "BRANCH_" + builder.InitialCatalog;
            using (var branchDb = new Selsanex.Database.Context.SelsanexDb(builder.ConnectionString))
            {
                branchDb.Departments.Add(new Department { department1 = "Branch Only", Deleted = "No" });
                branchDb.SaveChanges();
            }
            var branch = new CompanyBranch { BranchName = "Downtown", BranchServer = branchServer };
            var milk = NewProduct("Milk", shelf: 20m);
            var cheese = new Product { barcode = "CHEESE-1", description = "Cheese", categoryId = milk.categoryId, supplierId = milk.supplierId, quantity = 5m, sellingPrice = 300m };
            Assert.Equal("success", InventoryLogic.createUpdateProduct(cheese));

            MultiBranch.AddNewProductToBranch(milk, branch);
            MultiBranch.AddNewProductToBranch(cheese, branch);
            using (var branchDb = new Selsanex.Database.Context.SelsanexDb(builder.ConnectionString))
            {
                var copies = branchDb.Products.Include("Category.Department").Include("Supplier").OrderBy(p => p.barcode).ToList();
                Assert.Equal(new[] { "CHEESE-1", "MILK-1" }, copies.Select(p => p.barcode));
                Assert.All(copies, p => Assert.Equal(0m, p.quantity));
                Assert.All(copies, p => Assert.Equal("Milk Cat", p.Category.category1));
                Assert.All(copies, p => Assert.Equal("Milk Dept", p.Category.Department.department1));
                Assert.All(copies, p => Assert.Equal("Milk Supplies", p.Supplier.supplierName));
                Assert.Single(branchDb.Categories);
            }
            Assert.Equal("Cheese", MultiBranch.getProductFromBranch(cheese, branchServer).description);
            // A product with no supplier is copied without one
            var cocoa = new Product { barcode = "COCOA-1", description = "Cocoa", categoryId = milk.categoryId, quantity = 5m, sellingPrice = 80m };
            Assert.Equal("success", InventoryLogic.createUpdateProduct(cocoa));
            MultiBranch.AddNewProductToBranch(cocoa, branch);
            var copied = MultiBranch.getProductFromBranch(cocoa, branchServer);
            Assert.Equal(new object[] { "Cocoa", null }, new object[] { copied?.description, copied?.supplierId });

            var lines = new List<ProductTransfer> { new ProductTransfer { barcode = "MILK-1", productId = milk.productId, quantityTransferred = 3m, trasferredFrom = "Main", trasferredTo = "Shelf" } };
            Assert.True(MultiBranch.AddTransferToBranch(new UserProductTransfer { transferStatus = "Incoming", Deleted = "No" }, lines, branch));
            var unknown = new List<ProductTransfer> { new ProductTransfer { barcode = "NOT-THERE", quantityTransferred = 1m } };
            Assert.False(MultiBranch.AddTransferToBranch(new UserProductTransfer { transferStatus = "Incoming", Deleted = "No" }, unknown, branch));
            using (var branchDb = new Selsanex.Database.Context.SelsanexDb(builder.ConnectionString))
            {
                var line = Assert.Single(branchDb.ProductTransfers);
                Assert.Equal(branchDb.Products.Single(p => p.barcode == "MILK-1").productId, line.productId);
                Assert.Single(branchDb.UserProductTransfers);
            }
        }
    }
}
