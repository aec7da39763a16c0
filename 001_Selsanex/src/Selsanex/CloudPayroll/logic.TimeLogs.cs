/*
 * Records and reads payroll time data, with each method opening its own SelsanexDb context from
 * getConnection(), so calls share nothing but the database. Clock events become userPayroll rows:
 * a clock-in creates a row, and a clock-out closes the open row and computes total, regular,
 * overtime and lunch-adjusted hours, with regular hours capped at 8. The bulk import matches
 * TimeLogView entries to users by username and adds a row only when that user has none stored for
 * the date. The query helpers return view rows filtered by period codes or payroll ids, and most
 * failures are written through writeLog and turned into an empty list or false.
 */
using DateTimeExtensions;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Selsanex.Database;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {  



        /// <summary>
        /// Adds one user per name in invalidUsers under the company's id and writes them all in a
        /// single SaveChanges. Any exception is swallowed without logging, so the caller cannot
        /// tell whether the rows were saved.
        /// </summary>
        public static void createMissingEmployee(List<string> invalidUsers, Company company)
        {
            try
            {
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                invalidUsers.ForEach((u) =>
                {
                    selsanex.users.Add(new user() { CompanyId = company.CompanyId, username = u });
                });
                selsanex.SaveChanges();
            }
            catch (Exception ex)
            {


            }
        }

        public static List<PayrollDeductionsView> getUserPayrollDeductions(DateTime? payrollStart, DateTime? payrollEnd, Company gCompany)
        {
            try
            {
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                // Both bounds must have values, because .Value throws on null; that exception is
                // caught below and the caller gets an empty list. FormatDateCode turns each date
                // into the int code compared against periodStart and periodEnd.
                int? start = payrollStart.Value.FormatDateCode();
                int? end = payrollEnd.Value.FormatDateCode();

                var payView = selsanex.PayrollDeductionsViews.Where(d => d.periodStart == start && d.periodEnd == end && d.companyId == gCompany.CompanyId).ToList();

                return payView;
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateProduct Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
                return new List<PayrollDeductionsView>();
            }
        }


        public static List<UserPayrollTaskView> getTaskPayrollView(IEnumerable<int> ids)
        {
            try
            {
                // ToList runs inside the using block so the rows are loaded before the context is
                // disposed; an empty ids collection matches nothing and returns an empty list.
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.UserPayrollTaskViews.Where(p => ids.Contains(p.userpayrollid)).ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getTaskPayrollView Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
                return new List<UserPayrollTaskView>();
            }

        }

        public static List<DepartmentTaskAttendanceView> getDepartmentAttendance(List<int> ids)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // Same pattern as getTaskPayrollView: the rows are loaded before disposal, and
                    // failures are logged and produce an empty list.
                    return db.DepartmentTaskAttendanceViews.Where(p => ids.Contains(p.userpayrollid)).ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getDepartmentAttendance Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
                return new List<DepartmentTaskAttendanceView>();
            }

        }


        /// <summary>
        /// Any typ other than "Out" is treated as a clock-in. The method returns true after saving
        /// and false when any step throws.
        /// </summary>
        public static bool AddTimeLog(int? userId, DateTime clock, string typ)
        {
            int avg = 8; // hard coding
            try
            {
                var date = clock.Date;
                var userPayroll = new userPayroll();
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                if (typ == "Out")
                {

                    // A clock-out first looks for an open row dated today, then for one dated
                    // yesterday, so a shift that crosses midnight closes the row it started on.
                    userPayroll = selsanex.userPayrolls.Where(u => u.userid == userId && u.dateid == date && u.clockouttime == null).FirstOrDefault();
                    if (userPayroll == null)
                    { // check next days morning if it is out..yesterday out;
                        var Yesterday = date.AddDays(-1);
                        userPayroll = selsanex.userPayrolls.Where(u => u.userid == userId && u.dateid == Yesterday && u.clockouttime == null).FirstOrDefault();
                    }

                    // With no open row, an out-only row is stored with no clock-in and no computed
                    // hours.
                    if (userPayroll == null)
                    {
                        userPayroll = new userPayroll()
                        {
                            clockouttime = clock,
                            dateid = clock.Date, userid = userId, OrigClockOutTime = clock
                        };
                        selsanex.userPayrolls.Add(userPayroll);
                    }
                    else
                    {
                        userPayroll.clockouttime = clock;
                        userPayroll.OrigClockOutTime = clock;
                        // If the open row has no clockintime, the subtraction yields null and
                        // .Value throws, so the call logs and returns false. Example: in 08:00,
                        // out 18:30 gives totalworked 10.5, hoursworked 8 and overtimeworked 2.5;
                        // LunchHourAdjusted is 1 if the department's DeductLunchHour is "Yes",
                        // which gives TotalHours 9.5.
                        userPayroll.totalworked = Math.Round(Convert.ToDecimal((userPayroll.clockouttime - userPayroll.clockintime).Value.TotalHours), 4);
                        userPayroll.hoursworked = userPayroll.totalworked > avg ? avg : userPayroll.totalworked;
                        userPayroll.overtimeworked = userPayroll.totalworked - userPayroll.hoursworked;
                        userPayroll.HoursAdjusted = 0;
                        // The lunch hour is deducted only when totalworked exceeds avg; a missing
                        // department counts as no deduction.
                        userPayroll.LunchHourAdjusted = userPayroll.totalworked > avg ? (userPayroll.user.UserDepartment!= null? (userPayroll.user.UserDepartment.DeductLunchHour == "Yes" ? 1 : 0):0): 0;
                        userPayroll.TotalHours = (userPayroll.hoursworked + userPayroll.overtimeworked) - (userPayroll.HoursAdjusted + userPayroll.LunchHourAdjusted);
                    }
                }
                else
                {
                    // A clock-in at exactly the same time as an existing row for this user reuses
                    // that row, so a repeated submission adds no duplicate.
                    userPayroll = selsanex.userPayrolls.Where(u => u.userid == userId && u.clockintime == clock).FirstOrDefault();
                    if (userPayroll == null)
                    {
                        userPayroll = new userPayroll()
                        {
                            clockintime = clock, OrigClockInTime = clock,
                            dateid = clock.Date,
                            userid = userId
                        };
                        selsanex.userPayrolls.Add(userPayroll);
                    }
                }
                // Both branches reach this line, so every touched row is reset to unapproved and
                // unmodified before saving.
                userPayroll.approved = "No"; userPayroll.modified = "No";
                selsanex.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("Method: AddTimeLog(user, clock, typ) Exception: " + ex.Message + "Inner: " + ex.InnerException?.ToString());
                return false;
            }
        }


        /// <summary>
        /// This overload infers the direction: no rows for the date means clock-in, and otherwise
        /// it is a clock-out against that day's open row. Unlike the typed overload, it never looks
        /// at yesterday.
        /// </summary>
        public static bool AddTimeLog(int? userId, DateTime clock)
        {

            int avg = 8;
            try
            {
                bool isValid = true;
                var userPayroll = new userPayroll();
                var date = clock.Date;
                var typ = "In";
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                var userPayrolls = selsanex.userPayrolls.Where(u => u.userid == userId && u.dateid == date).ToList();
                if (userPayrolls.Count == 0) typ = "In"; // first in
                else
                {
                    userPayroll = userPayrolls.Where(u => u.clockouttime == null).FirstOrDefault();
                    typ = "Out";
                }

                if (typ == "Out")
                {
                    // This return is reached when all of the day's rows are already closed;
                    // nothing is saved, so a second clock-in on the same date is not recorded.
                    if (userPayroll == null) return false;
                    userPayroll.clockouttime = clock;
                    userPayroll.OrigClockOutTime = clock;
                    // The hours follow the same split as the typed overload, with regular hours
                    // capped at avg and the lunch hour deducted only when the day runs past it.
                    userPayroll.totalworked = Math.Round(Convert.ToDecimal((userPayroll.clockouttime - userPayroll.clockintime).Value.TotalHours), 4);
                    userPayroll.hoursworked = userPayroll.totalworked > avg ? avg : userPayroll.totalworked;
                    userPayroll.overtimeworked = userPayroll.totalworked - userPayroll.hoursworked;
                    userPayroll.HoursAdjusted = 0;
                    userPayroll.LunchHourAdjusted = userPayroll.totalworked > avg ? (userPayroll.user.UserDepartment == null ? 0 : userPayroll.user.UserDepartment.DeductLunchHour == "Yes" ? 1 : 0) : 0;
                    userPayroll.TotalHours = (userPayroll.hoursworked + userPayroll.overtimeworked) - (userPayroll.HoursAdjusted + userPayroll.LunchHourAdjusted);

                    // Shifts under half an hour are not saved, but the method still returns true.
                    // Example: in 09:00, out 09:20 gives 0.3333. The unsaved changes remain only
                    // in this local context and are dropped with it.
                    if (userPayroll.totalworked < 0.5M) isValid = false;
                }
                else
                {
                    userPayroll = new userPayroll() { clockintime = clock, OrigClockInTime = clock, dateid = clock.Date, userid = userId };
                    selsanex.userPayrolls.Add(userPayroll);
                }
                userPayroll.approved = "No"; userPayroll.modified = "No";
                if (isValid) selsanex.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateUserPayroll Exception: " + ex.Message + "Inner: " + ex.InnerException?.ToString());
                return false;
            }
        }

        /// <summary>
        /// Imports finished shifts. Unlike the other methods, it logs and then rethrows on failure,
        /// so the caller sees the error.
        /// </summary>
        public static void AddTimeLog(List<TimeLogView> timeLogs)
        {
            try
            {
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                List<userPayroll> userRols = new List<userPayroll>();
                timeLogs.ForEach(t =>
                {
                    // Only users not marked Deleted "Yes" are considered. When several share the
                    // username, EmailAddress picks one; if none matches, the entry is skipped.
                    var users = selsanex.users.Where(s => s.username == t.Employee_ID && s.Deleted != "Yes").ToList();

                    var user = users.Count > 1 ? users.Where(s => s.EmailAddress == t.EmailAddress).FirstOrDefault() : users.FirstOrDefault();
                    if (user != null)
                    {
                        var userRol = new userPayroll()
                        {
                            approved = "No",
                            clockintime = t.ClockedIn, clockouttime = t.ClockedOut,
                            OrigClockInTime = t.ClockedIn, OrigClockOutTime = t.ClockedOut,
                            dateid = t.ClockedIn.Date,
                            hoursworked = t.Hoursworked, totalworked = t.Totalworked, overtimeworked = t.Overtimeworked,
                            userid = user.userId,
                            modifiedBy = t.ModifiedBy
                        };

                        // Adjustments start at zero. A null overtime is replaced with 0 because
                        // nullable arithmetic would otherwise make TotalHours null.
                        userRol.HoursAdjusted = 0; userRol.LunchHourAdjusted = 0;
                        var r = userRol;
                        r.HoursAdjusted = r.HoursAdjusted.GetValueOrDefault();
                        r.LunchHourAdjusted = r.LunchHourAdjusted.GetValueOrDefault();
                        r.overtimeworked = r.overtimeworked.GetValueOrDefault();
                        r.TotalHours = (r.hoursworked + r.overtimeworked) - (r.HoursAdjusted + r.LunchHourAdjusted);

                        userRols.Add(r);
                    }
                });


                userRols.ForEach(r =>
                {
                    userPayroll l = r;
                    l.TotalHours = (l.hoursworked + l.overtimeworked) - (l.HoursAdjusted + l.LunchHourAdjusted);
                    // The duplicate check queries stored rows only, so two entries in timeLogs for
                    // the same user and date are both added. Any existing row for that date blocks
                    // the import of that entry.
                    var existing = selsanex.userPayrolls.Where(s => s.dateid == r.dateid && s.userid == r.userid).ToList();
                    if (existing.Count == 0) selsanex.userPayrolls.Add(r);

                });
                // All accepted rows are written in one SaveChanges call.
                selsanex.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog("Method: AddTimeLog(list) Exception: " + ex.Message + "Inner: " + ex.InnerException?.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Stores one audit entry. A failure is only logged, and the caller is not told.
        /// </summary>
        public static void AddPayrollLog(PayrollAuditLog payrollAuditLog)
        {
            try
            {
                SelsanexDb selsanex = new SelsanexDb(getConnection());
                selsanex.PayrollAuditLogs.Add(payrollAuditLog);
                selsanex.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog("Method: AddPayrollLog Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
            }
        }
    }
}
