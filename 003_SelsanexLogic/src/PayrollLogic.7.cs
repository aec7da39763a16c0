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

        public static List<string> getUserRole(int userId)
        {
            List<string> roles = new List<string>();
            try
            {
                var gPortalEntities1 = new SelsanexDb(getConnection());
                // Soft-deleted roles are excluded by comparing Deleted with "Yes". Any other
                // value, including null, counts as active.
                var userRoles = gPortalEntities1.UserRoles.Where(r => r.userId == userId && r.Deleted != "Yes");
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

        public static List<UserRole> getUserRoles(int? userId)
        {
            try
            {
                var gPortalEntities1 = new SelsanexDb(getConnection());
                var userRoles = gPortalEntities1.UserRoles.Where(r => r.userId == userId && r.Deleted != "Yes").ToList();
                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserRoles", ex);
                return new List<UserRole>();
            }
        }

        public static List<UserRole> getUserRoles()
        {
            try
            {
                var gPortalEntities1 = new SelsanexDb(getConnection());
                // Unlike the overloads that take a userId, this one returns every role, including
                // rows marked as deleted.
                var userRoles = gPortalEntities1.UserRoles.ToList();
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

                // Returns only users who are not deleted and who hold at least one role that is
                // not deleted.
                var list = db.users.Where(c =>
                        c.Deleted != "Yes" &&
                        c.UserRoles.Any(s => s.Deleted != "Yes")
                    )
                    .ToListAsync();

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
                // The gCompany argument is ignored, and null is always passed on.
                return logic.getAllUsers(null);
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }

        public static List<user> getUsersForUpload()
        {
            try
            {
                var gPortalEntities1 = new SelsanexDb(getConnection());
                var userRoles = gPortalEntities1.users.Where(c =>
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


        public static IEnumerable<user> getPayrollUsers(payrollThreshold threshold)
        {
            try
            {
                var gPortalEntities = new SelsanexDb(getConnection());
                // The query is returned without being run, so it executes when the caller
                // enumerates it. Exceptions raised then are not caught here, and the context must
                // still be usable at that point.
                var userRoles = gPortalEntities.users.Where(c =>
                    c.Deleted != "Yes" &&
                    c.UserRoles.Any(s => s.Deleted != "Yes") &&
                    c.UserDepartment.PayrollDepartment.ThresholdId == threshold.ID
                );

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

                return userRoles;
            }
            catch (Exception ex)
            {
                logging.writeLog("getAllUsers", ex);
                return new List<user>();
            }
        }



        public static Company getCompanyInfo()
        {
            return logic.getCompanyInfo();
        }

        public static async Task<string> createUpdateCompanyInfo(Company g)
        {
            return await logic.createUpdateCompanyInfo(g);
        }

        public static List<Company> getCompany()
        {
            try
            {
                var gPortalEntities1 = new SelsanexDb(getConnection());
                var company = gPortalEntities1.Companies;
                return company.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getcompany()", ex);
                return new List<Company>();
            }
        }

        /// <summary>
        /// Records a clock-in or clock-out for a user on the calendar day of the clock value. "Out"
        /// closes that day's open row; any other value opens a new row. Both paths reset approved
        /// and modified to "No". Any failure is logged and an empty userPayroll is returned, so
        /// callers cannot tell failure apart from success by the return type.
        /// </summary>
        public static async Task<userPayroll> createUpdateUserPayroll(int? userId, DateTime clock, string typ)
        {
             // Regular-hours cap per shift. Worked time above it is counted as overtime.
             int hrs = 8;
          

            try
            {
                var userRol = new userPayroll();
                var date = clock.Date;
                //calculate time worked;
                var gPortalEntities = new SelsanexDb(getConnection());

                if (typ == "Out")
                {
                    // A clock-out only matches a row with the same date as the clock-in, so a
                    // shift that crosses midnight finds no open row.
                    userRol = gPortalEntities.userPayrolls.Where(u => u.userid == userId && u.dateid == date && u.clockouttime == null).FirstOrDefault();
                    userRol.clockouttime = clock;
                    // The worked span is derived from the stored clock-in. For example, 08:00 to
                    // 18:30 gives 10.5 total hours, 8 regular and 2.5 overtime.
                    var t = userRol.clockouttime - userRol.clockintime;
                    userRol.totalworked = Math.Round(Convert.ToDecimal(t.Value.TotalHours),4);
                    userRol.hoursworked = userRol.totalworked > hrs ? hrs : userRol.totalworked;
                    userRol.overtimeworked = userRol.totalworked - userRol.hoursworked;
                    userRol.HoursAdjusted = 0;
                    // The lunch hour is deducted only when total worked exceeds the cap and the
                    // user's department has DeductLunchHour set to "Yes". Reading userRol.user
                    // here loads the user and department through the context.
                    userRol.LunchHourAdjusted = userRol.totalworked > hrs ? ((userRol.user.UserDepartment.DeductLunchHour == "Yes") ? 1 : 0) : 0;
                    // Continuing the example with a lunch deduction: (8 + 2.5) - (0 + 1) = 9.5.
                    userRol.TotalHours = (userRol.hoursworked + userRol.overtimeworked) - (userRol.HoursAdjusted + userRol.LunchHourAdjusted);
                }
                else{
                    // A clock-in always adds a new row and never checks for an existing open row
                    // that day, so a second clock-in leaves two rows with clockouttime null.
                    userRol = new userPayroll()
                    {
                        clockintime = clock,
                        dateid = clock.Date,
                        userid = userId,
                        
                    };

                    gPortalEntities.userPayrolls.Add(userRol);
                }

                userRol.approved = "No";
                userRol.modified = "No";
                await gPortalEntities.SaveChangesAsync();
                return userRol;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUserPayroll", ex);
                return new userPayroll();
            }
        }
    }
}
