/*
 * Reads and writes payroll data through the SelsanexDb Entity Framework context: product sale rows
 * for a date window, per-user clock-in payroll records, payroll departments and their deductions,
 * and payroll view rows. Each method opens its own context from getConnection(), does one query or
 * one set of changes, and on any exception logs through writeLog and returns an empty list, a new
 * object, or false instead of rethrowing. The user payroll saves share one hours rule: worked time
 * is clock-out minus clock-in, up to 8 hours counts as regular, the rest is overtime, and hour and
 * lunch adjustments are subtracted. The single userPayroll save hands its updates to the list
 * save, so entity updates go through that same calculation.
 */
#region using

using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

#endregion

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        #region Products
        /// <summary>
        /// Returns ProductSaleView rows for one branch whose transactionDate lies between the dates
        /// of start and end. Both start and end must have values, since .Value is read inside the
        /// try; a null goes to the catch and yields an empty list.
        /// </summary>
        public static List<ProductSaleView> getProductSaleView(DateTime? start, DateTime? end, int branchId, string ProductTime, bool isPending = true)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Only the date parts are kept, so if transactionDate carries a time of day,
                    // rows later than midnight on the end day fall outside the range.
                    DateTime st = start.Value.Date;
                    DateTime en = end.Value.Date;
                    var d = db.ProductSaleViews.Where(s => s.transactionDate >= st &&
                                                    s.transactionDate <= en &&
                                                    s.branchid == branchId);

                    // Only the exact string "Yes" adds the orderDate filter, and it uses the full
                    // start and end values including their times, unlike the date-only bounds
                    // above. Any other value, null included, skips it.
                    if (ProductTime == "Yes")
                        d = d.Where(s => s.orderDate >= start &&
                                         s.orderDate <= end);
                    // With isPending false, rows whose transactionType is "Quote" are dropped; the
                    // default true keeps them.
                    if (!isPending)
                        d = d.Where(s => s.transactionType != "Quote");
                    // ToList runs the query while the context is still open.
                    return d.ToList();
                }
            }
            catch (Exception e)
            {
                writeLog("Method: getProductSaleView(start, end, ispending) Exception: " + e.Message + "Inner: " + e.InnerException);
                return new List<ProductSaleView>();
            }
        }
        #endregion

        #region UserPayroll
        /// <summary>
        /// Items with a positive userpayrollid update the stored row; all others are inserted. One
        /// SaveChanges at the end commits the whole list, so an exception while handling any item
        /// stops before the save and nothing from the list is written.
        /// </summary>
        public static bool createUpdateUserPayroll(List<userPayroll> list)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    list.ForEach(obj =>
                    {
                        // Daily cap on regular hours; worked time above it becomes overtime.
                        var HOURS = 8;

                        if (obj.userpayrollid > 0)
                        {
                            // Fields set on this tracked entity are picked up by the SaveChanges
                            // below.
                            userPayroll dt = db.userPayrolls.
                            Where(o => o.userpayrollid == obj.userpayrollid).FirstOrDefault();
                            dt.userid = obj.userid;
                            dt.dateid = obj.dateid;
                            dt.clockintime = obj.clockintime;
                            dt.clockouttime = obj.clockouttime;
                            dt.approved = obj.approved;
                            dt.modified = obj.modified;
                            dt.modifiedBy = obj.modifiedBy;

                            // Subtracting the nullable clock times gives a nullable TimeSpan; both
                            // times must be set, or .Value throws and the list save returns false.
                            var totalworked = dt.clockouttime - dt.clockintime;

                            dt.totalworked = (decimal)totalworked.Value.TotalHours;

                            // Worked example: clock-in 07:00 and clock-out 17:30 give totalworked
                            // 10.5, hoursworked 8 and overtimeworked 2.5; with HoursAdjusted 0.5
                            // and LunchHourAdjusted 1, TotalHours is (8 + 2.5) - (0.5 + 1) = 9.
                            dt.hoursworked = (dt.totalworked > HOURS && dt.totalworked != null) ? HOURS : dt.totalworked;

                            dt.overtimeworked = (dt.totalworked) - (dt.hoursworked);

                            // Null adjustments count as 0.
                            dt.HoursAdjusted = (decimal)obj.HoursAdjusted.GetValueOrDefault();

                            dt.LunchHourAdjusted = (decimal)obj.LunchHourAdjusted.GetValueOrDefault();

                            dt.TotalHours = (dt.hoursworked + dt.overtimeworked) - (dt.HoursAdjusted + dt.LunchHourAdjusted);

                            // Department and DepartmentId are copied only in this list update, not
                            // in the view overload.
                            dt.Department = obj.Department;

                            dt.DepartmentId = obj.DepartmentId;

                            // Writes the recomputed total back onto the caller's object so it is
                            // visible after the call returns.
                            obj.TotalHours = dt.TotalHours;
                        } //end update
                        else
                        {
                            // The first clock times are saved as the originals only on insert; the
                            // update branch never touches these fields, so later edits keep them.
                            obj.OrigClockInTime = obj.clockintime;
                            obj.OrigClockOutTime = obj.clockouttime;

                            var totalworked = obj.clockouttime - obj.clockintime;

                            obj.totalworked = (decimal)totalworked.Value.TotalHours;

                            obj.hoursworked = (obj.totalworked > HOURS && obj.totalworked != null) ? HOURS : obj.totalworked;

                            obj.overtimeworked = (obj.totalworked) - (obj.hoursworked);

                            obj.HoursAdjusted = (decimal)obj.HoursAdjusted.GetValueOrDefault();

                            obj.LunchHourAdjusted = (decimal)obj.LunchHourAdjusted.GetValueOrDefault();

                            // Same calculation as the update branch, run on the new object before
                            // it is added.
                            obj.TotalHours = (obj.hoursworked + obj.overtimeworked) - (obj.HoursAdjusted + obj.LunchHourAdjusted);

                            db.userPayrolls.Add(obj);
                        }
                    });

                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdateUserPayroll", e);
                return false;
            }
        }
        
        /// <summary>
        /// Only updates an existing row: with a zero or negative userpayrollid nothing is written
        /// and true is still returned. Copies the user, date, clock, approval and modification
        /// fields from the view, recomputes the hours and saves.
        /// </summary>
        public static bool createUpdateUserPayroll(UserPayrollView obj)
        {
            var HOURS = 8;
            try
            {

                using (var db = new SelsanexDb(getConnection()))
                {
                    if (obj.userpayrollid > 0)
                    {
                        var dt = db.userPayrolls.Where(o => o.userpayrollid == obj.userpayrollid).FirstOrDefault();
                        dt.userid = obj.userId;
                        dt.dateid = obj.dateid;
                        dt.clockintime = obj.clockintime;
                        dt.clockouttime = obj.clockouttime;
                        dt.approved = obj.approved;
                        dt.modified = obj.modified;
                        dt.modifiedBy = obj.modifiedBy;

                        var totalworked = dt.clockouttime - dt.clockintime;

                        dt.totalworked = (decimal)totalworked.Value.TotalHours;

                        dt.hoursworked = (dt.totalworked > HOURS && dt.totalworked != null) ? HOURS : dt.totalworked;

                        dt.overtimeworked = (dt.totalworked) - (dt.hoursworked);

                        dt.HoursAdjusted = (decimal)obj.HoursAdjusted.GetValueOrDefault();

                        dt.LunchHourAdjusted = (decimal)obj.LunchHourAdjusted.GetValueOrDefault();

                        dt.TotalHours = (dt.hoursworked + dt.overtimeworked) - (dt.HoursAdjusted + dt.LunchHourAdjusted);

                        // The save happens before TotalHours is copied to the view, so the view
                        // gets the value just written.
                        db.SaveChanges();

                        obj.TotalHours = dt.TotalHours;
                    } //end update
                }//end db
                return true;
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdateUserPayroll(view)", e);
                return false;
            }
        }
        /// <summary>
        /// Updates go through the list overload; inserts add obj as given, with no hours
        /// calculation and no original clock times recorded, so the caller must fill those fields
        /// first.
        /// </summary>
        public static bool createUpdateUserPayroll(userPayroll obj)
        {
            try
            {

                using (var db = new SelsanexDb(getConnection()))
                {
                    if (obj.userpayrollid > 0)
                    {
                        // The list overload's update recomputes worked, regular, overtime and
                        // total hours from the clock times, and writes TotalHours back to obj.
                        return createUpdateUserPayroll(new List<userPayroll> { obj });
                    } //end update
                    else
                    {
                        db.userPayrolls.Add(obj);
                    }

                    db.SaveChanges();
                }//end db
                return true;
            }
            catch (Exception e)

            {
                writeLog("Method: createUpdateUserPayroll", e);
                return false;
            }
        }
        #endregion

        #region PayrollDepartment
        /// <summary>
        /// Every payroll department whose CompanyId matches the given company.
        /// </summary>
        public static List<PayrollDepartment> getPayrollDepartment(Company gCompany)
        {
            try
            {

                var db = new SelsanexDb(getConnection());
                {
                    var payroll = db.PayrollDepartments.Where(d => d.CompanyId == gCompany.CompanyId).ToList();
                    return payroll;
                }

            }
            catch (Exception e)
            {
                writeLog("Method: getPayrollDepartment", e);
                return new List<PayrollDepartment>();
            }
        }
        /// <summary>
        /// First department of the company whose Department name ends with lookup. No match returns
        /// null, while an exception returns a new empty PayrollDepartment, so callers can see
        /// either form of not found.
        /// </summary>
        public static PayrollDepartment getPayrollTask(Company gCompany, string lookup)
        {
            try
            {

                var db = new SelsanexDb(getConnection());
                {
                    var task = db.PayrollDepartments.Where(d => d.CompanyId == gCompany.CompanyId && d.Department.EndsWith(lookup)).FirstOrDefault();
                    return task;
                }

            }
            catch (Exception e)
            {
                writeLog("Method: getPayrollDepartment", e);
                return new PayrollDepartment();
            }
        }
        /// <summary>
        /// Departments on the given threshold plus every task department of the company whatever
        /// its threshold; the parentheses make the company filter apply to both.
        /// </summary>
        public static List<PayrollDepartment> getPayrollDepartment(int thresholdId, Company gCompany)
        {
            try
            {

                var db = new SelsanexDb(getConnection());
                {
                    var payroll = db.PayrollDepartments.Where(s => (s.ThresholdId == thresholdId || s.IsTaskDepartment == true) && s.CompanyId == gCompany.CompanyId).ToList();
                    return payroll;
                }

            }
            catch (Exception e)
            {
                writeLog("Method: getPayrollDepartment", e);
                return new List<PayrollDepartment>();
            }
        }
        /// <summary>
        /// A non-zero payrollid updates the stored department and its user links; zero inserts obj
        /// as a new department.
        /// </summary>
        public static bool createUpdatePayrollDepartment(PayrollDepartment obj)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                if (obj.payrollid != 0)
                {
                    //update everywhere from userdepartments update payrolldepartment
                    var dep = db.PayrollDepartments.FirstOrDefault(pr => pr.payrollid == obj.payrollid);
                    // User departments are linked to this department by DepartmentId equal to
                    // payrollid.
                    var payrolldepartment = db.UserDepartments.Where(s => s.DepartmentId == obj.payrollid);
                    // Rates pass only to users still on the department's old rate: with
                    // dep.hourlyrate 15 and a new rate of 16, a user at 15 moves to 16 while a
                    // user at 18 keeps 18. regularhours is overwritten for every linked user. This
                    // loop must run before dep's fields are overwritten below, because it compares
                    // against dep's old values.
                    payrolldepartment.ForEachIn(s =>
                    {
                        s.regularhours = obj.regularhours;
                        s.hourlyrate = s.hourlyrate == dep.hourlyrate ? obj.hourlyrate : s.hourlyrate;
                        s.overtimerate = s.overtimerate == dep.overtimerate ? obj.overtimerate : s.overtimerate;
                        s.bonusrate = s.bonusrate == dep.bonusrate ? obj.bonusrate : s.bonusrate;
                    });
                    // Copies every editable field onto the tracked department.
                    dep.Department = obj.Department;
                    dep.hourlyrate = obj.hourlyrate;
                    dep.bonusrate = obj.bonusrate;
                    dep.overtimerate = obj.overtimerate;
                    dep.regularhours = obj.regularhours;
                    dep.ThresholdId = obj.ThresholdId;
                    dep.hasDeductions = obj.hasDeductions;
                    dep.CompanyId = obj.CompanyId;
                    dep.TaskTypeId = obj.TaskTypeId;
                    dep.IsTaskDepartment = obj.IsTaskDepartment;
                    dep.DepartmentCode = obj.DepartmentCode;
                    dep.ExcludeFromBase = obj.ExcludeFromBase;
                    dep.SalaryBased = obj.SalaryBased;
                }
                else
                {
                    // Clears the navigation property so adding the department does not also add
                    // the attached threshold object as a new row; the department keeps its
                    // ThresholdId value.
                    obj.payrollThreshold = null;
                    db.PayrollDepartments.Add(obj);
                }
                // One SaveChanges commits the department and its user department changes together.
                db.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdatePayrollDepartment", e);
                return false;
            }
        }
        /// <summary>
        /// Returns every deduction row, with no filter by department or company.
        /// </summary>
        public static List<payrollDeduction> getPayrollDeduction()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    var ded = db.payrollDeductions.ToList();
                    return ded;
                }
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdatePayrollDepartment", e);
                return new List<payrollDeduction>();
            }
        }
        /// <summary>
        /// Matches by payrollid only; if no row matches, Remove receives null and throws, so the
        /// method returns false.
        /// </summary>
        public static bool deletePayrollDepartment(PayrollDepartment gPayrollDepartment)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {

                    var payroll = db.PayrollDepartments.FirstOrDefault(g => g.payrollid == gPayrollDepartment.payrollid);

                    db.PayrollDepartments.Remove(payroll);

                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception e)
            {
                writeLog("Method: deletePayrollDepartment", e);
                return false;
            }
        }
        /// <summary>
        /// A positive deductionid updates the stored row; First throws when that id is not found,
        /// which returns false. Any other id inserts obj as a new deduction.
        /// </summary>
        public static bool createUpdatePayrollDeduction(payrollDeduction obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    if (obj.deductionid > 0)
                    {
                        payrollDeduction deduct = db.payrollDeductions.First(d => d.deductionid == obj.deductionid);
                        deduct.description = obj.description;
                        deduct.percentage = obj.percentage;
                        deduct.payrollId = obj.payrollId;
                        deduct.dollar = obj.dollar;
                        deduct.dedType = obj.dedType;
                    }
                    else
                        db.payrollDeductions.Add(obj);

                    db.SaveChanges();

                }
                return true;
            }
            catch (Exception e)
            {
                writeLog("Method: createUpdatePayrollDeduction", e);
                return false;
            }
        }
        /// <summary>
        /// Both payrollId and deductionid must match; with no match, Remove receives null and the
        /// method returns false.
        /// </summary>
        public static bool deletePayrollDed(payrollDeduction obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {

                    var payroll = db.payrollDeductions.FirstOrDefault(g => (g.payrollId == obj.payrollId && g.deductionid == obj.deductionid));

                    db.payrollDeductions.Remove(payroll);

                    db.SaveChanges();

                    return true;
                }
            }
            catch (Exception e)
            {
                writeLog("Method: deletePayrollDed", e);
                return false;
            }
        }
        #endregion

        #region Payroll List
        /// <summary>
        /// Rows for one company and threshold whose clock-in falls from start through the end day.
        /// The query is returned without being run, so it executes when the caller enumerates it.
        /// </summary>
        public static IEnumerable<UserPayrollView> getUserPayrollView(DateTime start, DateTime end, int? CompanyId, int? thresholdId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                {
                    // Moves end to 23:59:59 of its day: an end at midnight then covers that whole
                    // day.
                    end = end.AddHours(23).AddMinutes(59).AddSeconds(59);

                    var d = db.UserPayrollViews.Where(u => u.clockintime >= start &&
                            u.clockintime <= end &&
                            u.CompanyId == CompanyId &&
                            u.ThresholdId == thresholdId);

                    return d;
                }
            }
            catch (Exception e)
            {
                writeLog("Method: getUserPayrollView Exception: " + e.Message + " Inner: " + e.InnerException);
                return new List<UserPayrollView>();
            }
        }
        /// <summary>
        /// Same company and threshold filter, but with no upper bound: every row clocked in at or
        /// after start is returned.
        /// </summary>
        public static List<UserPayrollView> getUserPayrollView(DateTime start, int? CompanyId, int? thresholdId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {

                    var d = db.UserPayrollViews.Where(u => u.clockintime >= start &&
                            u.CompanyId == CompanyId &&
                            u.ThresholdId == thresholdId).ToList();

                    return d;
                }

            }
            catch (Exception e)
            {
                writeLog("Method: getUserPayrollView", e);
                return new List<UserPayrollView>();
            }
        }

        #endregion

        #region ClockIn

        /// <summary>
        /// Finds the user, then the payroll department whose payrollid equals the user's
        /// UserDepartment.DepartmentId. When no user matches, reading user.UserDepartment fails and
        /// the catch returns a new empty PayrollDepartment.
        /// </summary>
        public static PayrollDepartment getPayrollDepartment(int? userId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var user = db.users.FirstOrDefault(u => u.userId == userId);
                    var payroll = db.PayrollDepartments.FirstOrDefault(p => p.payrollid == user.UserDepartment.DepartmentId);
                    return payroll;

                }

            }
            catch (Exception e)
            {
                writeLog("Method: getPayrollDepartment", e);
                return new PayrollDepartment();
            }
        }
        #endregion
    }
}
