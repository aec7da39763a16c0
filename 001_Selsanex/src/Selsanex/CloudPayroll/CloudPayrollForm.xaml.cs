/*
 * Loads attendance records from a chosen file into payroll time entries and handles a handful of
 * other payroll window controls. The upload handler branches on cbUpTimeLog and the type in
 * cbUploadType. "BROWSE" puts a file path into txtUploadTimeLog. "UPLOAD" parses that path into
 * the EtimePeriods or SelsanexAttendanceExports field, checks it, then starts the etimeLoad
 * BackgroundWorker. Its DoWork handler writes a userPayroll row per matched record and reports
 * progress to cbProgress, and its completion handler refreshes the time-log grid from
 * gPeriodStart. The remaining handlers set the current threshold and settings, add overtime
 * payments, toggle panels and commit grid edits.
 */
using NLog;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Selsanex.Database.Db;
using NorraZo;
using Microsoft.Win32;
using Microsoft.Reporting.WinForms;
using System.IO.Packaging;
using System.Windows.Documents;
using System.IO;
using System.Threading.Tasks;
using EntityState = System.Data.Entity.EntityState;
using MahApps.Metro.Controls;
using Selsanex.Shared;
using Selsanex.Core.Extensions;
namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// One handler serves two buttons told apart by their Content text. When cbUpTimeLog is
        /// unchecked, it loads clock logs for the picked date instead. Any exception thrown on the
        /// UI thread, including from the awaited lookups, is turned into a message by matching its
        /// Message text and then logged.
        /// </summary>
        private async void BtnSyncTimeLog_Copy_Click(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the catch block can word the date error by upload type.
            string uploadType = string.Empty;
            try
            {
                if (cbUpTimeLog.IsChecked == true)
                {
                    uploadType = cbUploadType.SelectionBoxItem.ToString();

                    // Standalone Biometric allows txt or all files; every other type is limited to
                    // csv.
                    OpenFileDialog dialog = new OpenFileDialog
                    {
                        Filter = uploadType == "Standalone Biometric" ? "txt files (*.txt)|*.txt|All files (*.*)|*.*" : "csv files (*.csv)|*.csv",
                        Multiselect = false
                    };

                    var btn = sender as Button;
                    if (btn.Content.ToString() == "BROWSE")
                    {
                        if (dialog.ShowDialog() == true)
                            txtUploadTimeLog.Text = dialog.FileName;
                    }
                    else if (btn.Content.ToString() == "UPLOAD")
                    {
                        // This branch only reads the clock entries and sets gPeriodStart to the
                        // earliest checktime; no worker is started here.
                        if (uploadType == "Standalone Biometric")
                        {
                            List<TimeClock> timeClocks = SelsanexSharedServices.getTimeClock(txtUploadTimeLog.Text);
                            gPeriodStart = timeClocks.Min(d => d.checktime);
                        }
                        else if (uploadType == "Selsanex Export")
                        {
                            // The audit entry is written before the count check, so a file that
                            // yields no rows is still logged, with its path as ActionResult.
                            SelsanexAttendanceExports = SelsanexSharedServices.GetSelsanexAttendanceExports(txtUploadTimeLog.Text);
                            logic.AddPayrollLog(new PayrollAuditLog
                            {
                                Action = "Selsanex Upload",
                                DateChanged = DateTime.Now,
                                ActionedBy = Selsanex.Database.Properties.Settings.Default.username,
                                ActionResult = txtUploadTimeLog.Text
                            });
                            if (SelsanexAttendanceExports.Count > 0)
                            {
                                // The same worker field serves both uploads, so the ETime
                                // completion and progress handlers also run for the Selsanex
                                // export.
                                etimeLoad = new BackgroundWorker();
                                etimeLoad.DoWork += new DoWorkEventHandler(SelsanexAttendanceExportLoad_DoWork);
                                etimeLoad.ProgressChanged += new ProgressChangedEventHandler(EtimeLoad_ProgressChanged);
                                etimeLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(EtimeLoad_RunWorkerCompleted);
                                etimeLoad.WorkerReportsProgress = true;
                                // RunWorkerAsync returns at once, and the handler ends; the row
                                // count appears later in EtimeLoad_RunWorkerCompleted.
                                etimeLoad.RunWorkerAsync();
                            }
                        }
                        else if (uploadType == "ETime")
                        {

                            EtimePeriods = SelsanexSharedServices.GetEtimes(txtUploadTimeLog.Text);
                            logic.AddPayrollLog(new PayrollAuditLog
                            {
                                Action = "ETime Upload",
                                DateChanged = DateTime.Now,
                                ActionedBy = Selsanex.Database.Properties.Settings.Default.username,
                                ActionResult = txtUploadTimeLog.Text
                            });
                            // The checks run in order: invalid dates, then invalid hours, then an
                            // empty list. Any one of them ends the handler without a worker,
                            // although the audit entry is already written. Each message takes its
                            // count from the Hours of the first record.
                            if (EtimePeriods.Any(s => s.ServiceCode == "Invalid Date"))
                            {
                                CMessage.Show("Upload contains " + EtimePeriods.First().Hours + " invalid dates, please correct to format 'M/d/yyyy'");
                                return;
                            }
                            if (EtimePeriods.Any(s => s.ServiceCode == "Invalid Hours"))
                            {
                                CMessage.Show("Upload contains " + EtimePeriods.First().Hours + " invalid hours, please correct");
                                return;
                            }
                            if (EtimePeriods.Count == 0)
                                return;
                            // allTasks joins the distinct location codes and the distinct service
                            // codes. For rows (L1,S1) and (L1,S2) it is [L1,S1,S2]; a code used as
                            // both a location and a service appears twice.
                            List<string> userIds = EtimePeriods.Select(s => s.IDNumber).Distinct().ToList();
                            List<string> allTasks = EtimePeriods.Select(s => s.LocationId).Distinct().ToList();
                            allTasks.AddRange(EtimePeriods.Select(s => s.ServiceCode).Distinct().ToList());
                            InvalidUsers = new List<string>();
                            // Both lookups are scoped to gCompany.CompanyId, and each result
                            // replaces the empty list created just before it.
                            InvalidUsers = await logic.getInvalidUser(gCompany.CompanyId, userIds);
                            var InvalidTasks = new List<string>();
                            InvalidTasks = await logic.getInvalidTask(gCompany.CompanyId, allTasks);
                            if (InvalidUsers.Count > 0 || InvalidTasks.Count > 0)
                            {
                                // Cancel stops the upload. Yes creates the missing employees and
                                // offers to save the list. No goes straight to the task check
                                // below.
                                MessageBoxResult res = CMessage.Show("File contains " + (InvalidUsers.Count + InvalidTasks.Count) + " users/services not in database, save list? " + Environment.NewLine, "User Not Found", MessageBoxButton.YesNoCancel);
                                if (res == MessageBoxResult.Cancel)
                                    return;
                                else if (res == MessageBoxResult.Yes)
                                {
                                    if (InvalidUsers.Count > 0)
                                    {
                                        // This task is awaited, so the missing employees exist
                                        // before the upload below begins.
                                        Task addUser = new Task(() => { logic.createMissingEmployee(InvalidUsers, gCompany); });
                                        addUser.Start();
                                        await addUser;
                                        CMessage.Show("You can edit details while upload continues", "Missing users added");
                                        // Both headers go into InvalidUsers. With InvalidTasks
                                        // [T1] and InvalidUsers [U1], the saved file reads T1,
                                        // "Service/Location IDs not Found", "User IDs not Found",
                                        // U1.
                                        InvalidUsers.Insert(0, "User IDs not Found");
                                    }
                                    if (InvalidTasks.Count > 0)
                                        InvalidUsers.Insert(0, "Service/Location IDs not Found");
                                    var allInvalid = new List<string>();
                                    allInvalid.AddRange(InvalidTasks);
                                    allInvalid.AddRange(InvalidUsers);
                                    // A WinForms dialog; FilterIndex is 1-based, so 2 preselects
                                    // the "All files" entry.
                                    var saveFile = new System.Windows.Forms.SaveFileDialog();
                                    saveFile.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                                    saveFile.FilterIndex = 2;
                                    saveFile.RestoreDirectory = true;
                                    saveFile.FileName = "UserIdTaskIdNotFound.txt";
                                    if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        System.IO.File.WriteAllLines(saveFile.FileName, allInvalid);
                                    }
                                }

                            }

                            // Unknown location or service codes block the upload. Unknown users do
                            // not: when the user chose No, their rows find no user in
                            // EtimeLoad_DoWork and are skipped.
                            if (InvalidTasks.Count == 0)
                            {
                                CMessage.Show(EtimePeriods.Count + " Attendance records found in file" + Environment.NewLine + "starting upload");
                                etimeLoad = new BackgroundWorker();
                                etimeLoad.DoWork += new DoWorkEventHandler(EtimeLoad_DoWork);
                                etimeLoad.ProgressChanged += new ProgressChangedEventHandler(EtimeLoad_ProgressChanged);
                                etimeLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(EtimeLoad_RunWorkerCompleted);
                                etimeLoad.WorkerReportsProgress = true;
                                etimeLoad.RunWorkerAsync();
                            }
                            else
                                CMessage.Show("Please add missing department/locations/services before continuing");
                        }

                    }
                }
                else  //LOAD TIMELOG
                {
                    // Fetches clock logs for the start day only, then copies that date into both
                    // txtPayStart2 and txtPayEnd2.
                    if (dpSyncTimeLog.SelectedDate.HasValue)
                    {
                        DateTime date = dpSyncTimeLog.SelectedDate.Value.Date;
                        DateTime? endDate = dpSyncTimeLogEnd.SelectedDate;
                        TimeClockDb.getTimeClockLogs(date);

                        txtPayEnd2.SelectedDate = dpSyncTimeLog.SelectedDate;
                        txtPayStart2.SelectedDate = dpSyncTimeLog.SelectedDate;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The order of these checks matters: a message containing both "valid DateTime"
                // and "format" takes the date branch.
                if (ex.Message == "Employee not found")
                    CMessage.Show("Employee online not entered in back office", "Employee not Found");
                else if (ex.Message.Contains("access the file"))
                    CMessage.Show(ex.Message);
                else if (ex.Message.Contains("valid DateTime"))
                {
                    if (uploadType == "ETime")
                        CMessage.Show("Invalid Date in File, must be in format M/d/yyyy");
                    else
                        CMessage.Show("Invalid Date in File");
                }
                else if (ex.Message.Contains("format"))
                    CMessage.Show("Invalid Format found in file, fix file and try again");

                else
                    CMessage.Show("Error occured, fix file and try again");
                // Logged at Info level after the user has seen the message, with the inner
                // exception text appended.
                var log = logic.getLog();
                log.Log(LogLevel.Info, "Method: btnSyncTimeLog Exception: " + ex.Message + Environment.NewLine +
                    "Inner: " + $"{ex.InnerException}");
            }
        }

        #region upload

        /// <summary>
        /// Shows a message, then reloads the time-log grid from gPeriodStart.
        /// </summary>
        private void CloudAttendanceLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CMessage.Show("Sync complete");
            updateUserTimeLogGrid(gPeriodStart);
        }

        private void CloudAttendanceLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            cbProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// prog starts at 1 and rises after each report, so item n reports n/tot×100. With 4 items
        /// that is 25, 50, 75, 100. Reporting goes through cloudAttendanceLoad, which throws if
        /// that worker's WorkerReportsProgress is false.
        /// </summary>
        private void CloudAttendanceLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            double tot = cloudAttendance.Count();
            int prog = 1;
            cloudAttendance.ForEachIn(t =>
            {
                logic.AddTimeLog(t);
                double perc = (prog / tot) * 100;
                cloudAttendanceLoad.ReportProgress((int)perc);
                prog++;
            });
        }

        /// <summary>
        /// Runs to the end on the worker thread.
        /// BackgroundWorker does not see it as finished before the loop is done.
        /// </summary>
        private void SelsanexAttendanceExportLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            double tot = SelsanexAttendanceExports.Count();
            int prog = 1;
            // Users are loaded once for gCompany and matched by username, ignoring case through
            // ToUpper. A row with no matching user writes nothing but still advances progress.
            var users = logic.getAllUsers(gCompany);
            foreach (var user in SelsanexAttendanceExports)
            {
                var userObj = users.FirstOrDefault(u => u.username.ToUpper() == user.Username.ToUpper());
                if (userObj != null)
                {
                    // dateid is the clock-in date, so a shift that runs past midnight is filed
                    // under its starting day. TotalHours, hoursworked and totalworked all take the
                    // export's Hours, and overtime is zero.
                    var userAttendance = new userPayroll
                    {
                        userid = userObj.userId,
                        dateid = user.ClockInTime.Date,
                        clockintime = user.ClockInTime,
                        clockouttime = user.ClockOutTime,
                        OrigClockInTime = user.ClockInTime,
                        OrigClockOutTime = user.ClockOutTime,
                        TotalHours = user.Hours,
                        hoursworked = user.Hours,
                        totalworked = user.Hours,
                        overtimeworked = 0,
                    };

                    logic.createUpdateUserPayroll(userAttendance);
                }
                // Same progress arithmetic as CloudAttendanceLoad_DoWork, reported through
                // etimeLoad, which has WorkerReportsProgress set before it starts.
                double perc = (prog / tot) * 100;
                etimeLoad.ReportProgress((int)perc);
                prog++;
            }
        }

        /// <summary>
        /// An exception thrown inside either DoWork handler arrives here as e.Error. The handler
        /// then shows a generic message, logs the error and skips the grid refresh.
        /// </summary>
        private void EtimeLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CMessage.Show("Error occured, fix file and try again");
                logic.writeLog("EtimeLoad_RunWorkerCompleted", e.Error);
                return;
            }
            // EtimePeriods is preferred when set. The Selsanex export count is used only when
            // EtimePeriods is null.
            int records = (EtimePeriods == null)
                ? (SelsanexAttendanceExports == null)
                    ? 0
                    : SelsanexAttendanceExports.Count()
                : EtimePeriods.Count();

            CMessage.Show("Upload complete " + records.ToString());
            // Within the upload handler above, gPeriodStart is set only by the Standalone
            // Biometric branch.
            updateUserTimeLogGrid(gPeriodStart);
        }

        private void EtimeLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            cbProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Users and task departments are loaded once before the loop. Each ETime row with a
        /// matching username becomes a userPayroll entry that starts at ShiftDate and ends Hours
        /// later. Task rows are then added for its location and service.
        /// </summary>
        private void EtimeLoad_DoWork(object sender, DoWorkEventArgs e)
        {
           
            double tot = EtimePeriods.Count();
            int prog = 1;
            var users = logic.getAllUsers(gCompany);
            // Where is not materialized here, so the IsTaskDepartment filter runs again for every
            // FirstOrDefault below.
            var departments = logic.getPayrollDepartment(gCompany)
                .Where(s => s.IsTaskDepartment == true);
            foreach (var user in EtimePeriods)
            {
                // The ETime ID is compared exactly, case included, unlike the Selsanex export
                // which compares usernames in upper case.
                var userObj = users.FirstOrDefault(u => u.username == user.IDNumber);
                if (userObj != null)
                {
                    // A location and a service each match a task department by code, but only when
                    // its hourlyrate is positive or null. A department with rate 0 gets no task
                    // row.
                    var dep = departments.FirstOrDefault(t => t.DepartmentCode == user.LocationId
                            && (t.hourlyrate > 0 || t.hourlyrate == null));
                    var service = departments.FirstOrDefault(t => t.DepartmentCode == user.ServiceCode
                             && (t.hourlyrate > 0 || t.hourlyrate == null));
                    // Clock-out is ShiftDate plus Hours: ShiftDate 00:00 and Hours 7.5 give 07:30.
                    var userTime = new userPayroll
                    {
                        userid = userObj.userId,
                        dateid = user.ShiftDate,
                        clockintime = user.ShiftDate,
                        clockouttime = user.ShiftDate.AddHours((double)user.Hours),
                        OrigClockInTime = user.ShiftDate,
                        OrigClockOutTime = user.ShiftDate.AddHours((double)user.Hours),
                        TotalHours = user.Hours,
                        hoursworked = user.Hours,
                        overtimeworked = 0,
                        DepartmentCode = user.LocationId,
                        TaskCode = user.ServiceCode
                    };
                    // Task rows are written only when this returns true. UserPayrollId is read
                    // from userTime after the call, not before it.
                    if (logic.createUpdateUserPayroll(userTime))
                    {
                        if (dep != null)
                        {
                            // A row can yield two tasks, one for the location and one for the
                            // service, each carrying the full Hours.
                            var userTask = new UserPayrollTask
                            {
                                TaskAmount = user.Hours,
                                TaskDate = user.ShiftDate,
                                TaskDepartmentId = dep.payrollid,
                                TaskDepartment = dep.Department,
                                UserId = userObj.userId,
                                UserPayrollId = userTime.userpayrollid
                            };
                            logic.createUpdateUserTask(userTask);
                        }
                        if (service != null)
                        {
                            var userTask = new UserPayrollTask
                            {
                                TaskAmount = user.Hours,
                                TaskDate = user.ShiftDate,
                                TaskDepartmentId = service.payrollid,
                                TaskDepartment = service.Department,
                                UserId = userObj.userId,
                                UserPayrollId = userTime.userpayrollid
                            };
                            logic.createUpdateUserTask(userTask);
                        }
                    }

                }
                // Progress is reported for every row, matched or not, so the bar still reaches
                // 100.
                double perc = (prog / tot) * 100;
                etimeLoad.ReportProgress((int)perc);
                prog++;
            }

        }

        #endregion

        #region top

        /// <summary>
        /// Several combo boxes share this handler and are told apart by Name. The "Select
        /// Threshold" placeholder returns early, and having no selection shows "No Period
        /// Selected".
        /// </summary>
        private void CbThresholdDep_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb.SelectedIndex >= 0)
            {
                string cat = cb.SelectedValue.ToString();
                if (cat == "Select Threshold")
                    return;
                gPayrollThreshold = new payrollThreshold();
                gPayrollThreshold = cb.SelectedItem as payrollThreshold;
                // Copies CalculatedBy and DaysInPayroll into the settings object in memory before
                // the payroll type and grids are reloaded.
                Selsanex.Database.Properties.Settings.Default.PayrollPeriod = gPayrollThreshold.CalculatedBy;
                Selsanex.Database.Properties.Settings.Default.PayrollDays = gPayrollThreshold.DaysInPayroll.ToString();
                loadPayrollType(gPayrollThreshold.CalculatedBy);
                // With cbPayrollThreshold2 and the add-worker panel visible, btnAddWrk_Click is
                // rerun with null arguments to refresh that panel.
                if (cb.Name == "cbPayrollThreshold2" && grpAddWrk.IsVisible)
                    btnAddWrk_Click(null, null);
                // Hidden, unlike Collapsed, keeps the checkbox's layout space.
                if (gPayrollThreshold.CalculatedBy == "Tasks")
                    cbSetIsTask.Visibility = Visibility.Visible;
                else
                    cbSetIsTask.Visibility = Visibility.Hidden;
                updatePayrollGrid(gPayrollThreshold.ID);
                // Only cbPayrollThreshold triggers a payroll search after the grid reload.
                if (cb.Name == "cbPayrollThreshold")
                    btnPRSearch_Click(sender, null);
            }
            else
                CMessage.Show("No Period Selected");

        }

        #endregion

        #region overtime

        /// <summary>
        /// The multiplier is 1.5, 2 or 3 from the radio buttons, or 0 when none is checked. The
        /// entry covers gPeriodStart to gPeriodEnd for the selected gUserPayroll user.
        /// </summary>
        private void BtnAddOvertime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var userPayments = new userPayrollPayment();
                userPayments.Description = txtOvertimeDesc.Text;
                double time = 0;
                if (rbTimeHalf.IsChecked == true) { time = 1.5; }
                else if (rbDoubleTime.IsChecked == true)
                    time = 2;
                else if (rbTripleTime.IsChecked == true)
                    time = 3;
                userPayments.Rate = (decimal)time;
                // A non-numeric or empty hours box throws FormatException, which the catch below
                // reports as a generic error.
                userPayments.HoursDays = Convert.ToDecimal(txtOvertimeHours.Text);
                userPayments.userId = gUserPayroll.userid;
                userPayments.periodStart = gPeriodStart.FormatDateCode();
                userPayments.periodEnd = gPeriodEnd.FormatDateCode();
                var up = userPayments;
                // Rate becomes multiplier × hourlyRate, and Amount becomes Rate × hours.
                // Time-and-a-half at 20 an hour for 4 hours gives Rate 30 and Amount 120.
                up.Rate *= gUserPayroll.hourlyRate;
                up.Amount = up.Rate * up.HoursDays;
                gUserPayment.Add(userPayments);
                // The new payment is added to gUserPayment first, so updatePayroll sees it.
                updatePayroll();
            }
            catch (Exception)
            {
                CMessage.Show("Error Occured, please refresh and try again", "Error Adding OT");
            }
        }

        private void BtnOvertimeClose_Click(object sender, RoutedEventArgs e)
        {
            grpGetOvertime.Visibility = Visibility.Hidden;
        }

        private void BtnOvertime_Click(object sender, RoutedEventArgs e)
        {
            grpGetOvertime.Visibility = Visibility.Visible;
        }

        #endregion


        #region add users

        private void BtnCloseUserWrk_Click(object sender, RoutedEventArgs e)
        {
            grpAddWrk.Visibility = Visibility.Hidden;
        }

        #endregion


        #region userthreshold
        /// <summary>
        /// A cleared selection (index -1) leaves gThreshold at its previous value.
        /// </summary>
        private void DgThreshold_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgThreshold.SelectedIndex >= 0)
            {
                gThreshold = (payrollThreshold)dgThreshold.SelectedItem;
            }
        }


        #endregion

        #region users

        private void BtnUsers_Click(object sender, RoutedEventArgs e)
        {
            // Non-modal and owned by this window, so it stays above it and closes with it.
            UserWindow users = new UserWindow(gCompany);
            users.Owner = this;
            users.Show();
        }

        #endregion


        #region dgPayroll

        private void DgUserPayroll_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == System.Windows.Input.Key.Return)
            {
            }
        }
        /// <summary>
        /// The handler is detached around CommitEdit so the commit doesn't reenter it, then
        /// reattached after the refresh. e is never read, which lets the cell handler call this
        /// method with null.
        /// </summary>
        private void DgUserPayroll_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            try
            {

                if (dgUserPayroll.SelectedItem != null)
                {
                    dg.RowEditEnding -= new EventHandler<DataGridRowEditEndingEventArgs>(DgUserPayroll_RowEditEnding);
                    dg.CommitEdit();
                    dg.Items.Refresh();
                    dg.RowEditEnding += new EventHandler<DataGridRowEditEndingEventArgs>(DgUserPayroll_RowEditEnding);
                    // Reapplies the current selection so that views depending on the selected row
                    // update after the edit.
                    if (dg.Items.Count >= 1)
                        dgUserPayroll_SelectionChanged(null, null);
                }
            }
            catch (System.Exception ex)
            {
                CMessage.Show("Error with edit, please check and try again");
                logic.writeLog("dgUserPayroll_CellEditEnding", ex);
            }
        }
        private void dgUserPayroll_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            try
            {

                // Same detach-commit-reattach pattern as the row handler. It then calls the row
                // handler, which commits again, so with a row selected
                // dgUserPayroll_SelectionChanged runs twice.
                dg.CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(dgUserPayroll_CellEditEnding);
                dg.CommitEdit();
                dg.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(dgUserPayroll_CellEditEnding);
                DgUserPayroll_RowEditEnding(sender, null);
                if (dg.Items.Count >= 1)
                    dgUserPayroll_SelectionChanged(null, null);
            }
            catch (System.Exception ex)
            {
                CMessage.Show("Error with edit, please check and try again");
                logic.writeLog("dgUserPayroll_CellEditEnding", ex);
            }

        }
        #endregion
    }
}
