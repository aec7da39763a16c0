/*
 * Backs the payroll window's task-log, clock-edit, search, special-rate and payslip-removal
 * controls, reading and writing through the shared logic object. Tasks typed into the task grid
 * are filled in from the selected worker, department and date, then saved in one pass that creates
 * or reuses one attendance record per date and department and links the tasks to it. A
 * special-rate payment is built in two steps: dates are added first to build up the hours label,
 * and a second button turns those hours and the typed rate into a payment line. Removing a
 * processed payslip adjusts the company total, undoes deductions and writes an audit entry. Most
 * other handlers reapply a collection-view filter or show a popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using NorraZo;
using MahApps.Metro.Controls;
using NLog;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow
    {
        private void btnAddTaskLog1_Click(object sender, RoutedEventArgs e)
        {
            // Tasks are grouped by date and then by department. Each date and department pair gets
            // one attendance record, and all of that pair's tasks are linked to it. A task with no
            // TaskDate is left out.
            var allDates = gPayrollTask.Where(s => s.TaskDate.HasValue).Select(s => s.TaskDate.Value).Distinct();

            // Each distinct task date is handled on its own, so tasks on two dates always end up
            // on two attendance records.
            foreach (var d in allDates)
            {
                var alltasks = gPayrollTask.Where(ds => ds.TaskDate == d).Select(s => s.TaskDepartment).Distinct();
                foreach (var t in alltasks)
                {
                    // The user id and department id for the pair's attendance record come from the
                    // first matching task.
                    var gtask = gPayrollTask.Where(p => p.TaskDepartment == t && p.TaskDate == d).FirstOrDefault();
                    var amount = gPayrollTask.Where(p => p.TaskDepartment == t && p.TaskDate == d).Sum(p => p.TaskAmount);

                    // An existing attendance record for this user, date and department is reused,
                    // so saving twice does not create a second record.
                    var wpayroll = logic.getAttendanceLog(gtask.UserId, d, gtask.TaskDepartmentId);
                    var pr = new userPayroll();
                    // With no existing record, a default shift is made from d itself: a midnight
                    // date gives 08:00 to 16:00, which is 8 hours.
                    if (wpayroll.Count == 0)
                    {
                        pr = new userPayroll()
                        {
                            userid = gtask.UserId,
                            dateid = d.Date,
                            clockintime = d.AddHours(8),
                            clockouttime = d.AddHours(16),
                        };
                    }
                    else
                    {
                        // An existing record keeps its own clock times, and only its hours and
                        // department are recomputed below.
                        pr = wpayroll.FirstOrDefault();
                    }

                    // TotalHours keeps the minutes, so 8h45m gives 8.75.
                    var totalH = Convert.ToDateTime(pr.clockouttime) - Convert.ToDateTime(pr.clockintime);
                    // Rounded to four places, so 8h20m becomes 8.3333.
                    pr.totalworked = Math.Round(System.Convert.ToDecimal(totalH.TotalHours), 4);
                    pr.Department = gtask.TaskDepartment;
                    pr.DepartmentId = gtask.TaskDepartmentId;
                    // The linking below reads pr.userpayrollid after this call, so each task gets
                    // the id of the record saved here.
                    logic.createUpdateUserPayroll(pr);

                    // Tasks are matched by department name here, not by department id.
                    gPayrollTask.Where(da => da.TaskDepartment == gtask.TaskDepartment && da.TaskDate == d).ForEachIn(ds => ds.UserPayrollId = pr.userpayrollid);
                }
            }



            // Only dated tasks are saved. The pending list is then cleared, so undated tasks are
            // dropped along with the saved ones.
            logic.createUpdateUserTask(gPayrollTask.Where(s => s.TaskDate.HasValue).ToList());
            updateUserTimeLogGrid(gPeriodStart, null);
            gPayrollTask.Clear();
        }

        /// <summary>
        /// Any of the three missing choices shows a message and leaves the new row unfilled. Any
        /// exception, including a new item that is not a UserPayrollTask, is dropped by the empty
        /// catch.
        /// </summary>
        private void dgUserWorkTask_InitializingNewItem(object sender, System.Windows.Controls.InitializingNewItemEventArgs e)
        {
            try
            {
                var cUser = dgUserWork1.SelectedItem as user;
                if (cUser == null)
                {
                    CMessage.Show("No worker selected");
                    return;
                }

                var cDept = cbTaskDepartmentLog.SelectedItem as PayrollDepartment;
                if (cDept == null)
                {
                    CMessage.Show("No Task selected");
                    return;
                }

                if (!dpTaskDate.SelectedDate.HasValue)
                {
                    CMessage.Show("No Date Selected");
                    return;
                }

                var curItem = e.NewItem as UserPayrollTask;
                curItem.TaskDepartment = cDept.Department;
                curItem.TaskDepartmentId = cDept.payrollid;
                curItem.UserId = cUser.userId;
                curItem.TaskDate = dpTaskDate.SelectedDate.Value;

            }
            catch (Exception)
            {

            }
        }

        private void dgUserWorkTask_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // RowEditEnding fires before the row is committed, so the totals are rebuilt later at
            // Render priority, when the edited values are in the items.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
            {
                dgUserWork.Items.Refresh();

                // While CanUserAddRows is true, Items also holds the new-row placeholder, which
                // would make the Cast below throw. It is turned off while the list is read and
                // turned back on afterwards.
                dgUserWorkTask.CanUserAddRows = false;
                var allTotalTask = dgUserWorkTask.Items.Cast<UserPayrollTask>().ToList();
                // Totals per department name, shown as lines such as "Packing: 12" when two tasks
                // of 5 and 7 share that department.
                var x = from s in allTotalTask
                        group s by s.TaskDepartment into d
                        select new { Task = d.Key, Amount = d.Sum(p => p.TaskAmount).ToString() };
                var fx = x.ToList();
                var sList = new List<string>();
                fx.ForEachIn(s => sList.Add(s.Task + ": " + s.Amount));
                lsTaskTotal.ItemsSource = sList;
                dgUserWorkTask.CanUserAddRows = true;

                // With rows addable again, the last item is the new-row placeholder. Focus moves
                // to its third column, ready for the next task.
                dgUserWorkTask.CurrentCell = new DataGridCellInfo(dgUserWorkTask.Items[dgUserWorkTask.Items.Count - 1], dgUserWorkTask.Columns[2]);
                dgUserWorkTask.SelectedCells.Add(dgUserWorkTask.CurrentCell);

            }));
        }

        private void btnTaskDelete_Click(object sender, RoutedEventArgs e)
        {
            // The selection unit is switched to full row while the current item is read and set
            // back to cell afterwards.
            dgUserWorkTask.SelectionUnit = DataGridSelectionUnit.FullRow;
            var u = dgUserWorkTask.CurrentItem as UserPayrollTask;
            if (u != null)
            {
                gPayrollTask.Remove(u);
                // An Id above zero means the task is already stored, so it is also deleted in the
                // database. A row with Id 0 only leaves the pending list.
                if (u.Id > 0)
                    logic.deleteUserTask(u);
            }
            dgUserWorkTask.SelectionUnit = DataGridSelectionUnit.Cell;
        }

        private void BtnUpdClockInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The time box text is joined to the date and parsed with "HHmm", so it must be
                // four digits: "0830" gives 08:30. Any other form throws and is logged below.
                var date = dpInOutDate.SelectedDate.Value.ToString("dd/MM/yyyy", culture);
                var time = dpInOutTime.Text;
                var dateTime = date + " " + time;
                // The popup label decides which side is edited. Only a clock-in change also moves
                // the record's date.
                if (txtInOutIndicate.Content.ToString() == "OUT")
                    gPayrollLog.clockouttime = DateTime.ParseExact(dateTime, "dd/MM/yyyy HHmm", culture);
                else
                {
                    gPayrollLog.dateid = dpInOutDate.SelectedDate.Value.Date;
                    gPayrollLog.clockintime = DateTime.ParseExact(dateTime, "dd/MM/yyyy HHmm", culture);
                }

                var totalWorked = gPayrollLog.clockouttime - gPayrollLog.clockintime;
                // If either time is null, .Value throws here and the edit is only logged.
                // Otherwise hours are rounded to four places and the record is marked as
                // hand-modified by the current user.
                gPayrollLog.totalworked = Math.Round(Convert.ToDecimal(totalWorked.Value.TotalHours), 4);
                gPayrollLog.modified = "Yes";
                gPayrollLog.modifiedBy = Settings.Default.username;

                logic.createUpdateUserPayroll(gPayrollLog);
                // The saved values are copied onto the matching row of the displayed collection,
                // so the grid shows them without a reload.
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().clockintime = gPayrollLog.clockintime;
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().clockouttime = gPayrollLog.clockouttime;
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().totalworked = gPayrollLog.totalworked;
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().TotalHours = gPayrollLog.TotalHours;

                dpInOutTime.Clear();
                cwAddTime.Close();

            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                // On failure the popup stays open and the error is only logged at Info level.
                log.Log(LogLevel.Info, "Method: BtnUpdClockInOut_Click Exception: " + ex.Message);
            }
        }

        private void txtUserDepSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The term is kept in a field because the filter predicate reads it each time it runs.
            _searchTerm = txtUserDepSearch.Text;
            var cvs = CollectionViewSource.GetDefaultView(UserDepartmentCollection);
            cvs.Filter = searchUserDepartment;
        }

        /// <summary>
        /// Null items are filtered out. Matching ignores case by upper-casing both sides.
        /// </summary>
        private bool searchUserDepartment(object obj)
        {
            var d = (UserDepartment)obj;
            if (d == null)
            {
                return false;
            }

            // With FlexSearch "Yes", the term may appear anywhere in the username, first name or
            // last name. Otherwise it must start one of them, so "AN" finds "Dan" only in flex
            // mode.
            if (Settings.Default.FlexSearch == "Yes")
            {
                return d.user.username.ToUpper().Contains(_searchTerm.ToUpper()) || d.user.firstname.ToUpper().Contains(_searchTerm.ToUpper())
                   || d.user.lastname.ToUpper().Contains(_searchTerm.ToUpper());

            }

            return d.user.username.ToUpper().StartsWith(_searchTerm.ToUpper()) || d.user.firstname.ToUpper().StartsWith(_searchTerm.ToUpper())
               || d.user.lastname.ToUpper().StartsWith(_searchTerm.ToUpper());

        }

        private void btnUserDepSearch_Click(object sender, RoutedEventArgs e)
        {
            // Users are listed for the department held in gPayrollDepartment, which must be set
            // first.
            if (gPayrollDepartment == null)
            {
                CMessage.Show("No Department Selected");
                return;
            }

            // Cleared first, so repeated searches replace the list instead of adding to it.
            UserDepartmentCollection.Clear();
            logic.getUserDepartments(gPayrollDepartment.payrollid).ForEachIn(p => UserDepartmentCollection.Add(p));
        }

        private async void btnSaveCompanyAccount_Click(object sender, RoutedEventArgs e)
        {
            // A checked box saves "Savings". An unchecked or indeterminate box saves "Checking".
            gCompany.AccountType = txtCompAccountType.IsChecked == true ? "Savings" : "Checking";
            var done = await logic.createUpdateCompanyInfo(gCompany);
            CMessage.Show(done);
        }

        private void btnClearCompanyAccount_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSpecialRate_Click(object sender, RoutedEventArgs e)
        {
            grpSpecialRate.Show();
        }

        private void btnSpecialRate1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Decimal totalhrs = 0;
                Decimal totalrate = 0;

                // A failed parse leaves the value at 0. The hours come from the label that the
                // date-add handler builds up.
                Decimal.TryParse(txtSpecialRate.Text, out totalrate);
                Decimal.TryParse(lblSpHours.Content.ToString(), out totalhrs);

                // Amount is rate times hours, so a rate of 25 over 16 hours gives 400.
                var p = new userPayrollPayment()
                {
                    Description = txtSpecialRateDesc.Text,
                    Rate = totalrate,
                    HoursDays = totalhrs,
                    userId = gUserPayroll.userid,
                    periodStart = Extensions.FormatDateCode(gPeriodStart),
                    periodEnd = Extensions.FormatDateCode(gPeriodEnd),
                    Amount = totalrate * totalhrs,
                };

                // Excluded hours are taken off the Basic Pay or Base Pay line and its amount
                // recomputed. For example, 80 hours at 20 becomes 64 hours at 20, which is 1280.
                // The line is put back at index 0, so it stays first. Without such a line, bPay is
                // null, and the catch shows an error.
                if (cbExcFrBasic.IsChecked == true)
                {
                    var bPay = gUserPayment.Where(p1 => p1.Description == "Basic Pay" || p1.Description == "Base Pay").FirstOrDefault();
                    gUserPayment.Remove(bPay);
                    bPay.HoursDays = bPay.HoursDays - p.HoursDays;
                    bPay.Amount = bPay.HoursDays * bPay.Rate;
                    gUserPayment.Insert(0, bPay);
                }
                // updatePayroll runs after the list change, so the payslip reflects the new line.
                gUserPayment.Add(p);
                updatePayroll();
            }
            catch (Exception)
            {

                CMessage.Show("Error Occured, please refresh and try again", "Error Adding OT");
            }
        }

        /// <summary>
        /// Each chosen date adds that day's attendance hours to the running total in lblSpHours.
        /// The amount label is then recomputed from the typed rate. The date is listed even when no
        /// attendance record exists.
        /// </summary>
        private void btnSpecialRateDateAdd_Click(object sender, RoutedEventArgs e)
        {
            var rateDate = sender as Button;
            if (dpSpecialRateDate.SelectedDate.HasValue)
            {
                var dt = dpSpecialRateDate.SelectedDate.Value;

                Decimal tmpHrs = 0;
                Decimal tmpRate = 0;
                Decimal tmpAmount = 0;

                var logRec = logic.getPayrollAttendance(dt, gUserPayroll.userid.Value);
                if (logRec != null)
                {
                    Decimal.TryParse(lblSpHours.Content.ToString(), out tmpHrs);
                    // The label is parsed back to a number, so the running total depends on
                    // FormatDP output being parseable as a decimal.
                    tmpHrs += logRec.TotalHours.Value;
                    lblSpHours.Content = tmpHrs.FormatDP();
                }

                Decimal.TryParse(txtSpecialRate.Text, out tmpRate);
                tmpAmount = tmpRate * tmpHrs;
                lblSpRateAmount.Content = tmpAmount.FormatDP();

                txtAllSpecialRateDate.Items.Add(dt);
            }
        }

        private void btnSpecialRate1Rem_Click(object sender, RoutedEventArgs e)
        {

        }

        private void cbLogExcludeWeekend_Click(object sender, RoutedEventArgs e)
        {
            var cvs = CollectionViewSource.GetDefaultView(userPayrollCollection);
            cvs.Filter = searchUserPayroll;
        }

        private void cbProcessedMultiple_Click(object sender, RoutedEventArgs e)
        {
            // A checked box hides row details, and an unchecked box shows them only for the
            // selected row.
            var cb = sender as CheckBox;
            if (cb.IsChecked == true)
                dgUserPayrollSum.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            else
                dgUserPayrollSum.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
        }

        private void btnPayrollDel_Click(object sender, RoutedEventArgs e)
        {
            var userp = (payrollLogSummary)dgUserPayroll.SelectedItem;
            if (userp != null)
            {
                // Only Yes proceeds. No and Cancel leave everything unchanged.
                if (CMessage.Show("Are you sure?", "Remove process payslip", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
                {
                    // The payslip removed is the one in gUserPayroll. The selected summary is then
                    // marked unprocessed and saved, whatever the removal's outcome.
                    deleteProcessedPayroll(gUserPayroll);
                    ((payrollLogSummary)dgUserPayroll.SelectedItem).processed = "No";
                    logic.createUpdatePayrollLog((payrollLogSummary)dgUserPayroll.SelectedItem);
                }
            }

        }

        /// <summary>
        /// The company total is reduced in memory first, for a processed slip. It is saved, and this
        /// employee's deductions undone, only when the summary delete returns "success". Either
        /// way, an audit entry is written.
        /// </summary>
        private void deleteProcessedPayroll(userPayrollSummary sel)
        {
            try
            {
                var date = sel.payrollStart.ToString().Substring(0, 4);
                var usPayYtds = sel.userPayrollYTDs.ToList();
                var usdeduct = sel.userDeductions.ToList();

                var compPayroll = logic.getCompanyPayroll(sel.payrollStart, sel.payrollEnd, gCompany.CompanyId);
                // Only deductions with no deductionid are undone after a successful delete.
                var userEDeduction = usdeduct.Where(d => d.deductionid == null).ToList();
                // Only a processed slip's gross is in the company total.
                if (compPayroll != null && sel.generatedDate.HasValue)
                {
                    compPayroll.totalPaid = compPayroll.totalPaid - sel.grossPay;
                }

                // Nothing from the company total is saved unless this returns "success". On any
                // other result, the in-memory reduction is simply discarded.
                string done = logic.deleteUserPayrollSummary(sel.id);
                if (done == "success")
                {
                    //remove the deductions for this saved payroll
                    if (compPayroll != null && !logic.createUpdateCompanyPayroll(compPayroll))
                        CMessage.Show("Error Occured, please refresh and try again", "Remove process payslip");
                    logic.undoEmployeeDeduction(userEDeduction);

                    var pLog = new PayrollAuditLog()
                    {
                        Action = "Remove Payroll Summary",
                        ActionedBy = Settings.Default.username,
                        ActionResult = "Payroll for " + sel.username + " Removed",
                        PayrollPeriod = sel.dateStart.ToString() + " to " + sel.dateEnd.ToString(),
                        DateChanged = DateTime.Now
                    };

                    logic.AddPayrollLog(pLog);
                }
                else
                {
                    var pLog = new PayrollAuditLog()
                    {
                        Action = "Remove Payroll Summary Attempt",
                        ActionedBy = Settings.Default.username,
                        ActionResult = "Payroll for " + sel.username + " Removed",
                        PayrollPeriod = sel.dateStart.ToString() + " to " + sel.dateEnd.ToString(),
                        DateChanged = DateTime.Now
                    };

                    logic.AddPayrollLog(pLog);
                }
            }
            catch (Exception ex)
            {
                // Any exception is written to the log and shown as a generic error. An audit entry
                // is written only if the exception came after the delete call.
                logic.writeLog("deleteProcessedPayroll", ex);
                CMessage.Show("Error Occured, please refresh and try again", "Remove process payslip");
            }
        }

        private void cbSetTaskType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var se = sender as CheckBox;
            // Every listed summary follows the header checkbox. An indeterminate state counts as
            // unchecked.
            dgUserPayroll.Items.Cast<payrollLogSummary>().ForEachIn(s => s.IsSelected = se.IsChecked == true);
        }

        private void btnLogRefresh_Click(object sender, RoutedEventArgs e)
        {
            searchUserPayroll();
        }

        private void btnDepartmentClear_Click(object sender, RoutedEventArgs e)
        {
            // -1 clears the department selection.
            cbDepartmentAdd.SelectedIndex = -1;
        }

        private void cbprDepartment_DropDownClosed(object sender, EventArgs e)
        {
            var cvs = CollectionViewSource.GetDefaultView(PayrollLogSummaryCollection);
            // The filter is reapplied when the dropdown closes, so a new department choice narrows
            // the summaries.
            cvs.Filter = searchPayroll;
        }

        private void btnRemSelDepartment_Click(object sender, RoutedEventArgs e)
        {
            var selDepartment = cbprDepartmentSelected.SelectedItem;
            // After the department is removed from the chosen list, the summary search is rerun so
            // the grid matches the remaining departments.
            cbprDepartmentSelected.Items.Remove(selDepartment);
            searchSummarybyDepartment();
        }

        private void cbProcessedPaid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception while setting the paid or processed filter is ignored, leaving the
            // previous filter in place.
            try
            {
                var cvs = CollectionViewSource.GetDefaultView(payrollSummaryCollection);
                cvs.Filter = searchPayrollSummaryIsPaid;
            }
            catch (Exception)
            {

            }
        }

        private void btnProrateSalary_Click(object sender, RoutedEventArgs e)
        {
            grpGetProrated.Show();
        }
    }
}
