/*
 * Static lookups and saves over the SelsanexDb entity context for users, roles, sale units,
 * suppliers, departments, categories, client categories and companies. Each method builds its own
 * context from getConnection(), queries or updates it, and catches any exception. It then returns
 * an empty list, a new blank entity, null or a status string instead of throwing, so callers
 * cannot tell a failed query from an empty result. Most failures go through writeLog, but some are
 * swallowed silently. Soft-deleted rows are excluded by comparing Deleted with "Yes" in most
 * queries, though not all. Some methods dispose the context and return materialised lists; others
 * leave it open and return a deferred IEnumerable whose query runs, and can fail, at the caller,
 * outside the catch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        /// <summary>
        /// Returns each entry of taskIds that is not the DepartmentCode of one of the company's
        /// task departments (IsTaskDepartment true). Order and duplicates of taskIds are kept.
        /// Example: valid codes "A" and "B" with taskIds ["A","C","C"] give ["C","C"].
        /// </summary>
        public static async Task<List<string>> getInvalidTask(int? CompanyId, List<string> taskIds)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // The valid codes are loaded into memory first, so the Contains check below
                    // runs as a plain list lookup rather than in SQL.
                    var validIds = await db.PayrollDepartments.Where(s => s.CompanyId == CompanyId && s.IsTaskDepartment == true).Select(s => s.DepartmentCode).ToListAsync();

                    return taskIds.Where(s => !validIds.Contains(s)).ToList();
                }
            }
            catch (Exception e)
            {
                writeLog("getInvalidUser", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }

            // Reached only after an exception. An empty result here means "nothing invalid", so a
            // database failure looks the same as every id being valid.
            return new List<string>();
        }

        /// <summary>
        /// Returns active users whose department's PayrollDepartment.Department name equals dep,
        /// reached through the UserDepartment navigation.
        /// </summary>
        public static List<user> getUsersInDepartment(string dep)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // ToList runs the query before the using block disposes the context.
                    var res= db.users.Where(u => u.UserDepartment.PayrollDepartment.Department == dep && u.Deleted!="Yes").ToList();

                    return res;
                }
            }
            catch (Exception e)
            {
                writeLog("getuser(string)", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new List<user>();
        }

        /// <summary>
        /// The list overload translates dep.Contains into a SQL IN over department names; an empty
        /// list matches no users.
        /// </summary>
        public static List<user> getUsersInDepartment(List<string> dep)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var res = db.users.Where(u => dep.Contains(u.UserDepartment.PayrollDepartment.Department) && u.Deleted != "Yes").ToList();

                    return res;
                }
            }
            catch (Exception e)
            {
                writeLog("getuser(string)", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new List<user>();
        }


        /// <summary>
        /// First throws when no active user has this username, and the empty catch turns that into
        /// a new blank user. Callers therefore get a blank object, not null, both for "not found"
        /// and for database errors, and nothing is logged.
        /// </summary>
        public static user getUser(string username)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var user = db.users.First(u => u.username == username && u.Deleted!="Yes");
                    return user;
                }
            }
            catch (Exception)
            {
            }
            return new user();
        }

        /// <summary>
        /// Unlike the string overload, a missing user yields null from FirstOrDefault; a blank user
        /// comes back only on an exception. The context here is never disposed.
        /// </summary>
        public static user getUser(int?userId)
        {            
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.users.Where(c=>c.userId==userId && c.Deleted!="Yes").FirstOrDefault();
                return comp;
            }
            catch (Exception e)
            {
                writeLog("getUser", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new user();
        }

        /// <summary>
        /// Collects the role names of the user's non-deleted roles, with duplicates kept. The query
        /// executes when the foreach enumerates it, inside the using block.
        /// </summary>
        public static List<string> getUserRole(int userId)
        {
            // If enumeration fails partway, this partly filled list is discarded and the catch
            // path returns a fresh empty list.
            List<string> roles = new List<string>();
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var res = db.UserRoles.Where(r => r.userId == userId && r.Deleted != "Yes");

                    foreach (var role in res)
                    {
                        roles.Add(role.role);
                    }

                    return roles;
                }
            }
            catch (Exception e)
            {
                writeLog("getUserRole", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new List<string>();
        }

        /// <summary>
        /// Same filter as getUserRole, but returns the UserRole entities rather than their names.
        /// </summary>
        public static List<UserRole> getUserRoles(int? userId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var res = db.UserRoles.Where(r => r.userId == userId && r.Deleted!="Yes").ToList();

                    return res;
                }
            }
            catch (Exception e)
            {
                writeLog("getUserRoles", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new List<UserRole>();
        }

        /// <summary>
        /// Returns every UserRole row, including ones marked Deleted.
        /// </summary>
        public static List<UserRole> getUserRoles()
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var res = db.UserRoles.ToList();

                    return res;
                }
            }
            catch (Exception e)
            {
                writeLog("getUserRoles()", (e.InnerException ?? e).ToString(), (e.InnerException ?? e).ToString());
            }
            return new List<UserRole>();
        }

        /// <summary>
        /// Returns an unexecuted query on a context that is never disposed. The filter, including
        /// company.CompanyId, is evaluated only when the caller enumerates, so this catch covers
        /// little beyond building the query.
        /// </summary>
        public static IEnumerable<user> getAllUsers(Company company)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.users.Where(c => c.Deleted!="Yes" && c.CompanyId==company.CompanyId);
                return comp;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllUsers Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<user>();
            }
        }

        /// <summary>
        /// Deferred like getAllUsers: it matches active users whose department's payroll department
        /// has ThresholdId equal to threshold.ID.
        /// </summary>
        public static IEnumerable<user> getPayrollUsers(payrollThreshold threshold)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.users.Where(c => c.Deleted != "Yes" && c.UserDepartment.PayrollDepartment.ThresholdId== threshold.ID);
                return comp;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllUsers Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<user>();
            }
        }

        /// <summary>
        /// Deferred query for active users that have at least one non-deleted role.
        /// </summary>
        public static IEnumerable<user> getPayrollUsers()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.users.Where(c => c.Deleted != "Yes" && c.UserRoles.Any(s=>s.Deleted!="Yes"));
                return comp;
            }
            catch (Exception e)
            {
                writeLog("Method: getPayrollUsers Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<user>();
            }
        }

        #region Representatives

        /// <summary>
        /// Returns all sale units, with no Deleted filter.
        /// </summary>
        public static List<ProductSaleUnit> getAllSaleUnit()
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.ProductSaleUnits.ToList();
                }
            }
            catch (Exception e)
            {
                writeLog("Method: getAllSaleUnit Exception: " + e.Message + " Inner" + e.InnerException?.ToString());

                return new List<ProductSaleUnit>();
            }
        }

        /// <summary>
        /// Returns the sale units of one product, with no Deleted filter.
        /// </summary>
        public static List<ProductSaleUnit> getAllSaleUnit(int? productId)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.ProductSaleUnits.Where(s=>s.productId==productId).ToList();
                }
            }
            catch (Exception e)
            {
                writeLog("Method: getAllSaleUnit(productid) Exception: " + e.Message + " Inner" + e.InnerException?.ToString());

                return new List<ProductSaleUnit>();
            }
        }

        /// <summary>
        /// Returns the single unit matching both the product and the unit name. When none matches,
        /// First throws, the error is logged and a new blank ProductSaleUnit is returned.
        /// </summary>
        public static ProductSaleUnit getAllSaleUnit(int? productId, string unit)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.ProductSaleUnits.Where(s => s.saleUnit==unit && s.productId==productId).First();
                }
            }
            catch (Exception e)
            {
                writeLog("Method: getAllSaleUnit(productid, unit) Exception: " + e.Message + " Inner" + e.InnerException?.ToString());

                return new ProductSaleUnit();
            }
        }


        #endregion

        #region Suppliers
        /// <summary>
        /// Suppliers come back sorted by supplierName, with no Deleted filter, on an undisposed
        /// context.
        /// </summary>
        public static List<Supplier> getAllSupplier()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Suppliers.OrderBy(s=>s.supplierName).ToList();
                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllSupplier Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<Supplier>();
            }
        }

        
        
        #endregion

        #region Department/category

        /// <summary>
        /// Returns non-deleted departments ordered by department1.
        /// </summary>
        public static List<Department> getAllDepartment()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Departments.Where(d => d.Deleted != "Yes").OrderBy(s => s.department1).ToList();

                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllDepartment Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<Department>();
            }
        }


        /// <summary>
        /// Uses two queries: the category's departmentId, then the non-deleted department with that
        /// id. Either First throws when nothing matches, giving a logged error and a blank
        /// Department. Example: category 7 points to department 3, which is marked Deleted "Yes",
        /// so the result is blank.
        /// </summary>
        public static Department getDepartment(int? categoryId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var cat = db.Categories.First(c => c.categoryId == categoryId).departmentId;
                var comp = db.Departments.Where(d => d.Deleted != "Yes" && cat == d.departmentId).First();

                return comp;
            }
            catch (Exception e)
            {
                writeLog("Method: getDepartment",e);
                return new Department();
            }

        }



        /// <summary>
        /// Upsert. A positive departmentId updates four fields of the stored row; zero or negative
        /// adds obj as a new row. Returns "success", or on failure the exception message without
        /// logging it.
        /// </summary>
        public static string createUpdateDepartment(Department obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.departmentId > 0)
                {
                    // ToList pulls every department into memory before filtering. First throws for
                    // an unknown id, so the caller receives that exception's message.
                    var pro = db.Departments.ToList().Where(c => c.departmentId == obj.departmentId).First();
                    pro.department1 = obj.department1;
                    pro.onSale = obj.onSale;
                    pro.isDefault = obj.isDefault;
                    pro.Deleted = obj.Deleted;
                }
                else
                {
                    db.Departments.Add(obj);
                }

                // One SaveChanges commits whichever branch ran.
                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }


        /// <summary>
        /// Returns non-deleted categories ordered by category1.
        /// </summary>
        public static List<Category> getAllCategory()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Categories.Where(c => c.Deleted != "Yes").OrderBy(s => s.category1).ToList();

                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllCategory Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<Category>();
            }
        }


        /// <summary>
        /// Filters by departmentId only, so deleted categories are included.
        /// </summary>
        public static List<Category> getAllCategory(int? departmentId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Categories.Where(d => d.departmentId == departmentId).OrderBy(s => s.category1).ToList();

                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllCategory Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<Category>();
            }

        }

        /// <summary>
        /// Returns the DbSet itself, so the query runs on the caller's enumeration against this
        /// undisposed context. Database errors then surface at the caller, not in this catch.
        /// </summary>
        public static IEnumerable<TaskType> getTaskType()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                return db.TaskTypes;
            }
            catch (Exception e)
            {
                writeLog("Method: getTaskType Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<TaskType>();
            }
        }

        /// <summary>
        /// Matches categories by their department's name through the navigation property, with no
        /// Deleted filter on either entity.
        /// </summary>
        public static List<Category> getAllCategory(string department)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Categories.Where(d => d.Department.department1 == department).OrderBy(s => s.category1).ToList();

                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getAllCategory Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
                return new List<Category>();
            }

        }
        #endregion

        /// <summary>
        /// Sets maxDiscount on every product in the category; a null discount writes null to all of
        /// them. Failures are only logged, and the caller gets no result.
        /// </summary>
        public static void updateProductMaxDiscount(int categoryId, decimal? discount)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var res = db.Products.Where(p=>p.categoryId==categoryId).ToList();
                res.ForEach(s =>s.maxDiscount = discount);
                // All the changed products are saved in one SaveChanges call.
                db.SaveChanges();
            }
            catch (Exception e)
            {
                writeLog("Method: updateProductMaxDiscount Exception: " + e.Message + " Inner" + e.InnerException?.ToString());
            }
        }

        #region clientCategory

        /// <summary>
        /// Matches the exact clientCategory string. Errors return an empty list without logging.
        /// </summary>
        public static List<Client> getClientByCategory(string category)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var clients = db.Clients.Where(g => g.clientCategory == category).ToList();
                    return clients;
                }
            }
            catch (Exception )
            {
                return new List<Client>();
            }
        }

        /// <summary>
        /// Upsert like createUpdateDepartment, copying category, Deleted and discount. Returns
        /// "success", or "failed" after logging.
        /// </summary>
        public static string createUpdateClientCategory(ClientCategory obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.categoryId > 0)
                {

                    // First throws for an unknown categoryId, which ends in "failed".
                    var pro = db.ClientCategories.Where(f => f.categoryId == obj.categoryId).First();
                    pro.category = obj.category;
                    pro.Deleted = obj.Deleted;
                    pro.discount = obj.discount;

                }
                else
                {
                    db.ClientCategories.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdateClientCategory(userid) Exception: " + e.Message + "Inner: " + e.InnerException?.ToString());
                return "failed";
            }


        }

        #endregion

        #region Company Info

        /// <summary>
        /// Finds the company whose LicenseKey equals the CloudLicense setting parsed as a Guid. A
        /// malformed setting makes Guid.Parse throw, giving a blank Company; no match gives null.
        /// </summary>
        public static Company getCompanyInfo()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                Guid key = Guid.Parse(Selsanex.Database.Properties.Settings.Default.CloudLicense);
                var comp = db.Companies.Where(s => s.LicenseKey == key).FirstOrDefault();
                return comp;
            }
            catch (Exception e)
            {
                writeLog("getcompanyinfo",e);
                return new Company();
            }
        }

        /// <summary>
        /// Returns null when no company has this id, and a blank Company only on an exception.
        /// </summary>
        public static Company getCompanyInfo(int Id)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.Companies.Where(s => s.CompanyId == Id).FirstOrDefault();
                return comp;
            }
            catch (Exception e)
            {
                writeLog("Method: getcompanyinfo", e);               
                return new Company();
            }
        }

        /// <summary>
        /// Returns every company sharing the key, as a list.
        /// </summary>
        public static List<Company> getCompanyInfo(Guid? key)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var comp = db.Companies.Where(s => s.LicenseKey == key).ToList();
                var res=comp.ToList();
                return res;
            }
            catch (Exception e)
            {
                writeLog("Method: getcompany()", e);                
                return new List<Company>();
            }
        }

        /// <summary>
        /// Upsert for companies. A positive CompanyId overwrites the stored row; otherwise obj is
        /// inserted. Returns "success", or "failure" after logging.
        /// </summary>
        public static async Task<string> createUpdateCompanyInfo(Company obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    if (obj.CompanyId > 0)
                    {
                        // FindAsync checks entities already tracked by this context before
                        // querying. An unknown id leaves comp null, which Entry rejects with an
                        // exception, so the method returns "failure".
                        var comp = await db.Companies.FindAsync(obj.CompanyId);
                        // SetValues copies every scalar property of obj onto the tracked entity.
                        // Any field obj left at its default overwrites the stored value.
                        db.Entry(comp).CurrentValues.SetValues(obj);
                    }
                    else
                    {
                        db.Companies.Add(obj);
                    }
                    // The save itself is synchronous even though the lookup above was awaited.
                    db.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateCompanyInfo", ex);
                return "failure";
            }
        }        
        #endregion

    }
}
