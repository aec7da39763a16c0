/*
 * Adds to the static PayrollLogic class the reads and writes for attendance records (clock-in and
 * clock-out rows), payroll summaries and payroll departments. Every method opens its own
 * SelsanexDb from getConnection() and runs one LINQ query or one change. It catches any exception,
 * logs it through logging.writeLog and returns an empty list, an empty object or false instead of
 * throwing. Both createUpdateUserPayroll overloads apply one hours rule: the first 8 hours between
 * clock-in and clock-out are regular time, the rest is overtime, and TotalHours subtracts the hour
 * and lunch adjustments. createUpdatePayrollDepartment can push changed department rates down to
 * user departments that still hold the old rates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Selsanex.Database.Db;
using Selsanex.Database.Context;
using Selsanex.Core;
using Selsanex.Core.Extensions;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {
   

        public static List<userPayrollSummary> getUserPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd)
        {
            // Both dates become integer codes through FormatDateCode so they can be compared with
            // payrollStart and payrollEnd. A null argument makes .Value throw, which the catch
            // turns into an empty list.
            try
            {
                var db = new SelsanexDb(getConnection());
                var start = gPeriodStart.Value;
                var end = gPeriodEnd.Value;


                int stCode = (start.FormatDateCode());
                int ndCode = (end.FormatDateCode());

                var paylist = (db.userPayrollSummaries.Where(c => c.payrollStart == stCode && c.payrollEnd == ndCode).ToList());

                // With no summary for exactly this period, the query falls back to every summary
                // that lies wholly inside it. Such summaries can span several shorter periods.
                if (paylist.Count == 0)
                    paylist = (db.userPayrollSummaries.Where(c => c.payrollStart >= stCode && c.payrollEnd <= ndCode).ToList());


                return paylist;
            }

            catch (Exception ex)
            {
               
                logging.writeLog("getUserPayrollSummary List", ex,null);
                return new List<userPayrollSummary>();
            }
        }




        public static List<UserPayrollView> getUserPayroll(DateTime start, DateTime end)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Moves the upper bound to 23:00 of the end date, so an end passed at midnight
                // still includes clock-ins made later that day.
                end = end.AddHours(23);
                var userpr = (from u in db.UserPayrollViews where u.clockintime >= start && u.clockintime <= end select u).ToList();
                return userpr;
            }

            catch (Exception ex)
            {
                logging.writeLog("getUserPayrollView",ex, null);
                return new List<UserPayrollView>();
            }
        }


        public static UserPayrollView getPayrollAttendance(DateTime start, int userId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // The row must match the date exactly. FirstOrDefault gives null when nothing
                // matches, but an error gives a new empty view, so callers can see two different
                // kinds of "nothing".
                var user = (from u in db.UserPayrollViews where u.dateid == start && u.userId == userId select u).FirstOrDefault();

                return user;                      

            }

            catch (Exception ex)
            {
                logging.writeLog("getUserPayrollView", ex, null);
                return new UserPayrollView();
            }
        }

        public static List<userPayroll> getAttendanceLog(DateTime start, DateTime end)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Same 23-hour widening as getUserPayroll, here applied to the raw userPayrolls
                // table instead of the view.
                end = end.AddHours(23);
                var userpr = (from u in db.userPayrolls where u.clockintime >= start && u.clockintime <= end select u).ToList();
                return userpr;
            }

            catch (Exception ex)
            {
                logging.writeLog("getAttendanceLog(start, end)", ex, null);
                return new List<userPayroll>();
            }
        }

        public static List<userPayroll> getAttendanceLog(int? UserId, DateTime date, int? TaskId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Returns only the rows for one user on one date that are also booked to the given
                // task department.
                var userpr = (from u in db.userPayrolls where u.dateid == date && u.userid == UserId && u.TaskDepartmentId == TaskId select u).ToList();
                return userpr;
            }

            catch (Exception ex)
            {
                logging.writeLog("getAttendanceLog(userid, date, taskid)", ex, null);
                return new List<userPayroll>();
            }
        }

        public static List<userPayroll> getAttendanceLog(int? UserId, DateTime dateStart, DateTime dateEnd)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Both ends of the dateid range are inclusive.
                var userpr = (from d in db.userPayrolls where (d.userid == UserId && d.dateid >= dateStart && d.dateid <= dateEnd) select d).ToList();
                return userpr;
            }

            catch (Exception ex)
            {
                logging.writeLog("getAttendanceLog(userid, dateStart, dateEnd)", ex, null);
                return new List<userPayroll>();
            }
        }


        public static List<UserPayrollView> getUserPayrollView(DateTime? start)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Has only a lower bound, so it returns every clock-in from start onward. A null
                // start throws inside the try and yields an empty list.
                var userpr = (from u in db.UserPayrollViews where u.clockintime >= start.Value select u).ToList();
                return userpr;
            }

            catch (Exception ex)
            {
                logging.writeLog("getUserPayrollView", ex, null);
                return new List<UserPayrollView>();
            }
        }


        /// <summary>
        /// Saves only when userpayrollid &gt; 0. For any other id nothing is written, yet the
        /// method still returns true. A missing record or a null clock time throws, and the method
        /// then returns false.
        /// </summary>
        public static bool createUpdateUserPayroll(UserPayrollView obj)
        {
            int hours = 8;
            try
            {
                var db = new SelsanexDb(getConnection());

               

                if (obj.userpayrollid > 0) //MUST BE UPDATES
                {
                    var record = (from p in db.userPayrolls where p.userpayrollid == obj.userpayrollid select p).FirstOrDefault();
                    record.userid = obj.userId;
                    record.dateid = obj.dateid;
                    record.clockintime = obj.clockintime;
                    record.clockouttime = obj.clockouttime;                  
                    record.approved = obj.approved;
                    record.modified = obj.modified;
                    record.modifiedBy = obj.modifiedBy;

                    // Worked example: in at 08:00 and out at 18:30 gives totalworked 10.5. That
                    // caps hoursworked at 8 and leaves 2.5 overtime. With HoursAdjusted 0.5 and
                    // LunchHourAdjusted 1, TotalHours comes to 9.
                    var worked = record.clockouttime - record.clockintime;
                    record.totalworked = worked.Value.TotalHours.ToDecimal();

                    record.hoursworked = (record.totalworked > hours.ToDecimal() && record.totalworked != null) ? hours.ToDecimal() : record.totalworked;
                    record.overtimeworked = record.totalworked - record.hoursworked;

                    record.HoursAdjusted = obj.HoursAdjusted.GetValueOrDefault();
                    record.LunchHourAdjusted = obj.LunchHourAdjusted.GetValueOrDefault();
                    // Because hoursworked and overtimeworked add back up to totalworked,
                    // TotalHours is in effect totalworked minus both adjustments.
                    record.TotalHours = (record.hoursworked + record.overtimeworked) - (record.HoursAdjusted + record.LunchHourAdjusted);
                    db.SaveChanges();
                    // The computed total is copied back onto the argument, so the caller can show
                    // it without reading the record again.
                    obj.TotalHours = record.TotalHours;
                }


                return true;
            }

            catch (Exception ex)
            {
                logging.writeLog(" createUpdateUserPayroll(view)", ex);
                return false;
            }
        }


        public static List<PayrollDepartment> getPayrollDepartment()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Loads every department row with no filter.
                var payroll = db.PayrollDepartments.ToList();
                return payroll;
            }

            catch (Exception ex)
            {
                logging.writeLog("getPayrollDepartment", ex);
                return new List<PayrollDepartment>();
            }
        }

        public static List<PayrollDepartment> getPayrollDepartment(int thresholdId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Returns only the departments linked to the given threshold.
                var payroll = (from p in db.PayrollDepartments where p.ThresholdId == thresholdId select p).ToList();
                return payroll;
            }

            catch (Exception ex)
            {
                logging.writeLog("getPayrollDepartment",ex,null);
                return new List<PayrollDepartment>();
            }
        }
        /// <summary>
        /// A non-zero payrollid updates the existing department, and zero inserts obj. All changes,
        /// including the cascaded ones, go to the database in the single SaveChanges call.
        /// </summary>
        public static bool createUpdatePayrollDepartment(PayrollDepartment obj, bool updatEntries=false)
        {
            try
            {
                var db = new SelsanexDb(getConnection());

                if (obj.payrollid != 0) //MUST BE UPDATES
                {
                    var record = (from pr in db.PayrollDepartments where pr.payrollid == obj.payrollid select pr).FirstOrDefault();
                    // The old rates must be read before SetValues, which copies obj's scalar
                    // values onto the tracked record and overwrites them.
                    var oldHourlyRate = record.hourlyrate;
                    var oldOvertimeRate = record.overtimerate;
                    var oldBonusRate = record.bonusrate;
                    db.Entry(record).CurrentValues.SetValues(obj);
                    // regularhours is always pushed to the user departments. Each rate is replaced
                    // only where the user's rate still equals the department's old rate, so rates
                    // set for one person are kept. For example, if the hourly rate goes from 15 to
                    // 17, a user at 15 moves to 17 and a user at 16 stays at 16.
                    if (updatEntries)
                    {
                        var userdepartments = (from s in db.UserDepartments where s.DepartmentId == obj.payrollid select s);
                        userdepartments.ForEachIn(s =>
                        {
                            s.regularhours = obj.regularhours;
                            s.hourlyrate = (s.hourlyrate == oldHourlyRate) ? obj.hourlyrate : s.hourlyrate;
                            s.overtimerate = (s.overtimerate == oldOvertimeRate) ? obj.overtimerate : s.overtimerate;
                            s.bonusrate = (s.bonusrate == oldBonusRate) ? obj.bonusrate : s.bonusrate;
                        });
                    }
                }
                else
                {
                    db.PayrollDepartments.Add(obj);
                }
                db.SaveChanges();
                return true;
            }

            catch (Exception ex)
            {
                logging.writeLog("createUpdatePayrollDepartment",ex);
                return false;
            }
        }
        public static bool deletePayrollDepartment(PayrollDepartment gPayrollDepartment)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                // Only the payrollid of the argument is used; the rest of the row is looked up
                // again before removal.
                var payroll = (from g in db.PayrollDepartments where g.payrollid == gPayrollDepartment.payrollid select g).FirstOrDefault();

                db.PayrollDepartments.Remove(payroll);
                db.SaveChanges();
                return true;
            }

            catch (Exception ex)
            {
                logging.writeLog("deletePayrollDepartment",ex,null);
                return false;
            }
        }

        /// <summary>
        /// Works like the view overload, but also inserts when userpayrollid is not positive and
        /// keeps the task department fields. An update changes the tracked record, and SaveChanges
        /// at the end writes both paths.
        /// </summary>
        public static bool createUpdateUserPayroll(userPayroll obj)
        {
            int hours = 8; //Only work for 8 Hours

            try
            {
                var db = new SelsanexDb(getConnection());

               

                if (obj.userpayrollid > 0) //MUST BE UPDATES
                {
                    var record = (from p in db.userPayrolls where p.userpayrollid == obj.userpayrollid select p).FirstOrDefault();
                    record.userid = obj.userid;
                    record.dateid = obj.dateid;
                    record.clockintime = obj.clockintime;
                    record.clockouttime = obj.clockouttime;                 
                    record.approved = obj.approved;
                    record.modified = obj.modified;
                    record.modifiedBy = obj.modifiedBy;

                    var worked = record.clockouttime - record.clockintime;
                    record.totalworked = worked.Value.TotalHours.ToDecimal();

                    record.hoursworked = (record.totalworked > hours.ToDecimal() && record.totalworked != null) ? hours.ToDecimal() : record.totalworked;
                    record.overtimeworked = record.totalworked - record.hoursworked;

                    record.HoursAdjusted = obj.HoursAdjusted.GetValueOrDefault();
                    record.LunchHourAdjusted = obj.LunchHourAdjusted.GetValueOrDefault();
                    record.TotalHours = (record.hoursworked + record.overtimeworked) - (record.HoursAdjusted + record.LunchHourAdjusted);

                    // Keep the task assignment so we know what these were assigned to.
                    record.TaskDepartment = obj.TaskDepartment;
                    // The task fields are copied as well as the id, so the record keeps the task
                    // it was worked against.
                    record.TaskDepartmentId = obj.TaskDepartmentId;
                    record.TaskWorked = obj.TaskWorked;

                    // Hands the recomputed total back to the caller.
                    obj.TotalHours = record.TotalHours;
                }
                else
                {
                    // The original times are set only on insert. Later edits change clockintime
                    // and clockouttime but not these, which leaves the first recorded times for
                    // comparison.
                    obj.OrigClockInTime = obj.clockintime; // sets the orig times for change comparisons later on
                    obj.OrigClockOutTime = obj.clockouttime;
                    var worked = obj.clockouttime - obj.clockintime;
                    obj.totalworked = worked.Value.TotalHours.ToDecimal();

                    obj.hoursworked = (obj.totalworked > hours.ToDecimal() && obj.totalworked != null) ? hours.ToDecimal() : obj.totalworked;
                    obj.overtimeworked = obj.totalworked - obj.hoursworked;

                    // Turns null adjustments into 0 on the new row before they are stored and used
                    // in the sum. With a null adjustment, TotalHours would become null.
                    obj.HoursAdjusted = obj.HoursAdjusted.GetValueOrDefault();
                    obj.LunchHourAdjusted = obj.LunchHourAdjusted.GetValueOrDefault();
                    obj.TotalHours = (obj.hoursworked + obj.overtimeworked) - (obj.HoursAdjusted + obj.LunchHourAdjusted);
                    // The totals are computed on obj itself, so the caller's object holds them
                    // when it is added and saved.
                    db.userPayrolls.Add(obj);
                }
                db.SaveChanges();


                return true;
            }

            catch (Exception ex)
            {
                logging.writeLog("createUpdateUserPayroll",ex,null);
                return false;
            }
        }


    }
}
