/*
 * Reads and writes inventory records: products, similar-product links, package contents,
 * ingredients, categories and stock counts, plus one invoice check against the sales database.
 * Each method opens its own SelsanexDb from getConnection, runs its query and returns. Soft
 * deletion uses a Deleted string: most readers drop rows whose Deleted is "Yes", and
 * recoverProduct sets it back to "No". Readers inside a try log through logging.writeLog and
 * return an empty list, empty object or placeholder. Writers return the exception message in place
 * of "success".
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.Logic
{
    public static partial class logic
    {

        /// <summary>
        /// Returns every product not marked deleted, highest id first, and runs the query
        /// asynchronously through ToListAsync.
        /// </summary>
        public static async Task<List<Product>> getProduct()
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                return await db.Products.Where(l => l.Deleted != "Yes").OrderByDescending(s => s.productId).ToListAsync();

            }
            catch (Exception e)
            {

                logging.writeLog("getProduct", e);
                return new List<Product>();
            }


        }
        /// <summary>
        /// Uses the same filter limited to the given ids, but returns the query itself without
        /// calling ToList, so it executes only when the caller enumerates it.
        /// </summary>
        public static IEnumerable<Product> getProduct(IEnumerable<int?> Ids)
        {
            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                return db.Products.Where(l => l.Deleted != "Yes" && Ids.Contains(l.productId)).OrderByDescending(s => s.productId);

            }
            catch (Exception e)
            {

                logging.writeLog("getProduct", e);
                return new List<Product>();
            }


        }

        /// <summary>
        /// Returns the non-deleted products in one category, highest id first.
        /// </summary>
        public static List<Product> getProductByCategory(int categoryId)
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> temp = db.Products.Where(l => l.Deleted != "Yes" && l.categoryId == categoryId).OrderByDescending(s => s.productId).ToList();
                return temp;

            }
            catch (Exception e)
            {

                logging.writeLog("getProduct(categoryId)", e);
                return new List<Product>();
            }


        }

        /// <summary>
        /// Keeps products that are active, are not packages and are not deleted. Each flag is
        /// compared with the literal "Yes", so any other value, including null in the active check,
        /// counts as no.
        /// </summary>
        public static List<Product> getProductWholesale()
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> temp = db.Products.Where(p => p.Deleted != "Yes" && p.isPackage != "Yes" && p.active == "Yes").ToList();
                return temp;

            }
            catch (Exception e)
            {

                logging.writeLog("getProductWholesale", e);
                return new List<Product>();
            }


        }

        /// <summary>
        /// Looks up by id without checking Deleted. It returns null when no row matches, but a new
        /// empty Product if the query throws.
        /// </summary>
        public static Product getProduct(int? productId)
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                Product product = db.Products.Where(p => p.productId == productId).FirstOrDefault();
                return product;

            }
            catch (Exception e)
            {

                logging.writeLog("getProduct(int?)", e);
                return new Product();
            }
        }

        /// <summary>
        /// Unlike the IEnumerable overload, this one does not filter out deleted products and does
        /// not sort.
        /// </summary>
        public static List<Product> getProduct(List<int?> productIds)
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> products = db.Products.Where(p => productIds.Contains(p.productId)).ToList();
                return products;

            }
            catch (Exception e)
            {

                logging.writeLog("getProduct(List<int?>)", e);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Both sides are trimmed and uppercased, so " abc123 " matches "ABC123". Matching rows are
        /// loaded and the deleted ones are dropped in memory. When none remain, First throws and
        /// the catch returns a new Product, so an unknown barcode gives an empty object, not null.
        /// </summary>
        public static Product getProduct(string barcode)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> product = db.Products.Where(p => p.barcode.Trim().ToUpper() == barcode.Trim().ToUpper()).ToList();
                return product.Where(l => l.Deleted != "Yes").First();
            }
            catch (Exception e)
            {
                logging.writeLog("getProduct(barcode)", e);
                return new Product();
            }
        }

        /// <summary>
        /// Matches on the description, trimmed and case-insensitive, or on an exact barcode, and
        /// takes the first hit. It returns null when neither matches.
        /// </summary>
        public static Product getProductLookup(OrderItem item)
        {

            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                Product product = db.Products.Where(p => p.description.Trim().ToUpper() == item.ItemDescription.Trim().ToUpper() || p.barcode == item.Barcode).FirstOrDefault();
                return product;
            }
            catch (Exception e)
            {
                logging.writeLog("getProductLookup(name)", e.InnerException);
                return new Product();
            }
        }

        /// <summary>
        /// Reports whether the sales database has an invoice tracker row for the transaction. An id
        /// of 0 returns false without opening a connection. There is no try block, so database
        /// errors reach the caller.
        /// </summary>
        public static bool checkInvoice(int transactionId)
        {
            if (transactionId == 0) return false;
            SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
            var result = db.InvoiceTrackers.Any(d => d.transactionId == transactionId);
            return result;
        }

        /// <summary>
        /// Loads every product row and takes the largest id in memory. An empty table gives 0, and
        /// so does a failure.
        /// </summary>
        public static int getMaxProductId()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> temp = db.Products.ToList();
                int max = (temp.Count > 0) ? temp.Max(c => c.productId) : 0;
                return max;
            }
            catch (Exception e)
            {
                logging.writeLog("getMaxProductId", e);
                return 0;
            }
        }


        /// <summary>
        /// Undeletes a product by setting Deleted to "No" and stamping dateUpdated. SaveChanges
        /// runs even when no row matched, so an unknown id still returns "success".
        /// </summary>
        public static String recoverProduct(int productId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                Product product = db.Products.Where(c => c.productId == productId).FirstOrDefault();
                if (product != null && product.productId > 0)
                {
                    product.Deleted = "No";
                    product.dateUpdated = DateTime.Now;
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// The using block disposes the sales context after the list is built. Distinct drops
        /// identical view rows for the transaction.
        /// </summary>
        public static List<ProductTransactionView> getKitchenProduct(int? transactionId)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true)))
                {
                    var temp = db.ProductTransactionViews.Where(p => p.transactionId == transactionId).Distinct().ToList();
                    return temp;

                }
            }
            catch (Exception e)
            {
                logging.writeLog("getKitchenProduct", e);
                return new List<ProductTransactionView>();
            }
        }
        /// <summary>
        /// Loads every similar-product link for the product, then drops the deleted ones in memory.
        /// </summary>
        public static List<ProductSimilarTo> getProductSimilarTo(int? productId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    List<ProductSimilarTo> temp = db.ProductSimilarToes.Where(s => s.productId == productId).ToList();
                    return temp.Where(l => l.Deleted != "Yes").ToList();
                }
            }
            catch (Exception e)
            {
                logging.writeLog("getProductSimilar", e);
                return new List<ProductSimilarTo>();
            }
        }

        /// <summary>
        /// Returns the one active link between the two ids, or null when none exists.
        /// </summary>
        public static ProductSimilarTo getProductSimilar(int? productId, int? similarId)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    ProductSimilarTo product = db.ProductSimilarToes.Where(w => w.productId == productId && w.similarId == similarId && w.Deleted != "Yes").FirstOrDefault();
                    return product;
                }

            }
            catch (Exception e)
            {
                logging.writeLog("getProductSimilar", e);
                return new ProductSimilarTo();
            }
        }
        /// <summary>
        /// This is an upsert keyed on the productId and similarId pair. The lookup includes deleted
        /// rows, so saving a pair that was soft-deleted overwrites that row, including its Deleted
        /// value, instead of adding a second row.
        /// </summary>
        public static String createUpdateSimilarProduct(ProductSimilarTo obj)
        {
            SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
            try
            {
                var query = db.ProductSimilarToes.Where(p => p.productId == obj.productId && p.similarId == obj.similarId);
                // Count and First each send their own query for the same filter.
                if (query.Count() > 0)
                {
                    ProductSimilarTo packageProduct = query.First();
                    packageProduct.productId = obj.productId;
                    packageProduct.similarProductName = obj.similarProductName;
                    packageProduct.similaryProductId = obj.similaryProductId;
                    packageProduct.similarProductBarcode = obj.similarProductBarcode;
                    packageProduct.similarProductPrice = obj.similarProductPrice;
                    packageProduct.Deleted = obj.Deleted;

                }
                else
                {
                    db.ProductSimilarToes.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// A package is a product whose isPackage is "Yes". The deleted ones are removed after
        /// loading.
        /// </summary>
        public static List<Product> getPackage()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<Product> temp = db.Products.Where(p => p.isPackage == "Yes").ToList();
                return temp.Where(p => p.Deleted != "Yes").ToList();
            }
            catch (Exception e)
            {
                logging.writeLog("getPackage", e);
                return new List<Product>();
            }
        }

        /// <summary>
        /// Returns the content rows of one package, selected by packageId equal to the given
        /// product id, without the deleted ones.
        /// </summary>
        public static List<ProductPackage> getPackage(int? productId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<ProductPackage> temp = db.ProductPackages.Where(p => p.packageId == productId).ToList();
                return temp.Where(p => p.Deleted != "Yes").ToList();
            }
            catch (Exception e)
            {
                logging.writeLog("getPackage", e);
                return new List<ProductPackage>();
            }
        }

        /// <summary>
        /// Find looks up the primary key. SetValues then copies every scalar property of obj onto
        /// the tracked row, so columns the caller left at default are overwritten too. An id with
        /// no row inserts obj.
        /// </summary>
        public static String createUpdateProductPackage(ProductPackage obj)
        {
            SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
            try
            {
                ProductPackage productPackage = db.ProductPackages.Find(obj.productPackageId);
                if (productPackage != null)
                {
                    db.Entry(productPackage).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.ProductPackages.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateProductPackage", e);
                return e.Message;
            }
        }

        public static List<ProductIngredient> getIngredient(int? productId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<ProductIngredient> temp = db.ProductIngredients.Where(p => p.productId == productId).ToList();
                return temp;
            }
            catch (Exception e)
            {
                logging.writeLog("getIngredient", e);
                return new List<ProductIngredient>();
            }
        }

        /// <summary>
        /// Returns the category through the product's Category property. Any failure gives a
        /// placeholder category with id 1 named "No Category".
        /// </summary>
        public static Category getProductCategory(int? productId)
        {

            try
            {

                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                Product temp = db.Products.Where(p => p.productId == productId).FirstOrDefault();
                Category category = temp.Category;
                return category;

            }
            catch (Exception e)
            {

                logging.writeLog("getProductByCategory", e);
                return new Category { categoryId = 1, category1 = "No Category" };
            }


        }

        /// <summary>
        /// Sorts in memory after loading: dateAssigned newest first, with ties broken by
        /// dateCompleted newest first. Convert.ToDateTime turns null into DateTime.MinValue, so
        /// such rows sort last. A value it cannot convert throws, and the method then returns an
        /// empty list.
        /// </summary>
        public static List<UserStockCount> getStockCount()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<UserStockCount> temp = db.UserStockCounts.ToList();
                var result = temp.OrderByDescending(t => Convert.ToDateTime(t.dateAssigned)).ThenByDescending(t => Convert.ToDateTime(t.dateCompleted)).ToList();
                return result;
            }
            catch (Exception e)
            {
                logging.writeLog("getStockCount", e);
                return new List<UserStockCount>();
            }
        }

        /// <summary>
        /// Uses the same ordering, restricted to the rows of one stock count.
        /// </summary>
        public static List<UserStockCountView> getStockCountView(int? stockCountId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<UserStockCountView> temp = db.UserStockCountViews.Where(s => s.userStockCountId == stockCountId).ToList();
                var result = temp.OrderByDescending(t => Convert.ToDateTime(t.dateAssigned)).ThenByDescending(t => Convert.ToDateTime(t.dateCompleted)).ToList();
                return result;
            }
            catch (Exception e)
            {
                logging.writeLog("getStockCountView", e);
                return new List<UserStockCountView>();
            }
        }

        /// <summary>
        /// Uses the same ordering over every stock count view row.
        /// </summary>
        public static List<UserStockCountView> getStockCountView()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                List<UserStockCountView> temp = db.UserStockCountViews.ToList();
                var result = temp.OrderByDescending(t => Convert.ToDateTime(t.dateAssigned)).ThenByDescending(t => Convert.ToDateTime(t.dateCompleted)).ToList();
                return result;
            }
            catch (Exception e)
            {
                logging.writeLog("getStockCountView", e);
                return new List<UserStockCountView>();
            }
        }
    }
}
