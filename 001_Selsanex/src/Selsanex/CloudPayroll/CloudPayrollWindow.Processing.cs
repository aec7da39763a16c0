/*
 * Builds, edits, saves and prints one employee's payroll and filters the payroll grids, all inside
 * the payroll window. The calculation helpers pass shared window state (gProcessDepartment,
 * gPeriodStart/gPeriodEnd, gUserPayment, gUserDeduction, gUserPayroll) to CommPayrollTasks, and
 * each change to an adjustment is followed by updateNetSalary. savePayroll writes the summary
 * first, then payments, deductions and the log, all keyed by gUserPayroll.id. The grid filters
 * share the single _searchTerm field, so whichever search box changed last supplies the term to
 * every filter. loadReport reloads gUserPayroll from the database before binding the pay advice
 * report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using NorraZo;
using Selsanex.Database.Properties;
using Selsanex.Database.Db;
using Microsoft.Reporting.WinForms;
using static Selsanex.Core.Extensions.Extensions;
using NLog;
using Selsanex.Shared.Logic;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MahApps.Metro.Controls.MetroWindow, INotifyPropertyChanged
    {

        private void addSalaryDeductions()
        {
            // Replaces glPayrollDeduction with the list CommPayrollTasks builds for the
            // departments currently held in gProcessDepartment.
            glPayrollDeduction = CommPayrollTasks.addSalaryDeductions(gProcessDepartment.getValues());
        }

        private void AddBaseOTandBonus(bool SalaryBased)
        {
            // Passes the active threshold, the period bounds and the shared payment list and
            // payroll summary along with the SalaryBased flag.
            CommPayrollTasks.AddBaseOTandBonus(SalaryBased, gProcessDepartment.getValues(), gPayrollThreshold, gUserPayment, gPeriodStart, gPeriodEnd, gUserPayroll);
        }

        /// <summary>
        /// Returns the holiday hours actually used. With 0 hours and the all-holiday box checked, 8
        /// hours are charged. With txtMultiplier "3", CommPayrollTasks receives 8 hours at
        /// multiplier 3, and 8 is returned. With null hours and the box unchecked, nothing is
        /// charged and null is returned.
        /// </summary>
        private decimal? addHolidayPayment(decimal? holidayHours)
        {
            int holidayMulti = 8;
            if (holidayHours > 0 || cbAllPayrollHoliday.IsChecked == true)
            {
                int multiplier = 2;
                holidayHours = holidayHours == 0 ? (decimal)holidayMulti : holidayHours;
                // A failed TryParse leaves multiplier at 0, so the default of 2 is set again here.
                // Text such as "1.5" also falls back to 2.
                if (!int.TryParse(txtMultiplier.Text, out multiplier)) multiplier = 2;
                CommPayrollTasks.addHolidayPayment(holidayHours, multiplier, gProcessDepartment.getValues(), gUserPayment, gPeriodStart, gPeriodEnd, gUserPayroll);
            }

            return holidayHours;
        }

        private void addStaffPayment()

        {
            // Only payment rules whose thresholdId matches the current gPayrollThreshold.ID are
            // passed on, so gPayrollThreshold must be set before this runs.
            CommPayrollTasks.addStaffPayment(gPayrollLogSummary, gPayrollPayments.Where(s => s.thresholdId == gPayrollThreshold.ID).ToList(), gUserPayment, gPeriodStart, gPeriodEnd, gUserPayroll);
        }

        private void addTaskTimeOffPayment(List<userPayroll> TaskorTimeOff)
        {
            // The caller chooses whether the list holds task entries or time-off entries. Both
            // kinds go through the same CommPayrollTasks call.
            CommPayrollTasks.addTaskTimeOffPayment(TaskorTimeOff, gProcessDepartment.getValues(), gUserPayment, gPeriodStart, gPeriodEnd, gUserPayroll);
        }


        public void updateNetSalary()
        {
            // Recomputes net salary from the current deduction and payment lists. The adjustment
            // handlers call it after every add, update or removal so the totals match the grid.
            CommPayrollTasks.updateNetSalary(gUserDeduction, gUserPayment, gUserPayroll, gStatIncome, gTaxIncome);
        }

        private void txtAdjustments_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // Selecting all on mouse capture lets typing replace the existing amount instead of
            // adding to it.
            txtAdjustments.Focus();
            txtAdjustments.SelectAll();
        }

        private void btnPRAdjAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToDecimal throws on non-numeric text. The catch below shows that
                // exception's message.
                decimal amount = Convert.ToDecimal(txtAdjustments.Text);
                // Any nonzero amount, negative included, is accepted. A blank reason is rejected.
                if (amount != 0 && !string.IsNullOrWhiteSpace(txtReason.Text))
                {
                    // The new adjustment takes its user and period from the current payroll
                    // summary. It stays only in memory until savePayroll writes gUserDeduction.
                    userDeduction userDeduction = new userDeduction { userid = gUserPayroll.userid, periodStart = gUserPayroll.payrollStart, periodEnd = gUserPayroll.payrollEnd, deductionDesc = txtReason.Text, amount = amount, dedType = "Deduction" };
                    gUserDeduction.Add(userDeduction);
                    updateNetSalary();
                }
                else
                {
                    CMessage.Show("Enter both adjustment and reason");
                }
            }
            catch (Exception ex)
            {
                CMessage.Show("Error occured " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the selected adjustment into the edit boxes so the Update and Remove buttons act
        /// on it. Any exception here is discarded.
        /// </summary>
        private void dgUserDed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (gUserDeduction != null && gUserDeduction.Count > 0)
                {
                    userDeduction selected = (userDeduction)dgUserDed.SelectedItem;
                    if (selected == null) return;
                    txtAdjustments.Text = selected.amount.FormatDP();
                    txtReason.Text = selected.deductionDesc;
                }

            }
            catch (Exception)
            {



            }




        }

        private void btnPRAdjRem_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                if (gUserDeduction != null && gUserDeduction.Count > 0)
                {
                    // With no row selected, selected is null. The exception this causes below is
                    // caught and shown as the selection message.
                    userDeduction selected = (userDeduction)dgUserDed.SelectedItem;

                    // The removal happens only after the user confirms with OK.
                    if (CMessage.Show("Continue?", "Remove Adjustment", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        gUserDeduction.Remove(selected);
                        // Only entries with a positive userdeductionid are deleted through logic.
                        // Entries added in this session are just dropped from the list.
                        if (selected.userdeductionid > 0)
                            logic.removeUserDeduction(selected);

                        updateNetSalary();
                    }
                }
            }
            catch (Exception)
            {
                CMessage.Show("Ensure deduction item is selected");
            }
        }

        private void btnPRAdjUpd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (gUserDeduction != null && gUserDeduction.Count > 0)
                {
                    // A null selection makes the amount assignment throw, which the catch reports
                    // as a missing selection.
                    userDeduction selected = (userDeduction)dgUserDed.SelectedItem;
                    decimal amount = Convert.ToDecimal(txtAdjustments.Text);
                    // This uses the same validation as Add: a nonzero amount and a non-blank
                    // reason.
                    if (amount != 0 && !string.IsNullOrWhiteSpace(txtReason.Text))
                    {
                        // Changes only the amount, and only on the selected deduction. The reason
                        // text is not written back.
                        selected.amount = amount;
                       
                        updateNetSalary();
                    }
                    else
                    {
                        CMessage.Show("Enter both adjustment and reason");
                    }
                }

            }
            catch (Exception)
            {
                CMessage.Show("Ensure deduction item is selected");
            }
        }

        private void btnPRExit_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window only on Yes. No unsaved payroll is written.
            if (CMessage.Show("Are you sure?", "Exit Payroll", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        public void clearPayroll()
        {

            // Replaces the current summary and department with empty objects and empties the two
            // bound collections, so no earlier employee's data stays on screen.
            gUserPayroll = new userPayrollSummary();
            gUserDepartment = new UserDepartment();
            UserDeductionCollection.Clear();
            UserPaymentCollection.Clear();

        }

        private void btnPRSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Calls the end-date handler with null arguments to reload the period's data, then
                // clears the employee currently open.
                txtPayEnd_SelectedDateChanged(null,null);
                clearPayroll();

            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                // Failures are only logged, at Info level, and the user sees no message.
                logger.Log(LogLevel.Info, "Method: btnPRSearch_Click Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException);
            }
        }

        private void cbprDepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                PayrollDepartment department = cbprDepartment.SelectedItem as PayrollDepartment;
                if (department != null)
                {
                    // The item named "Clear" deselects the combo box. The change event that
                    // follows sees a null item and does nothing.
                    if (department.Department == "Clear") cbprDepartment.SelectedIndex = -1;
                }
            }
            catch (Exception)
            {
            }
        }

        private void TxtprSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            _searchTerm = txtprSearch.Text;

            // Assigning Filter makes the default view of PayrollLogSummaryCollection re-run
            // searchPayroll over every item.
            var view = CollectionViewSource.GetDefaultView(PayrollLogSummaryCollection);
            view.Filter = searchPayroll;
        }

        /// <summary>
        /// Matches case-insensitively as a substring of username, first name or last name. For
        /// example, "an" matches last name "Jordan". A null term passes every row, and so does an
        /// empty term, because every string contains "".
        /// </summary>
        private bool searchPayroll(object obj)
        {
            payrollLogSummary payrollLog = (payrollLogSummary)obj;
            if (payrollLog == null) return false;
            if (_searchTerm != null)
                return
                    payrollLog.username.ToUpper().Contains(_searchTerm.ToUpper()) ||
                    payrollLog.firstname.ToUpper().Contains(_searchTerm.ToUpper()) ||
                    payrollLog.lastname.ToUpper().Contains(_searchTerm.ToUpper());
            else
                return true;
        }

        /// <summary>
        /// pending = true is a draft save. It leaves companyPayrollId unset, skips the
        /// year-to-date, user and loan updates and the processed flag, and marks the log "Saved"
        /// instead of "Yes".
        /// </summary>
        public void savePayroll(bool pending = false)
        {
            //Save

            if (!pending)
                gUserPayroll.companyPayrollId = gComPayroll.ID;
            // The summary is written first because payments, deductions and the log are all linked
            // by gUserPayroll.id.
            logic.createupdatePayrollSummary(gUserPayroll);

            //save user payments
            logic.createUpdateUserPayment(gUserPayment.ToList(), gUserPayroll.id);

            //save user dedunctions
            logic.createUpdateUserDeduction(gUserDeduction.ToList(), gUserPayroll.id);

            //save user ytd
            if (!pending)
            {
                // A failed year-to-date write is reported, but processing continues and is still
                // marked as processed.
                if (!logic.createUpdateUserPayrollYTD(gUserPayroll))
                    CMessage.Show("Error Occurred with Year to Date" + Environment.NewLine + " Please delete and reprocess", "Year to Date");
                setProcessed(true);
            }
                
            // The company is stamped on the log entry on both paths, pending or processed.
            gPayrollLogSummary.CompanyId = gCompany.CompanyId;
            if (!pending)
                gPayrollLogSummary.processed = "Yes";
            else
                gPayrollLogSummary.processed = "Saved";

            // Removing and reinserting the same object at its index makes the bound grid redraw
            // the row with the new processed status. The entry must already be in
            // PayrollLogSummaryCollection.
            Dispatcher.Invoke(() =>
            {
                int index = PayrollLogSummaryCollection.IndexOf(gPayrollLogSummary);
                PayrollLogSummaryCollection.RemoveAt(index);
                PayrollLogSummaryCollection.Insert(index, gPayrollLogSummary);
            });


            //Save Log
            gPayrollLogSummary.PayrollId = gUserPayroll.id;
            // The log is written after PayrollId is taken from the saved summary.
            logic.createUpdatePayrollLog(gPayrollLogSummary);

            if (!pending)
            {
                // The user record is written only when the payroll is processed.
                logic.createUpdateUser(gUser);
                // The period's installment is counted once, as the payroll is processed. For
                // example, LoanTotal 10,000 with 2,000 paid and an installment of 500 gives
                // TotalPayment 2,500 and Balance 7,500.
                foreach (var item in gLoan.Where(s => s.Type == "Deduction" || string.IsNullOrWhiteSpace(s.Type) && s.Installment > 0))
                {
                    // Because && binds tighter than ||, loans typed "Deduction" are included
                    // whatever their installment, while untyped loans need a positive installment.
                    // A null TotalPayment counts as 0.
                    item.TotalPayment = item.TotalPayment??0;
                    item.TotalPayment = item.TotalPayment + item.Installment;
                    // A null LoanTotal counts as 0. A null Installment makes TotalPayment, and so
                    // Balance, null.
                    item.Balance = item.LoanTotal.GetValueOrDefault() -  item.TotalPayment;
                }
                // The whole gLoan list is written back, including loans the loop did not change.
                logic.createUpdateUserLoan(gLoan);
            }
        }

        private void btnPRSave2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                // Continues only for a summary not yet stored (id 0) or a log not already "Yes".
                // For example, id 15 with processed "Yes" returns at once with no message.
                if (!((gUserPayroll != null && gUserPayroll.id == 0) || gPayrollLogSummary.processed != "Yes"))
                    return;

                // The button caption selects the path. "PROCESS" finalises the payroll, and any
                // other caption does a pending save.
                if (button.Content.ToString() == "PROCESS")
                {
                    if (CMessage.Show("Are you sure?", "Process Payroll") == MessageBoxResult.OK)
                    {
                        gUserPayroll.generatedDate = DateTime.Now;
                        gComPayroll.CompanyId = gCompany.CompanyId;
                        // The company payroll record must be stored before savePayroll, which
                        // copies gComPayroll.ID into the summary.
                        if (logic.createUpdateCompanyPayroll(gComPayroll))
                        {
                            savePayroll();
                            CMessage.Show("Payroll Process at " + gUserPayroll.generatedDate + Environment.NewLine +
                                "For :" + gUserPayroll.firstname + " " + gUserPayroll.lastname);
                        }
                        else
                        {
                            CMessage.Show("Error occured processing payroll " +
                           Environment.NewLine + "Payroll may have already been processed", "Payroll");
                            setProcessed(false);
                        }
                    }
                }
                else
                {
                    //Save
                    savePayroll(true);
                    CMessage.Show("Payroll Saved For :" + gUserPayroll.firstname + " " + gUserPayroll.lastname);
                }
            }
            catch (Exception)
            {
                // An exception on either path, including one partway through savePayroll's writes,
                // shows a generic message and marks the payroll not processed.
                CMessage.Show("Error occured processing payroll");
                setProcessed(false);
            }
        }

        private void setProcessed(bool _isProcessed)
        {
            // Keeps the status text and the IsProcessed property in step. Call this rather than
            // setting either one alone.
            _Processed = _isProcessed ? "PROCESSED" : "NOT PROCESSED";
            IsProcessed = _isProcessed;
        }

        public void loadReport()
        {
            string pathName = Settings.Default.DefaultString;
            // Old data sources are removed and the viewer reset, so this can run again for another
            // employee without keeping stale datasets.
            if (payrollRep.LocalReport.DataSources.Count > 0)
                payrollRep.LocalReport.DataSources.Clear();

            payrollRep.Reset();
            // Overwrites the shared gUserPayroll with a fresh copy loaded for the current period
            // and the previous summary's userid. Later edits act on the reloaded object.
            var UserPayrollData = gUserPayroll = logic.getUserPayrollSummary(gPeriodStart, gPeriodEnd, gUserPayroll.userid, gCompany.CompanyId);
            // Each data source name must match a dataset name in the RDLC report.
            ReportDataSource dataSource = new ReportDataSource() { Name = "DataSetPayAdvice" };
            List<userPayrollSummary> payAdviceList = new List<userPayrollSummary> { UserPayrollData };
            dataSource.Value = payAdviceList;
            payrollRep.LocalReport.DataSources.Add(dataSource);

            ReportDataSource company = new ReportDataSource() { Name = "DataSetCompany" };
            List<Company> companyDetails = new List<Company> { gCompany };
            company.Value = companyDetails;
            payrollRep.LocalReport.DataSources.Add(company);


            // Only adjustments whose dedType is "Deduction" go to the deductions dataset.
            ReportDataSource dataSource2 = new ReportDataSource() { Name = "DataSetDeductions", Value = gUserPayroll.userDeductions.Where(s => s.dedType == "Deduction") };
            payrollRep.LocalReport.DataSources.Add(dataSource2);

            ReportDataSource dataSource3 = new ReportDataSource() { Name = "DSPayrollPayment", Value = gUserPayroll.userPayrollPayments };
            payrollRep.LocalReport.DataSources.Add(dataSource3);

            ReportDataSource dataSource4= new ReportDataSource() { Name = "DataSetYTD" };
            var settings = Settings.Default;

            // With LimitPayslip, year-to-date rows are dropped when their description equals that
            // of a deduction with no deductionid on the same summary. For example, a manual
            // "Uniform" adjustment hides the "Uniform" YTD line.
            if (settings.LimitPayslip)
                dataSource4.Value = from y in gUserPayroll.userPayrollYTDs
                                    where
                                    !(from d in y.userPayrollSummary.userDeductions
                                      where d.deductionid == null
                                      select d.deductionDesc).Contains(y.description)
                                    select y;
            else
                dataSource4.Value = gUserPayroll.userPayrollYTDs;

            payrollRep.LocalReport.DataSources.Add(dataSource4);

            // The report file is found under the folder held in Settings.Default.DefaultString.
            payrollRep.LocalReport.ReportPath = Settings.Default.DefaultString + @"\Reports\Pay Advice Slip.rdlc";
            payrollRep.Clear();
            payrollRep.RefreshReport();
        }

        private void btnPRPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prints only when FormatDateCode gives a positive value for both period bounds.
                // Any failure while printing is ignored.
                if (FormatDateCode(gPeriodStart) > 0 && FormatDateCode(gPeriodEnd) > 0)
                {
                    loadReport();
                    tbPayrollRep.IsOpen = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void cbLogMissingClockIO_Click(object sender, RoutedEventArgs e)
        {
            // Reassigning the filter makes the view re-run searchUserPayroll with the checkboxes'
            // current state.
            var view = CollectionViewSource.GetDefaultView(userPayrollCollection);
            view.Filter = searchUserPayroll;
        }

        private void txtSearchLog_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // This only stores the term. The list changes when the view is next filtered, or
                // when the parameterless searchUserPayroll runs.
                _searchTerm = txtprSearch2.Text;
            }
            catch (Exception)
            {
                   
            }
      
        }

        /// <summary>
        /// A department or task selection with payrollid 0 acts as "all", because the item is
        /// compared with its own value. The clock-in/out and weekend checks apply only when their
        /// boxes are checked. With the weekend box checked, a null dateid throws and the row is
        /// excluded.
        /// </summary>
        public bool searchUserPayroll(object item)
        {
            bool result = false;
            try
            {
                var vaitem = (UserPayrollView)item;
                if (vaitem == null)
                    return false;
                result = true;
                PayrollDepartment department = cbprDepartment2.SelectedItem as PayrollDepartment; ;
                PayrollDepartment deptTask = cbprDepartmentTask.SelectedItem as PayrollDepartment;
                int recordCount = userPayrollCollection
                    .Where(d => d.dateid == vaitem.dateid && d.userId == vaitem.userId).Count();

                if (vaitem.Department == (department != null && department.payrollid != 0 ? department.Department : vaitem.Department) &&
                    vaitem.TaskCode == (deptTask != null && deptTask.payrollid != 0 ? deptTask.Department : vaitem.TaskCode)
                    )
                {
                    // Missing-clock mode keeps rows that lack either the original clock-in or the
                    // original clock-out. Exclude-weekend mode drops Saturday and Sunday.
                    if ((cbLogMissingClockIO.IsChecked == true ? (!vaitem.OrigClockInTime.HasValue 
                        || !vaitem.OrigClockOutTime.HasValue) : true) && (cbLogExcludeWeekend.IsChecked == true 
                        ? (vaitem.dateid.Value.DayOfWeek != DayOfWeek.Saturday 
                        && vaitem.dateid.Value.DayOfWeek != DayOfWeek.Sunday) : true))

                        result = string.IsNullOrWhiteSpace(_searchTerm) ? true : (vaitem.firstname.ToUpper() + vaitem.lastname.ToUpper() + vaitem.username.ToUpper()).Contains(_searchTerm.ToUpper());
                    else
                        result = false;
                }
                else
                    result = false;

            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: searchUserPayroll Exception: " + ex.Message);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds _userPayroll from userPayrollCollection using only the department, task and
        /// name tests, without the clock or weekend checks. With no department, no task and no
        /// term, it reloads through the end-date handler instead.
        /// </summary>
        public void searchUserPayroll()
        {
            try
            {
                PayrollDepartment dep = cbprDepartment2.SelectedItem as PayrollDepartment;
                PayrollDepartment task = cbprDepartmentTask.SelectedItem as PayrollDepartment;
                if (dep == null && task == null && string.IsNullOrWhiteSpace(_searchTerm))
                {
                    txtPayEnd2_SelectedDateChanged(null, null);
                    return;
                }

                var result = userPayrollCollection.Where(vaitem =>
                vaitem.Department == (dep != null && dep.payrollid != 0 ? dep.Department : vaitem.Department) &&
                vaitem.TaskCode == (task != null && task.payrollid != 0 ? task.Department : vaitem.TaskCode) &&
                (string.IsNullOrWhiteSpace(_searchTerm) ? true : (vaitem.firstname.ToUpper() + vaitem.lastname.ToUpper() + vaitem.username.ToUpper()).Contains(_searchTerm.ToUpper()))).ToList();

                _userPayroll.Clear();

                result.ForEach(s => _userPayroll.Add(s));
            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: searchUserPayroll Exception: " + ex.Message);
            }
        }

        private void txtPayStart3_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

            // gSender set to "reset" suppresses this handler while the dates are being changed by
            // code.
            if (gSender == "reset") return;

            // If neither picker has a date, both bounds stay DateTime.MinValue and are passed on
            // like that.
            DateTime? startDate=new DateTime(), endDate= new DateTime();
            // Periods are inclusive. With PayrollDays 14, the missing bound is set 13 days from
            // the one that was picked.
            double daysInMinus = Convert.ToDouble(Settings.Default.PayrollDays) - 1;


            if (txtPayStart3.SelectedDate.HasValue)
            {
                startDate = txtPayStart3.SelectedDate;
                if (!txtPayEnd3.SelectedDate.HasValue)
                {
                    txtPayEnd3.SelectedDate = txtPayStart3.SelectedDate.Value.AddDays(daysInMinus);
                }
                endDate = txtPayEnd3.SelectedDate;
            }
            else if (txtPayEnd3.SelectedDate.HasValue)
            {
                endDate = txtPayEnd3.SelectedDate;
                if (!txtPayStart3.SelectedDate.HasValue)
                {
                    txtPayStart3.SelectedDate = txtPayEnd3.SelectedDate.Value.AddDays(-daysInMinus);
                }
                startDate = txtPayStart3.SelectedDate;
            }

            gPeriodEnd = endDate.Value;
            gPeriodStart = startDate.Value;

            updatePayrollSummaryGrid(gPeriodStart, gPeriodEnd);
            updateSummaryStats();

        }

        /// <summary>
        /// Each selection is added to cbprDepartmentSelected without a duplicate check, and the
        /// grid is then narrowed to all departments chosen so far.
        /// </summary>
        private void cbprDepartment3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                updatePayrollSummaryGrid();

                PayrollDepartment department = cbprDepartment3.SelectedItem as PayrollDepartment;
                if (department != null)
                {
                    cbprDepartmentSelected.Items.Add(department);
                    searchSummarybyDepartment();
                }
            }
            catch (Exception)
            {
            }
        }

        private void searchSummarybyDepartment()
        {
            var deps = cbprDepartmentSelected.Items.Cast<PayrollDepartment>().Select(s => s.Department).ToList();
            var userli = logic.getUsersInDepartment(deps);
            // Keeps summaries whose userid belongs to any user returned for the selected
            // departments.
            var depResult = payrollSummaryCollection.Cast<userPayrollSummary>().Where(p => userli.Contains(userli.Where(u => u.userId == p.userid).FirstOrDefault())).ToList();
            updatePayrollSummaryGrid(depResult);
        }


        private void txtprSearch3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _searchTerm = txtprSearch3.Text;
                var view = CollectionViewSource.GetDefaultView(payrollSummaryCollection);
                // Sets the filter for the summary grid, using the term that was just stored.
                view.Filter = searchPayrollSummary;
            }
            catch (Exception)
            {
             
            }

        }

        /// <summary>
        /// With FlexSearch "Yes" the term may occur anywhere in a name. Otherwise a name must start
        /// with it. For example, "JO" matches "Major" only in flex mode, while "John" matches in
        /// both. Exceptions log and hide the row.
        /// </summary>
        public bool searchPayrollSummary(object item)
        {
            try
            {
                userPayrollSummary curItem = (userPayrollSummary)item;
                if (curItem == null)
                    return false;

                bool matches = false;
                if (Settings.Default.FlexSearch == "Yes")
                {
                    matches =
                    curItem.username.ToString().ToUpper().Contains(_searchTerm.ToUpper()) ||
                    curItem.firstname.ToString().ToUpper().Contains(_searchTerm.ToUpper()) ||
                    curItem.lastname.ToString().ToUpper().Contains(_searchTerm.ToUpper());
                }
                else
                {
                    matches =
                    curItem.username.ToString().ToUpper().StartsWith(_searchTerm.ToUpper()) ||
                    curItem.firstname.ToString().ToUpper().StartsWith(_searchTerm.ToUpper()) ||
                    curItem.lastname.ToString().ToUpper().StartsWith(_searchTerm.ToUpper());
                }

                return matches;
            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: searchPayrollSummary Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// With no status selected, every row passes. A selection whose text contains "Paid" keeps
        /// rows with PaymentGenerated true, and any other selection keeps rows where it is false.
        /// </summary>
        public bool searchPayrollSummaryIsPaid(object item)
        {
            try
            {
                userPayrollSummary curItem = (userPayrollSummary)item;
                if (curItem == null)
                    return false;
                if (cbProcessedPaid.SelectedItem == null) return true;

                bool isPaid = cbProcessedPaid.SelectedItem.ToString().Contains("Paid");
                return curItem.PaymentGenerated == isPaid;
            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: searchPayrollSummary Exception: " + ex.Message);
                return false;
            }
        }

        private void btnSumDetails_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gUserPayroll =new userPayrollSummary();
                gUserDeduction.Clear();

                // The new summary created just above is replaced at once by the grid's selected
                // row. A null selection throws and is logged.
                gUserPayroll = (userPayrollSummary)dgUserPayrollSum.SelectedItem;
                updateSettings(gUserPayroll.userid);
                setProcessed(true);
                // gUserDeduction was cleared above, so it now holds only the selected summary's
                // deductions. The summary opens as already processed.
                gUserPayroll.userDeductions.ForEachIn(d => gUserDeduction.Add(d));
                tbPayroll.Show();
            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: btnSumDetails_Click Exception: " + ex.Message);
            }
        }

        private void btnSumReprint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gUserPayroll = new userPayrollSummary();
                gUserPayroll = (userPayrollSummary)dgUserPayrollSum.SelectedItem;
                // The period is taken from the selected summary. The print handler then reloads
                // that user's summary for this period through loadReport.
                gPeriodStart = FormatDateCode(gUserPayroll.payrollStart);
                gPeriodEnd = FormatDateCode(gUserPayroll.payrollEnd);
                btnPRPrint_Click(null, null);
            }
            catch (Exception ex)
            {
                Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: btnSumReprint_Click Exception: " + ex.Message);
            }
        }
    }
}
