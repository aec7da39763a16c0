/*
 * Provides the inventory operations of the application as static methods: saving products, moving
 * stock between shelf, backroom, warehouse, named locations and company branches, posting supplier
 * purchase orders to stock, and handling locations, views, modifiers, barcodes, categories,
 * departments and spreadsheet import and export. Most methods build their own SelsanexDb for one
 * call, so the database and the application settings are the only state they share. Stock changes
 * from transfers and purchase orders funnel through createUpdateProduct, which saves the product
 * and then starts branch sync when the settings enable it. Import runs in two stages:
 * ImportInventory stages spreadsheet rows as ProductImport records marked "No", and loadImport
 * later turns one staged record into a product, creating the department, category and supplier
 * rows it needs. Most failures are logged and turned into a status string, an empty list, an empty
 * object or false, so callers must check return values.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Logic
{
    /// <summary>
    /// Holds no fields; every call creates its own context or goes through other static logic
    /// classes, so calls do not share tracked entities.
    /// </summary>
    public static class InventoryLogic
    {
        #region "Configuration"
        /// <summary>
        /// Builds a new SelsanexConnection on each call and asks it for the Inventory connection
        /// with the second argument false; createUpdateProduct and getOutOfStock instead call
        /// logic.getConnection with true.
        /// </summary>
        public static string getConnection()
        {
            SelsanexConnection selsanex = new SelsanexConnection();
            return selsanex.getConnection(DatabaseConnectionType.Inventory, false);
        }
        #endregion

        #region "Product"
        /// <summary>
        /// Inserts when productId is 0 or less and otherwise updates the stored row, then returns
        /// "success", "Barcode Already Used" or "Error Occurred" as plain strings that callers
        /// compare. Transfers and purchase-order posting both save through here, so they also
        /// trigger branch sync.
        /// </summary>
        public static string createUpdateProduct(Product obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Inventory, true));
                // Remembered across SaveChanges so the branch sync below can pick between adding
                // and updating the product at the branch.
                var newProduct = false;
                if (obj.productId > 0)
                {
                    // SetValues copies obj's scalar property values onto the tracked row by name,
                    // so every such field of obj overwrites the stored value, including ones the
                    // caller left at defaults. An id with no row makes this step throw, and the
                    // caller gets "Error Occurred".
                    var product = db.Products.Where(c => c.productId == obj.productId).FirstOrDefault();
                    db.Entry(product).CurrentValues.SetValues(obj);
                }
                else
                {
                    // New products always get these defaults, replacing whatever the caller put in
                    // these fields: created and updated share one timestamp, Deleted "No", mods 0
                    // and discountUnit "Each".
                    obj.dateCreated = DateTime.Now;
                    obj.dateUpdated = obj.dateCreated;
                    obj.Deleted = "No";
                    obj.mods = 0;
                    obj.discountUnit = "Each";
                    db.Products.Add(obj);
                    newProduct = true;

                }
                // For an insert, the identity key generated by the database is written back into
                // obj here, so the branch tasks below receive the new productId.
                db.SaveChanges();
                // Branch sync needs both SyncBranches and MultiBranch on. The tasks are started
                // and not awaited, so the returned "success" says nothing about the branch result,
                // and any exception inside a task is not seen by this method.
                if (Database.Properties.Settings.Default.SyncBranches) // when number of store enabled 
                {
                    if(Database.Properties.Settings.Default.MultiBranch && newProduct)
                        Task.Run(() => MultiBranch.AddNewProductToBranch(obj));
                    else if (Database.Properties.Settings.Default.MultiBranch)
                        Task.Run(() => MultiBranch.UpdateBranchProduct(obj));
                }
                return "success";
            }
            catch (Exception ex)
            {
                // Error text for the caller: the SqlException sits two levels inside the
                // DbUpdateException. SQL Server number 2627 is a unique key violation, reported as
                // "Barcode Already Used"; every other failure returns "Error Occurred".
                if (ex is DbUpdateException sqlException)
                {
                    if (sqlException.InnerException != null && sqlException.InnerException.InnerException != null)
                    {
                        if (sqlException.InnerException.InnerException is SqlException s)
                        {
                            switch (s.Number)
                            {
                                case 2627: // Unique constraint error      
                                    logging.writeLog("createUpdateProduct Exception: " + s.Message + " Inner" + s.InnerException);
                                    return "Barcode Already Used";

                                // Other SQL error numbers get the generic text and no log entry,
                                // unlike the other failure paths here.
                                default:
                                    return "Error Occurred";
                            }
                        }
                        else
                        {
                            logging.writeLog("createUpdateProduct Exception: " + sqlException.Message + " Inner" + sqlException.InnerException);
                            return "Error Occurred";
                        }

                    }
                    else
                    {
                        logging.writeLog("createUpdateProduct Exception: " + sqlException.Message + " Inner" + sqlException.InnerException);
                        return "Error Occurred";
                    }
                }
                else
                {
                    logging.writeLog("createUpdateProduct", ex);
                    return "Error Occurred";
                }
            }
        }
        #endregion

        #region "Transfer Goods"

        /// <summary>
        /// Returns every transfer whose createdbyUserId matches, with no filter on status or
        /// Deleted. A query failure also yields an empty list, which callers cannot tell apart from
        /// a user with no transfers.
        /// </summary>
        public static List<UserProductTransfer> getTransferRequest(int userId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var trans = db.UserProductTransfers.Where(t => t.createdbyUserId == userId).ToList();
                return trans;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);
                return new List<UserProductTransfer>();
            }
        }
        /// <summary>
        /// Moves quantityTransferred between the three fixed locations of one product, reducing the
        /// source and increasing the destination, with null stock treated as 0 on both sides.
        /// Example: backroom 5, shelf null, moving 3 from "Backroom" to "Shelf" gives backroom 2
        /// and shelf 3. A name other than the three leaves that side unchanged.
        /// </summary>
        public static void TransferProduct(ProductTransfer obj)
        {
            try
            {
                var Product = logic.getProduct(obj.productId);

                if (obj.trasferredFrom == "Backroom")
                    Product.totalBackroom = (Product.totalBackroom ?? 0) - obj.quantityTransferred;
                else if (obj.trasferredFrom == "Warehouse")
                    Product.totalWarehouseQuantity = (Product.totalWarehouseQuantity ?? 0) - obj.quantityTransferred;
                else if (obj.trasferredFrom == "Shelf")
                    Product.quantity = (Product.quantity ?? 0) - obj.quantityTransferred;

                if (obj.trasferredTo == "Backroom")
                    Product.totalBackroom = (Product.totalBackroom ?? 0) + obj.quantityTransferred;
                else if (obj.trasferredTo == "Warehouse")
                    Product.totalWarehouseQuantity = (Product.totalWarehouseQuantity ?? 0) + obj.quantityTransferred;
                else if (obj.trasferredTo == "Shelf")
                    Product.quantity = (Product.quantity ?? 0) + obj.quantityTransferred;

                // Saved as an update, so branch sync may run as well; the status string returned
                // is discarded, and errors from it are not logged under this method's name.
                createUpdateProduct(Product);
            }
            catch (Exception ex)
            {
                logging.writeLog("TransferProduct", ex);
            }

         }
        /// <summary>
        /// Posts every ProductTransfer line of one transfer to stock and returns whether the work
        /// was saved. When the destination is a company branch, a copy is first sent to that
        /// branch, and local stock changes only if the branch accepts it. Cancelled transfers never
        /// go to a branch; their lines are applied with reversed sign so the earlier movement is
        /// undone locally.
        /// </summary>
        public static bool commitTransfer(UserProductTransfer transfer)
        {
            // Applied to each line's quantity when the transfer is cancelled, so the same source
            // and destination logic reverses the movement.
            var multiplier = -1;
            var transferConfirmed = false;

            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                List<ProductTransfer> product_transfer = db.ProductTransfers.Where(t => t.transferId == transfer.transferId).ToList();

                // The first line's destination stands for the whole transfer. With no lines
                // FirstOrDefault gives null, the property read throws, and the method returns
                // false through the catch.
                var transferredToBranch = product_transfer.FirstOrDefault().trasferredTo;// check if transferred is a company branch

                // Branches are looked up by exact BranchName match, even when the MultiBranch
                // setting is off.
                var company_branch = MultiBranch.GetCompanyBranches().Where(c => c.BranchName == transferredToBranch).FirstOrDefault();
                // Forwarding happens only when MultiBranch is on, the destination is not one of
                // the fixed names in TransferLocation.Listed, a branch with that name exists and
                // the transfer is not cancelled; every other case posts locally at once.
                if (Database.Properties.Settings.Default.MultiBranch && !TransferLocation.Listed.Contains(transferredToBranch) && company_branch != null && transfer.transferStatus != "Cancelled")
                {
                    // Supplies the name written as the source on each forwarded line, so the
                    // receiving branch sees the goods as coming from this company.
                    Company company = PayrollLogic.getCompanyInfo();

                    if (company_branch != null)
                    {
                        // The branch receives a new transfer with status "Incoming" and type
                        // "Branch", keeping the original date, user and transferredBy.
                        var newTransfer = new UserProductTransfer
                        {
                            dateTransferred = transfer.dateTransferred,
                            Deleted = "No",
                            transferredBy = transfer.transferredBy,
                            transferStatus = "Incoming",
                            userId = transfer.userId,
                            TransferType = "Branch"
                        };

                        // Each forwarded line keeps product, barcode, description and quantity,
                        // but its destination is always the Shelf, whatever local location it left
                        // from.
                        var prudcts = product_transfer.Select(tr => new ProductTransfer
                        {
                            amountInFrom = tr.amountInFrom,
                            barcode = tr.barcode,
                            Deleted = tr.Deleted,
                            description = tr.description,
                            quantityTransferred = tr.quantityTransferred,
                            productId = tr.productId,
                            trasferredFrom = company.CompanyName,
                            trasferredTo = TransferLocation.Shelf
                        }).ToList();

                        // A false result from the branch leaves local stock untouched, and the
                        // method returns false.
                        transferConfirmed = MultiBranch.AddTransferToBranch(newTransfer, prudcts, company_branch);
                    }
                }
                else
                {
                    transferConfirmed = true;
                }

                if (transferConfirmed)
                {
                    // Contains is sent to the database as an IN list, so all affected products
                    // load in one query and are tracked by this context.
                    var ids = product_transfer.Select(s => s.productId);
                    List<Product> Products = db.Products.Where(p => ids.Contains(p.productId)).ToList();

                    foreach (var tr in product_transfer)
                    {
                        // The lines are tracked entities, so the negated quantity is also saved to
                        // the ProductTransfer rows. Example: cancelling 10 from Backroom to Shelf
                        // turns the line into -10, giving backroom +10 and shelf -10.
                        if (transfer.transferStatus == "Cancelled")
                            tr.quantityTransferred = tr.quantityTransferred * multiplier;

                        var product = Products.FirstOrDefault(d => d.productId == tr.productId);
                        // These fields are nullable, and null minus a number stays null. A source
                        // with no stored figure therefore stays empty, whereas a destination here
                        // and TransferProduct count null as 0.
                        if (tr.trasferredFrom == TransferLocation.Shelf)
                            product.quantity = product.quantity - tr.quantityTransferred;
                        else if (tr.trasferredFrom == TransferLocation.Backroom)
                            product.totalBackroom = product.totalBackroom - tr.quantityTransferred;
                        else if (tr.trasferredFrom == TransferLocation.Warehouse)
                            product.totalWarehouseQuantity = product.totalWarehouseQuantity - tr.quantityTransferred;
                        else
                        {
                            // Any other source is taken as a named inventory location of this
                            // product, matched by InventoryLocation.InvLocation; with no matching
                            // ProductLocation row the source stays unchanged.
                            var pl = product.ProductLocations.Where(d => d.InventoryLocation.InvLocation == tr.trasferredFrom).FirstOrDefault();
                            if (pl != null)
                                pl.Quantity = pl.Quantity - tr.quantityTransferred;
                        }

                        if (tr.trasferredTo == TransferLocation.Shelf)
                            product.quantity = (product.quantity ?? 0) + tr.quantityTransferred;
                        else if (tr.trasferredTo == TransferLocation.Backroom)
                            product.totalBackroom = (product.totalBackroom ?? 0) + tr.quantityTransferred;
                        else if (tr.trasferredTo == TransferLocation.Warehouse)
                            product.totalWarehouseQuantity = (product.totalWarehouseQuantity ?? 0) + tr.quantityTransferred;
                        else
                        {
                            // No ProductLocation row is created for a named destination; if the
                            // product has none for that name, the added quantity is not recorded
                            // anywhere.
                            var pl = product.ProductLocations.Where(d => d.InventoryLocation.InvLocation == tr.trasferredTo).FirstOrDefault();
                            if (pl != null)
                                pl.Quantity = (pl.Quantity ?? 0) + tr.quantityTransferred;
                        }

                        // Shrinkage always comes off the shelf figure, whatever the source or
                        // destination, and a cancelled transfer puts it back. Moving 10 from
                        // Backroom to Shelf with shrinkage 2 gives backroom -10 and shelf +8.
                        product.quantity = product.quantity - (tr.Shrinkage ?? 0) * (transfer.transferStatus == "Cancelled" ? multiplier : 1);

                    }

                    // True only when at least one row was written; the product and line changes
                    // above all go in this one SaveChanges.
                    transferConfirmed = db.SaveChanges() >= 1;
                }

                return transferConfirmed;
            }
            catch (Exception ex)
            {
                logging.writeLog("commitTransfer(transferId)", ex);
                return false;
            }
        }
        #endregion

        #region "Supplier Purchase Order"
        /// <summary>
        /// Posts a stored purchase order to stock. If every line has receivedQty zero, the order
        /// counts as received in full and each line uses orderQty; otherwise each line uses its own
        /// receivedQty. Example: received (0, 0) with ordered (5, 7) adds 5 and 7; received (0, 3)
        /// adds 0 and 3. Each line then updates its product's stock, dates, supplier, markup and
        /// cost through createUpdateProduct.
        /// </summary>
        public static void commitPOToInventory(SupplierPurchaseOrder gSupplierPO)
        {
            var pops = logic.getPurchaseOrderProd(gSupplierPO.purchaseOrderId);

            // With no lines the order is left as it is and is not marked as committed.
            if (pops.Count == 0) return;            
            
            var useOrdered = false;

            useOrdered = pops.All(s => s.receivedQty == decimal.Zero);

            pops.ForEach(p =>
            {
                if(useOrdered)
                    p.receivedQty = p.orderQty;
                Product _product = logic.getProduct(p.productId);
                var location = gSupplierPO.updatedLocation;
                // Only this overload overwrites the product's orderQuantity with the received
                // amount.
                _product.orderQuantity = p.receivedQty;
                // updatedLocation picks which stock figure grows; these sums have no null
                // fallback, so a product with no stored figure there stays null, and a location
                // name outside the three adds nothing.
                if (location == "Shelf")
                    _product.quantity = _product.quantity + p.receivedQty;
                else if (location == "Backroom")
                    _product.totalBackroom = _product.totalBackroom + p.receivedQty;
                else if (location == "Warehouse")
                    _product.totalWarehouseQuantity = _product.totalWarehouseQuantity + p.receivedQty;

                // A missing delivery or order date is replaced by the current time rather than
                // left empty.
                _product.lastRecieved = gSupplierPO.actualDeliveryDate.HasValue ? gSupplierPO.actualDeliveryDate : DateTime.Now;
                _product.lastOrdered = gSupplierPO.orderDate.HasValue ? gSupplierPO.orderDate : DateTime.Now;
                _product.supplierId = gSupplierPO.supplierId;
                // The line's markup becomes a percentage markup and its cost replaces the
                // product's costPrice. Each product is saved on its own and the result string is
                // ignored, so one failed line does not stop the others.
                _product.markup = p.markupPercentage;
                _product.markupType = IncreaseType.Percentage;
                _product.costPrice = p.costPrice;

                createUpdateProduct(_product);
            });

            // The order is marked "Yes" after the loop whatever the individual saves returned.
            gSupplierPO.InventoryCommit = "Yes";
            logic.createUpdateSupplierPurchaseOrder(gSupplierPO);
        }
        /// <summary>
        /// Same posting as the overload above, but over lines the caller supplies, and each line
        /// with receivedQty zero falls back to its own orderQty. Example: ordered 12 and received 0
        /// posts 12, while ordered 12 and received 9 posts 9. The change to receivedQty is made on
        /// the caller's objects, and orderQuantity on the product is not touched.
        /// </summary>
        public static void commitPOToInventory(SupplierPurchaseOrder gSupplierPO,List<PurchaseOrderProduct> products)
        {           
            if (products.Count == 0)
                return;


            foreach (var p in products)
            {
                p.receivedQty = p.receivedQty == decimal.Zero? p.orderQty : p.receivedQty; // OrderQty is the default value for Received qty
                Product _product = logic.getProduct(p.productId);
                var location = gSupplierPO.updatedLocation;
                if (location == "Shelf")
                    _product.quantity = _product.quantity + p.receivedQty;
                else if (location == "Backroom")
                    _product.totalBackroom = _product.totalBackroom + p.receivedQty;
                else if (location == "Warehouse")
                    _product.totalWarehouseQuantity = _product.totalWarehouseQuantity + p.receivedQty;

                _product.lastRecieved = gSupplierPO.actualDeliveryDate.HasValue ? gSupplierPO.actualDeliveryDate : DateTime.Now;
                _product.lastOrdered = gSupplierPO.orderDate.HasValue ? gSupplierPO.orderDate : DateTime.Now;
                _product.supplierId = gSupplierPO.supplierId;
                _product.markup = p.markupPercentage;
                _product.markupType = IncreaseType.Percentage;
                _product.costPrice = p.costPrice;

                createUpdateProduct(_product);
            }

            gSupplierPO.InventoryCommit = "Yes";
            logic.createUpdateSupplierPurchaseOrder(gSupplierPO);
        }

        #endregion

        #region "Product Index"

        /// <summary>
        /// Returns the Products set itself, not a list, so the query runs when the caller
        /// enumerates it. The try only covers creating the context, and query errors surface at the
        /// caller.
        /// </summary>
        public static IEnumerable<Product> getProducts()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.Products;
            }
            catch (Exception)
            {
                return new List<Product>();
            }
        }
        /// <summary>
        /// Counts products whose shelf quantity is zero or below; a null quantity fails the
        /// comparison in SQL and is not counted. The int count widens to decimal, and there is no
        /// catch.
        /// </summary>
        public static decimal getOutOfStock()
        {
            var db = new SelsanexDb(logic.getConnection(DatabaseConnectionType.Inventory, true));
            return db.Products.Where(s => s.quantity <=(decimal)0).Count();
        }
        #endregion

        #region "Inventory Location"

        /// <summary>
        /// For an existing Id only InvLocation is copied, so a location can be renamed but its
        /// other fields are not changed; Id 0 or less inserts the object as given.
        /// </summary>
        public static string createUpdateInventoryLocation(InventoryLocation gLocation)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (gLocation.Id > 0)
                {
                    var _product = db.InventoryLocations.Where(d => d.Id == gLocation.Id).FirstOrDefault();
                    _product.InvLocation = gLocation.InvLocation;

                }
                else
                {
                    db.InventoryLocations.Add(gLocation);
                }
                db.SaveChanges();
                return "Saved successfully";
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryLocations", ex);
                return "Error occurred";
            }

        }
        /// <summary>
        /// An Id of 0 or less does nothing and still reports "Saved successfully". If no row has
        /// the Id, Find returns null, Remove then throws, and "Error occurred" is returned.
        /// </summary>
        public static string deleteInventoryLocation(InventoryLocation gLocation)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (gLocation.Id > 0)
                {

                    db.InventoryLocations.Remove(db.InventoryLocations.Find(gLocation.Id));
                    db.SaveChanges();

                }
                return "Saved successfully";
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteInventoryLocation", ex);
                return "Error occurred";
            }

        }
        /// <summary>
        /// Deletes one ProductLocation row by Id; Id 0 or less does nothing, and any failure is
        /// only logged, so the caller is not told.
        /// </summary>
        public static void deleteProductLocation(ProductLocation loc)
        {
            try
            {
                if (loc.Id > 0)
                {
                    SelsanexDb db = new SelsanexDb(getConnection());
                    var _loc = db.ProductLocations.Where(d => d.Id == loc.Id).FirstOrDefault();
                    db.ProductLocations.Remove(_loc);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryLocations", ex);
            }
        }
        /// <summary>
        /// Returns every location without filtering; an error gives an empty list.
        /// </summary>
        public static List<InventoryLocation> getInventoryLocations()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var _locations = db.InventoryLocations.ToList();
                return _locations;
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryLocations", ex);
                return new List<InventoryLocation>();
            }

        }
        #endregion

        #region "Inventory View"
        /// <summary>
        /// Single throws when no row or more than one row matches, and both cases return an empty
        /// InventoryView, so callers get an object with default values rather than null.
        /// </summary>
        public static InventoryView getInventoryView(int? productId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var _product = db.InventoryViews.Where(i => i.productId == productId).Single();
                return _product;
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryView(productId)", ex);
                return new InventoryView();
            }                        
        }
        /// <summary>
        /// Contains becomes an IN list in SQL. The await is inside the try, so failures while the
        /// query runs are also logged and give an empty list.
        /// </summary>
        public static async Task<IEnumerable<InventoryView>> getInventoryView(List<int> productIds)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return await db.InventoryViews.Where(i => productIds.Contains(i.productId)).ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryView(productId)", ex);
                return new List<InventoryView>();
            }
        }        
        /// <summary>
        /// Leaves out rows whose description is the empty string.
        /// </summary>
        public static async Task<IEnumerable<InventoryView>> getInventoryView()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return await db.InventoryViews.Where(s=>s.description != "").ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryView()", ex);
                return new List<InventoryView>();
            }
        }
        /// <summary>
        /// Matches the category name exactly and drops empty descriptions, like the parameterless
        /// overload.
        /// </summary>
        public static List<InventoryView> getInventoryViewByCategory(string category)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<InventoryView> product = db.InventoryViews.Where(s => s.category == category && s.description != "").ToList();
                return product;
            }
            catch (Exception ex)
            {
                logging.writeLog("getInventoryView()", ex);
                return new List<InventoryView>();
            }
        }
        #endregion

        #region "Modifiers"
        /// <summary>
        /// Saves a batch of modifiers in one SaveChanges, which EF runs in one transaction, so the
        /// batch is stored fully or not at all. An id above 0 with no stored row is inserted
        /// instead of updated.
        /// </summary>
        public static void createUpdateProductModifier(List<ProductModifier> modifiers)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                modifiers.ForEach(m =>
                {
                    // Clearing the navigation property keeps Add from bringing the referenced
                    // ModifierItem object into the context as a new entity; the link goes through
                    // the scalar key alone.
                    m.ModifierItem = null;
                    if (m.productModifierId > 0)
                    {
                        ProductModifier _pm = db.ProductModifiers.Find(m.productModifierId);
                        if (_pm != null)
                            db.Entry(_pm).CurrentValues.SetValues(m); // update
                        else
                            db.ProductModifiers.Add(m);
                    }
                    else
                    {
                        db.ProductModifiers.Add(m);
                    }
                });
                db.SaveChanges();
            }
            catch (Exception ex)
            {

                logging.writeLog("createUpdateProductModifier",ex);
            }

        }
        #endregion

        #region "Product Barcodes"

        /// <summary>
        /// Same batch pattern as the modifiers: an Id above 0 updates the stored row or inserts
        /// when none exists, anything else inserts, and one SaveChanges covers the batch.
        /// </summary>
        public static void createUpdateProductBarcode(List<ProductBarcode> barcodes)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                barcodes.ForEach(b =>
                {
                    if (b.Id > 0)
                    {
                        var _b = db.ProductBarcodes.Find(b.Id);
                        if (_b == null)
                            db.ProductBarcodes.Add(b);
                        else
                            db.Entry(_b).CurrentValues.SetValues(b);
                    }
                    else
                    {
                        db.ProductBarcodes.Add(b);
                    }
                });
                db.SaveChanges();
            }
            catch (Exception ex)
            {

                logging.writeLog("createUpdateProductBarcode", ex);
            }
        }
        /// <summary>
        /// Searches the product's main barcode first and then the alternate barcode table. For an
        /// alternate match the product comes back with description
        /// "&lt;description&gt;-&lt;BarcodeDescription&gt;" (e.g. "Soap" and "Large" give
        /// "Soap-Large") and barcode replaced by the alternate one. These edits are not saved here,
        /// but passing the object to createUpdateProduct would store them. Null means no match; a
        /// new Product means an error.
        /// </summary>
        public static Product getProductByBarcode(string barcode)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var product = db.Products.FirstOrDefault(p => p.barcode == barcode);
                if (product == null)
                {
                    var barc = db.ProductBarcodes.Where(s => s.Barcode == barcode).FirstOrDefault();
                    if (barc != null)
                    {
                        product = barc.Product;
                        // A blank BarcodeDescription adds no suffix, so the description stays
                        // unchanged.
                        product.description = product.description + (!String.IsNullOrWhiteSpace(barc.BarcodeDescription) ? "-"+ barc.BarcodeDescription : String.Empty);
                        product.barcode = barc.Barcode;
                    }
                }
                return product;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductByBarcode", ex);
                return new Product();
            }
        }
        /// <summary>
        /// A selectedBarcode Id with no row makes Find return null, Remove then throws, and the
        /// failure is only logged.
        /// </summary>
        public static void deleteBarcode(ProductBarcode selectedBarcode)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var sel = db.ProductBarcodes.Find(selectedBarcode.Id);
                db.ProductBarcodes.Remove(sel);
                db.SaveChanges();
            }
            catch (Exception ex)
            {

                logging.writeLog("deleteBarcode", ex);
            }
        }

        #endregion

        #region "Category"

        /// <summary>
        /// Lists categories not marked Deleted "Yes", sorted by name.
        /// </summary>
        public static List<Category> getAllCategory()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Category> category = db.Categories.Where(c => c.Deleted != "Yes").OrderBy(s => s.category1).ToList();
                return category;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllCategory", ex);
                return new List<Category>();
            }
        }
        /// <summary>
        /// Same as the parameterless overload, limited to one departmentId.
        /// </summary>
        public static List<Category> getAllCategory(int? departmentId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Category> category = db.Categories.Where(d => d.departmentId == departmentId && d.Deleted != "Yes").OrderBy(s=>s.category1).ToList();
                return category;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllCategory", ex);
                return new List<Category>();
            }

        }
        /// <summary>
        /// Matches the department through the navigation property by exact name; unlike the other
        /// overloads this query has no Deleted filter.
        /// </summary>
        public static List<Category> getAllCategory(string department)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Category> category = db.Categories.Where(d => d.Department.department1 == department).OrderBy(s => s.category1).ToList();
                return category;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllCategory", ex);
                return new List<Category>();
            }
        }
        /// <summary>
        /// Sets maxDiscount on every product of the category in its own context; a null discount
        /// clears the limit.
        /// </summary>
        public static void updateProductMaxDiscount(int categoryId, decimal? discount)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Product> prod = db.Products.Where(p => p.categoryId == categoryId).ToList();
                prod.ForEach(s => s.maxDiscount = discount);
                db.SaveChanges();
            }
            catch (Exception ex)
            {

                logging.writeLog("updateProductMaxDiscount", ex);
            }
        }
        /// <summary>
        /// Returns "success" or "fail". An update copies obj onto the stored row, so _cat.discount
        /// below is already the new value.
        /// </summary>
        public static string createUpdateCategory(Category obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.categoryId > 0)
                {
                    var _cat = db.Categories.Where(c => c.categoryId == obj.categoryId).First();
                    db.Entry(_cat).CurrentValues.SetValues(obj);
                    // When the CategoryDiscount setting is "No" and the new discount is above
                    // zero, it is copied to every product's maxDiscount. That write is saved in a
                    // separate context before the category's own SaveChanges below, so the two
                    // saves do not succeed or fail together.
                    if (_cat.discount > decimal.Zero && Database.Properties.Settings.Default.CategoryDiscount == "No")
                        updateProductMaxDiscount(_cat.categoryId, _cat.discount);
                }
                else
                {
                    db.Categories.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateCategory", ex);
                return "fail";
            }
        }
        #endregion

        #region "Import Inventory"
        /// <summary>
        /// Reads a spreadsheet into a DataTable, using the file extension to pick the import
        /// connection, and maps each row by lower-case column name into a ProductImport. Rows are
        /// staged only after every row parses, so one bad cell or missing column stores nothing and
        /// returns false. Numbers go through Convert with the current culture, and an empty cell
        /// becomes 0 or "".
        /// </summary>
        public static bool ImportInventory(string FilePath)
        {
            // Starts at 1 and is raised before each row, so the first data row is logged as 2,
            // matching the sheet's row number when row 1 holds the headers.
            int rowNumber = 1;
            // Holds the column being read so the log names the cell that failed.
            string onField = string.Empty;
            try
            {
                string FileExtension;
                FileExtension = Path.GetExtension(FilePath).ToLower();
                string connectionString;
                connectionString = ConfigLogic.getExcelImportConnection(FileExtension);
                DataTable dt = CoreLogic.Imported_Excel_To_DataTable(FilePath, FileExtension, "Yes", connectionString);
                List<ProductImport> lp = new List<ProductImport>();
                foreach (DataRow row in dt.Rows)
                {
                    rowNumber++;
                    ProductImport p = new ProductImport();
                    onField = "department";
                    p.department = row["department"].ToString();
                    onField = "category";
                    p.category = row["category"].ToString();
                    onField = "barcode";
                    p.barcode = row["barcode"].ToString();
                    onField = "itemid";
                    p.ItemID = row["itemid"].ToString();
                    onField = "description";
                    p.description = row["description"].ToString();
                    onField = "mainunit";
                    p.mainUnit = row["mainunit"].ToString();
                    onField = "unitcase";
                    p.caseQuantity = string.IsNullOrEmpty(row["unitcase"].ToString()) ? 0 : Convert.ToInt32(row["unitcase"].ToString());
                    onField = "quantity";
                    p.quantity = string.IsNullOrEmpty(row["quantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["quantity"].ToString());
                    onField = "sellingprice";
                    p.sellingPrice = string.IsNullOrEmpty(row["sellingprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["sellingprice"].ToString());
                    onField = "priceexgct";
                    p.priceExcludeGCT = string.IsNullOrEmpty(row["priceexgct"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["priceexgct"].ToString());
                    onField = "taxable";
                    p.taxable = row["taxable"].ToString();
                    onField = "supplier";
                    p.supplierName = row["supplier"].ToString();
                    onField = "cost";
                    p.cost = string.IsNullOrEmpty(row["cost"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["cost"].ToString());
                    onField = "levelone";
                    p.levelOne = string.IsNullOrEmpty(row["levelone"].ToString()) ? 0 : Convert.ToInt32(row["levelone"].ToString());
                    onField = "levelonequantity";
                    p.levelOnequantity = string.IsNullOrEmpty(row["levelonequantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelonequantity"].ToString());
                    onField = "levelonediscounttype";
                    p.levelOnediscountType = string.IsNullOrEmpty(row["levelonediscounttype"].ToString()) ? "" : row["levelonediscounttype"].ToString();
                    onField = "levelonediscount";
                    p.levelOnediscount = string.IsNullOrEmpty(row["levelonediscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelonediscount"].ToString());
                    onField = "leveloneprice";
                    p.levelOneprice = string.IsNullOrEmpty(row["leveloneprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["leveloneprice"].ToString());
                    onField = "leveltwo";
                    p.levelTwo = string.IsNullOrEmpty(row["leveltwo"].ToString()) ? 0 : Convert.ToInt32(row["leveltwo"].ToString());
                    onField = "leveltwoquantity";
                    p.levelTwoquantity = string.IsNullOrEmpty(row["leveltwoquantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["leveltwoquantity"].ToString());
                    onField = "leveltwodiscounttype";
                    p.levelTwodiscountType = string.IsNullOrEmpty(row["leveltwodiscounttype"].ToString()) ? "" : row["leveltwodiscounttype"].ToString();
                    onField = "leveltwodiscount";
                    p.levelTwodiscount = string.IsNullOrEmpty(row["leveltwodiscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["leveltwodiscount"].ToString());
                    onField = "leveltwoprice";
                    p.levelTwoprice = string.IsNullOrEmpty(row["leveltwoprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["leveltwoprice"].ToString());
                    onField = "levelthree";
                    p.levelThree = string.IsNullOrEmpty(row["levelthree"].ToString()) ? 0 : Convert.ToInt32(row["levelthree"].ToString());
                    onField = "levelthreequantity";
                    p.levelThreequantity = string.IsNullOrEmpty(row["levelthreequantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelthreequantity"].ToString());
                    onField = "levelthreediscounttype";
                    p.levelThreediscountType = string.IsNullOrEmpty(row["levelthreediscounttype"].ToString()) ? "" : row["levelthreediscounttype"].ToString();
                    onField = "levelthreediscount";
                    p.levelThreediscount = string.IsNullOrEmpty(row["levelthreediscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelthreediscount"].ToString());
                    onField = "levelthreeprice";
                    p.levelThreeprice = string.IsNullOrEmpty(row["levelthreeprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelthreeprice"].ToString());
                    onField = "levelfour";
                    p.levelFour = string.IsNullOrEmpty(row["levelfour"].ToString()) ? 0 : Convert.ToInt32(row["levelfour"].ToString());
                    onField = "levelfourquantity";
                    p.levelFourquantity = string.IsNullOrEmpty(row["levelfourquantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfourquantity"].ToString());
                    onField = "levelfourdiscounttype";
                    p.levelFourdiscountType = string.IsNullOrEmpty(row["levelfourdiscounttype"].ToString()) ? "" : row["levelfourdiscounttype"].ToString();
                    onField = "levelfourdiscount";
                    p.levelFourdiscount = string.IsNullOrEmpty(row["levelfourdiscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfourdiscount"].ToString());
                    onField = "levelfourprice";
                    p.levelFourprice = string.IsNullOrEmpty(row["levelfourprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfourprice"].ToString());
                    onField = "levelfive";
                    p.levelFive = string.IsNullOrEmpty(row["levelfive"].ToString()) ? 0 : Convert.ToInt32(row["levelfive"].ToString());
                    onField = "levelfivequantity";
                    p.levelFivequantity = string.IsNullOrEmpty(row["levelfivequantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfivequantity"].ToString());
                    onField = "levelfivediscounttype";
                    p.levelFivediscountType = string.IsNullOrEmpty(row["levelfivediscounttype"].ToString()) ? "" : row["levelfivediscounttype"].ToString();
                    onField = "levelfivediscount";
                    p.levelFivediscount = string.IsNullOrEmpty(row["levelfivediscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfivediscount"].ToString());
                    onField = "levelfiveprice";
                    p.levelFiveprice = string.IsNullOrEmpty(row["levelfiveprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelfiveprice"].ToString());
                    onField = "levelsix";
                    p.levelSix = string.IsNullOrEmpty(row["levelsix"].ToString()) ? 0 : Convert.ToInt32(row["levelsix"].ToString());
                    onField = "levelsixquantity";
                    p.levelSixquantity = string.IsNullOrEmpty(row["levelsixquantity"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelsixquantity"].ToString());
                    onField = "levelsixdiscounttype";
                    p.levelSixdiscountType = string.IsNullOrEmpty(row["levelsixdiscounttype"].ToString()) ? "" : row["levelsixdiscounttype"].ToString();
                    onField = "levelsixdiscount";
                    p.levelSixdiscount = string.IsNullOrEmpty(row["levelsixdiscount"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelsixdiscount"].ToString());
                    onField = "levelsixprice";
                    p.levelSixprice = string.IsNullOrEmpty(row["levelsixprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["levelsixprice"].ToString());
                    // These four columns do not update onField, so a failure here is logged under
                    // the last field set, levelsixprice.
                    p.WholesalePrice = string.IsNullOrEmpty(row["wholesaleprice"].ToString()) ? (decimal)0 : Convert.ToDecimal(row["wholesaleprice"].ToString());
                    // Cells holding only spaces become empty strings.
                    p.shelf1 = string.IsNullOrWhiteSpace(row["shelf1"].ToString()) ? String.Empty : row["shelf1"].ToString();
                    p.shelf2 = string.IsNullOrWhiteSpace(row["shelf2"].ToString()) ? String.Empty : row["shelf2"].ToString();
                    p.shelf3 = string.IsNullOrWhiteSpace(row["shelf3"].ToString()) ? String.Empty : row["shelf3"].ToString(); 
                    lp.Add(p);
                }
                // All parsed rows go to the database in one batch.
                if (importLoadExcel(lp))
                    return true;
                else
                    return false;

            }
            catch (Exception ex)
            {
                logging.writeLog("btnImport", ex, "Row Number: " + rowNumber + " Feild: " + onField);
                return false;
            }
        }
        /// <summary>
        /// Stages a single ProductImport, marking it not loaded and stamping the import time as
        /// text.
        /// </summary>
        public static bool importLoadExcel(ProductImport obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // The text uses a 12-hour clock with an AM/PM designator, so 14:05:09 is written
                // as 02:05:09 PM.
                obj.dateImported = System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                obj.loaded = "no";
                db.ProductImports.Add(obj);
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("importLoadExcel", ex);
                return false;
            }
        }
        /// <summary>
        /// Stages many rows with loaded "No" and one SaveChanges, so either all rows are stored or
        /// none are.
        /// </summary>
        public static bool importLoadExcel(List<ProductImport> objs)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                foreach (var obj in objs)
                {
                    obj.loaded = "No";
                    obj.dateImported = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                    db.ProductImports.Add(obj);
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("importLoadExcel", ex);
                return false;
            }
        }
        /// <summary>
        /// Loads every pending row into memory and counts the list; there is no catch, so errors
        /// reach the caller.
        /// </summary>
        public static int importTotal()
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            return db.ProductImports.Where(p => p.loaded == "No").ToList().Count;

        }

        /// <summary>
        /// Returns the staged rows still marked "No", which are the ones loadImport has not
        /// finished.
        /// </summary>
        public static List<ProductImport> getImport()
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            List<ProductImport> imp = db.ProductImports.Where(p => p.loaded == "No").ToList();
            return imp;
        }
        /// <summary>
        /// Turns one staged row into a product. Values come from the argument p, while the row
        /// reloaded by id is only marked loaded. A blank description skips product creation but
        /// still marks the row loaded. Each new department, category, product and supplier is saved
        /// at once so its generated id can be used as a foreign key. Those saves are separate, so a
        /// failure after some of them keeps the rows already written while the staged row stays
        /// "No".
        /// </summary>
        public static string loadImport(ProductImport p)
        {
            // Every imported product gets caseQuantity 1; the caseQuantity read from the sheet is
            // not used.
            int _usecase = 1;
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                ProductImport imp = db.ProductImports.Where(s => s.productImportId == p.productImportId).FirstOrDefault();
                List<Department> departments = getAllDepartment();
                List<Category> categories = getAllCategory();
                List<Supplier> suppliers = logic.getAllSupplier();
                Category category = new Category();
                Department department = new Department();
                Supplier supplier = new Supplier();
                ProductSupplier productSupplier = new ProductSupplier();
                if (!String.IsNullOrWhiteSpace( p.description) )
                {
                    // Existing categories match by trimmed, case-insensitive name, for example "
                    // drinks" matches "DRINKS", and a match skips department handling.
                    if (categories.Where(c => c.category1.Trim().ToUpper() == p.category.Trim().ToUpper()).ToList().Count > 0)
                    {
                        category = categories.Where(c => c.category1.Trim().ToUpper() == p.category.Trim().ToUpper()).FirstOrDefault();
                    }
                    else
                    {

                        // The department match ignores case but not surrounding spaces, while a
                        // new department is saved with trimmed, upper-case text.
                        if (departments.Where(d => d.department1.ToUpper() == p.department.ToUpper()).ToList().Count > 0)
                        {
                            department = departments.Where(d => d.department1.ToUpper() == p.department.ToUpper()).FirstOrDefault();
                        }
                        else
                        {
                            if (String.IsNullOrWhiteSpace(p.department))
                            {
                                // A blank department name falls back to the existing department
                                // named "No Department".
                                department = departments.Where(d => d.department1 == "No Department").FirstOrDefault();
                            }
                            else
                            {
                                department = new Department() { department1 = p.department.Trim().ToUpper(), onSale = "Yes", isDefault = "No", Deleted = "No" };
                                db.Departments.Add(department);
                                db.SaveChanges();
                                departments.Add(department);
                            }
                        }
                        // A blank category falls back to "No Category"; otherwise a new upper-case
                        // category is created under the department found above.
                        if (String.IsNullOrWhiteSpace(p.category))
                        {
                            category = categories.Where(c => c.category1 == "No Category").FirstOrDefault();
                        }
                        else
                        {
                            category = new Category() { category1 = p.category.Trim().ToUpper(), departmentId = department.departmentId, Deleted = "No" };
                            db.Categories.Add(category);
                            db.SaveChanges();
                            categories.Add(category);
                        }
                    }
                    // When the sheet has no barcode, the first eight characters of a new GUID's
                    // string form (eight hex digits) stand in for it.
                    Guid _guid = Guid.NewGuid();
                    Product _product = new Product()
                    {
                        barcode = String.IsNullOrWhiteSpace(p.barcode) ? _guid.ToString().Substring(0, 8) : p.barcode,
                        referenceCode = p.ItemID,
                        description = p.description,
                        model = string.Empty,
                        mainUnit = p.mainUnit,
                        caseQuantity = _usecase,
                        barcodeDeterminePrice = "No",
                        quantity = p.quantity,
                        sellingPrice = p.sellingPrice,
                        priceExcludeGCT = p.priceExcludeGCT,
                        GCT = p.taxable.ToUpper() == "YES" ? Database.Properties.Settings.Default.gct : (decimal?)decimal.Zero,
                        authorizationQuantity = 0,
                        categoryId = category.categoryId,
                        taxable = p.taxable,
                        minDiscount = decimal.Zero,
                        maxDiscount = decimal.Zero,
                        discountTypeId = 0,
                        trackItem = "Yes",
                        discount = "Yes",
                        active = "Yes",
                        lastSold = null,
                        imageId = 0,
                        productImage = string.Empty,
                        expiryDate = null,
                        isPackage = "No",
                        dateCreated = DateTime.Now,
                        dateUpdated = DateTime.Now,
                        Deleted = "No",
                        size = string.Empty,
                        mods = 0,
                        isKitchen = "Printer 1",
                        ServiceCharge = "Yes",
                        MinQuantity = decimal.Zero,
                        MaxQuantity = decimal.Zero,
                        layawayQuantity = decimal.Zero,
                        committedQuantity = decimal.Zero,
                        damageQuantity = decimal.Zero,
                        totalBackroom = decimal.Zero,
                        orderQuantity = decimal.Zero,
                        totalWarehouseQuantity = decimal.Zero,
                        WholesalePrice = p.WholesalePrice,
                        ShelfNumber1 = p.shelf1,
                        ShelfNumber2 = p.shelf2,
                        ShelfNumber3 = p.shelf3,
                        costPrice = p.cost,
                        lvl1Quantity = p.levelOnequantity,
                        lvl1Disc = p.levelOnediscount,
                        lvl1DiscType = p.levelOnediscountType,
                        lvl1Price = p.levelOneprice,
                        lvl2Quantity = p.levelTwoquantity,
                        lvl2Disc = p.levelTwodiscount,
                        lvl2DiscType = p.levelTwodiscountType,
                        lvl2Price = p.levelTwoprice,
                        lvl3Quantity = p.levelThreequantity,
                        lvl3Disc = p.levelThreediscount,
                        lvl3DiscType = p.levelThreediscountType,
                        lvl3Price = p.levelThreeprice,
                        lvl4Quantity = p.levelFourquantity,
                        lvl4Disc = p.levelFourdiscount,
                        lvl4DiscType = p.levelFourdiscountType,
                        lvl4Price = p.levelFourprice,
                        lvl5Quantity = p.levelFivequantity,
                        lvl5Disc = p.levelFivediscount,
                        lvl5DiscType = p.levelFivediscountType,
                        lvl5Price = p.levelFiveprice,
                        lvl6Quantity = p.levelSixquantity,
                        lvl6Disc = p.levelSixdiscount,
                        lvl6DiscType = p.levelSixdiscountType,
                        lvl6Price = p.levelSixprice
                    };
                    // Saved before the supplier link so that _product.productId holds the
                    // generated key.
                    db.Products.Add(_product);
                    db.SaveChanges();
                    // Suppliers match by case-insensitive name; with no match a supplier holding
                    // only the name is created, and a blank name is matched or created like any
                    // other.
                    if (suppliers.Where(s => s.supplierName.ToUpper() == p.supplierName.ToUpper()).ToList().Count > 0)
                    {
                        supplier = suppliers.Where(s => s.supplierName.ToUpper() == p.supplierName.ToUpper()).FirstOrDefault();
                    }
                    else
                    {
                        supplier = new Supplier() { supplierName = p.supplierName };
                        db.Suppliers.Add(supplier);
                        db.SaveChanges();
                        suppliers.Add(supplier);
                    }
                    // Links the product to its supplier as the main supplier, with the sheet's
                    // cost as totalCost.
                    productSupplier = new ProductSupplier() { supplierId = supplier.supplierId, productId = _product.productId, totalCost = p.cost, mainSupplier = "Yes" };
                    db.ProductSuppliers.Add(productSupplier);
                    db.SaveChanges();
                }
                // Reached for blank descriptions as well, so such rows leave the pending list
                // without creating anything.
                imp.dateLoaded = System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                imp.loaded = "Yes";
                db.SaveChanges();

                return "success";
            }
            catch (DbEntityValidationException ex)
            {
                // Validation failures log each failing entity and property and are rethrown, so
                // callers see them as exceptions, while every other failure returns "fail".
                logging.writeLog("getProductExport Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException);

                foreach (var eve in ex.EntityValidationErrors)
                {
                    logging.writeLog("" + eve.Entry.Entity.GetType().Name + " " + eve.Entry.State.ToString());
                    foreach (var ve in eve.ValidationErrors)
                        logging.writeLog("" + ve.PropertyName + " " + ve.ErrorMessage);

                }
                throw ex;
            }
            catch (Exception ex)
            {
                logging.writeLog("loadImport", ex);
                return "fail";
            }

        }
        #endregion

        #region "Export Product"
        /// <summary>
        /// Loads the whole ProductExports set into a list; unlike most methods here a failure is
        /// logged and rethrown.
        /// </summary>
        public static List<ProductExport> getProductExport()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                IEnumerable<ProductExport> pexport = db.ProductExports;
                var p = pexport.ToList();
                return p;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductExport", ex);
                throw ex;
            }
        }
        /// <summary>
        /// Builds one list of strings per product in a fixed column order with no header row: 17
        /// product columns, then for each of six discount levels a marker "1" to "6" and four level
        /// fields, 47 columns in all. Nulls become "" or "0"; sellingPrice fills both the tenth and
        /// eleventh columns, and the twelfth is always "Yes". Decimals use the current culture's
        /// format.
        /// </summary>
        public static List<List<string>> exportExcel()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<string> row = new List<string>();
                List<List<string>> rows = new List<List<string>>();
                List<ProductExport> pexport = db.ProductExports.ToList();
                int rowNumber = 0;
                foreach (var pe in pexport)
                {
                    row = new List<string>
                        {
                            pe.productId.ToString(),
                            pe.department??String.Empty,
                            pe.category??String.Empty,
                            pe.barcode??String.Empty,
                            pe.referenceCode??String.Empty,
                            pe.description??String.Empty,
                            pe.Unit??String.Empty,
                            pe.UnitAmount.GetValueOrDefault().ToString(),
                            pe.Quantity.GetValueOrDefault().ToString(),
                            pe.sellingPrice.GetValueOrDefault().ToString(),
                            pe.sellingPrice.GetValueOrDefault().ToString(),
                            "Yes",
                            pe.supplierName??String.Empty,
                            pe.cost.GetValueOrDefault().ToString(),
                            pe.markup.GetValueOrDefault().ToString(),
                            pe.markupType??String.Empty,
                            pe.TotalCost.GetValueOrDefault().ToString(),"1",
                            pe.lvl1Quantity.GetValueOrDefault().ToString(),
                            pe.lvl1DiscType??String.Empty,
                            pe.lvl1Disc.GetValueOrDefault().ToString(),
                            pe.lvl1Price.GetValueOrDefault().ToString(),"2",
                            pe.lvl2Quantity.GetValueOrDefault().ToString(),
                            pe.lvl2DiscType??String.Empty,
                            pe.lvl2Disc.GetValueOrDefault().ToString(),
                            pe.lvl2Price.GetValueOrDefault().ToString(),"3",
                            pe.lvl3Quantity.GetValueOrDefault().ToString(),
                            pe.lvl3DiscType??String.Empty,
                            pe.lvl3Disc.GetValueOrDefault().ToString(),
                            pe.lvl3Price.GetValueOrDefault().ToString(),"4",
                            pe.lvl4Quantity.GetValueOrDefault().ToString(),
                            pe.lvl4DiscType??String.Empty,
                            pe.lvl4Disc.GetValueOrDefault().ToString(),
                            pe.lvl4Price.GetValueOrDefault().ToString(),"5",
                            pe.lvl5Quantity.GetValueOrDefault().ToString(),
                            pe.lvl5DiscType??String.Empty,
                            pe.lvl5Disc.GetValueOrDefault().ToString(),
                            pe.lvl5Price.GetValueOrDefault().ToString(),"6",
                            pe.lvl6Quantity.GetValueOrDefault().ToString(),
                            pe.lvl6DiscType??String.Empty,
                            pe.lvl6Disc.GetValueOrDefault().ToString(),
                            pe.lvl6Price.GetValueOrDefault().ToString()
                        };
                    // rowNumber always equals the current count, so the insert appends and rows
                    // keep the order of the view.
                    rows.Insert(rowNumber, row);
                    rowNumber++;
                }
                return rows;
            }
            catch (Exception ex)
            {
                logging.writeLog("exportExcel", ex);
                return new List<List<string>>();
            }

        }
        #endregion

        #region "Department"

        /// <summary>
        /// Lists departments not marked Deleted "Yes", sorted by name.
        /// </summary>
        public static List<Department> getAllDepartment()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Department> department = db.Departments.Where(d => d.Deleted != "Yes").OrderBy(s => s.department1).ToList();
                return department;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllDepartment", ex);
                return new List<Department>();
            }
        }
        /// <summary>
        /// Finds the category's department. First throws if the category does not exist or its
        /// department is marked deleted, and both cases return an empty Department.
        /// </summary>
        public static Department getDepartment(int? categoryId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                int? cat = db.Categories.First(c => c.categoryId == categoryId).departmentId;
                Department department = db.Departments.Where(d => d.Deleted != "Yes" && cat == d.departmentId).First();
                return department;
            }
            catch (Exception ex)
            {
                logging.writeLog("getDepartment", ex);
                return new Department();
            }
        }
        /// <summary>
        /// Returns "success" or, on failure, the exception's message text without logging it. An
        /// update loads the whole Departments table into memory before picking the row by id, then
        /// copies obj's values onto it.
        /// </summary>
        public static string createUpdateDepartment(Department obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.departmentId > 0)
                {
                    var _dep = db.Departments.ToList().Where(c => c.departmentId == obj.departmentId).First();
                    db.Entry(_dep).CurrentValues.SetValues(obj);

                }
                else
                {
                    db.Departments.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        #endregion

    }
}
