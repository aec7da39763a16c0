/*
 * Records attendance as per-user, per-date payroll rows and keeps company payroll totals. A live
 * clock punch either opens a row or closes the open row from today or yesterday, and computes
 * regular, overtime and lunch-adjusted hours when it closes. A biometric day replaces the stored
 * row for that date. Imported time-log rows are matched to users and added only for dates that
 * have no row yet. Each method opens its own database context, stages its changes, saves them in
 * one SaveChanges call and logs any exception through logging.writeLog.
 */
using System;

using Selsanex.Core;

using Selsanex.Database.Db;
using Selsanex.Database.Context;
using Selsanex.Database.Extensions;
using System.Linq;
using System.Collections.Generic;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {

        /// <summary>
        /// Handles one live punch. A typ of exactly "Out" is a clock-out, and any other value,
        /// including null, is treated as a clock-in. Returns true once the change is saved and
        /// false when any step throws.
        /// </summary>
        public static bool AddTimeLog(int? userId, DateTime clock, string typ)
        {
            // Regular hours per day; anything above this becomes overtime.
            int standardHours = 8;
            try
            {

                // The time of day is dropped so the clock-out lookups match rows by calendar day.
                var date = clock.Date;

                userPayroll timeLog = new userPayroll();

                SelsanexDb db = new SelsanexDb(getConnection());

                if (typ == "Out")
                {

                    // Look for the record for today
                    timeLog = db.userPayrolls.Where(u => u.userid == userId && u.dateid == date && u.clockouttime == null).FirstOrDefault();

                    /* If the user record is null, there is no open record for today
                     Next is to look for yesterday's date
                     */
                    if (timeLog == null)
                    {
                        // Checking the previous date lets a shift that started before midnight be
                        // closed, e.g. in at 22:00 and out at 06:00 the next day.
                        var Yesterday = date.AddDays(-1);

                        timeLog = db.userPayrolls.Where(u => u.userid == userId && u.dateid == Yesterday && u.clockouttime == null).FirstOrDefault();
                    }

                    // When Clocking out there's no record created with clock out, so creating the record here
                    if (timeLog == null)
                    {
                        // This row holds only the out time, and no hours are computed for it.
                        timeLog = new userPayroll()
                        {
                            clockouttime = clock,
                            dateid = clock.Date,
                            userid = userId,
                            OrigClockOutTime = clock
                        };

                        db.userPayrolls.Add(timeLog);
                    }
                    else
                    {
                        // Both the working out time and its Orig copy get the punch.
                        timeLog.clockouttime = clock;
                        timeLog.OrigClockOutTime = clock;

                        //Computing for worked hours

                        TimeSpan? worked = timeLog.clockouttime - timeLog.clockintime;
                        // Subtracting two nullable DateTimes gives null when the open record has
                        // no clockintime, and reading worked.Value then throws; the catch logs it
                        // and the method returns false.
                        timeLog.totalworked = Math.Round(Convert.ToDecimal(worked.Value.TotalHours), 4);

                        // Example: in at 08:00 and out at 18:30 gives totalworked 10.5,
                        // hoursworked 8 and overtimeworked 2.5. If the department deducts lunch,
                        // TotalHours is 8 + 2.5 - (0 + 1) = 9.5. Any total of 8 hours or less
                        // counts as regular time only.
                        timeLog.hoursworked = timeLog.totalworked > standardHours ? standardHours : timeLog.totalworked;

                        timeLog.overtimeworked = timeLog.totalworked - timeLog.hoursworked;

                        // HoursAdjusted is reset to 0 on every clock-out, replacing any earlier
                        // value on the row.
                        timeLog.HoursAdjusted = 0;
                        // One lunch hour is deducted only when more than 8 hours were worked and
                        // the user's department has DeductLunchHour set to "Yes". This reads
                        // timeLog.user, so it depends on that navigation property being loaded.
                        timeLog.LunchHourAdjusted = timeLog.totalworked > standardHours && (timeLog.user.UserDepartment != null && timeLog.user.UserDepartment.DeductLunchHour == "Yes") ? 1 : 0;

                        timeLog.TotalHours = (timeLog.hoursworked + timeLog.overtimeworked) - (timeLog.HoursAdjusted + timeLog.LunchHourAdjusted);
                    }

                }
                else
                {
                    // When Clocking in

                    // Looking for the record of the user for today

                    timeLog = db.userPayrolls.Where(u => u.userid == userId && u.clockintime == clock).FirstOrDefault();

                    /*
                    If there's no record found then creating a new record
                    If there is record found it means that the PC/machine was reset after clock in, then just updating the record
                    */
                    if (timeLog == null)
                    {
                        // The clock-in lookup matches the exact clockintime, not the date. Only a
                        // repeat of the same timestamp reuses a row, and a different time on the
                        // same day adds another row.
                        timeLog = new userPayroll()
                        {
                            clockintime = clock,
                            OrigClockInTime = clock,
                            dateid = clock.Date,
                            userid = userId
                        };

                        db.userPayrolls.Add(timeLog);
                    }
                }

                // Every path, including a repeated clock-in that matched an existing row, marks
                // the row unapproved and unmodified before saving.
                timeLog.approved = "No";
                timeLog.modified = "No";

                // The new or changed row is written here, and nothing is stored if an earlier step
                // threw.
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the returned false is the caller's
                // only sign of failure.
                logging.writeLog("AddTimeLog(user, clock, typ)", ex);
                return false;
            }
        }

        /// <summary>
        /// Stores one biometric day for a user by replacing any stored row for that user and date
        /// with a row built from the device's in and out times. Returns true after saving and false
        /// on any exception.
        /// </summary>
        public static bool AddTimeLog(BiometricAttendance biometric)
        {
            try
            {
                bool isValid = true;

                userPayroll timeLog = new userPayroll();
               

                SelsanexDb db = new SelsanexDb(getConnection());

                // Only the first matching row is removed. The removal and the later Add are saved
                // together in one call.
                timeLog = db.userPayrolls.Where(u => u.userid == biometric.userId && u.dateid == biometric.Date).FirstOrDefault();

                if (timeLog != null)
                    db.userPayrolls.Remove(timeLog);

                timeLog = new userPayroll()
                {
                    clockintime = biometric.TimeIn,
                    OrigClockInTime = biometric.TimeIn,
                    dateid = biometric.Date,
                    userid = biometric.userId
                };

                timeLog.clockouttime = biometric.TimeOut;
                timeLog.OrigClockOutTime = biometric.TimeOut;

                // Hours are computed before the row is added. computeWorkedHours reads the
                // department through its own context, so the new row does not need its user
                // navigation.
                computeWorkedHours(biometric, timeLog);

                db.userPayrolls.Add(timeLog);


                timeLog.approved = "No";
                timeLog.modified = "No";
                // modifiedBy is cleared here, while the live punch path leaves it untouched.
                timeLog.modifiedBy = String.Empty;

                if(isValid)
                   db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("AddTimeLog(biometric)", ex);
                return false;
            }
        }

        /// <summary>
        /// Works out a biometric day's hours as a clock-out does: the total from the in and out
        /// punches, regular hours capped at 8 and the rest overtime, and one lunch hour off when
        /// more than 8 were worked and the user's department deducts lunch. A day without both
        /// punches gets no hours.
        /// </summary>
        private static void computeWorkedHours(BiometricAttendance biometric, userPayroll timeLog)
        {
            int standardHours = 8;

            TimeSpan? worked = timeLog.clockouttime - timeLog.clockintime;
            // The caller still adds and saves the row, with its hour fields left at their
            // defaults.
            if (worked == null)
                return;

            // Rounded to four decimals, so 9 hours 20 minutes becomes 9.3333.
            timeLog.totalworked = Math.Round(Convert.ToDecimal(worked.Value.TotalHours), 4);
            timeLog.hoursworked = timeLog.totalworked > standardHours ? standardHours : timeLog.totalworked;
            timeLog.overtimeworked = timeLog.totalworked - timeLog.hoursworked;
            timeLog.HoursAdjusted = 0;

            // The new record is not attached yet, so the department is read by the biometric user id.
            SelsanexDb db = new SelsanexDb(getConnection());
            // If the user has several department rows, the first one returned decides the lunch
            // deduction.
            var userDepartment = db.UserDepartments.Where(d => d.UserId == biometric.userId).FirstOrDefault();
            timeLog.LunchHourAdjusted = timeLog.totalworked > standardHours && (userDepartment != null && userDepartment.DeductLunchHour == "Yes") ? 1 : 0;

            timeLog.TotalHours = (timeLog.hoursworked + timeLog.overtimeworked) - (timeLog.HoursAdjusted + timeLog.LunchHourAdjusted);
        }

        /// <summary>
        /// Imports a batch of time-log rows. Each row is matched to a user, and any row whose user
        /// and date already have a payroll row in the database is skipped. Unlike the other
        /// overloads, a failure is logged and then rethrown to the caller.
        /// </summary>
        public static void AddTimeLog(List<TimeLogView> timeLogs)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                List<userPayroll> newTimeLogs = new List<userPayroll>();

                timeLogs.ForEach(t =>
                {
                    // Users are matched by username against Employee_ID, leaving out rows marked
                    // Deleted "Yes".
                    var u = db.users.Where(s => s.username == t.Employee_ID && s.Deleted != "Yes").ToList();

                    // When several users share the username, the email address picks one. A row
                    // that matches no user is dropped without being logged.
                    user us = u.Count > 1 ? u.Where(s => s.EmailAddress == t.EmailAddress).FirstOrDefault() : u.FirstOrDefault();

                    if (us != null)
                    {
                        // The hour figures are taken from the import as given and are not
                        // recomputed from the clock times. Both adjustments start at 0.
                        userPayroll timeLog = new userPayroll()
                        {
                            approved = "No",
                            clockintime = t.ClockedIn,
                            clockouttime = t.ClockedOut,
                            OrigClockInTime = t.ClockedIn,
                            OrigClockOutTime = t.ClockedOut,
                            dateid = t.ClockedIn.Date,
                            hoursworked = t.Hoursworked,
                            totalworked = t.Totalworked,
                            overtimeworked = t.Overtimeworked,
                            userid = us.userId,
                            modifiedBy = t.ModifiedBy,
                            HoursAdjusted = 0,
                            LunchHourAdjusted = 0
                        };

                        // These fallbacks only matter for overtimeworked. The two adjustments are
                        // already set to 0 just above, and overtimeworked falls back to 0 here
                        // when no overtime figure was imported.
                        timeLog.HoursAdjusted = timeLog.HoursAdjusted ?? 0;
                        timeLog.LunchHourAdjusted = timeLog.LunchHourAdjusted ?? 0;
                        timeLog.overtimeworked = timeLog.overtimeworked ?? 0;

                        // TotalHours here equals hoursworked plus the imported overtime hours,
                        // minus the adjustments.
                        timeLog.TotalHours = timeLog.hoursworked + timeLog.overtimeworked - (timeLog.HoursAdjusted + timeLog.LunchHourAdjusted);

                        newTimeLogs.Add(timeLog);
                    }
                });


                // The duplicate check runs in a second pass over the built rows and queries the
                // database for a row with the same date and user.
                newTimeLogs.ForEach(r =>
                {
                    r.TotalHours = r.hoursworked + r.overtimeworked - (r.HoursAdjusted + r.LunchHourAdjusted);

                    var ex = db.userPayrolls.Where(s => s.dateid == r.dateid && s.userid == r.userid).ToList();


                    // An existing row for that date is left as it is; the imported row is not
                    // merged into it.
                    if (ex.Count() == 0)
                        db.userPayrolls.Add(r);
                });

                // All accepted rows are saved in one call.
                db.SaveChanges();

            }
            catch (Exception ex)
            {
                logging.writeLog("AddTimeLog(list)", ex);
                throw ex;

            }
        }

        /// <summary>
        /// Imports a single time-log row with the same user matching, hour figures and duplicate
        /// rule as the batch overload. Any exception is only logged, so the caller gets no sign of
        /// failure.
        /// </summary>
        public static void AddTimeLog(TimeLogView t)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                List<userPayroll> newTimeLogs = new List<userPayroll>();

                var u = db.users.Where(s => s.username == t.Employee_ID && s.Deleted != "Yes").ToList();

                user us = u.Count > 1 ? u.Where(s => s.EmailAddress == t.EmailAddress).FirstOrDefault() : u.FirstOrDefault();

                if (us != null)
                {
                    userPayroll timeLog = new userPayroll()
                    {
                        approved = "No",
                        clockintime = t.ClockedIn,
                        clockouttime = t.ClockedOut,
                        OrigClockInTime = t.ClockedIn,
                        OrigClockOutTime = t.ClockedOut,
                        dateid = t.ClockedIn.Date,
                        hoursworked = t.Hoursworked,
                        totalworked = t.Totalworked,
                        overtimeworked = t.Overtimeworked,
                        userid = us.userId,
                        modifiedBy = t.ModifiedBy,
                        HoursAdjusted = 0,
                        LunchHourAdjusted = 0
                    };

                    timeLog.HoursAdjusted = timeLog.HoursAdjusted ?? 0;
                    timeLog.LunchHourAdjusted = timeLog.LunchHourAdjusted ?? 0;
                    timeLog.overtimeworked = timeLog.overtimeworked ?? 0;

                    timeLog.TotalHours = timeLog.hoursworked + timeLog.overtimeworked - (timeLog.HoursAdjusted + timeLog.LunchHourAdjusted);

                    newTimeLogs.Add(timeLog);
                }

                newTimeLogs.ForEach(r =>
                {
                    r.TotalHours = r.hoursworked + r.overtimeworked - (r.HoursAdjusted + r.LunchHourAdjusted);

                    var ex = db.userPayrolls.Where(s => s.dateid == r.dateid && s.userid == r.userid).ToList();


                    if (ex.Count() == 0)
                        db.userPayrolls.Add(r);
                });

                db.SaveChanges();

            }
            catch (Exception ex)
            {
                logging.writeLog("AddTimeLog", ex);
            }
        }
        /// <summary>
        /// Creates or updates the company payroll for a period, keyed on exact payrollStart and
        /// payrollEnd values. Returns true once saved and false on any exception.
        /// </summary>
        public static bool createUpdateCompanyPayroll(companyPayroll obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                var data = db.companyPayrolls.Where(c => c.payrollStart == obj.payrollStart && c.payrollEnd == obj.payrollEnd).ToList();

                if (data.Count > 0)
                {
                    // For an existing period only totalPaid is copied from obj, and its other
                    // fields are ignored. If several rows share the period, only the first is
                    // updated.
                    companyPayroll company = data.FirstOrDefault();

                    company.totalPaid = obj.totalPaid;
                }
                else
                {
                    // For a new period obj itself is added and saved.
                    db.companyPayrolls.Add(obj);
                }

                db.SaveChanges();

                return true;

            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateCompanyPayroll", ex);
                return false;
            }

        }

        /// <summary>
        /// Returns the year-to-date rows for one user and payroll year.
        /// </summary>
        public static List<userPayrollYTD> getUserPayrollYTD(int year, int? userid)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());

                List<userPayrollYTD> data = db.userPayrollYTDs.Where(c => c.payrollYear == year && c.userID == userid).ToList();

                return data;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserPayrollYTD", ex);
                // An empty list is returned on failure, so callers see the same result as for a
                // user with no rows that year.
                return new List<userPayrollYTD>();
            }
        }

    }
}
