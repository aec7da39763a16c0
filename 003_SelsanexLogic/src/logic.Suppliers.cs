/*
 * Reads and writes company, user, time-off, supplier, product sale unit, product location, product
 * branch, kitchen order and payroll audit data. Each method builds its own connection or
 * SelsanexDb context from getConnection with a DatabaseConnectionType, runs one query or one
 * SaveChanges, and keeps no state between calls. Two methods use raw ADO.NET SQL, and the rest use
 * the Entity Framework context. Errors are caught inside each method and mostly sent to
 * logging.writeLog, so callers get an empty object, an empty list, false, 0, or a message string
 * instead of an exception.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Logic
{
    public static partial class logic
    {
        /// <summary>
        /// Reads the company row marked iscurrent = 'Yes' through a plain SqlCommand. If several
        /// rows match, each one overwrites company, so the last row read wins. If none match, a
        /// default Company is returned.
        /// </summary>
        public static async Task<Selsanex.Database.Db.Company> getCompany()
        {
            try
            {
                var con = new SqlConnection
                {
                    ConnectionString = getConnection(DatabaseConnectionType.Database, true)
                };

                var company = new Selsanex.Database.Db.Company();
                using (con)
                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    var sql = @"select companyId, licenseKey, companyname, CompanyStreet1, CompanyStreet2, CompanyParish, CompanyGctNo, CompanyPhone, CompanyEmail, generalNote from company where iscurrent = 'Yes'";
                    cmd.CommandText = sql;
                    con.Open();
                    // A DBNull text column becomes an empty string through ToString. A companyId
                    // that is NULL, or a licenseKey that is not a GUID, throws instead, and the
                    // catch returns an empty Company.
                    using (var re = await cmd.ExecuteReaderAsync())
                    while (re.Read())
                        company = new Selsanex.Database.Db.Company
                        {
                            CompanyId = Convert.ToInt32(re[0]),
                            LicenseKey = Guid.Parse(re[1].ToString()),
                            CompanyName = re[2].ToString(),
                            CompanyStreet1 = re[3].ToString(),
                            CompanyStreet2 = re[4].ToString(),
                            CompanyParish = re[5].ToString(),
                            CompanyGctNo = re[6].ToString(),
                            CompanyPhone = re[7].ToString(),
                            CompanyEmail = re[8].ToString(),
                            generalNote = re[9].ToString()
                        };

                    return company;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPopularItems", ex);
                return new Selsanex.Database.Db.Company();
            }
        }


        /// <summary>
        /// Returns users that are not marked Deleted and have at least one role that is not marked
        /// Deleted. A user whose roles are all deleted is left out. Users are read from the Payroll
        /// connection, not the Database one.
        /// </summary>
        public static IEnumerable<user> getAllUsers(Selsanex.Database.Db.Company gCompany = null)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var list = db.users.Where(c => c.Deleted != "Yes" && c.UserRoles.Any(s => s.Deleted != "Yes")).ToList();
                return list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }

        /// <summary>
        /// Totals the Sick Leave or Vacation days and pay for one user in one year, and returns a
        /// single TimeOff.
        /// </summary>
        public static TimeOff getTimeOffTaken(int? userid, int year, string timeOff)
        {
            try
            {
                var con = new SqlConnection
                {
                    ConnectionString = getConnection(DatabaseConnectionType.Database, true)
                };

                var timeOffs = new TimeOff();
                using (con)
                using (var cmd = new SqlCommand())
                {
                    cmd.Connection = con;
                    // The inner query turns hoursdays into days when the threshold's calculatedby
                    // is 'Hours'. For example, 16 hours becomes 2 days, while a day-based
                    // threshold keeps the value as is. off_year is the first four characters of
                    // periodstart as text. The outer query filters on user, year and description,
                    // then sums per group.
                    var sql = "select companyid, off_year, userid, description, sum(Days_Off)TotalDays, sum(amount) TotalPaid from( select u.companyid, upp.*, case when pt.calculatedby = 'Hours' then hoursdays / 8 else hoursdays end Days_Off, substring(convert(nvarchar, periodstart), 1, 4) off_year from userpayrollpayment upp, [user] u, [userdepartment] ud, payrolldepartment pd, payrollthreshold pt where upp.userid = u.userid and u.userid = ud.userid and ud.departmentid = pd.payrollid and pd.thresholdid = pt.id and description in ('Sick Leave', 'Vacation') ) t where userid = @userid and off_year = @year and description = @timeOff group by companyid, off_year, userid, description";
                    cmd.CommandText = sql;
                    // A null userid or timeOff is sent as SQL NULL. An equality test against NULL
                    // matches no row, so the method then returns an empty TimeOff.
                    cmd.Parameters.AddWithValue("@userid", (object)userid ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@year", year);
                    cmd.Parameters.AddWithValue("@timeOff", (object)timeOff ?? DBNull.Value);
                    con.Open();
                    // When several groups come back, each overwrites timeOffs and the last one
                    // read is returned.
                    using (var re = cmd.ExecuteReader())
                    while (re.Read())
                        timeOffs = new TimeOff
                        {
                            CompanyId = Convert.ToInt32(re[0]),
                            YearOff = Convert.ToInt32(re[1]),
                            userId = Convert.ToInt32(re[2]),
                            description = re[3].ToString(),
                            TotalDays = Convert.ToDecimal(re[4]),
                            TotalPaid = Convert.ToDecimal(re[5])
                        };

                    return timeOffs;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog(nameof(getTimeOffTaken), ex);
                return new TimeOff();
            }
        }

        #region ProductSaleUnit
        /// <summary>
        /// Returns every sale unit, including those marked Deleted.
        /// </summary>
        public static List<ProductSaleUnit> getAllSaleUnit()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    return db.ProductSaleUnits.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllSaleUnit", ex);
                return new List<ProductSaleUnit>();
            }
        }

        /// <summary>
        /// Returns every sale unit for the product, with no Deleted filter, unlike
        /// getProductSaleUnit(productId).
        /// </summary>
        public static List<ProductSaleUnit> getAllSaleUnit(int? productId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    return db.ProductSaleUnits.Where(s => s.productId == productId).ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllSaleUnit(productid)", ex);
                return new List<ProductSaleUnit>();
            }
        }

        /// <summary>
        /// Saves a batch of product locations in one SaveChanges. An Id above zero copies
        /// LocationId, Quantity and LocationName onto the stored row, and any other Id inserts the
        /// item as a new row. An empty list saves nothing and still returns true.
        /// </summary>
        public static bool createUpdateProductLocation(List<ProductLocation> l)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                l.ForEach(d =>
                {
                    if (d.Id > 0)
                    {
                        // If no row has that Id, up is null and the assignment throws. The catch
                        // logs the error and returns false, and nothing in the batch is saved
                        // because SaveChanges is never reached.
                        var up = db.ProductLocations.Where(p => p.Id == d.Id).FirstOrDefault();
                        up.LocationId = d.LocationId;
                        up.Quantity = d.Quantity;
                        up.LocationName = d.LocationName;
                    }
                    else
                    {
                        db.ProductLocations.Add(d);
                    }
                });
                // Runs after the whole list has been processed, so the inserts and updates are
                // committed together or not at all.
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateProductLocation", ex);
                return false;
            }
        }

        /// <summary>
        /// Finds the first sale unit with this unit name for the product. Deleted rows are
        /// included. If nothing matches, First throws, and the caller gets a blank ProductSaleUnit
        /// whose saleUnitId is 0.
        /// </summary>
        public static ProductSaleUnit getAllSaleUnit(int? productId, string unit)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    return db.ProductSaleUnits.First(s => s.saleUnit == unit && s.productId == productId);
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllSaleUnit(productid, unit)", ex);
                return new ProductSaleUnit();
            }
        }
        #endregion
        #region supplier
        /// <summary>
        /// Returns suppliers not marked Deleted, sorted by supplierName.
        /// </summary>
        public static List<Supplier> getAllSupplier()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var l = db.Suppliers.Where(d => d.Deleted != "Yes").OrderBy(s => s.supplierName).ToList();
                return l;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllSupplier", ex);
                return new List<Supplier>();
            }
        }

        /// <summary>
        /// Updates the supplier whose key matches obj.supplierId, or adds obj if no such row
        /// exists. SetValues copies every scalar property from obj, including Deleted, onto the
        /// stored row. Callers test the result against the literal "success". Any other value is
        /// the exception message, and nothing is logged. The context is created before the try, so
        /// a failure there is thrown to the caller.
        /// </summary>
        public static string createUpdateSupplier(Supplier obj)
        {
            var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
            try
            {
                var up = db.Suppliers.Find(obj.supplierId);
                if (up != null)
                    db.Entry(up).CurrentValues.SetValues(obj);
                else
                    db.Suppliers.Add(obj);
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns a query that has not run yet. It executes only when the caller enumerates it, so
        /// database errors then surface at the caller and not in this catch.
        /// </summary>
        public static IEnumerable<Supplier> getSupplier()
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var supplier = db.Suppliers.Where(d => d.Deleted != "Yes");
                return supplier;
            }
            catch (Exception)
            {
                return new List<Supplier>();
            }
        }

        /// <summary>
        /// Returns null when no supplier has this id. An empty Supplier is returned only when an
        /// exception is caught, so callers may meet either one.
        /// </summary>
        public static Supplier getSupplier(int? supplierId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var supplier = db.Suppliers.Where(s => s.supplierId == supplierId).FirstOrDefault();
                return supplier;
            }
            catch (Exception)
            {
                return new Supplier();
            }
        }

        /// <summary>
        /// Returns products that have at least one ProductSupplier link to the supplier. Neither
        /// the link nor the product is filtered on Deleted.
        /// </summary>
        public static List<Product> getSupplierProduct(int? supplierId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var product = db.Products
                             .Where(p =>
                             p.ProductSuppliers
                             .Any(s => s.supplierId == supplierId))
                             .ToList();

                return product;
            }
            catch (Exception)
            {
                return new List<Product>();
            }
        }
        /// <summary>
        /// Loads the whole ProductSuppliers table and then filters it in memory. Under C# equality,
        /// a null supplierId matches links whose supplierId is null. Deleted links are included.
        /// </summary>
        public static List<ProductSupplier> _getSupplierProduct(int? supplierId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var product = db.ProductSuppliers.ToList()
                                 .Where(p =>
                                 p.supplierId == supplierId)
                                 .ToList();

                    return product;
                }
            }
            catch (Exception)
            {
                return new List<ProductSupplier>();
            }
        }
        #endregion
        /// <summary>
        /// An update copies the listed fields onto the stored row and leaves saleUnitId as it is. A
        /// saleUnitId with no matching row leaves up null, so the first assignment throws and the
        /// method returns false with nothing saved. A saleUnitId of zero or less inserts obj.
        /// </summary>
        public static bool createUpdateProductSaleUnit(ProductSaleUnit obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                if (obj.saleUnitId > 0)
                {
                    var up = db.ProductSaleUnits.FirstOrDefault(s => s.saleUnitId == obj.saleUnitId);
                    up.Deleted = obj.Deleted;
                    up.eventPrice = obj.eventPrice;
                    up.productId = obj.productId;
                    up.saleUnit = obj.saleUnit;
                    up.UnitPrice = obj.UnitPrice;
                    up.UnitQuantity = obj.UnitQuantity;
                    up.UnitType = obj.UnitType;
                }
                else
                {
                    db.ProductSaleUnits.Add(obj);
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateProductSaleUnit", ex);
                return false;
            }
        }

        /// <summary>
        /// Writes one audit entry through the Log connection. A failure is only logged, and the
        /// caller is not told.
        /// </summary>
        public static void AddPayrollLog(PayrollAuditLog payrollAuditLog)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Log, true));
                db.PayrollAuditLogs.Add(payrollAuditLog);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("AddPayrollLog", ex);
            }
        }

        /// <summary>
        /// Returns every branch row for the product, with no Deleted filter.
        /// </summary>
        public static List<ProductBranch> getProductBranch(int productId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var l = db.ProductBranches.Where(p => p.productId == productId).ToList();
                return l;

            }
            catch (Exception ex)
            {
                logging.writeLog("getProductBranch", ex);
                return new List<ProductBranch>();
            }
        }
        /// <summary>
        /// Always inserts a new sale unit and never looks for an existing one. eventPrice and
        /// Deleted keep their defaults. It returns saleUnitId as read after SaveChanges, and 0
        /// means the insert failed.
        /// </summary>
        public static int createUpdateProductSaleUnit(string saleUnit, int? UnitQuantity, string UnitType, decimal? UnitPrice, int? productId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var unit = new ProductSaleUnit
                {
                    saleUnit = saleUnit,
                    UnitQuantity = UnitQuantity,
                    UnitType = UnitType,
                    UnitPrice = UnitPrice,
                    productId = productId
                };
                db.ProductSaleUnits.Add(unit);
                db.SaveChanges();
                return unit.saleUnitId;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateProductSaleUnit", ex);
                return 0;
            }
        }

        /// <summary>
        /// The product filter runs in the database. The Deleted filter runs in memory on the loaded
        /// rows, so rows whose Deleted is null are kept.
        /// </summary>
        public static List<ProductSaleUnit> getProductSaleUnit(int? productId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var unit = db.ProductSaleUnits.Where(su => su.productId == productId).ToList();
                    var s = unit.Where(u => u.Deleted != "Yes").ToList();
                    return s;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleUnit", ex);
                return new List<ProductSaleUnit>();
            }
        }
        /// <summary>
        /// Returns each distinct sale unit name used by any sale unit not marked Deleted, across
        /// all products.
        /// </summary>
        public static List<string> getProductSaleUnit()
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var unit = db.ProductSaleUnits.Where(d => d.Deleted != "Yes").Select(s => s.saleUnit).Distinct().ToList();
                    return unit;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSaleUnit", ex);
                return new List<string>();
            }
        }

        /// <summary>
        /// Inserts the kitchen order through the Sale connection. Errors are logged and swallowed.
        /// </summary>
        public static void addKitchenOrder(KitchenOrder kitchen)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                db.KitchenOrders.Add(kitchen);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("addKitchenOrder", ex);
            }
        }

        /// <summary>
        /// Copies only status onto the stored order. If the Id is unknown, l is null and the
        /// assignment throws. That is logged, nothing is saved, and the caller sees no error.
        /// </summary>
        public static void updateKitchenOrder(KitchenOrder kitchen)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                var l = db.KitchenOrders.FirstOrDefault(s => s.Id == kitchen.Id);
                l.status = kitchen.status;
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("updateKitchenOrder", ex);
            }
        }

        /// <summary>
        /// ids.Contains becomes an IN list in the database query. The Deleted test runs in memory
        /// afterwards, so rows with a null Deleted are kept. An empty ids list returns no rows.
        /// </summary>
        public static List<ProductSupplier> getProductSupplier(List<int?> ids)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true));
                var l = db.ProductSuppliers.Where(s => ids.Contains(s.productId)).ToList();
                return l.Where(p => p.Deleted != "Yes").ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplier", ex);
                return new List<ProductSupplier>();
            }
        }

        /// <summary>
        /// Deleted links are not filtered here. When no link exists, or the stored supplierId is 0,
        /// a new unsaved ProductSupplier carrying the two ids is returned, so callers always get an
        /// object they can fill in and save.
        /// </summary>
        public static ProductSupplier getProductSupplier(int? productId, int? supplierId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var l = db.ProductSuppliers.Where(s => s.productId == productId && s.supplierId == supplierId).ToList();
                    var ll = l.FirstOrDefault();
                    if (ll == null || ll.supplierId == 0)
                        return new ProductSupplier { supplierId = supplierId, productId = productId };

                    return ll;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplier", ex);
                return new ProductSupplier();
            }
        }

        /// <summary>
        /// Returns the product's links that are not marked Deleted.
        /// </summary>
        public static IEnumerable<ProductSupplier> getProductSupplier(int? productId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var l = db.ProductSuppliers.Where(f => f.productId == productId && f.Deleted != "Yes").ToList();
                    return l;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getProductSupplier", ex);
                return new List<ProductSupplier>();
            }
        }

        /// <summary>
        /// Unlike getProductSupplier(productId, supplierId), this returns null when no link exists,
        /// so callers can test whether a link exists. Deleted links still count as found. An empty
        /// ProductSupplier is returned only after an exception.
        /// </summary>
        public static ProductSupplier checkProductSupplier(int? productId, int? supplierId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory, true)))
                {
                    var pd = db.ProductSuppliers.Where(p => p.productId == productId && p.supplierId == supplierId).FirstOrDefault();
                    return pd;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("checkProductSupplier", ex);
                return new ProductSupplier();
            }
        }
    }
}
