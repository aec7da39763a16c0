/*
 * Reads user roles, users, payroll users and company records from the database, and passes some
 * company calls on to the logic object. Most methods open their own SelsanexDb from
 * getConnection() and treat a row whose Deleted column is "Yes" as removed. On any exception
 * caught inside a method, they log it under a method label and return an empty list rather than
 * throwing. The async, upload and payroll user lists all count a user as current only when the
 * user is not deleted and still holds at least one role that is not deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Core;
using Selsanex.Database.Extensions;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {

        /// <summary>
        /// Collects only the role names of the user's non-deleted role rows. An unknown user and a
        /// failed query both give an empty list, so a caller cannot tell them apart.
        /// </summary>
        public static List<string> getUserRole(int userId)
        {
            List<string> roles = new List<string>();
            try
            {
                var db = new SelsanexDb(getConnection());
                var userRoles = db.UserRoles.Where(r => r.userId == userId && r.Deleted != "Yes");
                foreach (var userRol in userRoles)
                {
                    roles.Add(userRol.role);
                }
                return roles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserRole", ex);
                return new List<string>();
            }
        }

        /// <summary>
        /// Unlike getUserRole, this returns whole UserRole rows, and ToList runs inside the try so
        /// query errors are caught and logged.
        /// </summary>
        public static List<UserRole> getUserRoles(int? userId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var userRoles = db.UserRoles.Where(r => r.userId == userId && r.Deleted != "Yes").ToList();
                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserRoles", ex);
                return new List<UserRole>();
            }
        }

        /// <summary>
        /// Returns every role row for every user, including rows marked as deleted.
        /// </summary>
        public static List<UserRole> getUserRoles()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var userRoles = db.UserRoles.ToList();
                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserRoles()", ex);
                return new List<UserRole>();
            }
        }

        public static async Task<IEnumerable<user>> getAllUsersAsync()
        {
            try
            {
                var db = new SelsanexDb(getConnection());

                // Because of the role test, a user who is not deleted but has no live roles is
                // left out.
                var list = db.users.Where(c =>
                        c.Deleted != "Yes" &&
                        c.UserRoles.Any(s => s.Deleted != "Yes")
                    )
                    .ToListAsync();

                // The await sits inside the try, so a failure of the asynchronous query still
                // reaches the catch block.
                return await list;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }

        public static IEnumerable<user> getAllUsers(Company gCompany = null)
        {
            try
            {
                return logic.getAllUsers(null);
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }

        /// <summary>
        /// Applies the same current-user filter as getAllUsersAsync, but runs synchronously and
        /// returns a materialised list.
        /// </summary>
        public static List<user> getUsersForUpload()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var userRoles = db.users.Where(c =>
                    c.Deleted != "Yes" &&
                    c.UserRoles.Any(s => s.Deleted != "Yes")).ToList();

                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }


        /// <summary>
        /// Narrows current users to those whose department's payroll department has a ThresholdId
        /// equal to threshold.ID.
        /// </summary>
        public static IEnumerable<user> getPayrollUsers(payrollThreshold threshold)
        {
            try
            {
                var gPortalEntities = new SelsanexDb(getConnection());
                var userRoles = gPortalEntities.users.Where(c =>
                    c.Deleted != "Yes" &&
                    c.UserRoles.Any(s => s.Deleted != "Yes") &&
                    c.UserDepartment.PayrollDepartment.ThresholdId == threshold.ID
                );

                // The query is returned without ToList, so it only runs when the caller enumerates
                // it. Database errors at that point reach the caller instead of this catch.
                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }

        public static IEnumerable<user> getPayrollUsers()
        {
            try
            {
                var gPortalEntities = new SelsanexDb(getConnection());
                var userRoles = gPortalEntities.users.Where(c =>
                    c.Deleted != "Yes" &&
                    c.UserRoles.Any(s => s.Deleted != "Yes")
                );

                // This is deferred in the same way as the threshold overload: the query runs when
                // the result is enumerated.
                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }



        /// <summary>
        /// Returns whatever logic.getCompanyInfo returns.
        /// </summary>
        public static Company getCompanyInfo()
        {
            return logic.getCompanyInfo();
        }

        /// <summary>
        /// Awaits logic.createUpdateCompanyInfo and returns its string result.
        /// </summary>
        public static async Task<string> createUpdateCompanyInfo(Company g)
        {
            return await logic.createUpdateCompanyInfo(g);
        }

        /// <summary>
        /// Returns all Company rows, or an empty list if the query fails.
        /// </summary>
        public static List<Company> getCompany()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                var company = db.Companies;
                return company.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getcompany()", ex);
                return new List<Company>();
            }
        }
    }
}
