/*
 * Window event handlers for prorating Base Pay, staff report selection, holiday and payment setup,
 * and loading biometric attendance for the current period. The prorate handler reads the selected
 * department's rates and the text box entry, rewrites the Base Pay rows of gUserPayment, then
 * calls updatePayroll so totals follow the new amounts. The attendance load runs on a
 * BackgroundWorker held in the shared load field. It fetches device logs for gPeriodStart to
 * gPeriodEnd and passes each one to PayrollLogic.AddTimeLog.
 */
#pragma warning disable CS0436 // Type conflicts with imported type
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Extensions;
using Selsanex.Logic;
using Selsanex.Payroll;
using NorraZo;
using MahApps.Metro.Controls;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Applies to salary-based departments only; if SalaryBased is false or null, nothing
        /// happens and no message is shown. If the entry does not parse as a decimal, the payments
        /// are left unchanged. Any exception, including one from dividing by a zero regularhours,
        /// is caught and written to the log.
        /// </summary>
        private void btnUpdateProRate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // check if Salary based
                var salaryBased = gUserDepartment.PayrollDepartment.SalaryBased;
                if (salaryBased == true)
                {
                    var minDays = gUserDepartment.regularhours;
                    if (minDays != null)
                    {
                        decimal proRate;
                        // Per-unit rate is hourlyrate divided by regularhours. For example, 3000 /
                        // 30 = 100 per day, and a pro-rate entry of 12 sets Base Pay to 1200.
                        var perRate = gUserDepartment.hourlyrate / minDays;

                        proRate = 0;
                        if (decimal.TryParse(txtProrateAmount.Text, out proRate))
                        {
                            // Only payment rows whose Description is exactly "Base Pay" are
                            // overwritten; all other payment types keep their amounts.
                            gUserPayment
                                .Where(s => s.Description == "Base Pay")
                                .ForEachIn(f => f.Amount = perRate * proRate);

                            // Totals are recomputed only after the Base Pay amounts have been
                            // replaced.
                            updatePayroll();
                        }
                    }
                    else
                    {
                        CMessage.Show("No minimum hours/days specified for department ");
                    }
                }
            }
            catch (Exception x)
            {
                logic.writeLog("btnUpdateProRate_Click", x);
            }
            
        }

        private void btnProrateClose_Click(object sender, RoutedEventArgs e)
        {
            grpGetProrated.Close();
        }
        private void btnDeduction_Click(object sender, RoutedEventArgs e)
        {
            DeductionsWindow d = new DeductionsWindow(gCompany);
            d.Show();
        }

        private void cbUpTimeLog_Click(object sender, RoutedEventArgs e)
        {            
            // Both sync date pickers share one visibility: checked hides them, while unchecked or
            // indeterminate shows them.
            dpSyncTimeLogEnd.Visibility = dpSyncTimeLog.Visibility = cbUpTimeLog.IsChecked == true ? Visibility.Hidden : Visibility.Visible;
        }

        private void DataContextSwitch_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window's own bindings are restored before the threshold and setup wizard checks
            // run against it.
            this.DataContext = this;
            updateThreshold();
            checkSetupWizard();
        }

        private void btnDelHoliday_Click(object sender, RoutedEventArgs e)
        {
            // The pattern match means only a selected DateTime is removed; with no selection,
            // nothing happens.
            if (lbHolidays.SelectedItem is DateTime a)
                _Holidays.Remove(a);
        }

        private void rbTimeHalf_Checked(object sender, RoutedEventArgs e)
        {
            this.txtOvertimeDesc.Text = "Overtime";
        }

        private void rbDoubleTime_Checked(object sender, RoutedEventArgs e)
        {
            this.txtOvertimeDesc.Text = "Holiday";
        }

        private void SavePayment_click(object sender, RoutedEventArgs e)
        {
            // The confirmation prompt is shown after the command has run, whatever the command
            // did.
            payrollSetupViewModel.SavePaymentCommand.Execute(sender);
            CMessage.Show("Please logout and log back in for changes to reflect");
        }
        private void DeletePayment_click(object sender, RoutedEventArgs e)
        {
            payrollSetupViewModel.DeletePaymentCommand.Execute(sender);
            CMessage.Show("Please logout and log back in for changes to reflect");
        }

        private void tbPayrollDepartment_ClosingFinished(object sender, RoutedEventArgs e)
        {
            checkSetupWizard();
        }

        private void cbReportChanged(object sender, SelectionChangedEventArgs e)
        {
            // The IsLoaded check skips selection changes raised while the combo box is still
            // loading.
            if (cbReportType.IsLoaded)
            {
                // For report types whose text contains "P24", the user list is refreshed first, so
                // the staff picker lists current names.
                if (cbReportType.SelectedItem.ToString().Contains("P24"))
                {
                    updateUserList();
                    cbStaffReport.ItemsSource = UsersCollection.Select(s => s.Name);

                    cbStaffReport.Visibility = lblStaffReport.Visibility = Visibility.Visible;
                }                    
                else
                    this.cbStaffReport.Visibility = Visibility.Collapsed;
            }
        }

        private void btnClearDepartment_Click(object sender, RoutedEventArgs e)
        {
            this.cbprDepartment2.SelectedItem = null;
        }

        private void btnClearTask_Click(object sender, RoutedEventArgs e)
        {
            this.cbprDepartmentTask.SelectedItem = null;
        }

        private void btnAttDevLoad_Click(object sender, RoutedEventArgs e)
        {
            if (CMessage.Show("Reload attendance for selected period?", "Load Attendance", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // Each confirmed reload makes a new worker and stores it in load, which
                // LoadBio_DoWork calls to report progress.
                load = new BackgroundWorker();
                load.DoWork += new DoWorkEventHandler(LoadBio_DoWork);
                load.ProgressChanged += new ProgressChangedEventHandler(CloudAttendanceLoad_ProgressChanged);
                load.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadBio_RunWorkerCompleted);
                load.WorkerReportsProgress = true;
                load.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs after the worker ends, so this message appears even when no logs were found.
        /// </summary>
        private void LoadBio_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CMessage.Show("Biometric Attendance Loaded to Payroll");
        }

        private void LoadBio_DoWork(object sender, DoWorkEventArgs e)
        {
            var prog = 0;
            // The period bounds are read once when the work starts, so both ends of the fetch use
            // the same period.
            var start = this.gPeriodStart;
            var end = this.gPeriodEnd;
            BiometricLogs = logic.getDeviceAttendanceLog(gCompany, start, end);
            var tot = BiometricLogs.Count;
            // With an empty result, no time logs are added and no progress is reported.
            if(tot > 0)
              BiometricLogs.ForEachIn(log =>
              {
                  // prog counts the logs handled so far and is the numerator of each progress
                  // report.
                  prog = prog + 1;
                  PayrollLogic.AddTimeLog(log);
                  load.ReportProgress(prog / tot);

              });
            else
                CMessage.Show("No logs available for selected period");

        }
    }
}
