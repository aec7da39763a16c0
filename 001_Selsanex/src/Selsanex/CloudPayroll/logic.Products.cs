/*
 * Static helpers on the partial logic class that read and write damaged products, product
 * modifiers, product prices, exchange rates, user roles, purchases, deliveries and audit rows
 * through the SelsanexDb Entity Framework context. Most methods build a fresh context from
 * getConnection(), run one query, save or raw SQL command, and catch exceptions, usually logging
 * them through writeLog. Instead of throwing, they then return a fallback such as false, "fail",
 * an empty list or an empty object. Raw commands run on the context's underlying connection, which
 * is opened explicitly first. Updating an exchange rate can also trigger runScript statements that
 * recompute selling prices for products.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;


using System.Windows;

using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Selsanex.Logic;
using System.Security.Cryptography;
using System.Data.Entity;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Data.SqlTypes;
using System.Linq;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        /// <summary>
        /// Deletes the USERROLE rows that match both the user id and the role. It returns true once
        /// ExecuteNonQuery completes, even if no row matched, and false when an exception is caught
        /// and logged.
        /// </summary>
        public static bool deleteUserRole(int userId, string role)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                using (var command = ctx.Database.Connection.CreateCommand())
                {
                    // CreateCommand does not open the connection, so it is opened here before
                    // ExecuteNonQuery.
                    ctx.Database.Connection.Open();
                    command.CommandText = "DELETE FROM USERROLE WHERE USERID = " + userId.ToString()
                        + " AND ROLE = @role";

                    var roleParam = command.CreateParameter();
                    roleParam.ParameterName = "@role";
                    // A null role is sent as an empty string, so the delete then matches only rows
                    // whose ROLE is empty.
                    roleParam.Value = role ?? string.Empty;
                    command.Parameters.Add(roleParam);

                    command.ExecuteNonQuery();

                    return true;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: deleteUserRole Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());
                return false;
            }
        }
        /// <summary>
        /// Probes the database by opening the context's connection. True means the open succeeded;
        /// any SqlException or other exception is logged and gives false.
        /// </summary>
        public static bool isConnected()
        {
            bool result = false;

            var ctx = new SelsanexDb(getConnection());
            try
            {
                ctx.Database.Connection.Open();
                result = true;
            }
            catch (System.Data.SqlClient.SqlException sex)
            {
                writeLog("isConnected", sex);
                result = false;
            }
            catch (Exception ex)
            {
                writeLog("isConnected", ex);
                result = false;
            }

            return result;
        }
    
        /// <summary>
        /// Returns a BitmapImage for imageUrl or, when it is null or blank, for
        /// MetroDefaultUser.png in the images folder under DefaultString, creating that folder if
        /// absent. For example, DefaultString "C:\App" with an empty imageUrl yields
        /// C:\App\images\MetroDefaultUser.png.
        /// </summary>
        public static ImageSource getImageSource(string imageUrl, string DefaultString)
        {
            string dir = DefaultString;
            try
            {
                string url = string.Empty;
                if (!string.IsNullOrWhiteSpace(imageUrl))
                {
                    url = imageUrl;

                }
                else
                {

                    DirectoryInfo d = new DirectoryInfo(dir + "\\images");
                    if (!d.Exists)
                    {
                        d.Create();
                    }
                    url = d.FullName;
                    url = Path.Combine(url, "MetroDefaultUser.png");
                }



                // UriKind.RelativeOrAbsolute lets both absolute paths or URLs and relative strings
                // pass the Uri constructor.
                BitmapImage imgage = new BitmapImage(
                   new Uri(url, UriKind.RelativeOrAbsolute)
                );
                return imgage;
            }
            catch (Exception)
            {

                // When building the image from imageUrl throws, the same default-file path is used
                // instead. An exception raised inside this catch is not handled and reaches the
                // caller.
                DirectoryInfo d = new DirectoryInfo(dir + "\\images");
                if (!d.Exists)
                {
                    d.Create();
                }
                string url = d.FullName;
                url = Path.Combine(url, "MetroDefaultUser.png");
                BitmapImage img = new BitmapImage(
                    new Uri(url, UriKind.RelativeOrAbsolute)
                );
                return img;
            }

        }

        /// <summary>
        /// Always inserts the given record as a new DamagedProducts row; no existing row is looked
        /// up.
        /// </summary>
        public static void createUpdatedDamage(DamagedProduct damaged)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                ctx.DamagedProducts.Add(damaged);
                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog("createUpdatedDamage", ex.Message.ToString(), ex.InnerException.ToString());

            }
        }

        /// <summary>
        /// Filters by product in the database, then sorts in memory newest first by dateCode and,
        /// within one dateCode, by timeCode. Two entries sharing a dateCode come out with the
        /// larger timeCode first.
        /// </summary>
        public static List<DamagedProduct>  getDamagedProduct(int productId)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                var dmgs = ctx.DamagedProducts.Where(s => s.productId == productId).ToList();

                return dmgs.OrderByDescending(d=>d.dateCode).ThenByDescending(s=>s.timeCode).ToList();
            }
            catch (Exception ex)
            {
                writeLog("getDamagedProduct", ex.Message.ToString(), ex.InnerException.ToString());
                return new List<DamagedProduct>();
            }
        }

        /// <summary>
        /// Delegates to Selsanex.Logic.logic.hashPassword, so both logic classes produce the same
        /// hash for a password.
        /// </summary>
        public static string hashPassword(string password)
        {
            return Selsanex.Logic.logic.hashPassword(password);
        }

        /// <summary>
        /// A positive productModifierId updates modifierId, productId and saleUnitId on the stored
        /// row. Zero or a negative id inserts obj as a new row. The single SaveChanges persists
        /// either path.
        /// </summary>
        public static void createUpdateProductModifier(ProductModifier obj)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                if (obj.productModifierId > 0)
                {
                    var userR = ctx.ProductModifiers.Where(p => p.productModifierId == obj.productModifierId).FirstOrDefault();
                    userR.modifierId = obj.modifierId;
                    userR.productId = obj.productId;
                    userR.saleUnitId = obj.saleUnitId;
                }
                else
                    ctx.ProductModifiers.Add(obj);

                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog("createUpdateProductModifier", ex.Message.ToString(), ex.InnerException.ToString());

            }
        }

        /// <summary>
        /// Overload that deletes the PRODUCTMODIFIER row with obj's id. It returns true after the
        /// command runs regardless of how many rows it removed.
        /// </summary>
        public static bool deleteUserRole(ProductModifier obj)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                using (var command = ctx.Database.Connection.CreateCommand())
                {
                    ctx.Database.Connection.Open();
                    command.CommandText = "DELETE FROM PRODUCTMODIFIER WHERE PRODUCTMODIFIERID = " + obj.productModifierId.ToString();
                    

                    command.ExecuteNonQuery();

                    return true;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: deleteUserRole Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns "Success" or "fail". A positive rateId copies currency, dates and rate onto the
        /// stored row; otherwise gExRate is inserted. Only on the update path does updPrice trigger
        /// the two price scripts.
        /// </summary>
        public static string createUpdateRate(ExchangeRate gExRate, bool updPrice = false)
        {
            try
            {

                using (var ctx = new SelsanexDb(getConnection()))
                {
                    if (gExRate.rateId > 0)
                    {
                        var userR = ctx.ExchangeRates.Where(s => s.rateId == gExRate.rateId).FirstOrDefault();
                        userR.currency = gExRate.currency;
                        userR.dateChanged = gExRate.dateChanged;
                        userR.dateCode = gExRate.dateCode;
                        userR.rate = gExRate.rate;

                        if (updPrice)
                        {
                            // Sets each product's sellingPrice to its ProductPrices price in this
                            // rate's currency times the new rate; price 10 at rate 150 gives 1500.
                            // The rate is written into the SQL text from userR, so this does not
                            // depend on the SaveChanges below.
                            runScript("update product set sellingPrice = (select price*" + userR.rate + " from ProductPrices pp, ExchangeRate fx where fx.currency = pp.rate and pp.productid = product.productId and fx.rateId = " + userR.rateId + ")", false);

                            // Must run after the previous script, because it reads the
                            // sellingPrice that script just wrote. It applies to every product:
                            // sellingPrice 1500 with GCT 15 gives PriceIncGCT 1725 and
                            // priceExcludeGCT 1500.
                            runScript("update product set PriceIncGCT = sellingPrice + (sellingPrice * GCT/100), priceExcludeGCT = sellingPrice", false);
                        }

                    }
                    else
                        ctx.ExchangeRates.Add(gExRate);

                    // Persists the tracked field changes or the new row in one call.
                    ctx.SaveChanges();

                    return "Success";

                }


            }
            catch (Exception ex)
            {
                writeLog("createUpdateRate", ex.Message.ToString(), ex.InnerException.ToString());
                return "fail";

            }
        }

        /// <summary>
        /// Deletes the EXCHANGERATE row with obj's id by raw command, returning true once it runs
        /// and false on a logged exception.
        /// </summary>
        public static bool deleteRate(ExchangeRate obj)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                using (var command = ctx.Database.Connection.CreateCommand())
                {
                    ctx.Database.Connection.Open();
                    command.CommandText = "DELETE FROM EXCHANGERATE WHERE RATEID = " + obj.rateId.ToString();


                    command.ExecuteNonQuery();

                    return true;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: deleteRate Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());
                return false;
            }
        }

        /// <summary>
        /// Delegates the unfiltered rate list to Selsanex.Logic.logic.getRate.
        /// </summary>
        public static List<ExchangeRate> getRate() => Selsanex.Logic.logic.getRate();
        /// <summary>
        /// Considers only rates whose dateChanged year is the current year or the one before. The
        /// later OrderByDescending sets the final order, newest dateChanged first, so
        /// FirstOrDefault yields the most recently changed rate for the currency. The result is
        /// null when none matches and an empty ExchangeRate on a logged exception.
        /// </summary>
        public static ExchangeRate getRate(string currency)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                var fx = ctx.ExchangeRates.Where(d => d.dateChanged.Value.Year >= DateTime.Now.Year - 1).OrderByDescending(s => s.dateCode).OrderByDescending(s => s.dateChanged).ToList();

                var curr = fx.Select(s => s.currency).Distinct().ToList();

                var res = fx.Where(s => curr.Contains(s.currency)).Where(r => r.currency == currency).FirstOrDefault();

                return res;

            }
            catch (Exception ex)
            {
                writeLog("getRate", ex.Message.ToString(), ex.InnerException.ToString());
                return new ExchangeRate();
            }
        }

        /// <summary>
        /// Marks every listed product with HASMODIFIER = 'Yes', binding each ID as its own
        /// parameter. An empty sequence produces IN (), which the database rejects; the exception
        /// is logged and false is returned.
        /// </summary>
        public static bool setProductModifier(IEnumerable<string> IDs)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());;

                using (var command = ctx.Database.Connection.CreateCommand())
                {
                    ctx.Database.Connection.Open();
                    var paramNames = new List<string>();
                    int index = 0;
                    foreach (var id in IDs)
                    {
                        var idParam = command.CreateParameter();
                        // Names run @id0, @id1, and so on, so three IDs build the clause IN
                        // (@id0,@id1,@id2).
                        idParam.ParameterName = "@id" + index;
                        // A null ID is bound as DBNull, which never equals a PRODUCTID inside IN.
                        idParam.Value = (object)id ?? DBNull.Value;
                        command.Parameters.Add(idParam);
                        paramNames.Add(idParam.ParameterName);
                        index++;
                    }
                    command.CommandText = "UPDATE PRODUCT SET HASMODIFIER = 'Yes' WHERE PRODUCTID IN ("+string.Join(",",paramNames)+")";
                    command.ExecuteNonQuery();

                    return true;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: setProductModifier Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());
               
            }
            return false;

            
        }

        /// <summary>
        /// Returns the price rows for one product in every currency, or an empty list on a logged
        /// exception.
        /// </summary>
        public static List<ProductPrice> getProductPrices(int productId)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                
                var pr = ctx.ProductPrices.Where(s=>s.productId == productId).ToList();

                return pr;
            }
            catch (Exception ex)
            {
                writeLog("getProductPrices", ex.Message.ToString(), ex.InnerException.ToString());
                return new List<ProductPrice>();
            }
        }

        /// <summary>
        /// Returns only the USD price rows for the given product ids; Contains over the list
        /// becomes an IN filter in the query.
        /// </summary>
        public static List<ProductPrice> getProductPrices(List<int?> ids)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                
                var pr = ctx.ProductPrices.Where(s => ids.Contains( s.productId) && s.rate == "USD").ToList();

                return pr;
            }
            catch (Exception ex)
            {
                writeLog("getProductPrices", ex.Message.ToString(), ex.InnerException.ToString());
                return new List<ProductPrice>();
            }
        }

        /// <summary>
        /// An update must match both productPriceId and rate, so an id stored under a different
        /// currency is not found. Assigning rate therefore keeps the same value. Zero or a negative
        /// id inserts obj instead.
        /// </summary>
        public static bool createUpdateProductPrice(ProductPrice obj)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                if (obj.productPriceId > 0)
                {
                    var userR = ctx.ProductPrices.Where(s => s.productPriceId == obj.productPriceId && s.rate == obj.rate ).FirstOrDefault();
                    userR.price = obj.price;
                    userR.rate = obj.rate;
                }
                else 
                {
                    ctx.ProductPrices.Add(obj);
                }

                ctx.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                writeLog("createUpdateProductPrice", ex.Message.ToString(), ex.InnerException.ToString());
                return false;
            }
        }
        /// <summary>
        /// With a zero or negative id nothing is removed, SaveChanges has no changes to write, and
        /// the method still returns true.
        /// </summary>
        public static bool deleteProductPrice(ProductPrice obj)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());

                if (obj.productPriceId > 0)
                {
                    var userR = ctx.ProductPrices.Where(s => s.productPriceId == obj.productPriceId && s.rate == obj.rate).FirstOrDefault();
                    ctx.ProductPrices.Remove(userR);
                }


                ctx.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                writeLog("deleteProductPrice", ex.Message.ToString(), ex.InnerException.ToString());
                return false;
            }
        }

        /// <summary>
        /// Looks up the modifier by id through the context and removes it, returning true once
        /// SaveChanges succeeds.
        /// </summary>
        public static bool deleteProductModifier(int p)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
               var obj = ctx.ProductModifiers.Where(s => s.productModifierId == p ).FirstOrDefault();
                ctx.ProductModifiers.Remove(obj);


                ctx.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                writeLog("deleteProductModifier", ex.Message.ToString(), ex.InnerException.ToString());
                return false;
            }
        }
    
        /// <summary>
        /// Writes one audit row stamped with the local DateTime.Now. Any exception is swallowed
        /// without logging, so the caller cannot tell whether the row was saved.
        /// </summary>
        public static void CreateTableAudit(string item, string feild, string from, string to , string username)
        {

            try
            {

                using (var db = new SelsanexDb(getConnection()))
                {
                    db.TableAudits.Add(new TableAudit
                    {
                        changedBy = username,
                        changedDate = DateTime.Now,
                        changedFeild = feild,
                        changedFrom = from,
                        changedTo = to,
                        itemType = item
                    });
                    db.SaveChanges();
                }

            }
            catch (Exception)
            {
                //do nothing...
            }
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await and cannot be awaited.
        /// Exceptions from the save are caught and logged here rather than passed on.
        /// </summary>
        public static async void CreateTableAudit(List<TableAudit> audits)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                audits.ForEach(a => db.TableAudits.Add(a));
                var res = await db.SaveChangesAsync();


            }
            catch (Exception ex)
            {
                writeLog("Method:  CreateTableAudit Exception: " + ex.Message + " Inner: " + ex.InnerException?.ToString());
            }
        }

        /// <summary>
        /// Saves the supplied entry exactly as built; changedDate and every other field come from
        /// the caller.
        /// </summary>
        public static void CreateTableAudit(TableAudit audits)
        {
            try
            {

                using (var db = new SelsanexDb(getConnection()))
                {
                    db.TableAudits.Add(audits);
                    db.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                writeLog("Method:  CreateTableAudit Exception: " + ex.Message + " Inner: " + ex.InnerException?.ToString());
            }
        }


        /// <summary>
        /// Both bounds are inclusive. Rows are sorted in memory by id descending, so the highest id
        /// comes first.
        /// </summary>
        public static List<TableAudit> getAuditLog(DateTime from, DateTime to)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var audit = db.TableAudits.Where(s => s.changedDate >= from && s.changedDate <= to).ToList();

                    return audit.OrderByDescending(s => s.id).ToList();
                }
            }
            catch (Exception)
            {
                return new List<TableAudit>();
                
            }
        }


        /// <summary>
        /// Loads every audit row, then filters in memory by formatting changedDate with the shown
        /// pattern and comparing the text to dateCode. A row whose changedDate is null makes .Value
        /// throw, and the method then returns an empty list.
        /// </summary>
        public static List<TableAudit> getAuditLog(string dateCode)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var audit = db.TableAudits.ToList().Where(s => s.changedDate.Value.ToString("yyyymmdd") == dateCode).ToList();

                    return audit.OrderByDescending(s => s.id).ToList();
                }
            }
            catch (Exception)
            {
                return new List<TableAudit>();

            }
        }

        public static List<TableAudit> getAuditLog(DateTime date)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Equality against the date part matches only when date itself carries no time
                    // of day, such as midnight.
                    var audit = db.TableAudits.Where(s => s.changedDate.Value.Date == date).ToList();

                    return audit;
                }
            }
            catch (Exception)
            {
                return new List<TableAudit>();

            }
        }

        /// <summary>
        /// Returns every ProductPurchaseView row for product p, or an empty list after logging an
        /// exception.
        /// </summary>
        public static List<ProductPurchaseView> getPurchases(int p)
        {
            try
            {
                var db = new SelsanexDb(getConnection());

                var pr = db.ProductPurchaseViews.Where(s => s.productId == p).ToList();

                return pr;

            }
            catch (Exception ex)
            {
                writeLog("Method:  getPurchases Exception: " + ex.Message.ToString() + " Inner: " + ex.InnerException.ToString());
                return new List<ProductPurchaseView>();
            }
        }

        public static List<ProductPurchaseView> getPurchases()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    // The cutoff is three months before the current local time, so only purchases
                    // with a poDateNow since then are returned.
                    var month = DateTime.Now.AddMonths(-3);
                    var pr = db.ProductPurchaseViews.Where(s => s.poDateNow >= month).ToList();

                    return pr;
                }

            }
            catch (Exception ex)
            {
                writeLog("Method:  getPurchases Exception: " + ex.Message.ToString() + " Inner: " + ex.InnerException.ToString());
                return new List<ProductPurchaseView>();
            }
        }

        /// <summary>
        /// Finds the package by productPackageId, removes it and saves, returning true on success
        /// and false after a logged exception.
        /// </summary>
        public static bool deleteProductPackage(ProductPackage item)
        {
            try
            {
                var ctx = new SelsanexDb(getConnection());
                var userR = ctx.ProductPackages.Where(s => s.productPackageId == item.productPackageId).FirstOrDefault();
                ctx.ProductPackages.Remove(userR);


                ctx.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                writeLog("deleteProductPackage", ex.Message.ToString(), ex.InnerException.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds every delivery in the list and saves them in one SaveChanges call. Entity Framework
        /// wraps that call in a transaction, so a failure saves none of them.
        /// </summary>
        public static void createUpdateProductDelivery(List<ProductSaleDelivery> prList)
        {
            try
            {

                using (var db = new SelsanexDb(getConnection()))
                {
                    prList.ForEach(s => db.ProductSaleDeliveries.Add(s));
                    db.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateProductDelivery Exception: " + ex.Message.ToString() + " Inner: " + ex.InnerException.ToString());
            }
        }
    }
}
