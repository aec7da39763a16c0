/*
 * Turns raw biometric device punches into one in/out pair per user per day, and opens or closes a
 * user's payroll clock record with its worked-hour totals. getDeviceAttendanceLog runs one raw SQL
 * query over the device log tables and maps each row to a BiometricAttendance.
 * createUpdateUserPayroll works through the Entity Framework context, adding a new userPayroll on
 * clock-in or finishing the open one on clock-out. Neither throws: both log the exception through
 * writeLog and return an empty list or an empty userPayroll.
 */
using Selsanex.Database.Db;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Selsanex.Core;
using NLog;
using Selsanex.Logic;
#pragma warning disable CS0162
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning restore CS0219 // Variable is assigned but its value is never used


namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {


        /// <summary>
        /// An empty result can mean either no punches in the range or a failure that was logged in
        /// the catch.
        /// </summary>
        internal static List<Database.Extensions.BiometricAttendance> getDeviceAttendanceLog(Company company, DateTime start, DateTime end)
        {
            try
            {
                var con = new SqlConnection()
                {
                    ConnectionString = getConnection(DatabaseConnectionType.Server, true),
                };

                var logList = new List<Database.Extensions.BiometricAttendance>();

                var cmd = new SqlCommand();
                cmd.Connection = con;
                // Punches before 04:00 count toward the previous day, so a shift ending at 02:30
                // stays on the day it started. Punch times are cut to the minute, and repeats
                // within one minute are grouped into one. Punches are numbered in time order;
                // odd-numbered punches in a day are labelled in and even-numbered ones out. The
                // earliest in is then paired with the latest out.
                cmd.CommandText = "SELECT * FROM (\r\nSELECT I.*, O.O FROM (\r\nselect * from \r\n\t( \r\n\tselect d_date,userid,punchminute, case when punch%2 = 0 then 'O' else 'I' end punch_mode from \r\n\t\t( \r\n\t\tselect d_date, userid, punchMinute, count(*) \r\n\t\tover (partition by d_date, userid order by d_date, userid) totalPunch, row_number() \r\n\t\tover (partition by d_date, userid order by punchMinute) punch from \r\n\t\t\t( \r\n\t\t\t\tselect d_date, userid, punchMinute, count(*) punches from\r\n\t\t\t\t( \r\n\t\t\t\t\tselect cast((case when datepart(hour,datadatetime) < 4 then datadatetime-1 else datadatetime end) as date) d_date, userid, \r\n\t\t\t\t\tdateadd(mi,datediff(mi,0,datadatetime),0) punchMinute, datadatetime, Loaded from AttendanceDeviceLog l, AttendanceDevice a\r\n\t\t\t\t\twhere l.DeviceId = a.Id and a.companyid = @companyId \r\n\t\t\t\t\t\r\n\t\t\t\t) d \r\n\t\t\t\tgroup by d_date, userid, punchMinute,loaded \r\n\t\t\t)d1 \r\n\t\t)d2 \r\n\t) D3 \r\nPIVOT ( min(punchMinute) for punch_mode in ([I])) D4)I,\r\n(\r\nselect * from \r\n\t( \r\n\tselect d_date,userid,punchminute, case when punch%2 = 0 then 'O' else 'I' end punch_mode from \r\n\t\t( \r\n\t\tselect d_date, userid, punchMinute, count(*) \r\n\t\tover (partition by d_date, userid order by d_date, userid) totalPunch, row_number() \r\n\t\tover (partition by d_date, userid order by punchMinute) punch from \r\n\t\t\t( \r\n\t\t\t\tselect d_date, userid, punchMinute, count(*) punches from\r\n\t\t\t\t( \r\n\t\t\t\t\tselect cast((case when datepart(hour,datadatetime) < 4 then datadatetime-1 else datadatetime end) as date) d_date, userid, \r\n\t\t\t\t\tdateadd(mi,datediff(mi,0,datadatetime),0) punchMinute, datadatetime, Loaded from AttendanceDeviceLog l, AttendanceDevice a\r\n\t\t\t\t\twhere l.DeviceId = a.Id and a.companyid = @companyId \r\n\t\t\t\t\t\r\n\t\t\t\t) d \r\n\t\t\t\tgroup by d_date, userid, punchMinute,loaded \r\n\t\t\t)d1 \r\n\t\t)d2 \r\n\t) D3 \r\nPIVOT ( MAX(punchMinute) for punch_mode in ([O])) D4  \r\n)O\r\nWHERE O.d_date = I.d_date\r\nAND O.UserId = I.UserId\r\n) TL where d_date between @start and @end order by d_date, I, UserId";
                cmd.Parameters.AddWithValue("@companyId", company.CompanyId);
                // Both bounds are cut to whole days and BETWEEN is inclusive, so every punch dated
                // on the end day is returned. They are matched against the shifted day, so a 01:30
                // punch on the 6th is returned for a range of the 5th.
                cmd.Parameters.AddWithValue("@start", start.Date);
                cmd.Parameters.AddWithValue("@end", end.Date);

                con.Open();
                // The connection is opened above and handed to this using, so it is disposed once
                // the reader loop ends.
                using (con)
                using (var reader = cmd.ExecuteReader())

                while (reader.Read())
                {
                    // Columns come back as day, user, earliest in, latest out. The first punch of
                    // any day is always numbered 1 and labelled in, so the in column is read
                    // without a null check.
                    var log = new Database.Extensions.BiometricAttendance()
                    {
                        Date = (DateTime)reader[0],
                        userId = (int)reader[1],
                        TimeIn = (DateTime)reader[2]
                        
                    };
                    // A day with a single punch has no even-numbered punch, so the pivot leaves
                    // the out column null and TimeOut stays unset.
                    if (!reader.IsDBNull(3))
                        log.TimeOut = (DateTime)reader[3];

                    logList.Add(log);
                }
                return logList;
            }
            catch (Exception er)
            {
                writeLog("getDeviceAttendanceLog", er);
                return new List<Database.Extensions.BiometricAttendance>();
            }

        }


        /// <summary>
        /// "Out" (or "Clockout") closes the user's open record. Any other value starts a new record,
        /// dated by the clock's calendar day. Both set the user's department, "Unassigned" when none.
        /// </summary>
        public static async Task<userPayroll> createUpdateUserPayroll(int? userId, DateTime clock, string typ)
        {
            try
            {
                // Supplies the hours a user is expected to work on a given date, used below for
                // the lunch deduction.
                var calendar = new logicCalendar();
                var userPayroll = new userPayroll();
                var error = string.Empty;
                using (var db = new Database.Context.SelsanexDb(getConnection()))
                {
                    // The match is exact and case-sensitive, so any other value, including null,
                    // creates a new clock-in record.
                    if (typ == "Out" || typ == "Clockout")
                    {
                        //find payroll with IN that does not have an OUT
                        userPayroll = db.userPayrolls.Where(u => u.userid == userId
                           && u.clockintime != null && u.clockouttime == null).FirstOrDefault();
                        // With no open record, FirstOrDefault gives null, this line throws, and
                        // the catch returns an empty userPayroll with nothing saved. With several
                        // open records, only the first one found is closed.
                        userPayroll.clockouttime = clock;
                        var totalHoursToWork = calendar.TotalHoursToWork(userPayroll.dateid, userPayroll.user);
                        // Example: in at 08:00 and out at 17:15 gives 9.25 hours, rounded to four
                        // decimals.
                        userPayroll.totalworked = Math.Round(Convert.ToDecimal((userPayroll.clockouttime - userPayroll.clockintime).Value.TotalHours), 4);
                        userPayroll.hoursworked = userPayroll.totalworked;
                        // hoursworked was just set equal to totalworked, so overtime comes out as
                        // 0 here.
                        userPayroll.overtimeworked = userPayroll.totalworked - userPayroll.hoursworked;
                        userPayroll.HoursAdjusted = 0;
                        // One hour is deducted only when the time worked exceeds the expected
                        // hours and the department's DeductLunchHour equals Literals.Yes. A user
                        // with no department gets 0.
                        userPayroll.LunchHourAdjusted = (decimal)(userPayroll.totalworked > totalHoursToWork ? userPayroll.user.UserDepartment?.DeductLunchHour == Literals.Yes ? 1 : 0 : 0);
                        // Continuing the example with 8 expected hours and a lunch deduction:
                        // (9.25 + 0) - (0 + 1) = 8.25.
                        userPayroll.TotalHours = (userPayroll.hoursworked + userPayroll.overtimeworked) - (userPayroll.HoursAdjusted + userPayroll.LunchHourAdjusted);
                    }
                    else
                    {
                        // dateid is the plain calendar date of the clock value, with none of the
                        // before-04:00 shift that the device log query applies.
                        userPayroll = new userPayroll()
                        {
                            clockintime = clock,
                            dateid = clock.Date,
                            userid = userId
                        };

                        db.userPayrolls.Add(userPayroll);
                    }
                    // This runs for both branches, so the department is refreshed on clock-out as
                    // well. A user id that is not found makes the next line throw into the catch.
                    var user = db.users.FirstOrDefault(u => u.userId == userId);
                    userPayroll.Department = user.UserDepartment == null ? "Unassigned" : user.UserDepartment.Department;
                    // Setting both flags to No on clock-out too clears any approval given while
                    // the record was open.
                    userPayroll.approved = Literals.No;
                    userPayroll.modified = Literals.No;
                    // A single save writes either the added row or the changes to the tracked open
                    // row.
                    var val = await db.SaveChangesAsync();

                    return userPayroll;
                }
            }
            catch (Exception ex)
            {
                writeLog($"Method: createUpdateUserPayroll Exception: {ex.Message}" + $"Inner: {ex.InnerException?.ToString()}");
                // Callers get an object with no values set rather than an exception, so failure
                // has to be detected from its empty fields.
                return new userPayroll();
            }

        }
    }
}
