/*
 * Handles the payroll window's employee-department, holiday, task, search, payslip email and bank
 * upload actions, plus cell edits on the per-employee time grid. Grid edits recompute hours, save
 * through logic.createUpdateUserPayroll and then copy the saved values back into the matching
 * entry of userPayrollCollection. Department membership and exemptions are edited on
 * UserDepartment rows bound through UserDepartmentCollection, and each change is saved at once.
 * Holidays collect in _Holidays within gPeriodStart..gPeriodEnd. Email and bank upload both work
 * on the rows the user picked, and the upload can mark rows paid afterwards.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Logic;
using System;
using System.Windows.Controls;
using System.Net.Http;
using System.Windows;
using System.Windows.Data;
using NorraZo;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Microsoft.Reporting.WinForms;
using System.Resources;
using MahApps.Metro.Controls;
using System.ComponentModel;
using NLog;
using DateTimeExtensions;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Selsanex.Shared;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
       


        /// <summary>
        /// Routes a committed cell edit by column header, saves the row, and on success copies the
        /// changed fields into the matching userPayrollCollection entry; on a failed save the user
        /// is told to check the entry and nothing is copied.
        /// </summary>
        private void DgUserPayrollDet_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Cancelled edits fall through untouched, so only committed values are ever parsed
                // or saved.
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    UserPayrollView item = e.Row.DataContext as UserPayrollView;
                    // A row counts as leave when its modifiedBy value is in the leave collection;
                    // those rows are kept from DED HRS, IN and OUT edits.
                    bool isLeave = leave.Contains(item.modifiedBy);

                    DataGridRow row = e.Row;
                    if (e.Column != null && e.Column.Header != null)
                    {
                        // Headers are compared upper-cased, so the column caption's casing does
                        // not affect which branch runs.
                        if (e.Column.Header.ToString().ToUpper() == "DED HRS")
                        {
                            if (isLeave) return;

                            // Non-numeric text throws here; the catch below reports it and
                            // nothing is saved.
                            item.HoursAdjusted = Convert.ToDecimal(((TextBox)e.EditingElement).Text);
                            item.modified = "Yes";
                            item.modifiedBy = Selsanex.Database.Properties.Settings.Default.username;
                            if (logic.createUpdateUserPayroll(item))
                            {
                                // The edited item and the collection entry are matched by
                                // userpayrollid, so each field is looked up and assigned again one
                                // at a time.
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().HoursAdjusted = item.HoursAdjusted;
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().clockouttime = item.clockouttime;
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().TotalHours = item.TotalHours;
                            }
                            else
                                CMessage.Show("Please check entry and try again");
                        }
                        if (e.Column.Header.ToString().ToUpper() == "IN")
                        {
                            if (isLeave) return;

                            FrameworkElement element = e.Column.GetCellContent(e.Row);
                            // The clock-in picker is found by name inside the cell's content,
                            // because the edit does not arrive as a TextBox here.
                            DateTimePicker cb = TreeHelper.FindChild<DateTimePicker>(element, "cbClockInTime");
                            item.clockintime = cb.SelectedDateTime;
                            // With either end still empty, the new time stays on the item but
                            // nothing is computed or saved until both are set.
                            if (!item.clockintime.HasValue || !item.clockouttime.HasValue) return;

                            TimeSpan? timeWorked = item.clockouttime - item.clockintime;
                            // Worked hours are the out time minus the in time, rounded to four
                            // places: in 08:00 and out 16:20 give 8.3333 hours.
                            item.totalworked = Math.Round(Convert.ToDecimal(timeWorked.Value.TotalHours), 4);
                            item.modified = "Yes";
                            item.modifiedBy = Selsanex.Database.Properties.Settings.Default.username;
                            if (logic.createUpdateUserPayroll(item))
                            {
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().totalworked = item.totalworked;
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().TotalHours = item.TotalHours;
                            }
                            else
                                CMessage.Show("Please check entry and try again");
                        }
                        else if (e.Column.Header.ToString().ToUpper() == "OUT")
                        {
                            if (isLeave) return;

                            FrameworkElement element = e.Column.GetCellContent(e.Row);
                            // Same steps as the IN column, but the picker named cbClockOutTime
                            // supplies the new out time.
                            DateTimePicker cb = TreeHelper.FindChild<DateTimePicker>(element, "cbClockOutTime");
                            item.clockouttime = cb.SelectedDateTime;
                            if (!item.clockintime.HasValue || !item.clockouttime.HasValue) return;

                            TimeSpan? timeWorked = item.clockouttime - item.clockintime;
                            item.totalworked = Math.Round(Convert.ToDecimal(timeWorked.Value.TotalHours), 4);
                            item.modified = "Yes";
                            item.modifiedBy = Selsanex.Database.Properties.Settings.Default.username;
                            if (logic.createUpdateUserPayroll(item))
                            {
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().totalworked = item.totalworked;
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().TotalHours = item.TotalHours;
                            }
                            else
                                CMessage.Show("Please check entry and try again");
                        }
                        else if (e.Column.Header.ToString().ToUpper() == "TOTAL HRS")
                        {
                            // The typed value is the target total, and the difference from worked
                            // time becomes the adjustment: totalworked 8 with 6.5 typed gives
                            // HoursAdjusted 1.5.
                            var outh = Convert.ToDecimal(((TextBox)e.EditingElement).Text);
                            item.HoursAdjusted = item.totalworked - outh;
                            item.modified = "Yes";
                            // Leave rows keep their modifiedBy so they still pass the leave test
                            // on later edits; other rows are stamped with the current user.
                            if (!isLeave)
                                item.modifiedBy = Selsanex.Database.Properties.Settings.Default.username;


                            // A missing end is filled from the other end using TotalHours cut to
                            // whole hours: TotalHours 7.5 with out 17:00 gives in 10:00. If both
                            // ends are empty, the .Value read throws and the catch reports it.
                            item.clockintime = item.clockintime ?? item.clockouttime.Value.AddHours((int)item.TotalHours.Value * -1);
                            item.clockouttime = item.clockouttime ?? item.clockintime.Value.AddHours((int)item.TotalHours.Value);

                            if (logic.createUpdateUserPayroll(item))
                            {
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().HoursAdjusted = item.HoursAdjusted;
                                userPayrollCollection.Where(s => s.userpayrollid == item.userpayrollid).FirstOrDefault().TotalHours = item.TotalHours;
                            }
                            else
                                CMessage.Show("Please check entry and try again");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the handler, including bad number text and a failed picker
                // lookup, is logged under this handler's name and shown as one generic message.
                logic.writeLog("DgUserPayrollDet_CellEditEnding", ex);
                CMessage.Show("Please check entry and try again");
            }
        }

        /// <summary>
        /// Emails a payslip for each selected payroll row, one after another, and reports once at
        /// the end.
        /// </summary>
        private async void BtnPREmailAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var looper = getSelectedList(true);
                List<bool> allSent = new List<bool>();
                foreach (var i in looper)
                {
                    // emailPayadvise takes no argument, so each row is made the grid's selected
                    // item before that call is awaited.
                    dgUserPayroll.SelectedIndex = dgUserPayroll.Items.IndexOf(i);
                    bool res = await emailPayadvise();
                    allSent.Add(res);
                }
                // Any false result gives the undelivered warning; with no rows selected the list
                // is empty and "Emails Sent." is shown.
                if (allSent.Any(a => a == false))
                    CMessage.Show("Check for undelivered Emails");
                else
                    CMessage.Show("Emails Sent.");

            }
            catch (Exception ex)
            {
                logic.writeLog("BtnPREmailAll_Click", ex);
                CMessage.Show("Something went wrong");

            }

        }
        /// <summary>
        /// Renders the loaded payslip report to PDF and mails it, returning the send result, or
        /// false when there is no address or no generated date.
        /// </summary>
        public async Task<bool> emailPayadvise()
        {
            // The report is reloaded first so the rendered PDF matches the currently selected
            // employee.
            loadReport();

            // The address typed in txtSaleEmail wins; if it is blank the user's stored address is
            // used, and if that is missing too the empty string makes this return false.
            string email = string.IsNullOrWhiteSpace(txtSaleEmail.Text) ? gUser?.EmailAddress ?? string.Empty : txtSaleEmail.Text;
            string payslipName = Selsanex.Database.Properties.Settings.Default.PayslipAttachName;
            if (!string.IsNullOrWhiteSpace(email) && gUserPayroll.generatedDate.HasValue)
            {
                // The attachment is the report's PDF rendering held as bytes in memory.
                byte[] attach = (payrollRep.LocalReport as LocalReport).Render("PDF");
                string body = "Hi " + gUser.firstname + " " + gUser.lastname + Environment.NewLine + Environment.NewLine +
                          "Please see attached Payslip Dated: " + gUserPayroll.generatedDate.ToString() + Environment.NewLine +
                          "Thank You" + Environment.NewLine + Selsanex.Database.Properties.Settings.Default.Company;

                // The email service is set up from gCompany before each send.
                EmailService.InitEmailService(gCompany);
                // The attachment is named payslipName followed by the generated date as yyyyMMdd
                // and ".pdf"; the subject is payslipName with an "E-" prefix.
                return await EmailService.sendMail(email, attach, "E-" + payslipName,
                    payslipName + (gUserPayroll.generatedDate.HasValue ? gUserPayroll.generatedDate.Value.ToString("yyyyMMdd") : DateTime.Now.ToString("yyyyMMdd")) + ".pdf", body);
            }
            return false;
        }

        /// <summary>
        /// Exposes the holiday list for binding, so additions and Clear show up in the bound view.
        /// </summary>
        public ObservableCollection<DateTime> PayrollHolidays { get { return _Holidays; } }

        private void BtnAddHoliday_Click(object sender, RoutedEventArgs e)
        {
            if (!dpSelectedHoliday.SelectedDate.HasValue)
            {
                CMessage.Show("Please select a date");
                return;
            }
            DateTime selected =dpSelectedHoliday.SelectedDate.Value;
            // Both ends are inclusive, so the first and last days of the period are accepted. The
            // same date can be added again; nothing here checks for it. With no date picked,
            // nothing is added.
            if (selected >= gPeriodStart && selected <= gPeriodEnd)
            {
                _Holidays.Add(selected);
                // Each accepted date is also written to the payroll audit log with the current
                // user and time.
                logic.AddPayrollLog(new PayrollAuditLog { Action = "Holiday Dates Added", ActionedBy = Selsanex.Database.Properties.Settings.Default.username, 
                    ActionResult = "Added " + selected.ToString() + " as holiday", DateChanged = DateTime.Now });
            }
            else
                CMessage.Show("Holiday must fall in payroll");

        }

        private void BtnHolidayUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Yes sets HolidayIsSeparate to true and No sets it to false; either way the holiday
            // panel then closes.
            HolidayIsSeparate = CMessage.Show("Treat Holiday as Separate?", "Holiday", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            grpHoliday.Close();
        }

        private void BtnHolidayCancel_Click(object sender, RoutedEventArgs e)
        {
            // The picked holidays are dropped only on Yes; on No both the list and the panel stay
            // as they are.
            if (CMessage.Show("Holiday days will be removed, Continue?", "Cancel", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            { 
                _Holidays.Clear();
                grpHoliday.Close();
            }
        }

        private void BtnHoliday_Click(object sender, RoutedEventArgs e)
        {
            grpHoliday.Show();
        }

        public ObservableCollection<UserDepartment> UserDepartmentCollection { get;} = new ObservableCollection<UserDepartment>();

        /// <summary>
        /// Loads the selected department's employees into UserDepartmentCollection and opens the
        /// employee panel.
        /// </summary>
        private void btnAddEmployee_Click(object sender, RoutedEventArgs e)
        {
            gPayrollDepartment = dgPayroll.SelectedItem as PayrollDepartment;
            if (gPayrollDepartment == null)
            {
                CMessage.Show("Please select a Department");
                return;
            }
            // The collection is cleared first so opening the panel again does not add the same
            // employees twice.
            UserDepartmentCollection.Clear();
            gPayrollDepartment.UserDepartments.ForEachIn(u => UserDepartmentCollection.Add(u));
            grpUserDepartment.Show();
        }

        /// <summary>
        /// One handler serves three buttons told apart by their caption: ADD shows the add panel,
        /// CLOSE hides it, and any other caption saves the chosen employee into the selected
        /// department.
        /// </summary>
        private void BtnAddUserDepartment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var button = sender as Button;
                if(button.Content.ToString()=="ADD")
                {
                    // The user list is built only when it is empty, and the employee picker is fed
                    // the display names.
                    if(UsersCollection == null || UsersCollection.Count==0)
                    {
                        UsersCollection = new List<UserList>();
                        updateUserList();
                        txtEmployee.ItemsSource = UsersCollection.Select(n => n.Name).ToList();
                    }
                    grpAddUserDepartment.Visibility = Visibility.Visible;
                    grpAddUserDepartmentEx.Visibility = Visibility.Collapsed;
                }
                else if (button.Content.ToString() == "CLOSE")
                    grpAddUserDepartment.Visibility = Visibility.Collapsed;
                else
                {
                    if (txtEmployee.SelectedItem == null) return;
                    // The picker gives back a display name, so the user is found again by that
                    // name; if two users share a name, the first match is taken.
                    UserList newUser = UsersCollection.Where(ul => ul.Name == txtEmployee.SelectedItem.ToString()).FirstOrDefault();
                    PayrollDepartment selectedDep = dgPayroll.SelectedItem as PayrollDepartment;
                    if(selectedDep != null)
                    {
                        UserDepartment ud = logic.getUserDepartment(newUser.UserId);
                        // A user with no department record, or one without a department id, gets a
                        // new record with the department's hours and rates. An existing record
                        // only has its department id changed and keeps its own rates.
                        if (ud == null || !ud.DepartmentId.HasValue)
                            ud = new UserDepartment { UserId = newUser.UserId, DepartmentId = selectedDep.payrollid, regularhours = selectedDep.regularhours, bonusrate = selectedDep.bonusrate, hourlyrate = selectedDep.hourlyrate, overtimerate = selectedDep.overtimerate  };
                        else
                            ud.DepartmentId = selectedDep.payrollid;
                        logic.createUpdateUserDepartment(ud);
                        // The record is read back after saving, so the grid holds the stored
                        // version rather than the local object.
                        UserDepartmentCollection.Add(logic.getUserDepartment(newUser.UserId));
                    }
                    txtEmployee.Text= string.Empty;
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds UsersCollection from all of the company's users.
        /// </summary>
        private void updateUserList()
        {
            UsersCollection = new List<UserList>();
            // The display name is first name, last name and username joined by spaces; the add
            // handler matches picker entries against this exact string.
            logic.getAllUsers(gCompany).ForEachIn(u => UsersCollection.Add(new UserList { UserId = u.userId, Name = (u.firstname + " " + u.lastname + " " + u.username) }));
        }

        /// <summary>
        /// Saves a UserDepartment row as soon as its edit is committed in the grid; failures are
        /// shown with the exception message.
        /// </summary>
        private void DgUserDepartment_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                DataGrid dg = sender as DataGrid;
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    UserDepartment item = e.Row.DataContext as UserDepartment;
                    DataGridRow row = e.Row;
                    if(e.Row!=null)
                        logic.createUpdateUserDepartment(item);
                }
            }
            catch (Exception ex)
            {
                CMessage.Show("Something went wrong " + ex.Message);
                
            }
        }

        /// <summary>
        /// Deletes the selected employee-department link from the store, removes it from the grid
        /// and writes an audit entry naming the user.
        /// </summary>
        private void BtnDelUserDepartment_Click(object sender, RoutedEventArgs e)
        {
            UserDepartment ud = dgUserDepartment.SelectedItem as UserDepartment;
            if (ud != null)
            {
                logic.deleteUserDepartment(ud);
                UserDepartmentCollection.Remove(ud); 
                logic.AddPayrollLog(new PayrollAuditLog { Action = "Remove Employee Department", ActionedBy = Selsanex.Database.Properties.Settings.Default.username, ActionResult = "Employee Department for " + ud.user.username + " Removed", DateChanged = DateTime.Now });
            }
        }

        /// <summary>
        /// Reloads the department grid for the chosen threshold and stores its calculation basis
        /// and day count in settings before loading the payroll type.
        /// </summary>
        private void BtnDepSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var m = cbThresholdDep.SelectedItem as payrollThreshold;
                if (m == null) return;
                updatePayrollGrid(m.ID);
                var selectedThreshold = m;

                Selsanex.Database.Properties.Settings.Default.PayrollPeriod = selectedThreshold.CalculatedBy;
                // The day count is saved in settings as text.
                Selsanex.Database.Properties.Settings.Default.PayrollDays = selectedThreshold.DaysInPayroll.ToString();

                loadPayrollType(selectedThreshold.CalculatedBy);

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps the search term in _searchTerm, which searchDepartment reads, and filters the
        /// tasks view when the Tasks tab is selected, otherwise the departments view.
        /// </summary>
        private void TxtprSearchDep_TextChanged(object sender, TextChangedEventArgs e)
        {
            _searchTerm = txtprSearchDep.Text;
            if(tbTasks.IsSelected)
            {
                ICollectionView filteredDepartment = CollectionViewSource.GetDefaultView(payrollTaskCollection);
                filteredDepartment.Filter = new Predicate<object>(searchDepartment);
            }
            else
            {
                ICollectionView filteredDepartment = CollectionViewSource.GetDefaultView(payrollCollection);
                filteredDepartment.Filter = new Predicate<object>(searchDepartment);
            }
        }
        /// <summary>
        /// Both views are filtered as PayrollDepartment items. With FlexSearch set to "Yes" the
        /// term may appear anywhere, otherwise it must be a prefix, and case is ignored by
        /// upper-casing both sides: "ad" matches "ADMIN" either way but "Roads" only in flex mode.
        /// </summary>
        private bool searchDepartment(object obj)
        {
            PayrollDepartment item = (PayrollDepartment)obj;
            if (item == null)
                return false;
            else if (Selsanex.Database.Properties.Settings.Default.FlexSearch == "Yes")
            {
                return item.Department.ToUpper().Contains(_searchTerm.ToUpper());
            }
            else
            {
                return item.Department.ToUpper().StartsWith(_searchTerm.ToUpper());
            }
        }

        /// <summary>
        /// Shows the exemptions panel and hides the add-employee panel, so only one of the two is
        /// visible at a time.
        /// </summary>
        private void BtnUserDepExemptions_Click(object sender, RoutedEventArgs e)
        {
            grpAddUserDepartmentEx.Visibility = Visibility.Visible;
            grpAddUserDepartment.Visibility = Visibility.Collapsed;
        }

        private void BtnAddExemption_Click(object sender, RoutedEventArgs e)
        {
            UserDepartment selected = dgUserDepartment.SelectedItem as UserDepartment;
            if (selected == null)
            {
                CMessage.Show("Please select an Employee");
                return;
            }
            if (cbUDExemptions.SelectedValue == null)
            {
                CMessage.Show("Please select an Exemption");
                return;
            }
            // Exemptions are stored as one comma-joined string: "A" plus "B" gives "A,B", and an
            // empty value plus "B" gives "B". The same exemption can be appended more than once.
            selected.Exemptions = selected.Exemptions + (string.IsNullOrWhiteSpace(selected.Exemptions) ? "" : ",") + cbUDExemptions.SelectedValue.ToString();
            logic.createUpdateUserDepartment(selected);
        }

        private void BtnAddExemptionCancel_Click(object sender, RoutedEventArgs e)
        {
            grpAddUserDepartmentEx.Visibility = Visibility.Collapsed;
        }

        private void BtnClearExemption_Click(object sender, RoutedEventArgs e)
        {
            UserDepartment selected = dgUserDepartment.SelectedItem as UserDepartment;
            if (selected == null)
            {
                CMessage.Show("Please select an Employee");
                return;
            }
            // Clearing sets the string to empty and saves it, which removes every exemption at
            // once.
            selected.Exemptions = string.Empty;
            logic.createUpdateUserDepartment(selected);
        }

        private void txtEmployee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Adds a task payment for the current employee from a chosen task department and a typed
        /// amount, then recalculates the payroll.
        /// </summary>
        private void btnAddTask_Click(object sender, RoutedEventArgs e)
        {
            PayrollDepartment selectedTask = cbTaskDepartment.SelectedItem as PayrollDepartment;
            if(selectedTask == null)
            {
                CMessage.Show("No Task Selected");
                return;
            }
            decimal taskAmount;
            if (!decimal.TryParse(txtTaskAmount.Text, out taskAmount))
            {
                CMessage.Show("Please enter a valid amount");
                return;
            }
            // The department name becomes the description and its hourly rate the rate, while the
            // typed amount is stored as the hours or days for the current period.
            userPayrollPayment upp = new userPayrollPayment { Description = selectedTask.Department, Rate = selectedTask.hourlyrate, HoursDays = taskAmount, userId = gUserPayroll.userid,
                periodStart = gPeriodStart.FormatDateCode(), periodEnd = gPeriodEnd.FormatDateCode()
            };
            // Amount is rate times quantity: a rate of 12.50 with 4 entered gives 50.00.
            upp.Amount = (upp.Rate * upp.HoursDays);
            gUserPayment.Add(upp);
            updatePayroll();
        }

        private void btnTaskClose_Click(object sender, RoutedEventArgs e)
        {
            grpTaskDepartment.Close();
        }

        private void btnTask_Click(object sender, RoutedEventArgs e)
        {
            grpTaskDepartment.Show();
        }
       

        /// <summary>
        /// Builds a bank upload file for the summary rows and can then mark them paid.
        /// </summary>
        private void btnSummaryBankUpload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string bankUploadType = cbBankUpload.SelectionBoxItem.ToString();
                // By default every row not yet paid (false or null) is included; if any rows are
                // ticked, only the ticked rows are used.
                var userSelected = dgUserPayrollSum.Items.Cast<userPayrollSummary>().Where(s => s.PaymentGenerated == false || s.PaymentGenerated == null).ToList();
                var actualSelectedList = dgUserPayrollSum.Items.Cast<userPayrollSummary>().Where(s => s.IsSelected).ToList();
                if (actualSelectedList.Count > 0)
                    userSelected = actualSelectedList;

                // The mark-as-paid answer is asked before the upload, and it is acted on only if
                // the upload succeeds.
                MessageBoxResult result = CMessage.Show("Mark each as paid?", "Pay Payroll", MessageBoxButton.YesNo);

                // Rows count as missing banking details when they have no department, or when they
                // have no bank name and are not paid in cash, since && binds tighter than ||.
                int entriesForBankUpload = userSelected.Count(b => b.user.UserDepartment == null || 
                        string.IsNullOrWhiteSpace(b.user.bankName) && b.user.UserDepartment.SalaryOption!="Cash");
                // Only rows with a department and a bank name go on; cash employees without a bank
                // name are dropped here without being counted above.
                userSelected = userSelected.Where(b => b.user.UserDepartment != null && !string.IsNullOrWhiteSpace(b.user.bankName)).ToList();
                if (entriesForBankUpload>0) CMessage.Show(entriesForBankUpload.ToString() + " entries have no banking details");
                if (userSelected.Count == 0)
                {
                    CMessage.Show("Nothing Selected");
                    return;
                }

                // An ACH upload also needs the company's bank code.
                if (bankUploadType == BankUploadFileType.NCBACH && string.IsNullOrWhiteSpace(gCompany.BankCode))
                {
                    CMessage.Show("Company Bank details required for ACH");
                    return;
                }

                bool uploadStatus = true;
                // Checked means a salary upload from the rows themselves. Otherwise salary
                // deductions are uploaded for the period of the first remaining row, and that one
                // period is used for every row.
                if (cbBankUploadTypeSalary.IsChecked == true)
                    uploadStatus = SelsanexSharedServices.getBankUpload(userSelected, bankUploadType, gCompany);
                else
                { 
                    int? startDate = userSelected.Select(s => s.payrollStart).First();
                    int? endDate = userSelected.Select(s => s.payrollEnd).First();
                    List<SalaryDeductionsView> sdc = logic.getSalaryDeductions(startDate, endDate);
                    uploadStatus = SelsanexSharedServices.getBankUpload(sdc, bankUploadType, gCompany);
                }

                if (uploadStatus)
                {
                    // Both answers write the flag. Yes marks the rows paid; No sets
                    // PaymentGenerated to false on the rows not yet paid and saves that too, so
                    // rows already marked paid stay paid. Nothing is marked when the upload fails.
                    if (result == MessageBoxResult.Yes)
                    {
                        userSelected.ForEachIn(s => s.PaymentGenerated = true);
                        if (!logic.MarkPayrollAsPaid(userSelected))
                            CMessage.Show("Error Occured, please refresh and try again", "Bank Upload");
                    }
                    else
                    {
                        userSelected.Where(s => s.PaymentGenerated != true).ForEachIn(s => s.PaymentGenerated = false);
                        if (!logic.MarkPayrollAsPaid(userSelected))
                            CMessage.Show("Error Occured, please refresh and try again", "Bank Upload");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged at Info level with the inner exception text, and
                // nothing is shown to the user.
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: btnSummaryBankUpload_Click Exception: " + ex.Message + " Inner " + ex.InnerException?.ToString());

            }

        }

        
    }
}
