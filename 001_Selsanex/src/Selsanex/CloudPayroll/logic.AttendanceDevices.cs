/*
 * Stores and reads time-attendance data through short-lived SelsanexDb contexts, each built from
 * getConnection() per call. Clock records become userPayroll rows, and tasks, user departments and
 * attendance devices are upserted by key. Device punches are staged in AttendanceDeviceLogs:
 * AddDeviceLog inserts each new punch with Loaded false, and SyncDeviceLog later marks it Loaded
 * by Id. Most methods catch and log errors, then return an empty result instead of throwing.
 */
using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Selsanex.CloudPayroll
{
	public static partial class logic
	{
		#region Time Attendance

		public static void AddTimeLog(TimeLogView t)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				List<userPayroll> userPayrolls = new List<userPayroll>();
				// Users are matched by username against Employee_ID, skipping soft-deleted ones.
				// When several share that username, the email address picks one; if none match, u
				// stays null and nothing is stored.
				List<user> lstusers = db.users.Where(s => s.username == t.Employee_ID && s.Deleted != "Yes").ToList();
				user u = lstusers.Count > 1 ? lstusers.Where(s => s.EmailAddress == t.EmailAddress).FirstOrDefault() : lstusers.FirstOrDefault();
				if (u != null)
				{
					userPayroll up = new userPayroll()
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
						userid = u.userId,
						HoursAdjusted = default(decimal),
						LunchHourAdjusted = default(decimal),
						modifiedBy = t.ModifiedBy,
					};
					// Overtime can be null and is set to 0 before the sum. Example: 8 hours
					// worked, null overtime and zero adjustments give TotalHours 8.
					up.overtimeworked = up.overtimeworked ?? 0;
					up.TotalHours = up.hoursworked + up.overtimeworked - (up.HoursAdjusted + up.LunchHourAdjusted);
					userPayrolls.Add(up);
				}
				userPayrolls.ForEach(r =>
				{
					r.TotalHours = r.hoursworked + r.overtimeworked - r.HoursAdjusted - r.LunchHourAdjusted;
					// Only one payroll row per user per dateid (the clock-in date) is kept. If a
					// row already exists for that day, the new record is dropped, so the first log
					// of the day wins.
					List<userPayroll> data = db.userPayrolls.Where(s => s.dateid == r.dateid && s.userid == r.userid).ToList();
					if (data.Count() == 0)
						db.userPayrolls.Add(r);
				});
				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("Method: AddTimeLog(list) Exception: " + ex.Message + "Inner: " + ex.InnerException?.ToString());
				throw ex;
			}
		}



		public static void createUpdateUserTask(List<UserPayrollTask> lists)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());

				// Rows with a positive Id only get a new TaskAmount, and every other row is
				// inserted. The single SaveChanges commits the whole batch together.
				lists.ForEach(p =>
				{
					if (p.Id > 0)
					{
						UserPayrollTask Datamain = db.UserPayrollTasks.FirstOrDefault(d => d.Id == p.Id);
						Datamain.TaskAmount = p.TaskAmount;
					}
					else
						db.UserPayrollTasks.Add(p);
				});

				db.SaveChanges();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so callers cannot tell whether the batch was
				// saved.
				writeLog("Method: createUpdateUserTask: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException?.ToString());
			}
		}

		public static void createUpdateUserTask(UserPayrollTask task)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());

				// Same upsert rule as the list overload, for one task.
				if (task.Id > 0)
				{
					UserPayrollTask Datamain = db.UserPayrollTasks.FirstOrDefault(d => d.Id == task.Id);
					Datamain.TaskAmount = task.TaskAmount;
				}
				else
					db.UserPayrollTasks.Add(task);

				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("Method: createUpdateUserTask: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException?.ToString());
			}
		}
		#endregion Time Attendance

		#region Department Based

		public static List<UserDepartment> getUserDepartments(int departmentId)
		{
			try
			{
				var db = new SelsanexDb(getConnection());
				return db.UserDepartments.Where(u => u.DepartmentId == departmentId).ToList();
			}
			catch (Exception ex)
			{
				writeLog("Method: getUserDepartment Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
				// A failure returns an empty list, so callers cannot tell it apart from a
				// department with no users.
				return new List<UserDepartment>();
			}
		}

		public static UserDepartment getUserDepartment(int userId)
		{
			try
			{
				var db = new SelsanexDb(getConnection());
				// Returns null when the user has no department row, but an empty new object when
				// the query fails.
				return db.UserDepartments.FirstOrDefault(u => u.UserId == userId);
			}
			catch (Exception ex)
			{
				writeLog("Method: getUserDepartment Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
				return new UserDepartment();
			}
		}

		public static void createUpdateUserDepartment(UserDepartment item)
		{
			try
			{
				var db = new SelsanexDb(getConnection());
				// The upsert is keyed on UserId, not on the row's own key. An existing row gets
				// only the fields copied below, and any other column keeps its stored value.
				var data = db.UserDepartments.Where(s => s.UserId == item.UserId).FirstOrDefault();
				if (data != null)
				{
					data.bankAccountName = item.bankAccountName;
					data.bankAccountNumber = item.bankAccountNumber;
					data.bankName = item.bankName;
					data.bonusrate = item.bonusrate;
					data.DepartmentId = item.DepartmentId;
					data.hourlyrate = item.hourlyrate;
					data.overtimerate = item.overtimerate;
					data.regularhours = item.regularhours;
					data.Exemptions = item.Exemptions;
					data.AccountType = item.AccountType;
					data.SalaryOption = item.SalaryOption;
				}
				else
					db.UserDepartments.Add(item);
				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("Method: createUpdateUserDepartment Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
			}
		}

		public static void deleteUserDepartment(UserDepartment ud)
		{
			try
			{
				var db = new SelsanexDb(getConnection());
				// Removes the first row found for the user's UserId, whatever other fields ud
				// carries.
				var usr = db.UserDepartments.FirstOrDefault(u => u.UserId == ud.UserId);

				db.UserDepartments.Remove(usr);
				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("Method: deleteUserDepartment Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
			}
		}

		#endregion Department Based

		#region Device

		public static void createUpdateAttendanceDevice(AttendanceDevice dev)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());

				// An update changes only IPAddress, Description and Port. Other fields on dev,
				// such as CompanyId, are ignored for existing devices.
				if (dev.Id > 0)
				{
					AttendanceDevice Datamain = db.AttendanceDevices.FirstOrDefault(d => d.Id == dev.Id);
					Datamain.IPAddress = dev.IPAddress;
					Datamain.Description = dev.Description;
					Datamain.Port = dev.Port;
				}
				else
					db.AttendanceDevices.Add(dev);

				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("createUpdateAttendanceDevice", ex);
			}
		}

		public static IEnumerable<AttendanceDevice> getAttendanceDevice(Company company)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// The query is not run here. It runs when the caller enumerates it, so database
				// errors at that point are not caught by this method.
				return db.AttendanceDevices.Where(s => s.CompanyId == company.CompanyId);
			}
			catch (Exception ex)
			{
				writeLog("getAttendanceDevice", ex);
				return new List<AttendanceDevice>();
			}
		}

		public static List<AttendanceDeviceLog> getDeviceLog()
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// The window starts at midnight 28 days before today, so it covers the last four
				// weeks plus today. Errors return an empty list without logging.
				DateTime date = DateTime.Now.Date.AddDays(-28);
				return db.AttendanceDeviceLogs.Where(d => d.DataDateTime >= date).ToList();
			}
			catch (Exception)
			{
				return new List<AttendanceDeviceLog>();
			}
		}

		public static bool AddDeviceLog(AttendanceDeviceLog deviceLog)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// A punch counts as a duplicate when device, user and timestamp all match.
				AttendanceDeviceLog data = db.AttendanceDeviceLogs.Where(l => l.DeviceId == deviceLog.DeviceId && l.UserId == deviceLog.UserId && l.DataDateTime == deviceLog.DataDateTime).FirstOrDefault();
				if (data == null)
				{
					// New punches start unprocessed so the loader will pick them up. The method
					// returns true when the punch still needs loading: it was just added, or it
					// exists but is not yet Loaded. It returns false once it is Loaded, or on
					// error.
					deviceLog.Loaded = false;
					db.AttendanceDeviceLogs.Add(deviceLog);
					db.SaveChanges();
					return true;
				}
				else if (data.Loaded != true)
					return true;

				return false;
			}
			catch (Exception ex)
			{
				writeLog("Method: AddDeviceLog(devicelog)", ex);
				return false;
			}
		}

		public static void SyncDeviceLog(AttendanceDeviceLog deviceLog)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// Looks the punch up by its Id and does nothing if no row matches. Unlike most
				// methods here, errors propagate to the caller.
				AttendanceDeviceLog data = db.AttendanceDeviceLogs.Where(l => l.Id == deviceLog.Id).FirstOrDefault();
				if (data != null)
				{
					data.Loaded = true;
					db.SaveChanges();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public static List<user> getUsersForUpload(Company gCompany)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());

				// Returns active users of the company who have at least one role that is not
				// soft-deleted.
				var lstusers = db.users.Where(c => c.CompanyId == gCompany.CompanyId && c.Deleted != "Yes" && c.UserRoles.Any(s => s.Deleted != "Yes")).ToList();
				return lstusers;
			}
			catch (Exception ex)
			{
				writeLog("getAllUsers Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
				return new List<user>();
			}
		}

		#endregion Device

		public static List<userPayroll> getAttendanceLog(int? UserId, DateTime date, int? TaskId)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// TaskId is compared with the DepartmentId column, and the date must equal dateid
				// exactly.
				var dd = db.userPayrolls.Where(u => u.dateid == date && u.userid == UserId && u.DepartmentId == TaskId).ToList();
				return dd;
			}
			catch (Exception ex)
			{
				writeLog("getAttendanceLog(userid, date, taskid)", ex);
				return new List<userPayroll>();
			}
		}

		public static List<userPayroll> getAttendanceLog(int? UserId, DateTime dateStart, DateTime dateEnd)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				// Both ends of the date range are inclusive.
				var dd = db.userPayrolls.Where(d => d.userid == UserId && d.dateid >= dateStart && d.dateid <= dateEnd).ToList();
				return dd;
			}
			catch (Exception ex)
			{
				logging.writeLog("getAttendanceLog(userid, dateStart, dateEnd)", ex, null);
				return new List<userPayroll>();
			}
		}

		public static void deleteUserTask(UserPayrollTask task)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				UserPayrollTask user = db.UserPayrollTasks.FirstOrDefault(d => d.Id == task.Id);
				db.UserPayrollTasks.Remove(user);
				db.SaveChanges();
			}
			catch (Exception ex)
			{
				writeLog("deleteUserTask: ", ex);
			}
		}

		public static UserPayrollView getPayrollAttendance(DateTime start, int userId)
		{
			try
			{
				var db = new SelsanexDb(getConnection());
				// Returns null when no view row exists for that date, and an empty object on
				// failure.
				return db.UserPayrollViews.Where(u => u.dateid == start && u.userId == userId).FirstOrDefault();
			}
			catch (Exception ex)
			{
				writeLog("deleteUserTaskgetUserPayrollView", ex);
				return new UserPayrollView();
			}
		}

		public static void undoEmployeeDeduction(List<userDeduction> userloan)
		{
			try
			{
				SelsanexDb db = new SelsanexDb(getConnection());
				List<string> statements = new List<string>();
				userloan.ForEach(l =>
				{
					// Single quotes are doubled so the description stays one SQL literal; for
					// example, Car's Loan becomes Car''s Loan.
					string desc = l.deductionDesc?.Replace("'", "''");
					// Recomputes totalpayment as the sum of that user's deduction amounts with the
					// matching description.
					statements.Add("update userpayment set totalpayment = (select sum(amount) from userdeduction where userid = userpayment.userid and deductiondesc = userpayment.loandescription) where userid = " + l.userid + " and loandescription ='" + desc + "'");
					// This must run after the totalpayment update, because balance is loantotal
					// minus the freshly recomputed totalpayment.
					statements.Add("update userpayment set balance = loantotal - totalpayment where userid = " + l.userid + " and loandescription ='" + desc + "'");
				});
				// Each statement runs on its own through runScript, in list order. A failure stops
				// the remaining statements, and the error is only logged.
				statements.ForEach(s => runScript(s, false));
			}
			catch (Exception ex)
			{
				writeLog("undoEmployeeDeduction", ex);
			}
		}
	}
}
