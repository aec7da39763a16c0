/*
 * Reads and saves payroll time rows, per-user department settings, payroll tasks, attendance
 * devices and device logs through a SelsanexDb context built from getConnection. Each method opens
 * its own context in a using block, so calls share nothing but the database. Each catches any
 * exception, logs it with logging.writeLog, and then returns false, an empty result or nothing.
 * The payroll paths derive hours the same way: clock-out minus clock-in in hours, capped at a
 * regular-hours figure for hoursworked with the rest as overtime, and TotalHours is that sum less
 * the hour and lunch adjustments. The async clock method also splits worked hours across
 * departments by the user's pending payroll tasks and stores that split as JSON in TaskDepartment.
 */
using Selsanex.Database.Context;
using System;
using Selsanex.Database.Db;
using System.Linq;
using Selsanex.Core;
using System.Data.Entity;
using System.Threading.Tasks;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {

        /// <summary>
        /// Saves a batch of payroll rows with one SaveChanges after the loop. Rows with a positive
        /// userpayrollid are copied onto the stored row and recomputed, and all others are added as
        /// new rows. A throw at any point skips the save, so no part of the batch is written, and
        /// the method returns false.
        /// </summary>
        public static bool createUpdateUserPayroll(System.Collections.Generic.List<userPayroll> list) {


            bool returnValue = false;
            try
            {

                // The cap here is a fixed 8 hours, while the async clock method takes it from the
                // department or defaults to 10. Example: 10.5 hours worked gives hoursworked 8 and
                // overtimeworked 2.5.
                int tr = 8; // regular hour, changeable

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    list.ForEach(obj =>
                    {
                        if (obj.userpayrollid > 0)
                        {
                            // The stored row is tracked by this context, so editing its properties
                            // is enough for the final SaveChanges to write them.
                            var objExists = db.userPayrolls.Where(o => o.userpayrollid == obj.userpayrollid).FirstOrDefault();
                            objExists.userid = obj.userid;
                            objExists.dateid = obj.dateid;
                            objExists.clockintime = obj.clockintime;
                            objExists.clockouttime = obj.clockouttime;
                            objExists.approved = obj.approved;
                            objExists.modified = obj.modified;
                            objExists.modifiedBy = obj.modifiedBy;

                            // Hours come from the copied clock times, so any totals set on the
                            // incoming object are ignored. Example: 08:00 to 17:30 gives
                            // totalworked 9.5, hoursworked 8 and overtime 1.5, and with
                            // LunchHourAdjusted 1 TotalHours is 8.5.
                            TimeSpan? total = objExists.clockouttime - objExists.clockintime;
                            objExists.totalworked = (decimal)total.Value.TotalHours;
                            objExists.hoursworked = objExists.totalworked > tr ? tr : objExists.totalworked;
                            objExists.overtimeworked = objExists.totalworked - objExists.hoursworked;
                            // Null adjustments become 0 before they are subtracted in TotalHours.
                            objExists.HoursAdjusted = obj.HoursAdjusted ?? 0;
                            objExists.LunchHourAdjusted = obj.LunchHourAdjusted ?? 0;
                            objExists.TotalHours = (objExists.hoursworked + objExists.overtimeworked) - (objExists.HoursAdjusted + objExists.LunchHourAdjusted);

                            objExists.TaskDepartment = obj.TaskDepartment;
                            objExists.TaskDepartmentId = obj.TaskDepartmentId;
                            objExists.TaskWorked = obj.TaskWorked;

                            // Only objExists is tracked, so the recomputed TotalHours is copied
                            // back to the caller's object to make it visible in the passed list.
                            obj.TotalHours = objExists.TotalHours;
                        }
                        else
                        {
                            //added for adjusting time
                            obj.OrigClockInTime = obj.clockintime;
                            obj.OrigClockOutTime = obj.clockouttime;

                            // Same hour calculation as the update branch, but applied to the
                            // incoming object itself, which is then added as a new row.
                            TimeSpan? total = obj.clockouttime - obj.clockintime;
                            obj.totalworked = (decimal)total?.TotalHours;

                            obj.hoursworked = obj.totalworked > tr ? tr : obj.totalworked;
                            obj.overtimeworked = obj.totalworked - obj.hoursworked;
                            obj.HoursAdjusted = obj.HoursAdjusted ?? 0;
                            obj.LunchHourAdjusted = obj.LunchHourAdjusted ?? 0;
                            obj.TotalHours = (obj.hoursworked + obj.overtimeworked) - (obj.HoursAdjusted + obj.LunchHourAdjusted);

                            db.userPayrolls.Add(obj);

                        }
                    });
                        
                        // returnValue becomes true only once this single save has succeeded.
                        db.SaveChanges();
                        returnValue = true;
                    
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUserPayroll", ex);
                returnValue = false;
            }

            return returnValue;
        }




        /// <summary>
        /// Inserts or updates a user's department settings, matched by UserId rather than the row's
        /// own key. When a row is found, only the listed fields are copied onto it. Errors are
        /// logged and not returned, so the caller cannot tell whether the save happened.
        /// </summary>
        public static void createUpdateUserDepartment(UserDepartment item)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                        // If several rows share the UserId, only the first one returned is
                        // updated.
                        var model = db.UserDepartments.Where(s => s.UserId == item.UserId).FirstOrDefault();
                        if (model != null)
                        {
                            model.bankAccountName = item.bankAccountName;
                            model.bankAccountNumber = item.bankAccountNumber;
                            model.bankName = item.bankName;
                            model.bonusrate = item.bonusrate;
                            model.DepartmentId = item.DepartmentId;
                            model.hourlyrate = item.hourlyrate;
                            model.overtimerate = item.overtimerate;
                            model.regularhours = item.regularhours;
                            model.Exemptions = item.Exemptions;
                            model.DeductLunchHour = item.DeductLunchHour;
                            model.SalaryOption = item.SalaryOption;
                            model.AccountType = item.AccountType;
                    }
                        else
                        {
                            // With no row for this user, the item is inserted exactly as passed.
                            db.UserDepartments.Add(item);
                        }
                        db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUserDepartment", ex);
                
            }
        }

        /// <summary>
        /// Returns the user's first department row, or null when there is none. After an exception
        /// it returns a new empty UserDepartment instead, so callers may receive either null or an
        /// empty object.
        /// </summary>
        public static UserDepartment getUserDepartment(int userId)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // FirstOrDefault runs the query before the context is disposed, so the
                    // returned entity is already loaded.
                    return db.UserDepartments.Where(u => u.UserId == userId).FirstOrDefault();
                }
                
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserDepartment", ex);
                return new UserDepartment();
            }
        }

        /// <summary>
        /// Returns every user-department row for the given department; ToList materializes them
        /// inside the using block. An exception yields an empty list.
        /// </summary>
        public static System.Collections.Generic.List<UserDepartment> getUserDepartments(int departmentId)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.UserDepartments.Where(u => u.DepartmentId == departmentId).ToList();
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getUserDepartment", ex);
                return new System.Collections.Generic.List<UserDepartment>();
            }
        }

        /// <summary>
        /// Deletes the first department row with the given UserId; no other field of ud is
        /// compared. Any failure is logged and swallowed.
        /// </summary>
        public static void deleteUserDepartment(UserDepartment ud)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var data = db.UserDepartments.Where(u => u.UserId == ud.UserId).FirstOrDefault();
                    db.UserDepartments.Remove(data);
                    db.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("deleteUserDepartment", ex);
           
            }
        }

        /// <summary>
        /// Saves a list of payroll tasks in one SaveChanges. For an existing Id only TaskAmount is
        /// copied onto the stored task, and tasks with an Id of 0 or less are added whole.
        /// </summary>
        public static void createUpdateUserTask(System.Collections.Generic.List<UserPayrollTask> lists)
        {
            try
            {

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    lists.ForEach(p =>
                    {
                        if (p.Id > 0)
                        {
                            var data = db.UserPayrollTasks
                                                .Where(d => d.Id == p.Id).FirstOrDefault();
                            data.TaskAmount = p.TaskAmount;

                        }
                        else
                        {
                            db.UserPayrollTasks.Add(p);
                        }
                    });
                    
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUserTask: " , ex);
            }

        }

        /// <summary>
        /// Removes the stored task whose Id matches, ignoring the other fields of the argument.
        /// </summary>
        public static void deleteUserTask(UserPayrollTask task)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var data = db.UserPayrollTasks
                                        .Where(d => d.Id == task.Id).FirstOrDefault();
                    db.UserPayrollTasks.Remove(data);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("deleteUserTask: ", ex);
            }
        }

        /// <summary>
        /// For a positive Id, Find loads the stored device and SetValues copies every matching
        /// property of dev onto it, key included. Otherwise the device is added as new.
        /// </summary>
        public static void createUpdateAttendanceDevice(AttendanceDevice dev)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    if (dev.Id > 0)
                    {
                        var data = db.AttendanceDevices.Find(dev.Id);
                        db.Entry(data).CurrentValues.SetValues(dev);
                      
                    }
                    else
                    {
                        db.AttendanceDevices.Add(dev);
                    }
               

                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateAttendanceDevice: ", ex);
            }
        }

        /// <summary>
        /// Returns all attendance devices, or an empty list after an exception.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<AttendanceDevice> getAttendanceDevice()
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    return db.AttendanceDevices.ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getAttendanceDevice: ", ex);
                return new System.Collections.Generic.List<AttendanceDevice>();
            }

        }



        /// <summary>
        /// Returns device logs from local midnight 28 days before today onward. Example: a call at
        /// 15:00 on day D uses 00:00 on D minus 28 days as the inclusive lower bound.
        /// </summary>
        public static System.Collections.Generic.List<AttendanceDeviceLog> getDeviceLog()
        {


            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var toDate = DateTime.Now;
                    var fromDate = toDate.Date;
                    fromDate = fromDate.AddDays(-28);

                    return db.AttendanceDeviceLogs.Where(d => d.DataDateTime >= fromDate).ToList();
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getDeviceLog", ex);
                return new System.Collections.Generic.List<AttendanceDeviceLog>();
            }

        }

        /// <summary>
        /// Adds device log entries unless a stored entry already has the same DeviceId, UserId and
        /// DataDateTime. The lookup queries the database rather than the pending additions, so two
        /// identical entries in one list are both added.
        /// </summary>
        public static bool AddDeviceLog(System.Collections.Generic.List<AttendanceDeviceLog> deviceLog)
        {

            bool returnValue = false;
            try
            {

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    deviceLog.ForEach(d =>
                    {
                        var dl = db.AttendanceDeviceLogs
                                        .Where(l => l.DeviceId == d.DeviceId && l.UserId == d.UserId && l.DataDateTime == d.DataDateTime).FirstOrDefault();
                        if (dl == null)
                        {
                            // New entries start with Loaded false, and SyncDeviceLog later sets
                            // Loaded to true.
                            d.Loaded = false;
                            db.AttendanceDeviceLogs.Add(d);
                        }
                    });
                    db.SaveChanges();
                    returnValue = true;

                }
            }
            catch (Exception ex)
            {
                logging.writeLog("AddDeviceLog(devicelog)", ex);
                returnValue = false;
            }

            return returnValue;


        }

        /// <summary>
        /// Marks one stored log as Loaded by Id. Returns true even when no row has that Id, and
        /// false only after an exception.
        /// </summary>
        public static bool SyncDeviceLog(AttendanceDeviceLog deviceLog)
        {
            bool returnValue = false;
            try
            {

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var dl = db.AttendanceDeviceLogs
                                    .Where(l => l.Id == deviceLog.Id).FirstOrDefault();
                    if (dl != null)
                    {
                        dl.Loaded = true;
                        db.SaveChanges();
                    }
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("SyncDeviceLog", ex);
                returnValue = false;
            }

            return returnValue;


        }

        /// <summary>
        /// Records one clock event for a user. With no open row (clockouttime null) it starts a new
        /// row at the clock time. With an open row and a type other than "Clock-In", it closes that
        /// row and splits its hours across departments. If the latest row is already closed and the
        /// type is "Clock-Out", it adds a follow-on row from the previous clock-out to this clock
        /// and clears the user's task entries. Any other combination changes nothing and returns an
        /// empty userPayroll. Closed rows take off the lunch hour as the department says and get
        /// TotalHours; every saved row has approved and modified reset to "No".
        /// </summary>
        public static async Task<userPayroll> createUpdateUserPayroll(int? userId, DateTime clock, string typ)
        {
            // This empty object is what the method returns whenever no branch assigns a row to
            // obj.
            userPayroll obj =  new userPayroll();
               
            try
            {
                // The default of 10 applies only when the department's regularhours is not
                // positive.
                decimal regularHour = 10;   //regular hour, changeable

                // Collects the per-department hour split that is serialized into TaskDepartment by
                // either closing branch.
                var taskItems = new System.Collections.Generic.List<PayrollTaskItem>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // Every user-department row is loaded with PayrollDepartment, because the
                    // split later looks up department names by DepartmentId across all users, not
                    // only this user.
                    var userDepartment = await db.UserDepartments.Include(u => u.PayrollDepartment).ToListAsync();
                    var pr = userDepartment
                                        .Where(p => p.UserId == userId)
                                        .FirstOrDefault();

                    // Example: a department with regularhours 8 caps regular time at 8, while 0
                    // leaves the cap at 10.
                    regularHour = pr.PayrollDepartment.regularhours > 0 ? (decimal)pr.PayrollDepartment.regularhours : regularHour;
                    // For a clock-in, a row with neither time set is preferred over a merely open
                    // one. Both queries load the whole table with ToList and filter in memory,
                    // taking the highest userpayrollid.
                    var objExists = db.userPayrolls.ToList().OrderByDescending(m => m.userpayrollid).FirstOrDefault(m => m.userid == userId && m.clockintime == null && m.clockouttime == null);
                   
                    // The second search replaces the first whenever the first found nothing or the
                    // type is anything but "Clock-In".
                    if (objExists == null || typ != "Clock-In")
                    {
                        // This picks the newest row for the user that has a clock-in but no
                        // clock-out, that is, the shift still open; a clock-out closes it rather
                        // than a row with no clock-in.
                        objExists = db.userPayrolls.ToList().OrderByDescending(m => m.userpayrollid).FirstOrDefault(m => m.userid == userId && m.clockintime != null && m.clockouttime == null);
                    }
                   

                        // An existing row leads to one of two closing paths; with none found, a
                        // new open row is started in the else branch below.
                        if (objExists != null)
                        {
                            // Example with cap 10: clock-in 07:00 and this clock at 19:00 give
                            // totalworked 12, hoursworked 10 and overtime 2. If DeductLunchHour is
                            // "Yes", lunch is 1 and TotalHours is 11.
                            if (objExists.clockouttime == null && typ != "Clock-In")
                            {
                                objExists.clockouttime = clock;
                                
                                TimeSpan? total = objExists.clockouttime - objExists.clockintime;
                                objExists.totalworked = (decimal)total.Value.TotalHours;
                                objExists.hoursworked = objExists.totalworked > regularHour ? regularHour : objExists.totalworked;
                                objExists.overtimeworked = objExists.totalworked - objExists.hoursworked;
                                // Closing a row always resets HoursAdjusted to 0, dropping any
                                // earlier manual adjustment.
                                objExists.HoursAdjusted = 0;
                                // The lunch hour is deducted only when total worked exceeds the cap and the
                                // user's department has DeductLunchHour set to "Yes".
                                objExists.LunchHourAdjusted = objExists.totalworked > regularHour ? ((pr.DeductLunchHour == "Yes") ? 1 : 0) : 0;
                                objExists.TotalHours = (objExists.hoursworked + objExists.overtimeworked) - (objExists.HoursAdjusted + objExists.LunchHourAdjusted);
                                objExists.approved = "No";
                                objExists.modified = "No";


                                // This branch reads the user's pending tasks but leaves them
                                // stored, unlike the Clock-Out branch below, which deletes them
                                // after use.
                                var tasks = await db.UserPayrollTasks
                                                        .Where(t => t.UserId == userId).ToListAsync();

                                if (tasks.Count > 0)
                                {
                                    // Task amounts are summed per department. Each entry's Percent
                                    // holds that department's amount divided by the total of all
                                    // amounts, times totalworked, so it is a share of the worked
                                    // hours.
                                    var groupDep = tasks.GroupBy(t => t.DepartmentId).Select(d => new { DepartmentId = d.Key, TaskAmount = d.Sum(t => t.TaskAmount) }).ToList();
                                    var totalWork = groupDep.Sum(t => t.TaskAmount);
                                    groupDep.ForEach(d =>
                                    {
                                        var dep = userDepartment.Where(u => u.DepartmentId == d.DepartmentId).FirstOrDefault();
                                        var hrPercent = (d.TaskAmount / totalWork) * objExists.totalworked;

                                        taskItems.Add(new PayrollTaskItem()
                                        {
                                            DepartmentName = dep.PayrollDepartment.Department,
                                            DepartmentId = d.DepartmentId,
                                            Task = tasks.Where(t => t.DepartmentId == d.DepartmentId).ToList(),
                                            Percent = hrPercent,
                                            TaskAmount = d.TaskAmount
                                        });
                                    });
                                    
                                }


                                // With no tasks, taskItems stays empty and an empty JSON list is
                                // stored.
                                objExists.TaskDepartment =  Newtonsoft.Json.JsonConvert.SerializeObject(taskItems);

                                // This save writes the closed row, and the row itself becomes the
                                // return value.
                                db.SaveChanges();
                                obj = objExists;
                            }
                            else if (objExists.clockouttime != null && typ == "Clock-Out")
                            {
                                // The new row runs from the stored clock-out to this clock, and
                                // its hours are computed exactly as in the closing branch above.
                                var tasks = await db.UserPayrollTasks
                                                       .Where(t => t.UserId == userId).ToListAsync();
                                var objProj = new userPayroll()
                                {
                                    clockintime = objExists.clockouttime,
                                    clockouttime = clock,
                                    userid = objExists.userid,
                                    dateid = DateTime.Now,
                                    approved = "No",
                                    modified = "No",
                                    modifiedBy = null
                                };


                                TimeSpan? total = objProj.clockouttime - objProj.clockintime;
                                objProj.totalworked = (decimal)total.Value.TotalHours;
                                objProj.hoursworked = objProj.totalworked > regularHour ? regularHour : objProj.totalworked;
                                objProj.overtimeworked = objProj.totalworked - objProj.hoursworked;
                                objProj.HoursAdjusted = 0;
                                objProj.LunchHourAdjusted = objProj.totalworked > regularHour ? ((pr.DeductLunchHour == "Yes") ? 1 : 0) : 0;
                                objProj.TotalHours = (objProj.hoursworked + objProj.overtimeworked) - (objProj.HoursAdjusted + objProj.LunchHourAdjusted);

                                if (tasks.Count > 0)
                                {

                                    var groupDep = tasks.GroupBy(t => t.DepartmentId).Select(d => new { DepartmentId = d.Key, TaskAmount = d.Sum(t => t.TaskAmount) }).ToList();
                                    var totalWork = groupDep.Sum(t => t.TaskAmount);
                                    groupDep.ForEach(d =>
                                    {
                                        var dep = userDepartment.Where(u => u.DepartmentId == d.DepartmentId).FirstOrDefault();
                                        var hrPercent = (d.TaskAmount / totalWork) * objProj.totalworked;
                                        taskItems.Add(new PayrollTaskItem()
                                        {
                                            DepartmentName = dep.PayrollDepartment.Department,
                                            DepartmentId = d.DepartmentId,
                                            Task = tasks.Where(t => t.DepartmentId == d.DepartmentId).ToList(),
                                            Percent = hrPercent,
                                            TaskAmount = d.TaskAmount
                                        });
                                    });

                                }

                                // The split is computed from objProj.totalworked, meaning the
                                // follow-on row's hours only.
                                objProj.TaskDepartment = Newtonsoft.Json.JsonConvert.SerializeObject(taskItems);

                                db.userPayrolls.Add(objProj);
                                // Removing the tasks in the same SaveChanges as the insert commits
                                // both together, so used tasks are not applied to a later row.
                                if (tasks.Count > 0)
                                {
                                    tasks.ForEach(t =>
                                    {

                                        db.UserPayrollTasks.Remove(t);
                                    });
                                }
                                db.SaveChanges();
                                obj = objProj;
                            }
                        }
                        else
                        {
                            // A new row holds only the clock-in; its hours are computed when a
                            // later clock closes it.
                            obj.clockintime = clock;
                            obj.dateid = DateTime.Now;
                            obj.userid = (int)userId;
                            obj.approved = "No";
                            obj.modified = "No";

                            db.userPayrolls.Add(obj);
                            db.SaveChanges();
                        }
       
                }
            }
            catch (Exception ex)
            {
                // After an exception, obj is returned as it stood at that moment, so it may carry
                // values that were never saved.
                logging.writeLog("createUpdateUserPayroll", ex);
            }

            return obj;
        }

    }
}
