/*
 * Copies inventory records from the main database into branch databases and moves product
 * transfers into a branch. Branches come from the "Company Branch" system setting, and each branch
 * call opens its own SelsanexDb on that branch's connection. Rows are matched across databases by
 * natural values (department, category and supplier name, product barcode), not by keys. Branch
 * rows get their own keys, and parents are written before children: department, then category,
 * then supplier and product. Errors are logged with logging.writeLog and turned into a default
 * return value instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.Logic
{
    public static class MultiBranch
    {
        /// <summary>
        /// Inserts the product as a new branch row without looking up its barcode first, so callers
        /// decide whether the branch already has it. Errors are logged and not reported back to the
        /// caller.
        /// </summary>
        public static void AddProductToBranch(Product prod, string branchServer)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, branchServer));
                // This changes the caller's object. After SaveChanges, Entity Framework writes the
                // branch-generated key back into prod.productId.
                prod.productId = 0;
                dbBranch.Products.Add(prod);
                dbBranch.SaveChanges();
            }
            catch (Exception e)
            {

                logging.writeLog("AddProductToBranch", e);
            }
        }
        /// <summary>
        /// Returns the branch department with the same department1 value, inserting prod first when
        /// there is none. SaveChanges runs even when nothing was added.
        /// </summary>
        public static Department AddDepartmentToBranch(Department prod, string branchServer)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, branchServer));
                // If the branch holds several departments with this name, the first row the query
                // returns is used.
                Department depBranch = dbBranch.Departments.Where(d => d.department1 == prod.department1).FirstOrDefault();

                if (depBranch == null)
                {
                    // The main database's key is cleared so the row is stored under a key from the
                    // branch instead.
                    prod.departmentId = 0;
                    dbBranch.Departments.Add(prod);
                }
                dbBranch.SaveChanges();

                // The department found by name, or after an insert the row under its new branch
                // key. Callers read departmentId from the result.
                return depBranch ?? dbBranch.Departments.Where(d => d.departmentId == prod.departmentId).FirstOrDefault();

            }
            catch (Exception e)
            {

                logging.writeLog("AddDepartmentToBranch", e);
                // On failure the caller gets an empty Department, so code reading departmentId
                // gets the type's default rather than an exception.
                return new Department();
            }


        }
        /// <summary>
        /// Works like AddDepartmentToBranch, with supplierName as the match and an empty Supplier
        /// returned on failure.
        /// </summary>
        public static Supplier AddSupplierToBranch(Supplier prod, string branchServer)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, branchServer));
                // Suppliers are matched by name only, and the returned row follows the same rule
                // as departments.
                Supplier SupBranch = dbBranch.Suppliers.Where(d => d.supplierName == prod.supplierName).FirstOrDefault();

                if (SupBranch == null)
                {
                    prod.supplierId = 0;
                    dbBranch.Suppliers.Add(prod);
                }
                dbBranch.SaveChanges();

                return SupBranch ?? dbBranch.Suppliers.Where(d => d.supplierId == prod.supplierId).FirstOrDefault();
            }
            catch (Exception e)
            {

                logging.writeLog("AddSupplierToBranch", e);
                return new Supplier();
            }

        }
        /// <summary>
        /// Like the department version, except an existing category found by name is moved to
        /// prod.departmentId. That value must therefore already be a branch department key, which
        /// AddNewProductToBranch supplies by calling AddDepartmentToBranch first.
        /// </summary>
        public static Category AddCategoryToBranch(Category prod, string branchServer)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, branchServer));
                Category SupBranch = dbBranch.Categories.Where(d => d.category1 == prod.category1).FirstOrDefault();

                if (SupBranch == null)
                {
                    prod.categoryId = 0;
                    dbBranch.Categories.Add(prod);
                }
                else
                {
                    // The reassignment is tracked on the loaded branch row and written by the
                    // SaveChanges below.
                    SupBranch.departmentId = prod.departmentId;
                }
                dbBranch.SaveChanges();


                return SupBranch ?? dbBranch.Categories.Where(d => d.categoryId == prod.categoryId).FirstOrDefault();

            }
            catch (Exception e)
            {

                logging.writeLog("AddCategoryToBranch", e);
                return new Category();
            }
        }
        /// <summary>
        /// Parses the setting as '|'-separated entries, each of the form "name,server". For
        /// example, "North,srv1|South,srv2" gives two branches: North on srv1 and South on srv2.
        /// Text after a second comma is ignored, and spaces are not trimmed.
        /// </summary>
        public static List<CompanyBranch> GetCompanyBranches()
        {
            try
            {
                // When the setting or its description is missing, br is null and Select throws
                // ArgumentNullException. An entry without a comma throws IndexOutOfRangeException.
                // Either way, the catch returns an empty list, even if other entries were valid.
                var br = localConfig.getSystemSetting("Company Branch")?.settingsDescription?.Split('|');

                List<CompanyBranch> branches = br.Select(b =>
                {
                    CompanyBranch item = new CompanyBranch();

                    item.BranchName = b.Split(',')[0];
                    item.BranchServer = b.Split(',')[1];

                    return item;

                }).ToList();


                return branches;

            }
            catch (Exception e)
            {

                logging.writeLog("GetCompanyBranches", e);
                return new List<CompanyBranch>();
            }

        }
        /// <summary>
        /// Returns the raw "name,server" entries without splitting them. It returns null, not an
        /// empty list, when the setting or its description is missing. It has no try/catch.
        /// </summary>
        public static List<string> GetBranches()
        {
            var br = localConfig.getSystemSetting("Company Branch")?.settingsDescription?.Split('|').ToList();

            return br;

        }
        /// <summary>
        /// Only pr.productId is used. Every copied value comes from the row re-read from the main
        /// database, so changes on pr that were not saved do not reach the branches. For each
        /// branch, the product is found by barcode. If it exists, its supplier and category are
        /// fixed by name and its fields are overwritten. Otherwise it is inserted with
        /// AddNewProductToBranch.
        /// </summary>
        public static void UpdateBranchProduct(Product pr)
        {
            string con = string.Empty;

            try
            {
                var branches = GetCompanyBranches();
                SelsanexDb dbmain = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Inventory, true));
                // The main product must exist. Its Category and Supplier are loaded here because
                // the branch comparisons below read their names.
                var productMain = dbmain.Products.Include("Category").Include("Supplier").Where(d => d.productId == pr.productId).FirstOrDefault();

                branches.ForEachIn(br =>
                {
                    con =  logic.getBranchConnection(DatabaseConnectionType.Inventory, br.BranchServer);
                    SelsanexDb dbBranch = new SelsanexDb(con);
                    // Products are matched by barcode because productId values differ between the
                    // main database and a branch.
                    Product productBranch = dbBranch.Products.Include("Category").Where(p1 => p1.barcode == productMain.barcode).FirstOrDefault();

                    if (productBranch != null)
                    {
                        // The supplier is switched only when the main product has one and the
                        // branch's supplier name differs. If the main product has no supplier, the
                        // branch keeps its current supplierId.
                        if (productMain.Supplier != null && (productBranch.Supplier == null || productBranch.Supplier.supplierName != productMain.Supplier.supplierName))
                        {
                            // ToObject makes a detached copy of the main supplier's values. The
                            // branch context can then insert it without touching the entity
                            // tracked by dbmain.
                            var supp = (Supplier)dbmain.Entry(productMain.Supplier).CurrentValues.ToObject();
                            var supplierBranch = dbBranch.Suppliers.Where(s => s.supplierName == productMain.Supplier.supplierName).FirstOrDefault();

                            if (supplierBranch == null)
                            {
                                supp.supplierId = 0;
                                dbBranch.Suppliers.Add(supp);
                                // The save runs right away so supp.supplierId holds the new branch
                                // key before it is assigned to the product.
                                dbBranch.SaveChanges();
                            }
                            else
                            {
                                supp = supplierBranch;
                            }

                            productBranch.supplierId = supp.supplierId;
                        }

                        // This expects the main product to have a category, since
                        // productMain.Category.category1 is read without a null check.
                        if (productBranch.Category is null || productBranch.Category.category1 != productMain.Category.category1)
                        {
                            var cat = (Category)dbmain.Entry(productMain.Category).CurrentValues.ToObject();
                            var CatBranch = dbBranch.Categories.Where(d => d.category1 == productMain.Category.category1).FirstOrDefault();

                            if (CatBranch == null)
                            {
                                // The category points at the branch's department of that name,
                                // which is inserted (and saved) first when the branch has none.
                                var department = (Department)dbmain.Entry(productMain.Category.Department).CurrentValues.ToObject();
                                // AddDepartmentToBranch uses its own context and saves on its own,
                                // so the department is committed before this category is inserted.
                                // If it fails, it returns an empty Department and the category
                                // gets that default departmentId.
                                cat.departmentId = AddDepartmentToBranch(department, br.BranchServer).departmentId;

                                cat.categoryId = 0;
                                dbBranch.Categories.Add(cat);
                                dbBranch.SaveChanges();

                            }
                            else
                            {
                                cat = CatBranch;
                            }

                            productBranch.categoryId = cat.categoryId;
                        }


                        // Everything below is copied from the main row, after the branch's own
                        // price is kept as its previous price. Some fields are assigned twice.
                        productBranch.prevSellingPrice = productBranch.sellingPrice;
                        productBranch.costPrice = productMain.costPrice;
                        productBranch.sellingPrice = productMain.sellingPrice;
                        productBranch.PriceIncGCT = productMain.PriceIncGCT;
                        productBranch.priceExcludeGCT = productMain.priceExcludeGCT;
                        productBranch.taxable = productMain.taxable;
                        productBranch.description = productMain.description;
                        productBranch.model = productMain.model;
                        productBranch.mainUnit = productMain.mainUnit;
                        productBranch.caseQuantity = productMain.caseQuantity;
                        productBranch.barcodeDeterminePrice = productMain.barcodeDeterminePrice;
                        productBranch.sellingPrice = productMain.sellingPrice;
                        productBranch.priceExcludeGCT = productMain.priceExcludeGCT;
                        productBranch.PriceIncGCT = productMain.PriceIncGCT;
                        productBranch.GCT = productMain.GCT;
                        productBranch.authorizationQuantity = productMain.authorizationQuantity;
                        productBranch.taxable = productMain.taxable;
                        productBranch.trackItem = productMain.trackItem;
                        productBranch.discount = productMain.discount;
                        productBranch.active = productMain.active;
                        productBranch.minDiscount = productMain.minDiscount;
                        productBranch.maxDiscount = productMain.maxDiscount;
                        productBranch.MinQuantity = productMain.MinQuantity;
                        productBranch.MaxQuantity = productMain.MaxQuantity;
                        productBranch.discountTypeId = productMain.discountTypeId;
                        productBranch.lastSold = productMain.lastSold;
                        productBranch.expiryDate = productMain.expiryDate;
                        productBranch.Deleted = productMain.Deleted;
                        productBranch.isPackage = productMain.isPackage;
                        productBranch.imageId = productMain.imageId;
                        // The local time of the machine running this code is used, not a value
                        // from the main row.
                        productBranch.dateUpdated = DateTime.Now;
                        productBranch.size = productMain.size;
                        // mods is incremented on the branch row rather than copied from the main
                        // row.
                        productBranch.mods = productBranch.mods + 1;
                        productBranch.isKitchen = productMain.isKitchen;
                        productBranch.ServiceCharge = productMain.ServiceCharge;
                        productBranch.hasModifier = productMain.hasModifier;
                        productBranch.synced = "No";
                        productBranch.layawayQuantity = productMain.layawayQuantity;
                        productBranch.committedQuantity = productMain.committedQuantity;
                        productBranch.damageQuantity = productMain.damageQuantity;
                        productBranch.totalBackroom = productMain.totalBackroom;
                        productBranch.orderQuantity = productMain.orderQuantity;
                        productBranch.totalWarehouseQuantity = productMain.totalWarehouseQuantity;
                        productBranch.productImage = productMain.productImage;
                        productBranch.discountUnit = productMain.discountUnit;
                        productBranch.lastOrdered = productMain.lastOrdered;
                        productBranch.lastRecieved = productMain.lastRecieved;
                        productBranch.DeliveryItem = productMain.DeliveryItem;
                        productBranch.WholesalePrice = productMain.WholesalePrice;
                        productBranch.ShelfNumber1 = productMain.ShelfNumber1;
                        productBranch.ShelfNumber2 = productMain.ShelfNumber2;
                        productBranch.ShelfNumber3 = productMain.ShelfNumber3;
                        productBranch.hasIngredients = productMain.hasIngredients;
                        productBranch.saleOutfrom = productMain.saleOutfrom;
                        productBranch.saleOutTo = productMain.saleOutTo;
                        productBranch.saleOutPrice = productMain.saleOutPrice;
                        productBranch.saleOutDiscount = productMain.saleOutDiscount;
                        productBranch.saleOutDiscType = productMain.saleOutDiscType;
                        productBranch.buyDownDisc = productMain.buyDownDisc;
                        productBranch.buyDownDiscType = productMain.buyDownDiscType;
                        productBranch.buyDownLeft = productMain.buyDownLeft;
                        productBranch.buyDownPric = productMain.buyDownPric;
                        productBranch.buyDownQty = productMain.buyDownQty;
                        productBranch.lvl1Quantity = productMain.lvl1Quantity;
                        productBranch.lvl1DiscType = productMain.lvl1DiscType;
                        productBranch.lvl1Disc = productMain.lvl1Disc;
                        productBranch.lvl1Price = productMain.lvl1Price;
                        productBranch.lvl2Quantity = productMain.lvl2Quantity;
                        productBranch.lvl2DiscType = productMain.lvl2DiscType;
                        productBranch.lvl2Disc = productMain.lvl2Disc;
                        productBranch.lvl2Price = productMain.lvl2Price;
                        productBranch.lvl3Quantity = productMain.lvl3Quantity;
                        productBranch.lvl3DiscType = productMain.lvl3DiscType;
                        productBranch.lvl3Disc = productMain.lvl3Disc;
                        productBranch.lvl3Price = productMain.lvl3Price;
                        productBranch.lvl4Quantity = productMain.lvl4Quantity;
                        productBranch.lvl4DiscType = productMain.lvl4DiscType;
                        productBranch.lvl4Disc = productMain.lvl4Disc;
                        productBranch.lvl4Price = productMain.lvl4Price;
                        productBranch.lvl5Quantity = productMain.lvl5Quantity;
                        productBranch.lvl5DiscType = productMain.lvl5DiscType;
                        productBranch.lvl5Disc = productMain.lvl5Disc;
                        productBranch.lvl5Price = productMain.lvl5Price;
                        productBranch.lvl6Quantity = productMain.lvl6Quantity;
                        productBranch.lvl6DiscType = productMain.lvl6DiscType;
                        productBranch.lvl6Disc = productMain.lvl6Disc;
                        productBranch.lvl6Price = productMain.lvl6Price;

                        // One save commits all copied fields, plus any new supplierId and
                        // categoryId, for this branch.
                        dbBranch.SaveChanges();

                    }
                    else
                    {
                        // AddNewProductToBranch reads the product again from the main database by
                        // productId and creates the department, category and supplier the branch
                        // is missing.
                        AddNewProductToBranch(productMain, br);
                    }

                });


            }
            catch
                (Exception e)
            {
                logging.writeLog("UpdateBranchProduct", e);


            }
        }
        /// <summary>
        /// The branch copy is built from the product re-read from the main database. Its department
        /// is found or inserted first, then its category under that department's branch key, then
        /// its supplier if it has one. The product is inserted last with those branch keys. Each
        /// helper saves in its own context, so earlier inserts stay if a later step fails. The
        /// helpers catch their own errors, so this catch sees failures raised here, such as reading
        /// from the main database, and then returns pr unchanged.
        /// </summary>
        public static Product AddNewProductToBranch(Product pr, CompanyBranch c)
        {
            try
            {
                SelsanexDb dbmain = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Inventory, true));
                Product product = dbmain.Products.Include("Category").Include("Supplier").Where(p => p.productId == pr.productId).FirstOrDefault();
                // A detached copy of the main row. It can be changed and added to a branch context
                // without affecting the main database.
                Product newproduct = (Product)dbmain.Entry(product).CurrentValues.ToObject();
                Department department;
                Category category;
                Supplier supplier = null;

                // Branch stock starts at zero whatever the main product's quantity is.
                newproduct.quantity = 0.00m;

                department = (Department)dbmain.Entry(product.Category.Department).CurrentValues.ToObject();
                // The returned department carries the branch's departmentId, which the category
                // needs on the next lines.
                department = AddDepartmentToBranch(department, c.BranchServer);

                category = (Category)dbmain.Entry(product.Category).CurrentValues.ToObject();
                category.departmentId = department.departmentId;
                category = AddCategoryToBranch(category, c.BranchServer);

                // A product without a supplier is copied without one.
                if (product.Supplier != null)
                {
                    supplier = (Supplier)dbmain.Entry(product.Supplier).CurrentValues.ToObject();
                    supplier = AddSupplierToBranch(supplier, c.BranchServer);
                }

                newproduct.categoryId = category.categoryId;
                // With no supplier this stays null, so the branch product is stored without a
                // supplier.
                newproduct.supplierId = supplier?.supplierId;

                // After this call, newproduct.productId holds the branch key, as set in
                // AddProductToBranch.
                AddProductToBranch(newproduct, c.BranchServer);

                // The returned object is the detached copy with branch keys, not the main row.
                return newproduct;

            }
            catch (Exception e)
            {

                logging.writeLog("AddNewProductToBranch", e);
                return pr;
            }
        }
        /// <summary>
        /// Copies the product into every configured branch. With no readable branch setting,
        /// GetCompanyBranches returns an empty list and nothing is copied.
        /// </summary>
        public static void AddNewProductToBranch(Product tr)
        {
            var branches = GetCompanyBranches();
            branches.ForEachIn(c => { AddNewProductToBranch(tr, c); });
        }
        /// <summary>
        /// Returns the branch product with the same barcode, or null when the branch has none. When
        /// the query throws, it returns a placeholder whose description is "No Connection", so
        /// callers can tell a failure apart from a product that is not found.
        /// </summary>
        public static Product getProductFromBranch(Product dgInvSelectedItem, string branchServer)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, branchServer));
                Product prBranch = dbBranch.Products.Where(p => p.barcode == dgInvSelectedItem.barcode).FirstOrDefault();

                return prBranch;
            }
            catch (Exception e)
            {

                logging.writeLog("getProductFromBranch", e);
                return new Product { description = "No Connection" };
            }


        }
        /// <summary>
        /// Writes a transfer header and its lines into the target branch. It returns true only
        /// after both saves succeed. If any barcode is missing on the branch, nothing is saved,
        /// because the header was only added to this context, and false is returned.
        /// </summary>
        public static bool AddTransferToBranch(UserProductTransfer brTransfer, List<ProductTransfer> productTransfers, CompanyBranch toBranch)
        {
            try
            {
                SelsanexDb dbBranch = new SelsanexDb(logic.getBranchConnection(DatabaseConnectionType.Inventory, toBranch.BranchServer));
                dbBranch.UserProductTransfers.Add(brTransfer);

                var barcodes = productTransfers.Select(s => s.barcode);
                // Contains is sent to the database as an IN list over the lines' barcodes.
                var products = dbBranch.Products.Where(p => barcodes.Contains(p.barcode)).ToList();

                // Counts are compared, not each barcode. Lines for A and B with branch rows for
                // both give 2 == 2, and the transfer is written. Two lines both for A give 2 lines
                // against 1 row, and the transfer is refused.
                if (products.Count == productTransfers.Count)
                {
                    // The header is saved first so brTransfer.transferId holds its branch key
                    // before the lines refer to it. If the second save fails, the exception is
                    // logged and false is returned, but the header stored here remains.
                    dbBranch.SaveChanges();
                    productTransfers.ForEach(p =>
                    {
                        Product pr = products.FirstOrDefault(s => s.barcode == p.barcode);
                        // Each line is given the branch's productId for its barcode in place of
                        // the main database's key.
                        p.productId = pr.productId;
                        p.transferId = brTransfer.transferId;
                        dbBranch.ProductTransfers.Add(p);
                    });

                    dbBranch.SaveChanges();
                    return true;
                }

                // The barcodes on the transfer lines that have no matching product row on the
                // branch are logged.
                var missing = barcodes.Where(b => !products.Select(s => s.barcode).Contains(b));

                logging.writeLog("AddTransferToBranch, Missing Items " + string.Join(",", missing));
                return false;

            }
            catch (Exception e)
            {

                logging.writeLog("AddTransferToBranch", e);
                return false;
            }


        }
    }
}
