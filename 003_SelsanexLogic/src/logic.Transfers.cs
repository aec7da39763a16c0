/*
 * Reads and writes inventory records: products filtered by department, category, supplier, barcode
 * or low stock; product transfer lines and their user-level transfer headers; product ingredients;
 * and commission rates. It also runs two raw SQL reports, one for popular items and one for
 * payables aging. Each method builds its own database context or SqlConnection from getConnection
 * with a connection type, runs one query or save, and returns the result, so no state is shared
 * between calls. On an exception most methods log through logging.writeLog and return an empty
 * list, a new object or false. createUpdateTransfer(ProductTransfer) instead returns the exception
 * message without logging. Transfer lines (ProductTransfer) and headers (UserProductTransfer) are
 * linked by transferId, which getUserTransfer(Product) uses to go from a product to its headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System.Data.Entity;
using System.Data.SqlClient;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        //Get Product Supplier View by Department
       
        public static async Task<List<Product>> getProductSupplierViewDepartment(int departmentId, bool included = true)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // This included query always runs. When included is false, a second query replaces
                // its result with active, non-deleted products from every other department. For
                // example, departmentId 3 with included false returns products whose category's
                // departmentId is anything but 3. Both queries sort by newest update first, then
                // newest creation.
                var det = await db.Products.Where(p => p.Category.departmentId == departmentId && p.Deleted != "Yes" && p.active == "Yes").OrderByDescending(p => p.dateUpdated).ThenByDescending(p => p.dateCreated).ToListAsync();
                if (!included)
                    det = await db.Products.Where(p => p.Category.departmentId != departmentId && p.Deleted != "Yes" && p.active == "Yes").OrderByDescending(p => p.dateUpdated).ThenByDescending(p => p.dateCreated).ToListAsync();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewDepartment", ex);

                return new List<Product>();
            }
        }

        //Get Product Supplier View by Category
        public static List<Product> getProductSupplierViewCategory(int? categoryId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Take(700) caps the result at the 700 most recently updated matching products,
                // because the ordering is applied in SQL before the cap.
                var det = db.Products.Where(p => p.categoryId == categoryId && p.Deleted != "Yes" && p.active == "Yes").OrderByDescending(p => p.dateUpdated).ThenByDescending(p => p.dateCreated).Take(700).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewCategory", ex);

                return new List<Product>();
            }
        }

        //Get Product Supplier View by Supplier
        public static List<Product> getProductSupplierViewSupplier(int? supplier)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // A product matches when any one of its ProductSuppliers rows carries the
                // supplierId. A product with several supplier rows therefore still appears once.
                // The result is capped at 700.
                var det = db.Products.Where(p => p.ProductSuppliers.Any(s => s.supplierId == supplier) && p.Deleted != "Yes" && p.active == "Yes").OrderByDescending(p => p.dateUpdated).ThenByDescending(p => p.dateCreated).Take(700).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewSupplier", ex);

                return new List<Product>();
            }
        }

        //Get Product Supplier View by Barcode
        public static List<Product> getProductSupplierViewBarcode(string barcode)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // All rows with the barcode are loaded first, then filtered in memory. active !=
                // "No" keeps rows whose active is null or any value other than "No", which is
                // broader than the active == "Yes" test used by the other product queries.
                var sameBarcode = db.Products.Where(p => p.barcode == barcode).ToList();
                var det = sameBarcode.Where(c => c.Deleted != "Yes" && c.active != "No").ToList();
                // Matching products are ordered by mods, highest first.
                var res = det.OrderByDescending(p => p.mods).ToList();

       
                return res;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewBarcode", ex);

                return new List<Product>();
            }
        }

        //Get Product Supplier View by Min Quatity
        public static List<Product> getProductSupplierViewMinQty()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // MinQuantity >= quantity includes products sitting exactly at their minimum. For
                // example, MinQuantity 5 with quantity 5 is returned.
                var det = db.Products.Where(p  => p.Deleted != "Yes" && p.active == "Yes" && p.MinQuantity >= p.quantity).ToList();
                // The sort runs in memory after ToList, ordering by creation date first and update
                // date second, which is the reverse priority of the other product queries. A date
                // value Convert.ToDateTime can't convert throws, and the catch then returns an
                // empty list.
                var res = det.OrderByDescending(p => Convert.ToDateTime(p.dateCreated)).ThenByDescending(p => Convert.ToDateTime(p.dateUpdated)).ToList();
                return res;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplierViewMinQty", ex);
                
                return new List<Product>();
            }
        }

        //Get Product Transfer View
        public static List<UserProductTransfer> getProductTransfer()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                var tr = db.UserProductTransfers.ToList();
                // Every UserProductTransfer row is loaded, then sorted in memory by
                // dateTransferred, newest first. A date that can't be converted ends in the catch
                // and an empty list.
                var det = tr.OrderByDescending(t => Convert.ToDateTime(t.dateTransferred)).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductTransfer", ex);
               
                return new List<UserProductTransfer>();
            }
        }


        //Get product Transfer view
        public static List<ProductTransfer> getTransfer()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Returns every ProductTransfer row, unfiltered and in no particular order.
                var tr = db.ProductTransfers.ToList();
                
                return tr;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);

                return new List<ProductTransfer>();
            }
        }

        //Get product Transfer view
        public static List<ProductTransfer> getTransfer(int? transferId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Returns all line rows belonging to one transfer. An unknown transferId gives an
                // empty list.
                var det = db.ProductTransfers.Where(t => t.transferId == transferId).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);

                return new List<ProductTransfer>();
            }
        }

        //Get product Transfer view
        public static List<TransferView> getTransfer(List<int> ids)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // The ids list is sent into the query as a set of values. A transfer whose id is
                // not in ids is left out, so an empty list returns no rows.
                var det = db.TransferViews.Where(t => ids.Contains(t.transferId)).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);

                return new List<TransferView>();
            }
        }

        //Get User Transfer by transfer id
        public static UserProductTransfer getUserTransfer(int? transferId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // When no header matches, FirstOrDefault yields null. On an exception, however, a
                // new empty UserProductTransfer is returned, so callers may see either shape for
                // "no result". Errors here are logged under the name getTransfer.
                var det = db.UserProductTransfers.Where(t => t.transferId == transferId).FirstOrDefault();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);

                return new UserProductTransfer();
            }
        }

        //Get User Transfer view by transfer ids
        public static List<UserTransferView> getUserTransfer(List<int> transferIds)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Same set filtering as the TransferView lookup, but reading UserTransferViews.
                var det = db.UserTransferViews.Where(t => transferIds.Contains(t.transferId)).ToList();
                return det;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserTransfer", ex);

                return new List<UserTransferView>();
            }
        }

        //Get Popular Items
        public static async Task<List<PopularItems>> getPopularItems()
        {
            try
            {
               
                SqlConnection con = new SqlConnection();
                con.ConnectionString = getConnection(DatabaseConnectionType.Database);


                List<PopularItems> li = new List<PopularItems>();
                using (con)
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    // The innermost query sums quantitytendered per product over the last 21 days,
                    // excluding quotes. GETDATE() - 21 keeps the current time of day. RANK gives
                    // tied totals the same popularity, so more than 21 products can pass
                    // popularity <= 21. ROW_NUMBER then cuts the result to 21 rows. For example,
                    // ranks 1 to 19 plus three products tied at 20 give 22 candidates, and one of
                    // the tied products is dropped.
                    string sql = "select * from (select *, ROW_NUMBER() over (order by popularity) roww from ( select productId, barcode, description, total, RANK() over(order by total desc) popularity from ( SELECT productId, barcode, description, sum(quantitytendered) total FROM ProductSaleView WHERE TRANSACTIONDATE >= GETDATE() - 21 AND transactionType != 'Quote' group by productId, description, barcode )t )t1 where popularity <= 21)tt where roww <= 21";
                    cmd.CommandText = sql;
                    // The connection is opened here and disposed when the using block ends.
                    con.Open();
                    SqlDataReader re = await cmd.ExecuteReaderAsync();
                    while (re.Read())
                    {
                        PopularItems l = new PopularItems();
                        // The outer select * returns productId, barcode, description, total,
                        // popularity and roww, in that order. Only the first four are read by
                        // position. A NULL barcode or description arrives as DBNull and the cast
                        // throws, which ends in the catch and an empty list.
                        l.productId = (int)re[0];
                        l.barcode = (string)re[1];
                        l.description = (string)re[2];
                        l.total = (decimal)re[3];
                        li.Add(l);
                    }
                    return li;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPopularItems",ex);
                return new List<PopularItems>();
            }
        }

        //Get Payables Aging View
        public static async Task<List<PayablesAging>> getPayablesAging()
        {
            try
            {
                SqlConnection con = new SqlConnection();
                con.ConnectionString = getConnection(DatabaseConnectionType.Database);


                
                List<PayablesAging> li = new List<PayablesAging>();
                using (con)
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    // The pivot groups amounts by vendor and sums them into the four listed
                    // agebucket columns. Amounts under any other bucket label are left out.
                    // COALESCE turns a missing bucket into 0 and a null vendor into an empty
                    // string, so the casts below never meet DBNull. For example, a vendor with 100
                    // at 0-30 days and 50 at 90+ days reads as 100, 0, 0, 50.
                    string sql = "select  coalesce(Vendor,'') Vendor, coalesce([0-30 Days],0) [0-30 Days],coalesce([31-60 Days],0) [31-60 Days],coalesce([61-90 Days],0) [61-90 Days],coalesce([90+ Days],0) [90+ Days] from ( select vendor Vendor,agebucket, amount from PayablesAgingView )da pivot ( sum(amount) for agebucket in ([0-30 Days],[31-60 Days],[61-90 Days],[90+ Days]) )as pvt";
                    cmd.CommandText = sql;
                    con.Open();
                    SqlDataReader re = await cmd.ExecuteReaderAsync();
                    while (re.Read())
                    {
                        PayablesAging l = new PayablesAging();
                        l.Vendor = (string)re[0];
                        l.ZeroThirty = (decimal)re[1];
                        l.ThirtySixty = (decimal)re[2];
                        l.SixtyNinety = (decimal)re[3];
                        l.NinetyPlus = (decimal)re[4];
                        li.Add(l);
                    }
                    return li;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayablesAging", ex);
                return new List<PayablesAging>();
            }
        }

        //Get User Transfer by product and product Data
        public static List<UserProductTransfer> getUserTransfer(Product pr)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
            
                    // The first step loads every transfer line for the product. The distinct
                    // transferIds from those lines then select the matching headers. A product
                    // that was never transferred yields an empty id set and an empty result.
                    var det = db.ProductTransfers.Where(s => s.productId == pr.productId).ToList();
                    var bh = det.Select(t => t.transferId).Distinct();
                var bc = db.UserProductTransfers.Where(t => bh.Contains(t.transferId)).ToList();
                return bc;
            }
            catch (Exception ex)
            {
                logging.writeLog("getTransfer", ex);

                return new List<UserProductTransfer>();
            }
        }


        //Create or update the ProductTransfer
        public static string createUpdateTransfer(ProductTransfer obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory)))
                {
                    // The whole ProductTransfers table is loaded, then filtered in memory by
                    // productTrasferId.
                    var ec = db.ProductTransfers.ToList().Where(u => u.productTrasferId == obj.productTrasferId).ToList();

                    // On a match, only the nine listed fields are copied onto the tracked row, and
                    // other columns keep their stored values. Without a match, obj itself is added
                    // as a new row.
                    if (ec.Count > 0)
                    {
                        var up = ec.First();
                        up.transferId = obj.transferId;
                        up.productId = obj.productId;
                        up.barcode = obj.barcode;
                        up.description = obj.description;
                        up.quantityTransferred = obj.quantityTransferred;
                        up.trasferredFrom = obj.trasferredFrom;
                        up.trasferredTo = obj.trasferredTo;
                        up.amountInFrom = obj.amountInFrom;
                        up.Shrinkage = obj.Shrinkage;
                    }
                    else
                    {
                        db.ProductTransfers.Add(obj);
                    }

                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                // The caller gets "success" or the exception text as a string. Nothing is logged
                // on this path.
                return ex.Message;
            }
        }
        /// <summary>
        /// Uses the Log connection rather than Inventory. obj is always added as a new row, and no
        /// existing row is looked up.
        /// </summary>
        public static bool createUpdateCommission(commissionRate obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Log)))
                {
                    
                        db.commissionRates.Add(obj);
                    

                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateCommission", ex);
                return false;
            }
        }
        

        //Create or update the ProductIngredient
        public static bool createUpdateProductIngredient(ProductIngredient obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));

                // An Id above zero means an existing row; if no row has that Id, Entry receives
                // null and the failure is logged and returned as false.
                if (obj.Id > 0)
                {
                    var oReceipt = db.ProductIngredients.Where(s => s.Id == obj.Id).FirstOrDefault();

                    // SetValues copies every matching scalar property of obj onto the tracked row.
                    // Properties that obj leaves at their defaults overwrite the stored values.
                    db.Entry(oReceipt).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.ProductIngredients.Add(obj);
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateProductIngredient", ex);
                return false;
            }
        }

   
    //Create or update the UserProductTransfer
    public static bool createUpdateTransfer(UserProductTransfer obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));

                // Headers are matched by transferId. If several rows share it, only the first is
                // updated. The transferId itself is never changed, and the eight listed fields are
                // copied from obj.
                var ec = db.UserProductTransfers.Where(u => u.transferId == obj.transferId).ToList();

                if (ec.Count > 0)
                {
                    var up = ec.First();
                    up.userId = obj.userId;
                    up.dateTransferred = obj.dateTransferred;
                    up.transferStatus = obj.transferStatus;
                    up.transferredBy = obj.transferredBy;
                    up.Deleted = obj.Deleted;
                    up.TransferNote = obj.TransferNote;
                    up.createdByUser = obj.createdByUser;
                    up.createdbyUserId = obj.createdbyUserId;
                }
                else
                {
                  db.UserProductTransfers.Add(obj);
                }
                
                // This one SaveChanges call writes either the field updates or the insert. A
                // database error lands in the catch, is logged, and returns false.
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateTransfer", ex);
                return false;
            }
        }
    
    }

    

    
}
