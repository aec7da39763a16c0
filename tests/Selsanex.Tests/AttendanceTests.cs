using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BioMetrixCore;
using DateTimeExtensions;
using DateTimeExtensions.WorkingDays;
using Selsanex.CloudPayroll;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared;
using Selsanex.Shared.Logic;
using Xunit;
using logic = Selsanex.CloudPayroll.logic;

namespace Selsanex.Tests
{
    /// <summary>Attendance: clock-in, time sheet, shifts, leave, tasks, imports, the biometric device, holidays, overtime.</summary>
    [Collection("Database")]
    public class AttendanceTests
    {
        private readonly DatabaseFixture fixture;
        private static readonly DateTime Monday = new DateTime(2024, 8, 5);

        public AttendanceTests(DatabaseFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A company with an hourly cycle and a department (rate 100, overtime 150, lunch deducted), and a worker on it with password "pw".</summary>
        private user Worker(string name, out PayrollDepartment dep)
        {
            var company = new Company { CompanyName = name };
            var cycle = new payrollThreshold { Period = "Weekly", CalculatedBy = "Hours", Year = 2024 };
            using (var db = fixture.Open())
            {
                db.Companies.Add(company);
                db.SaveChanges();
                cycle.CompanyId = company.CompanyId;
                db.payrollThresholds.Add(cycle);
                db.SaveChanges();
            }
            dep = new PayrollDepartment { Department = name + " Dept", DepartmentCode = name, CompanyId = company.CompanyId, ThresholdId = cycle.ID, hourlyrate = 100M, overtimerate = 150M, regularhours = 8 };
            Assert.True(logic.createUpdatePayrollDepartment(dep));
            var worker = new user { username = name, password = logic.hashPassword("pw"), firstname = name, lastname = "Worker", CompanyId = company.CompanyId, Deleted = "No" };
            Assert.Equal("success", logic.createUpdateUser(worker));
            logic.createUpdateUser(new UserRole { role = "Regular", userId = worker.userId, Deleted = "No" });
            logic.createUpdateUserDepartment(new UserDepartment { UserId = worker.userId, DepartmentId = dep.payrollid, hourlyrate = 100M, overtimerate = 150M, DeductLunchHour = "Yes" });
            return worker;
        }

        private userPayroll Shift(user worker, DateTime day, double inHour, double outHour, string reason = null)
        {
            return new userPayroll { userid = worker.userId, dateid = day, clockintime = day.AddHours(inHour), clockouttime = day.AddHours(outHour), modifiedBy = reason };
        }

        private List<userPayroll> Days(user worker)
        {
            using (var db = fixture.Open())
                return db.userPayrolls.Where(p => p.userid == worker.userId).OrderBy(p => p.clockintime).ToList();
        }

        [Fact]
        public async void ClockInAndOutFromTheLoginDialog()
        {
            var worker = Worker("swipe", out _);
            var usr = logic.login("swipe", "pw");
            Assert.Equal(worker.userId, usr.userId);

            var shift = await logic.createUpdateUserPayroll(usr.userId, Monday.AddHours(7), "In");
            Assert.True(shift.userpayrollid > 0);
            var closed = await logic.createUpdateUserPayroll(usr.userId, Monday.AddHours(17.5), "Out");
            Assert.Equal(shift.userpayrollid, closed.userpayrollid);

            var day = Assert.Single(Days(worker));
            Assert.Equal(10.5M, day.totalworked);
            Assert.Equal(1M, day.LunchHourAdjusted);
            Assert.Equal(9.5M, day.TotalHours);
            Assert.Equal("swipe Dept", day.Department);
            // With no open shift a clock-out saves nothing and the dialog says "Try Again"
            Assert.Equal(0, (await logic.createUpdateUserPayroll(usr.userId, Monday.AddHours(18), "Out")).userpayrollid);

            // A worker with no department is clocked out as "Unassigned", with no lunch taken off
            var casual = new user { username = "casual", password = logic.hashPassword("pw"), CompanyId = worker.CompanyId, Deleted = "No" };
            logic.createUpdateUser(casual);
            await logic.createUpdateUserPayroll(casual.userId, Monday.AddHours(7), "In");
            var casualDay = await logic.createUpdateUserPayroll(casual.userId, Monday.AddHours(17), "Out");
            Assert.Equal("Unassigned", casualDay.Department);
            Assert.Equal(10M, casualDay.TotalHours);

            // A row with neither time set is not the shift a clock-out closes, here or through PayrollLogic
            var blank = Worker("blank", out _);
            var other = Worker("blank2", out _);
            var otherShift = await PayrollLogic.createUpdateUserPayroll(other.userId, Monday.AddHours(8), "Clock-In");
            using (var db = fixture.Open())
            {
                db.userPayrolls.Add(new userPayroll { userid = blank.userId, dateid = Monday });
                db.userPayrolls.Add(new userPayroll { userid = other.userId, dateid = Monday });
                db.SaveChanges();
            }
            var blankShift = await logic.createUpdateUserPayroll(blank.userId, Monday.AddHours(8), "In");
            Assert.Equal(blankShift.userpayrollid, (await logic.createUpdateUserPayroll(blank.userId, Monday.AddHours(16), "Out")).userpayrollid);
            Assert.Equal(otherShift.userpayrollid, (await PayrollLogic.createUpdateUserPayroll(other.userId, Monday.AddHours(16), "Clock-Out")).userpayrollid);
        }

        [Fact]
        public void TimeSheetIsReviewedEditedAndDeleted()
        {
            var worker = Worker("review", out PayrollDepartment dep);
            Assert.True(logic.createUpdateUserPayroll(new List<userPayroll> { Shift(worker, Monday, 8, 16), Shift(worker, Monday.AddDays(1), 8, 16) }));

            var sheet = logic.getUserPayrollView(Monday, Monday.AddDays(1), dep.CompanyId, dep.ThresholdId).ToList();
            Assert.Equal(2, sheet.Count);
            var row = sheet.First(r => r.dateid == Monday);
            row.clockouttime = Monday.AddHours(18);
            row.HoursAdjusted = 0.5M;
            row.modified = "Yes";
            Assert.True(logic.createUpdateUserPayroll(row));
            Assert.Equal(9.5M, row.TotalHours);

            var fix = Days(worker).First();
            fix.clockintime = Monday.AddHours(9);
            Assert.True(logic.createUpdateUserPayroll(fix));
            Assert.Equal(9M, Days(worker).First().totalworked);

            Assert.Equal("success", logic.deleteUserPayrollLog(fix.userpayrollid));
            Assert.Equal("failure", logic.deleteUserPayrollLog(fix.userpayrollid));
            Assert.Single(logic.getUserPayrollView(Monday, Monday.AddDays(1), dep.CompanyId, dep.ThresholdId).ToList());
        }

        [Fact]
        public void DefaultShiftsAreAddedForSelectedWorkers()
        {
            var worker = Worker("shift", out PayrollDepartment dep);
            Assert.Contains(logic.getPayrollUsers(new payrollThreshold { ID = dep.ThresholdId.Value }), u => u.userId == worker.userId);
            // btnAddUserWrk_Click: one 08:00-16:00 shift a day from start to end
            Assert.True(logic.createUpdateUserPayroll(Enumerable.Range(0, 3).Select(i => Shift(worker, Monday.AddDays(i), 8, 16)).ToList()));
            var days = Days(worker);
            Assert.Equal(3, days.Count);
            Assert.All(days, d => { Assert.Equal(8M, d.hoursworked); Assert.Equal(0M, d.overtimeworked); Assert.Equal(8M, d.TotalHours); Assert.Equal(d.clockintime, d.OrigClockInTime); });
        }

        [Fact]
        public void AbsenceIsRecordedAndPaidAsTimeOff()
        {
            var worker = Worker("leave", out PayrollDepartment dep);
            Settings.Default.PayrollPeriod = "Hours";
            Settings.Default.SingleOTRate = false;
            // btnAddAbsence_Click: 8-hour rows tagged with the reason
            foreach (var day in new[] { Monday, Monday.AddDays(1) })
            {
                var absent = Shift(worker, day, 8, 16, "Vacation");
                absent.totalworked = absent.TotalHours = 8;
                Assert.True(logic.createUpdateUserPayroll(absent));
            }
            var timeOff = Days(worker).Where(d => VacationTypes.Listed.Contains(d.modifiedBy)).ToList();
            Assert.Equal(2, timeOff.Count);

            var payments = new ObservableCollection<userPayrollPayment>();
            CommPayrollTasks.addTaskTimeOffPayment(timeOff, logic.getUserDepartment(worker.userId), payments, Monday, Monday.AddDays(6), new userPayrollSummary { userid = worker.userId });
            var pay = Assert.Single(payments);
            Assert.Equal("Vacation", pay.Description);
            Assert.Equal(16M, pay.HoursDays);
            Assert.Equal(1600M, pay.Amount);
        }

        [Fact]
        public void TaskWorkIsLinkedToTheDaysAttendance()
        {
            var worker = Worker("task", out PayrollDepartment dep);
            var picking = new PayrollDepartment { Department = "Picking", DepartmentCode = "PK", CompanyId = dep.CompanyId, IsTaskDepartment = true, hourlyrate = 20M };
            Assert.True(logic.createUpdatePayrollDepartment(picking));
            var tasks = new List<UserPayrollTask>
            {
                new UserPayrollTask { UserId = worker.userId, TaskDate = Monday, TaskDepartment = "Picking", TaskDepartmentId = picking.payrollid, TaskAmount = 30M },
                new UserPayrollTask { UserId = worker.userId, TaskDate = Monday, TaskDepartment = "Picking", TaskDepartmentId = picking.payrollid, TaskAmount = 12M }
            };
            // btnAddTaskLog1_Click: a default shift for the day and department, then its tasks
            Assert.Empty(logic.getAttendanceLog(worker.userId, Monday, picking.payrollid));
            var day = Shift(worker, Monday, 8, 16);
            day.Department = "Picking";
            day.DepartmentId = picking.payrollid;
            Assert.True(logic.createUpdateUserPayroll(day));
            tasks.ForEach(t => t.UserPayrollId = day.userpayrollid);
            logic.createUpdateUserTask(tasks);

            Assert.Equal(day.userpayrollid, Assert.Single(logic.getAttendanceLog(worker.userId, Monday, picking.payrollid)).userpayrollid);
            var stored = logic.getUserPayrollTask(new List<int> { day.userpayrollid });
            Assert.Equal(42M, stored.Sum(t => t.TaskAmount));
            logic.deleteUserTask(stored.First());
            Assert.Single(logic.getUserPayrollTask(new List<int> { day.userpayrollid }));
        }

        [Fact]
        public async void AttendanceIsImportedFromFiles()
        {
            var worker = Worker("E100", out PayrollDepartment dep);
            var site = new PayrollDepartment { Department = "Site", DepartmentCode = "C1-S1", CompanyId = dep.CompanyId, IsTaskDepartment = true };
            Assert.True(logic.createUpdatePayrollDepartment(site));
            string file = Path.GetTempFileName();

            // ETime: ID, service, site, client, date, -, hours + hours, next-day hours + hours
            File.WriteAllLines(file, new[] { "E100,SV,S1,C1,8/5/2024,x,7,1,2,0", "E999,SV,S1,C1,8/6/2024,x,4,0,0,0" });
            var etimes = SelsanexSharedServices.GetEtimes(file);
            Assert.Equal(new[] { 8M, 2M, 4M }, etimes.OrderBy(e => e.ShiftDate).Select(e => e.Hours));
            Assert.Equal(new[] { "E999" }, await logic.getInvalidUser(dep.CompanyId, etimes.Select(e => e.IDNumber).Distinct().ToList()));
            Assert.Equal(new[] { "SV" }, await logic.getInvalidTask(dep.CompanyId, new List<string> { "C1-S1", "SV" }));
            File.WriteAllLines(file, new[] { "E100,SV,S1,C1,2024-08-05,x,7,1,2,0" });
            Assert.Equal("Invalid Date", Assert.Single(SelsanexSharedServices.GetEtimes(file)).ServiceCode);

            // The program's own export: user, in, out, hours
            File.WriteAllLines(file, new[] { "e100,2024-08-05 08:00,2024-08-05 16:30,8.5" });
            Assert.Equal(8.5M, Assert.Single(SelsanexSharedServices.GetSelsanexAttendanceExports(file)).Hours);

            // Standalone biometric: header, then tab-separated punches (user in column 2, time in column 6), alternating in/out
            File.WriteAllLines(file, new[] { "No\tMchn\tEnNo\tName\tMode\tIOMd\tDateTime",
                $"1\t1\t{worker.userId}\tE100\t1\t0\t2024-08-06 07:00:00", $"2\t1\t{worker.userId}\tE100\t1\t0\t2024-08-06 16:00:00" });
            Assert.Equal(2, SelsanexSharedServices.getTimeClock(file).Count);
            File.Delete(file);
            var punched = Assert.Single(Days(worker));
            Assert.Equal(9M, punched.totalworked);
            Assert.Equal(8M, punched.TotalHours);
        }

        #region The biometric device

        /// <summary>btnAddAttDevice_Click then btnAttConnect_Click: a saved device of the company, connected.</summary>
        private ZkemClient Connect(PayrollDepartment dep, out AttendanceDevice device)
        {
            logic.createUpdateAttendanceDevice(new AttendanceDevice { IPAddress = "127.0.0.1", Description = "Gate", Port = 4370, CompanyId = dep.CompanyId });
            device = Assert.Single(logic.getAttendanceDevice(new Company { CompanyId = dep.CompanyId.Value }));
            var zkeeper = new ZkemClient((sender, action) => { });
            Assert.True(zkeeper.Connect_Net(device.IPAddress, device.Port.Value));
            return zkeeper;
        }

        [Fact]
        public void DevicePunchesAreDownloadedAndLoadedToPayroll()
        {
            var worker = Worker("bio", out PayrollDepartment dep);
            var zkeeper = Connect(dep, out AttendanceDevice device);
            foreach (var hour in new[] { 7.5, 12, 13, 17, 24 + 8 })
                zkeeper.PunchForTests(worker.userId.ToString(), Monday.AddHours(hour));

            // Load_DoWork (no punch dated today): each punch read is logged; those attendance takes are marked loaded
            var deviceLogs = new List<AttendanceDeviceLog>();
            int workCode = 0;
            zkeeper.ReadAllGLogData(device.Id);
            while (zkeeper.SSR_GetGeneralLogData(device.Id, out string enroll, out _, out int inOut, out int year, out int month, out int day, out int hour, out int minute, out int second, ref workCode))
            {
                var log = new AttendanceDeviceLog { DataDateTime = new DateTime(year, month, day, hour, minute, second), UserId = int.Parse(enroll), EnrollMode = inOut, DeviceId = device.Id, DeviceDescription = device.Description };
                if (logic.AddDeviceLog(log))
                {
                    deviceLogs.Add(log);
                    if (logic.AddTimeLog(log.UserId, log.DataDateTime.Value))
                        logic.SyncDeviceLog(log);
                    else
                        deviceLogs.Remove(log);
                }
            }
            using (var db = fixture.Open())
                Assert.Equal(new[] { false, false, true, true, true }, db.AttendanceDeviceLogs.Where(l => l.DeviceId == device.Id).Select(l => l.Loaded == true).OrderBy(l => l).ToArray());
            Assert.Equal(4.5M, Days(worker).First().totalworked);

            // Load_RunWorkerCompleted sets the period from the loaded punches; LoadBio_DoWork (through the internal query it calls)
            // replaces each day with its first in and last out
            var bio = (List<Selsanex.Database.Extensions.BiometricAttendance>)typeof(logic).GetMethod("getDeviceAttendanceLog", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new Company { CompanyId = dep.CompanyId.Value }, deviceLogs.Min(d => d.DataDateTime.Value), deviceLogs.Max(d => d.DataDateTime.Value) });
            Assert.Equal(2, bio.Count);
            bio.ForEach(log => PayrollLogic.AddTimeLog(log));
            var days = Days(worker);
            Assert.Equal(new DateTime?[] { Monday.AddHours(17), null }, days.Select(d => d.clockouttime));
            Assert.Equal(9.5M, days.First().totalworked);
            Assert.Equal(8.5M, days.First().TotalHours);
        }

        [Fact]
        public void EmployeesAreUploadedToTheDevice()
        {
            var worker = Worker("upload", out PayrollDepartment dep);
            var zkeeper = Connect(dep, out AttendanceDevice device);

            // UserLoad_DoWork: every employee of the company, with no device password
            zkeeper.EnableDevice(device.Id, false);
            foreach (var u in logic.getUsersForUpload(new Company { CompanyId = dep.CompanyId.Value }))
            {
                var enroll = u.userId.ToString();
                zkeeper.SSR_SetUserInfo(device.Id, enroll, u.firstname + " " + u.lastname, "", 0, true);
                zkeeper.RefreshData(device.Id);
            }
            zkeeper.EnableDevice(device.Id, true);
            var held = Assert.Single(zkeeper.Users);
            Assert.Equal(worker.userId.ToString(), held.Key);
            Assert.Equal(("upload Worker", "", 0, true), held.Value);
        }

        #endregion

        [Fact]
        public void HolidaysOfThePeriodArePaidAtTheMultiplier()
        {
            var worker = Worker("holiday", out _);
            Settings.Default.SingleOTRate = false;
            // updateHolidays: the Jamaican calendar over the period
            var jamaica = new WorkingDayCultureInfo("en-JM", "Jamaica");
            var holidays = Enumerable.Range(0, 10).Select(i => new DateTime(2024, 7, 29).AddDays(i)).Where(d => d.IsHoliday(jamaica)).ToList();
            Assert.Equal(new[] { new DateTime(2024, 8, 1), new DateTime(2024, 8, 6) }, holidays);

            var payments = new ObservableCollection<userPayrollPayment>();
            CommPayrollTasks.addHolidayPayment(16M, 2, logic.getUserDepartment(worker.userId), payments, holidays[0], holidays[1], new userPayrollSummary { userid = worker.userId });
            var pay = Assert.Single(payments);
            Assert.Equal("Holiday", pay.Description);
            Assert.Equal(3200M, pay.Amount);
        }

        [Fact]
        public void ShiftsSplitEightRegularHoursFromOvertime()
        {
            var worker = Worker("split", out _);
            var day = Shift(worker, Monday, 7, 17.5);
            day.LunchHourAdjusted = 1;
            Assert.True(logic.createUpdateUserPayroll(new List<userPayroll> { day }));
            var stored = Days(worker).Single();
            Assert.Equal(8M, stored.hoursworked);
            Assert.Equal(2.5M, stored.overtimeworked);
            Assert.Equal(9.5M, stored.TotalHours);

            stored.clockouttime = Monday.AddHours(14);
            Assert.True(logic.createUpdateUserPayroll(new List<userPayroll> { stored }));
            stored = Days(worker).Single();
            Assert.Equal(7M, stored.hoursworked);
            Assert.Equal(0M, stored.overtimeworked);
        }

        [Fact]
        public void WeeklyOvertimeCountsHoursOverFortyAWeek()
        {
            var worker = Worker("weekly", out _);
            // Thursday to Tuesday, 10 h a day
            var thursday = Monday.AddDays(3);
            var days = Enumerable.Range(0, 6).Select(i => thursday.AddDays(i)).ToList();
            Assert.True(logic.createUpdateUserPayroll(days.Select(d => Shift(worker, d, 8, 18)).ToList()));
            string dateList = string.Join("','", days.Select(d => d.ToString("d-MMM-yyyy")));

            // Weeks start on the period's first day: one week of 60 h
            Assert.Equal(20M, logic.getWeeklyOvertime(worker.userId, dateList, (int)DayOfWeek.Thursday));
            // Weeks from Sunday (DayOfWeek 0) or Monday: 30 + 30 h or 40 + 20 h, none over 40
            Assert.Equal(0M, logic.getWeeklyOvertime(worker.userId, dateList, (int)DayOfWeek.Sunday));
            Assert.Equal(0M, logic.getWeeklyOvertime(worker.userId, thursday, days.Last(), 1));
            Assert.Equal(20M, logic.getWeeklyOvertime(worker.userId, thursday, days.Last(), 4));
        }

        [Fact]
        public void TimeOffIsPaidUpToTheYearsCap()
        {
            var worker = Worker("sick", out _);
            Settings.Default.PayrollPeriod = "Hours";
            Settings.Default.SingleOTRate = false;
            // 9 sick days (72 h) already paid this year
            using (var db = fixture.Open())
            {
                db.userPayrollPayments.Add(new userPayrollPayment { userId = worker.userId, Description = "Sick Leave", HoursDays = 72M, Amount = 7200M, periodStart = 20240701, periodEnd = 20240707 });
                db.SaveChanges();
            }
            var taken = Selsanex.Logic.logic.getTimeOffTaken(worker.userId, 2024, "Sick Leave");
            Assert.Equal(9M, taken.TotalDays);
            Assert.Equal(7200M, taken.TotalPaid);
            Assert.Equal(0M, Selsanex.Logic.logic.getTimeOffTaken(worker.userId, 2023, "Sick Leave").TotalDays);

            // Three more sick days: only one is left under the cap of ten
            var sick = Enumerable.Range(0, 3).Select(i => { var s = Shift(worker, Monday.AddDays(i), 8, 16, "Sick Leave"); s.TotalHours = 8; return s; }).ToList();
            var payments = new ObservableCollection<userPayrollPayment>();
            CommPayrollTasks.addTaskTimeOffPayment(sick, logic.getUserDepartment(worker.userId), payments, Monday, Monday.AddDays(6), new userPayrollSummary { userid = worker.userId });
            Assert.Equal(8M, Assert.Single(payments).HoursDays);
        }

        #region A day's task rows are viewed and deleted; a clock fix updates the hours paid

        [Fact]
        public void TaskRowsOfADayAreListedAndOneDeleted()
        {
            var worker = Worker("tasklist", out _);
            var day = Shift(worker, Monday, 8, 16);
            Assert.True(logic.createUpdateUserPayroll(day));
            logic.createUpdateUserTask(new[] { 30M, 12M }.Select(a => new UserPayrollTask { UserPayrollId = day.userpayrollid, TaskDepartment = "Picking", TaskAmount = a }).ToList());

            // btnTaskDetail_Click: the selected day, its worker and its task rows
            var shown = new ObservableCollection<UserPayrollTask>();
            var log = logic.getUserPayroll(day.userpayrollid);
            var taskWorker = log.user;
            foreach (var p in log.UserPayrollTasks) { p.TaskDate = log.dateid; p.UserId = taskWorker.userId; shown.Add(p); }
            Assert.Equal(new[] { 12M, 30M }, shown.Select(t => t.TaskAmount).OrderBy(a => a));
            Assert.All(shown, t => Assert.Equal(worker.userId, t.UserId));

            // btnTaskDelete_Click on the current row
            var u = shown.First();
            shown.Remove(u);
            if (u.Id > 0) logic.deleteUserTask(u);
            Assert.Equal(shown.Single().Id, Assert.Single(logic.getUserPayroll(day.userpayrollid).UserPayrollTasks).Id);
        }

        [Fact]
        public void AClockFixChangesTheHoursThePayrollReads()
        {
            var worker = Worker("clockfix", out _);
            Assert.True(logic.createUpdateUserPayroll(new List<userPayroll> { Shift(worker, Monday, 8, 16) }));

            // dgUserPayrollDet_SelectionChanged, then BtnUpdClockInOut_Click with IN at 0900
            var log = logic.getUserPayroll(Days(worker).Single().userpayrollid);
            log.dateid = Monday;
            log.clockintime = Monday.AddHours(9);
            log.totalworked = Math.Round(Convert.ToDecimal((log.clockouttime - log.clockintime).Value.TotalHours), 4);
            log.modified = "Yes";
            Assert.True(logic.createUpdateUserPayroll(log));
            Assert.Equal(7M, log.TotalHours);

            // loadPayroll: the period's attendance
            var paid = Assert.Single(logic.getAttendanceLog(worker.userId, Monday, Monday.AddDays(6)));
            Assert.Equal(new decimal?[] { 7M, 7M, 0M, 7M }, new[] { paid.totalworked, paid.hoursworked, paid.overtimeworked, paid.TotalHours });
        }

        #endregion
    }
}
