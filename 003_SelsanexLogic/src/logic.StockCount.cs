/*
 * Reads and writes stock-count, commission, ingredient and product records through Entity
 * Framework contexts built per call from logic.getConnection, using the Inventory connection for
 * everything except commissions. Each method opens its own SelsanexDb, so no context or tracked
 * entity is shared between calls, and a write persists only when that method's own SaveChanges
 * runs. Errors are caught inside each method: most readers log and return an empty list or object,
 * and writers return "success" or a failure string. A count flows from a UserStockCount header,
 * through its StockCount lines keyed by userStockCountId, to commitStockCount, which copies a
 * line's user count onto the product or one of its locations.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database.Properties;
using System.Data.Entity.Infrastructure;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        #region Stock Count

        /// <summary>
        /// Returns the live lines of one count header, matched on userStockCountId.
        /// </summary>
        public static List<StockCount> getStockCount(int userStockCountId)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                List<StockCount> list = _db.StockCounts.Where(r => r.userStockCountId == userStockCountId).ToList();
                // The soft-delete filter runs in memory after all lines of the header are loaded;
                // any Deleted value other than "Yes", including null, counts as live.
                return list.Where(l => l.Deleted != "Yes").ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getStockCount), ex);
                return new List<StockCount>();
            }
        }

        /// <summary>
        /// Finds every header that has a line for the product in two steps: it loads the product's
        /// StockCount lines, then the headers whose ids appear among those lines' userStockCountId
        /// values. Soft-deleted lines are not excluded. Because the second query selects headers, a
        /// header with several lines for the product appears once.
        /// </summary>
        public static List<UserStockCount> getStockCount(Product p)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                List<StockCount> counts = _db.StockCounts.Where(r => r.productId == p.productId).ToList();
                IEnumerable<int?> ids = counts.Select(s => s.userStockCountId);
                // ids is a projection over the already loaded list, so Entity Framework expands it
                // into constant ids in the SQL; with no matching lines the result is empty.
                return _db.UserStockCounts.Where(s => ids.Contains(s.userStockCountId)).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getStockCount), ex);
                return new List<UserStockCount>();
            }
        }

        #endregion

        #region Commission

        /// <summary>
        /// Matches endDate by exact equality with date, time part included. It returns null when no
        /// row matches, but an empty SaleRepCommission when the query throws, so callers must
        /// handle both.
        /// </summary>
        public static SaleRepCommission getCommission(DateTime date, int userId)
        {
            try
            {
                // Commissions are read through the Sale connection, not Inventory like the rest of
                // these methods.
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Sale, true));
                return _db.SaleRepCommissions.Where(s => s.endDate == date && s.userId == userId).FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getCommission), ex);
                return new SaleRepCommission();
            }
        }

        #endregion



        #region Stock Count USer
        /// <summary>
        /// Filters headers by dateAssigned. With only dateFrom set, it keeps headers on or after
        /// that value; with only dateTo set, on or before it. Both bounds are inclusive. For
        /// example, with dateTo at 31 March midnight, a header assigned at exactly that instant is
        /// kept, but one assigned later that day is not.
        /// </summary>
        public static List<UserStockCount> getUserStockCountAss(DateTime? dateFrom, DateTime? dateTo)
        {
            try
            {
                SelsanexDb selsanexDb = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                if (dateFrom.HasValue && !dateTo.HasValue)
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateAssigned >= dateFrom).ToList();
                if (dateTo.HasValue && !dateFrom.HasValue)
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateAssigned <= dateTo).ToList();
                else
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateAssigned >= dateFrom && (DateTime?)p.dateAssigned <= dateTo).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getStockCountAss", ex);
                return new List<UserStockCount>();
            }
        }

        /// <summary>
        /// Uses the same bound rules as getUserStockCountAss, applied to dateCompleted instead of
        /// dateAssigned.
        /// </summary>
        public static List<UserStockCount> getUserStockCountCom(DateTime? dateFrom, DateTime? dateTo)
        {
            try
            {
                SelsanexDb selsanexDb = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                if (dateFrom.HasValue && !dateTo.HasValue)
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateCompleted >= dateFrom).ToList();
                if (dateTo.HasValue && !dateFrom.HasValue)
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateCompleted <= dateTo).ToList();
                else
                    return selsanexDb.UserStockCounts.Where(p => (DateTime?)p.dateCompleted >= dateFrom && (DateTime?)p.dateCompleted <= dateTo).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getStockCountCom", ex);
                return new List<UserStockCount>();
            }
        }

        /// <summary>
        /// Returns all headers assigned to the user, soft-deleted ones included.
        /// </summary>
        public static List<UserStockCount> getUserStockCount(int userId)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                return _db.UserStockCounts.Where(p => p.userId == userId).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getStockCount), ex);
                return new List<UserStockCount>();
            }
        }

        /// <summary>
        /// Returns headers whose countStatus equals countStat. The comparison runs in the database,
        /// so its collation decides case sensitivity.
        /// </summary>
        public static List<UserStockCount> getStockCount(string countStat)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                return _db.UserStockCounts.Where(p => p.countStatus == countStat).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getStockCount), ex);
                return new List<UserStockCount>();
            }
        }

        /// <summary>
        /// Upserts a header keyed on userStockCountId. An existing row has its editable fields
        /// overwritten from obj; otherwise obj itself is added and becomes tracked by this context.
        /// </summary>
        public static string createUpdateStockCount(UserStockCount obj)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true)))
                {
                    List<UserStockCount> list = selsanexDb.UserStockCounts.Where(u => u.userStockCountId == obj.userStockCountId).ToList();
                    if (list.Count > 0)
                    {
                        // Only the fields copied below change on an existing row, and null values
                        // in obj overwrite what is stored.
                        UserStockCount userStockCount = list.First();
                        userStockCount.stockCountName = obj.stockCountName;
                        userStockCount.countStatus = obj.countStatus;
                        userStockCount.userId = obj.userId;
                        userStockCount.dateAssigned = obj.dateAssigned;
                        userStockCount.dateCompleted = obj.dateCompleted;
                        userStockCount.assignedBy = obj.assignedBy;
                        userStockCount.username = obj.username;
                        userStockCount.Deleted = obj.Deleted;
                    }
                    else
                        selsanexDb.UserStockCounts.Add(obj);
                    // One SaveChanges covers both the update and the insert path, and the using
                    // block disposes the context right after.
                    selsanexDb.SaveChanges();
                }
                // Callers get "success", or "fail" after the exception is logged.
                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(createUpdateStockCount), ex);
                return "fail";
            }
        }
        #endregion

        #region Stock Count Individual
        /// <summary>
        /// Upserts a count line keyed on stockCountId, following the same pattern as the header
        /// overload.
        /// </summary>
        public static string createUpdateStockCount(StockCount obj)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true)))
                {
                    List<StockCount> list = selsanexDb.StockCounts.Where(u => u.stockCountId == obj.stockCountId).ToList();
                    if (list.Count > 0)
                    {
                        // Fields not assigned here, such as productId and the location values,
                        // keep their stored values on an existing line.
                        StockCount stockCount = list.First();
                        stockCount.Deleted = obj.Deleted;
                        stockCount.productBarcode = obj.productBarcode;
                        stockCount.description = obj.description;
                        stockCount.itemId = obj.itemId;
                        stockCount.totalQuantity = obj.totalQuantity;
                        stockCount.countVariance = obj.countVariance;
                        stockCount.totalUserCount = obj.totalUserCount;
                    }
                    else
                        selsanexDb.StockCounts.Add(obj);
                    selsanexDb.SaveChanges();
                }
                return "success";
            }
            catch (Exception ex)
            {
                // Unlike the other writers, failure returns the exception message rather than
                // "fail", and nothing is logged, so callers must test for "success" rather than
                // for "fail".
                return ex.Message;
            }
        }
        #endregion

        #region PRODUCT INGREDIENT
        /// <summary>
        /// Returns the ingredients of one product, with a null productId passed into the filter as
        /// is. Errors yield an empty list without logging.
        /// </summary>
        public static List<ProductIngredient> getProductIngredient(int? productId)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                return _db.ProductIngredients.Where(s => s.productId == productId).ToList();
            }
            catch (Exception)
            {
                return new List<ProductIngredient>();
            }
        }
        #endregion

        #region Commit Stock Count
        /// <summary>
        /// Applies a counted quantity to stock, with LocationName choosing the target. "Shelf" sets
        /// product.quantity, "Backroom" sets totalBackroom, "Warehouse" sets
        /// totalWarehouseQuantity, and any other name writes a ProductLocation row. For example, a
        /// line with LocationName "Bay 4", LocationId 7 and totalUserCount 12 sets the product's
        /// location 7 quantity to 12, creating that row if it is absent. The count replaces the
        /// stored value; it is not added to it.
        /// </summary>
        public static string commitStockCount(StockCount obj)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                Product product = _db.Products.Where(s => s.productId == obj.productId).FirstOrDefault();
                // If no product matches productId, this dereference throws, and the catch turns
                // that into a logged "fail" with nothing saved.
                product.dateUpdated = DateTime.Now;
                if (obj.LocationName == "Shelf")
                    product.quantity = obj.totalUserCount;
                else if (obj.LocationName == "Backroom")
                    product.totalBackroom = obj.totalUserCount;
                else if (obj.LocationName == "Warehouse")
                    product.totalWarehouseQuantity = obj.totalUserCount;
                else
                {
                    // With a LocationId of 0 and an unrecognized name, only dateUpdated changes.
                    if (obj.LocationId != 0)
                    {
                        // The cast lets ProductId be compared with the count line's productId.
                        ProductLocation productLocation = _db.ProductLocations.Where(pl => (int?)pl.ProductId == obj.productId && pl.LocationId == obj.LocationId).FirstOrDefault();
                        if (productLocation != null)
                            productLocation.Quantity = obj.totalUserCount;
                        else
                            _db.ProductLocations.Add(new ProductLocation()
                            {
                                ProductId = product.productId,
                                LocationId = obj.LocationId,
                                LocationName = obj.LocationName,
                                Quantity = obj.totalUserCount
                            });
                    }
                }
                // The product timestamp and the quantity write are saved together in this one
                // SaveChanges call.
                _db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(commitStockCount), ex);
                return "fail";
            }
        }
        #endregion

        #region Stock Query

        /// <summary>
        /// Asynchronously loads products, excluding those with an empty description or with Deleted
        /// set to "Yes".
        /// </summary>
        public static async Task<List<Product>> getProductSupplierView()
        {
            try
            {
                return await new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true)).Products.Where(c => (c.description != "" && c.Deleted != "Yes")).ToListAsync();
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierView()", ex);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Applies the same filter as getProductSupplierView(), but returns the query unexecuted.
        /// It runs when the caller enumerates it, on this context, so errors raised then are not
        /// caught here.
        /// </summary>
        public static IEnumerable<Product> getProducts()
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                IQueryable<Product> pList = _db.Products.Where(c => (c.description != "" && c.Deleted != "Yes"));
                return pList;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierView()", ex);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Applies the same filter as getProducts but executes it immediately into a list.
        /// </summary>
        public static List<Product> getProductEndStock()
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                List<Product> list = _db.Products.Where(c => (c.description != "" && c.Deleted != "Yes")).ToList();
                return list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierView()", ex);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Returns null when no product has the id, but an empty Product when the query throws.
        /// </summary>
        public static Product getProductSupplierView(int? productId)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                Product data = _db.Products.Where(p => p.productId == productId).FirstOrDefault();
                return data;
            }
            catch (Exception ex)
            {
               
                logging.writeLog("getProductSupplierView(int?)", ex);
                return new Product();
            }
        }

        /// <summary>
        /// Returns active, live products of a category, matched by the related Category's category1
        /// and ordered by description. Like getProducts, the query is deferred.
        /// </summary>
        public static IEnumerable<Product> getProductSupplierView(string category)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                IOrderedQueryable<Product> pList = _db.Products.Where(c => (c.Category.category1 == category && c.Deleted != "Yes") && c.active != "No").OrderBy(s => s.description);
                return pList;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierView(category)", ex);
                return new List<Product>();
            }
        }

        /// <summary>
        /// When the term contains '%', it splits into a reference-code prefix and description
        /// words, all matched case-insensitively through ToUpper. Exactly two '%' mean
        /// prefix%word%word: for example, "ab%red%wine" finds reference codes starting with AB
        /// whose description contains both RED and WINE. One '%' means prefix%word; with three or
        /// more, only the first two segments are used.
        /// </summary>
        public static List<Product> getProductSupplierViewSearch(string _searchTerm, bool searchShelf = false)
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                // A null _searchTerm throws here, and the catch returns an empty list.
                if (_searchTerm.Contains("%"))
                {
                    if (_searchTerm.Count(x => x == '%') == 2)
                    {
                        string codePrefix = _searchTerm.Split('%')[0].ToUpper();
                        string firstWord = _searchTerm.Split('%')[1].ToUpper();
                        string secondWord = _searchTerm.Split('%')[2].ToUpper();
                        return _db.Products.Where(vaitem => vaitem.referenceCode.ToUpper().StartsWith(codePrefix) && vaitem.description.ToUpper().Contains(firstWord) && vaitem.description.ToUpper().Contains(secondWord) && vaitem.Deleted != "Yes").ToList();
                    }
                    string referencePrefix = _searchTerm.Split('%')[0].ToUpper();
                    string descriptionWord = _searchTerm.Split('%')[1].ToUpper();
                    return _db.Products.Where(vaitem => vaitem.referenceCode.ToUpper().StartsWith(referencePrefix) && vaitem.description.ToUpper().Contains(descriptionWord) && vaitem.Deleted != "Yes").ToList();
                }
                else
                {
                    // Without '%', searchShelf chooses between a shelf-number search and a plain
                    // search for live products whose description or barcode contains the term.
                    if (searchShelf)
                    {
                        // The shelf search matches the term anywhere in ShelfNumber1 when the
                        // FlexSearch setting is "Yes", otherwise only as a prefix. This path does
                        // not exclude deleted products.
                        if (Settings.Default.FlexSearch == "Yes")
                            return _db.Products.Where(v => v.ShelfNumber1 != null && v.ShelfNumber1.ToUpper().Contains(_searchTerm.ToUpper())).ToList();
                        else
                            return _db.Products.Where(v => v.ShelfNumber1 != null && v.ShelfNumber1.ToUpper().StartsWith(_searchTerm.ToUpper())).ToList();
                    }
                    else
                        return _db.Products.Where(vaitem => (vaitem.description.ToUpper().Contains(_searchTerm.ToUpper()) || vaitem.barcode.ToUpper().Contains(_searchTerm.ToUpper())) && vaitem.Deleted != "Yes").ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewSearch(serach)", ex);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Returns soft-deleted products, newest first: sorted in memory by dateUpdated descending,
        /// with ties broken by dateCreated descending.
        /// </summary>
        public static List<Product> getProductSupplierViewDeleted()
        {
            try
            {
                SelsanexDb _db = new SelsanexDb(Selsanex.Logic.logic.getConnection(Selsanex.Core.DatabaseConnectionType.Inventory, true));
                List<Product> deleted = _db.Products.Where(c => c.Deleted == "Yes").ToList();
                return deleted.OrderByDescending(p => p.dateUpdated).ThenByDescending(p => p.dateCreated).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getProductSupplierViewDeleted), ex);
                return new List<Product>();
            }
        }
        #endregion
    }
}
