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
    /// <summary>Inventory jobs of 003 (J11 products, stock, transfers, import/export; J12 purchase orders) on the stand-in.</summary>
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
            logic.createUpdateProductIngredient(new ProductIngredient { productId = soda.productId, ingredientId = juice.productId, quantity = 2m, ingredientDescription = "Juice" });
            Assert.Equal(2m, Assert.Single(logic.getIngredient(soda.productId)).quantity);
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
            string row = " grocery ,Canned Fish,,MK1,Mackerel,Each,12,40,230,200,yes,Ocean Foods,150," + string.Concat(Enumerable.Repeat(",,,,,", 6)) + ",,,";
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
                Assert.Equal("GROCERY", product.Category.Department.department1);
                var link = db.ProductSuppliers.Single(s => s.productId == product.productId);
                Assert.Equal(150m, link.totalCost);
                Assert.Equal("Ocean Foods", db.Suppliers.Single(s => s.supplierId == link.supplierId).supplierName);
            }
        }

        [Fact]
        public void ExportWritesPriceExcludingGctInItsOwnColumn()
        {
            var tea = NewProduct("Tea");
            var row = InventoryLogic.exportExcel().Single(r => r[0] == tea.productId.ToString());
            Assert.Equal(100m, decimal.Parse(row[9]));
            Assert.Equal(87m, decimal.Parse(row[10]));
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
    }
}
