/*
 * Code-behind for the cloud payroll window: menu handlers open its panels and dialogs, payroll
 * settings are rebuilt against the license cycle limit, and attendance devices are listed, saved,
 * connected, read and loaded with users. Absence entries become fixed eight-hour payroll records,
 * and two search boxes filter the shared user view. The device path needs an order: a row in
 * dgAttDevice sets gAttendanceDevice, btnAttConnect_Click creates objZkeeper, and only then can
 * the log download and user upload workers use both. Shared fields tie the parts together, such as
 * _searchTerm for both filters and gPeriodStart/gPeriodEnd, which log import and absence entry
 * both overwrite.
 */
namespace Selsanex.CloudPayroll
{
    using Selsanex.Core.Extensions;
    using Selsanex.Database;
    using Selsanex.Database.Db;
    using Selsanex.Database.Models;
    using Selsanex.Database.Properties;
    using Selsanex.Logic;
    using Selsanex.Shared.ViewModels.Payroll;
    using NorraZo;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using BioMetrixCore;
    using MahApps.Metro.Controls;
    using Microsoft.Win32;
    using NLog;

    /// <summary>
    ///   Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
      private void mPayrollDepartment_Click(object sender, RoutedEventArgs e)
      {
         // Thresholds are refreshed before the flyout opens, so it shows current values rather
         // than those from the last time it was opened.
         this.updateThreshold();
         this.tbPayrollDepartment.IsOpen = true;
      }

      private void mnProcessPayroll_Click(object sender, RoutedEventArgs e)
      {
         this.tbPayroll.Show();
         this.gPayrollPayments = logic.getPayrollPayment(this.gCompany.CompanyId);
         // The main payroll grid stays disabled while tbPayroll is shown; tbPayroll_Closing
         // enables it again, so the two handlers must stay paired.
         this.grdAllPayroll.IsEnabled = false;
      }

      private void mnAttendanceLogs_Click(object sender, RoutedEventArgs e)
      {
         this.tbDetail.IsOpen = true;
      }

      private void mnProcessedPayroll_Click(object sender, RoutedEventArgs e)
      {
         this.tbSummary.IsOpen = true;
      }

      private async void mnPayrollSetting_Click(object sender, RoutedEventArgs e)
      {
         // The dialog opens before the awaited license call returns, so its content appears only
         // after DataContext is replaced below.
         this.cwPaymentDeduction.IsOpen = true;
         this.gLicense = await LicenseLogic.getLicense(this.gCompany);
         // A license without a CycleLimit is treated as allowing 999999 cycles, in effect no
         // limit.
         int limit = this.gLicense.CycleLimit.HasValue ? this.gLicense.CycleLimit.Value : 999999;
         this.payrollSetupViewModel = new PayrollSetupViewModel(this.gCompany, limit);
         // The message appears only when the count equals the limit exactly; with limit 3 and
         // three thresholds it shows, with two it does not.
         if (this.payrollSetupViewModel.thresholdCollection.Count == limit)
            CMessage.Show("Cycle Limit Reached");
         // This replaces the DataContext of the whole window, so every binding that relies on the
         // inherited context now resolves against the setup view model.
         this.DataContext = this.payrollSetupViewModel;
      }

      private void tbPayroll_Closing(object sender, CancelEventArgs e) => this.grdAllPayroll.IsEnabled = true;

      private void DataGridRow_MouseDown(object sender, MouseButtonEventArgs e)
      {
      }

      private void cbSetThreshold_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         // Returns when the event comes from something other than a ComboBox or when the selection
         // was cleared, so the cast below only sees a selected payrollThreshold.
         if (!(sender is ComboBox comboBox) || comboBox.SelectedItem == null)
            return;
         this.loadPayrollType(((payrollThreshold)comboBox.SelectedItem).CalculatedBy);
      }

      private void dgCheckBox_Click(object sender, RoutedEventArgs e)
      {
         if (sender is CheckBox cb)
         {
            // The header checkbox name picks the grid: dgCheckBoxDet drives the payroll detail
            // rows, dgCheckBoxUser the user rows, and any other name falls through to the summary
            // grid.
            if (cb.Name == "dgCheckBoxDet")
               this.dgUserPayrollDet.Items.Cast<UserPayrollView>().ForEachIn<UserPayrollView>(d =>
               {
                  d.IsSelected = cb.IsChecked == true;
               });
            else if (cb.Name == "dgCheckBoxUser")
               this.dgUserWork.Items.Cast<user>().ForEachIn<user>(d =>
               {
                  d.IsSelected = cb.IsChecked == true;
               });
            else
               this.dgUserPayrollSum.Items.Cast<userPayrollSummary>().ForEachIn<userPayrollSummary>(d =>
               {
                  d.IsSelected = cb.IsChecked == true;
               });
         }
      }

      private void RaiseDeviceEvent(object sender, string actionType)
      {
         // Passed to ZkemClient as its callback in btnAttConnect_Click; only the "Disconnected"
         // action is shown to the user, and every other action string is ignored.
         switch (actionType)
         {
            case "Disconnected":
               CMessage.Show($"Device is Off");
               break;
         }
      }

      private void btnTestAttConn_Click(object sender, RoutedEventArgs e)
      {
         string iPAddress = this.txtAttDeviceIP.Text.Trim();
         bool isValidIp = UniversalStatic.ValidateIP(iPAddress);
         // A malformed address stops here, before any ping is sent.
         if (!isValidIp)
         {
            CMessage.Show("Invalid IP Address");
            return;
         }

         // A successful ping reports the device as active; a failed ping returns with no message
         // at all.
         if (UniversalStatic.PingTheDevice(iPAddress))
         {
            CMessage.Show("Device Active");
            return;
         }
      }

      /// <summary>
      /// Exposes the same collection instance that the handlers clear and refill, so bound views
      /// update through the ObservableCollection change events instead of needing the property
      /// itself to raise a change.
      /// </summary>
      public ObservableCollection<AttendanceDevice> AttendanceDeviceCollection => this.gAttendanceDevices;

      public AttendanceDevice gAttendanceDevice
      {
         get => this._gAttendanceDevice;
         set
         {
            // Setting the same device again raises no PropertyChanged, which avoids repeated
            // rebinding when a selection event fires with an unchanged item.
            if (object.Equals(this._gAttendanceDevice, value))
               return;
            this._gAttendanceDevice = value;
            this.OnPropertyChanged(nameof(gAttendanceDevice));
         }
      }

      private void btnAddAttDevice_Click(object sender, RoutedEventArgs e)
      {
         // Every saved device gets port 4370, whatever port was entered; btnAttConnect_Click later
         // connects with this stored port.
         this.gAttendanceDevice.Port = 4370;
         this.gAttendanceDevice.CompanyId = this.gCompany.CompanyId;
         logic.createUpdateAttendanceDevice(this.gAttendanceDevice);
         // The list is cleared and read again from the store so that the new or updated device
         // appears as saved.
         this.gAttendanceDevices.Clear();
         logic.getAttendanceDevice(this.gCompany).ForEachIn<AttendanceDevice>(d => this.gAttendanceDevices.Add(d));
      }

      private void mnAttDevice_Click(object sender, RoutedEventArgs e)
      {
         this.gAttendanceDevices.Clear();
         // A new empty device becomes the target for the entry form, so the add button creates a
         // record rather than editing the previous selection.
         this.gAttendanceDevice = new AttendanceDevice();
         this.grpAttDevice.Show();
         logic.getAttendanceDevice(this.gCompany).ForEachIn<AttendanceDevice>(d => this.gAttendanceDevices.Add(d));
      }

      private void btnAttConnect_Click(object sender, RoutedEventArgs e)
      {
         if (this.gAttendanceDevice == null)
         {
            CMessage.Show("No Device selected");
            return;
         }

         // Each click replaces objZkeeper with a new client, and the download and upload workers
         // use whichever client was created last.
         this.objZkeeper = new ZkemClient(new Action<object, string>(RaiseDeviceEvent));
         // The connection result is stored on the device object itself, so isConnected follows the
         // selected device instance and not the client.
         this.gAttendanceDevice.isConnected = this.objZkeeper.Connect_Net(this.gAttendanceDevice.IPAddress, this.gAttendanceDevice.Port.Value);
         if (!this.gAttendanceDevice.isConnected)
            CMessage.Show("Connection Failed");
         else
            CMessage.Show("Connection Success");
      }

      private void btnAttGetLog_Click(object sender, RoutedEventArgs e)
      {
         // The question is asked on the UI thread before the worker starts, because Load_DoWork
         // only reads the stored answer from IncludeToday.
         this.IncludeToday = CMessage.Show("Include logs for today?", "Logs", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
         // A new list and a new worker on every click mean that each download starts with an empty
         // result and its own set of event handlers.
         this.deviceLogs = new List<AttendanceDeviceLog>();
         this.load = new BackgroundWorker();
         this.load.DoWork += new DoWorkEventHandler(Load_DoWork);
         this.load.ProgressChanged += new ProgressChangedEventHandler(Load_ProgressChanged);
         this.load.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Load_RunWorkerCompleted);
         this.load.WorkerReportsProgress = true;
         this.load.RunWorkerAsync();
      }

      private void Load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         // With no records accepted, the period fields and date pickers keep their previous
         // values.
         if (this.deviceLogs.Count > 0)
         {
            this.dgAttDeviceLog.ItemsSource = this.deviceLogs;
            CMessage.Show("Attendance Logs Loaded!");
            // The import period runs from the earliest to the latest accepted log time; logs from
            // the 3rd at 08:00 to the 7th at 17:00 set those two DateTimes.
            this.gPeriodStart = this.deviceLogs.Min<AttendanceDeviceLog, DateTime>(d => d.DataDateTime.Value);
            this.gPeriodEnd = this.deviceLogs.Max<AttendanceDeviceLog, DateTime>(d => d.DataDateTime.Value);
            this.txtPayStart2.SelectedDate = this.gPeriodStart;
            this.txtPayEnd2.SelectedDate = this.gPeriodEnd;
         }

         // Runs whether or not logs were accepted, so the grid always ends up showing what
         // logic.getDeviceLog returns rather than only this download.
         this.dgAttDeviceLog.ItemsSource = logic.getDeviceLog();
      }

      private void Load_ProgressChanged(object sender, ProgressChangedEventArgs e) => this.cbProgress.Value = (double)e.ProgressPercentage;

      /// <summary>
      /// Runs on the BackgroundWorker thread, so it must not touch controls; results go to
      /// deviceLogs and progress. Any exception, such as a non-numeric enroll number or an invalid
      /// date, is logged at Info level and only that record is skipped.
      /// </summary>
      private void Load_DoWork(object sender, DoWorkEventArgs e)
      {
         try
         {
            string sEnrollNumber = "";
            int idwVerifyMode = 0;
            int idwInOutMode = 0;
            int idwYear = 0;
            int idwMonth = 0;
            int idwDay = 0;
            int idwHour = 0;
            int idwMinute = 0;
            int idwSecond = 0;
            int idwWorkcode = 0;
            // ReadAllGLogData loads the device's log buffer first; SSR_GetGeneralLogData then
            // returns one record per call until it returns false.
            this.objZkeeper.ReadAllGLogData(this.gAttendanceDevice.Id);
            int cur = 0;
            while (this.objZkeeper.SSR_GetGeneralLogData(this.gAttendanceDevice.Id, out sEnrollNumber, out idwVerifyMode, out idwInOutMode, out idwYear, out idwMonth, out idwDay, out idwHour, out idwMinute, out idwSecond, ref idwWorkcode))
            {
               // cur counts the records read, not a percentage, so the progress bar receives a raw
               // count: the 250th record reports 250.
               ++cur;
               try
               {
               
               DateTime logDate = new DateTime(idwYear, idwMonth, idwDay, idwHour, idwMinute, idwSecond);

               AttendanceDeviceLog deviceLog = new AttendanceDeviceLog()
               {
                  DataDateTime = logDate,
                  UserId = int.Parse(sEnrollNumber),
                  EnrollMode = idwInOutMode,
                  DeviceId = this.gAttendanceDevice.Id,
                  DeviceDescription = this.gAttendanceDevice.Description
               };

               // A record from today is stored only when IncludeToday is true; because of the &&
               // short-circuit, AddDeviceLog is not even called for today's records otherwise.
               if (deviceLog.DataDateTime.Value.Date == DateTime.Now.Date)
               {
                  // AddDeviceLog returning false skips the record entirely, so it appears neither
                  // in deviceLogs nor in the time log.
                  if (this.IncludeToday && logic.AddDeviceLog(deviceLog))
                  {
                     this.deviceLogs.Add(deviceLog);
                     // The device log is saved before the time log, and the record is kept in
                     // deviceLogs only when AddTimeLog also succeeds; otherwise it is removed
                     // again and SyncDeviceLog is not called.
                     if (logic.AddTimeLog(deviceLog.UserId, deviceLog.DataDateTime.Value))
                        logic.SyncDeviceLog(deviceLog);
                     else
                        this.deviceLogs.Remove(deviceLog);
                  }
               }
               else if (logic.AddDeviceLog(deviceLog))
               {
                  this.deviceLogs.Add(deviceLog);
                  if (logic.AddTimeLog(deviceLog.UserId, deviceLog.DataDateTime.Value))
                     logic.SyncDeviceLog(deviceLog);
                  else
                  {
                     this.deviceLogs.Remove(deviceLog);
                  }
               }
               }
               catch (Exception recordEx)
               {
                  logic.getLog().Log(LogLevel.Info, "Method: Load_DoWork Exception: " + recordEx.Message + Environment.NewLine + "Inner: " + recordEx.InnerException?.ToString());
               }
               // Progress is reported even when the record failed inside the inner try, so the
               // count covers every record read from the device.
               this.load.ReportProgress(cur);
            }
         }
         catch (Exception ex)
         {
            // Errors before the loop, such as objZkeeper still being null because no connection
            // was made, end the whole download here; the worker then completes normally with
            // whatever deviceLogs holds.
            logic.getLog().Log(LogLevel.Info, "Method: Load_DoWork Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException?.ToString());
         }
      }

      /// <summary>
      /// The as-cast yields null when the selection is cleared, and btnAttConnect_Click checks for
      /// that null.
      /// </summary>
      private void dgAttDevice_SelectionChanged(object sender, SelectionChangedEventArgs e) => this.gAttendanceDevice = this.dgAttDevice.SelectedItem as AttendanceDevice;

      private void btnAttDevUserUpload_Click(object sender, RoutedEventArgs e)
      {
         this.userLoad = new BackgroundWorker();
         this.userLoad.DoWork += new DoWorkEventHandler(UserLoad_DoWork);
         // The upload shares Load_ProgressChanged with the log download, so both drive the same
         // cbProgress bar.
         this.userLoad.ProgressChanged += new ProgressChangedEventHandler(Load_ProgressChanged);
         this.userLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UserLoad_RunWorkerCompleted);
         this.userLoad.WorkerReportsProgress = true;
         this.userLoad.RunWorkerAsync();
      }

      /// <summary>
      /// The exception rethrown by UserLoad_DoWork arrives here as e.Error, which is how a failed
      /// upload shows its message on the UI thread.
      /// </summary>
      private void UserLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) => CMessage.Show(e.Error == null ? "User info uploaded to Attendance Device!" : "User upload failed: " + e.Error.Message);

      private void UserLoad_DoWork(object sender, DoWorkEventArgs e)
      {
         try
         {
            string sdwEnrollNumber = string.Empty;
            string sName = string.Empty;
            int iPrivilege = 0;
            string sPassword = "";
            bool bEnabled = false;
            // The device stays disabled while users are written and is enabled again only after
            // the last one. An exception re-enables it and is rethrown to the worker.
            this.objZkeeper.EnableDevice(this.gAttendanceDevice.Id, false);
            // Every user returned for the company is written with privilege 0 and enabled, and the
            // display name is first and last name joined by one space.
            List<user> users = logic.getUsersForUpload(this.gCompany);
            int cnt = 0;
            users.ForEachIn<user>(u =>
            {
               sdwEnrollNumber = u.userId.ToString();
               sName = u.firstname + " " + u.lastname;
               // No device password is set (sPassword stays empty), so nobody can punch as another
               // user by typing their enroll number; users verify with what is enrolled at the device.
               bEnabled = true;
               this.objZkeeper.SSR_SetUserInfo(this.gAttendanceDevice.Id, sdwEnrollNumber, sName, sPassword, iPrivilege, bEnabled);
               // RefreshData runs after each user rather than once at the end, so every user is
               // refreshed on the device before the next one is written.
               this.objZkeeper.RefreshData(this.gAttendanceDevice.Id);
               // The percentage is taken before cnt is incremented: with 4 users it reports 0, 25,
               // 50 and 75. An empty list never runs the lambda, so no division by zero occurs.
               int percent = cnt * 100 / users.Count;
               this.userLoad.ReportProgress(percent);
               ++cnt;
            });
            this.objZkeeper.EnableDevice(this.gAttendanceDevice.Id, true);
         }
         catch (Exception exception)
         {
            if (this.objZkeeper != null && this.gAttendanceDevice != null)
               this.objZkeeper.EnableDevice(this.gAttendanceDevice.Id, true);
            throw exception;
         }
      }

      private void cbLogMultiple_Click(object sender, RoutedEventArgs e)
      {
         // In multi-select mode the first column is shown and row details are collapsed; otherwise
         // that column is Hidden, which keeps its width, and details open for the selected row.
         if (this.cbLogMultiple.IsChecked == true)
         {
            this.dgUserPayrollDet.Columns[0].Visibility = Visibility.Visible;
            this.dgUserPayrollDet.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
         }
         else
         {
            this.dgUserPayrollDet.Columns[0].Visibility = Visibility.Hidden;
            this.dgUserPayrollDet.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
         }
      }

      /// <summary>
      /// Created once and only cleared and refilled, so bindings to it never need to be replaced.
      /// </summary>
      public ObservableCollection<UserPayrollTask> gPayrollTask { get; } = new ObservableCollection<UserPayrollTask>();

      public user gTaskWorker
      {
         get => this._gTaskWorker;
         set
         {
            if (object.Equals(this._gTaskWorker, value))
               return;
            this._gTaskWorker = value;
            this.OnPropertyChanged(nameof(gTaskWorker));
         }
      }

      private void btnTaskDetail_Click(object sender, RoutedEventArgs e)
      {
         try
         {
            // Cleared first so that a failed load below leaves an empty task list instead of the
            // previous worker's tasks.
            this.gPayrollTask.Clear();
            // With no selected row, selectedItem is null, and the resulting exception is logged by
            // the catch below.
            UserPayrollView selectedItem = this.dgUserPayrollDet.SelectedItem as UserPayrollView;
            userPayroll userPayroll = logic.getUserPayroll(selectedItem.userpayrollid);
            DateTime? dateid = userPayroll.dateid;
            this.gTaskWorker = userPayroll.user;
            // Each task is stamped with the payroll day and the worker's id before it is shown, so
            // edits to it carry the date and user of their payroll row.
            userPayroll.UserPayrollTasks.ForEachIn<UserPayrollTask>(p =>
            {
               p.TaskDate = dateid;
               p.UserId = this.gTaskWorker.userId;
               this.gPayrollTask.Add(p);
            });
            // The task window opens only when the payroll row has at least one task.
            if (this.gPayrollTask.Count <= 0)
               return;
            this.grpAddTaskWrk.Show();
         }
         catch (Exception ex)
         {
            logic.getLog().Log(LogLevel.Info, "Method: btnTaskDetail_Click Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());
         }
      }

      private void btnLogAdjustClock_Click(object sender, RoutedEventArgs e)
      {
         Button button = sender as Button;
         // Any button whose content contains "IN" takes this branch, so the choice depends on the
         // button text.
         if (button.Content.ToString().Contains("IN"))
         {
            this.txtInOutIndicate.Content = "IN";
            this.dpInOutDate.SelectedDate = this.gPayrollLog.clockouttime.Value.Date;
         }
         else
         {
            this.dpInOutDate.SelectedDate = this.gPayrollLog.clockintime.Value.Date;
            this.txtInOutIndicate.Content = "OUT";
         }
         // When modifiedBy is one of the entries in leave, the indicator and date are still set
         // but cwAddTime is not shown.
         if (this.leave.Contains(this.gPayrollLog.modifiedBy))
            return;
         this.cwAddTime.Show();
      }

      public ObservableCollection<user> usersCollection => this.gAllUsers;

      private void txtWrSearch_TextChanged(object sender, TextChangedEventArgs e)
      {
         this._searchTerm = (sender as TextBox).Text;
         // Both search boxes write the shared _searchTerm and replace the Filter on the same
         // default view of gAllUsers, so the box that changed last decides what every control
         // bound to that view shows.
         CollectionViewSource.GetDefaultView(this.usersCollection).Filter = new Predicate<object>(this.searchUserAdd);
      }

      private void btnAddAbsence_Click(object sender, RoutedEventArgs e)
      {
         var selectedUsers = this.dgUserWork2.SelectedItems;

         // The chained assignments also overwrite gPeriodStart and gPeriodEnd, which the log
         // import uses too; an empty date picker makes .Value throw.
         var firstDate     = this.gPeriodStart = this.dpAbsenseStart.SelectedDate.Value;
         var endDate       = this.gPeriodEnd = this.dpAbsenseEnd.SelectedDate.Value;

         var remarks       = this.cbAbsenseReason.SelectionBoxItem.ToString();

         // For one day update
         if (firstDate.Equals(endDate))
         {
            foreach (user user in selectedUsers)
            {
               userPayroll userPayroll = new userPayroll()
               {
                  userid = user.userId,
                  dateid = this.gPeriodStart.Date,
                  clockintime = this.gPeriodStart.AddHours(8.0),
                  clockouttime = this.gPeriodStart.AddHours(16.0)
               };
               TimeSpan timeSpan = Convert.ToDateTime((object)userPayroll.clockouttime) - Convert.ToDateTime((object)userPayroll.clockintime);
               userPayroll.totalworked      = timeSpan.Hours;
               userPayroll.TotalHours       = timeSpan.Hours;
               userPayroll.modifiedBy       = remarks;
               logic.createUpdateUserPayroll(userPayroll);
            }

            this.updateUserPayrollGrid(this.gPeriodStart, null, null);
         }
         else if (firstDate.Date.CompareTo(endDate.Date) < 0)
         {
            foreach (user user in selectedUsers)
            {
               // The day count is computed from the fields just set and is inclusive: a start on
               // the 3rd and an end on the 5th gives Days = 2, so the loop makes three records for
               // each selected user.
               var days = (gPeriodEnd - gPeriodStart).Days;
               for (double day = 0; day <= days; day++)
               {
                  DateTime newDate  = this.gPeriodStart.AddDays(day);
                  userPayroll userPayroll = new userPayroll()
                  {
                     userid = user.userId,
                     dateid = newDate.Date,
                     clockintime = newDate.AddHours(8.0),
                     clockouttime = newDate.AddHours(16.0)
                  };
                  TimeSpan timeSpan = Convert.ToDateTime((object)userPayroll.clockouttime) - Convert.ToDateTime((object)userPayroll.clockintime);
                  userPayroll.totalworked = timeSpan.Hours;
                  userPayroll.TotalHours = timeSpan.Hours;
                  userPayroll.modifiedBy = remarks;
                  logic.createUpdateUserPayroll(userPayroll);
               }
            }

            // A single day refreshes through updateUserPayrollGrid, a range through
            // updateUserTimeLogGrid.
            updateUserTimeLogGrid(gPeriodStart, gPeriodEnd);
         }
         else
         {
            // Reached when the end date falls before the start date; nothing is saved.
            CMessage.Show("Invalid selection");
         }
      }

      public bool searchUserAdd(object item)
      {
         try
         {
            user user = (user)item;
            if (user == null)
               return false;
            bool matches = false;
            // With a department selected, a user must belong to that department; with a search
            // term as well, the name must also contain the term, whatever the FlexSearch setting
            // says.
            if (this.cbDepartmentAdd.SelectedIndex >= 0 && !string.IsNullOrWhiteSpace(this._searchTerm))
            {
               PayrollDepartment selectedItem = this.cbDepartmentAdd.SelectedItem as PayrollDepartment;
               int? departmentId = user.UserDepartment.DepartmentId;
               int payrollid = selectedItem.payrollid;
               // The name test joins first and last name with no space, so "jo" matches "John
               // Smith" through "JOHNSMITH", and it also matches usernames that contain it.
               matches = departmentId.GetValueOrDefault() == payrollid & departmentId.HasValue && ((user.firstname.ToUpper() + user.lastname.ToUpper()).Contains(this._searchTerm.ToUpper()) || user.username.ToUpper().Contains(this._searchTerm.ToUpper()));
            }
            else if (this.cbDepartmentAdd.SelectedIndex >= 0)
            {
               PayrollDepartment selectedItem = this.cbDepartmentAdd.SelectedItem as PayrollDepartment;
               int? departmentId = user.UserDepartment.DepartmentId;
               int payrollid = selectedItem.payrollid;
               matches = departmentId.GetValueOrDefault() == payrollid & departmentId.HasValue;
            }
            else if (!string.IsNullOrWhiteSpace(this._searchTerm))
            {
               // With FlexSearch set to "Yes" the term may appear anywhere; any other value
               // requires the joined name or the username to start with the term.
               if (Settings.Default.FlexSearch == "Yes")
                  matches = (user.firstname.ToUpper() + user.lastname.ToUpper()).Contains(this._searchTerm.ToUpper()) || user.username.ToUpper().Contains(this._searchTerm.ToUpper());
               else
                  matches = (user.firstname.ToUpper() + user.lastname.ToUpper()).StartsWith(this._searchTerm.ToUpper()) || user.username.ToUpper().StartsWith(this._searchTerm.ToUpper());
            }
            else
               matches = true;
            return matches;
         }
         catch (Exception ex)
         {
            // A user with a null UserDepartment throws when a department is selected, and that
            // user is then filtered out here instead of stopping the view.
            logic.getLog().Log(LogLevel.Info, "Method: searchUserPayroll Exception: " + ex.Message);
            return false;
         }
      }

      private void txtTaskSearch_TextChanged(object sender, TextChangedEventArgs e)
      {
         this._searchTerm = (sender as TextBox).Text;
         CollectionViewSource.GetDefaultView(this.usersCollection).Filter = new Predicate<object>(this.searchUserTask);
      }

      public bool searchUserTask(object item)
      {
         try
         {
            user user = (user)item;
            if (user == null)
               return false;
            bool matches = false;
            // Unlike searchUserAdd, a blank term leaves matches false, so clearing this box hides
            // every user.
            if (!string.IsNullOrWhiteSpace(this._searchTerm))
            {
               if (Settings.Default.FlexSearch == "Yes")
                  matches = (user.firstname.ToUpper() + user.lastname.ToUpper()).Contains(this._searchTerm.ToUpper()) || user.username.ToUpper().Contains(this._searchTerm.ToUpper());
               else
                  matches = (user.firstname.ToUpper() + user.lastname.ToUpper()).StartsWith(this._searchTerm.ToUpper()) || user.username.ToUpper().StartsWith(this._searchTerm.ToUpper());
            }
            return matches;
         }
         catch (Exception ex)
         {
            logic.getLog().Log(LogLevel.Info, "Method: searchUserPayroll Exception: " + ex.Message);
            return false;
         }
      }

      private void btnAddLogUpload_Click(object sender, RoutedEventArgs e)
      {
         List<AttendanceDeviceLog> list = this.dgAttDeviceLog.Items.Cast<AttendanceDeviceLog>().ToList<AttendanceDeviceLog>();
      }

      /// <summary>
      /// The as-cast sets gTaskWorker to null when the selection is cleared or is not a user.
      /// </summary>
      private void dgUserWork1_SelectionChanged(object sender, SelectionChangedEventArgs e) => this.gTaskWorker = this.dgUserWork1.SelectedItem as user;
    }
}
