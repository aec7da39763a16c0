/*
 * Part of the payroll window that turns payroll data into on-screen statistics, runs bulk payroll
 * processing, builds RDLC reports, edits payroll departments and emails pay advice. Choosing a row
 * in the payroll summary grid loads its detail rows and starts a thread-pool task that computes
 * tax, cost, department and payment figures; these are published through properties that raise
 * PropertyChanged for binding. Bulk processing stores the chosen logs in processAllList, then a
 * BackgroundWorker loads and saves each one in turn and reports progress to pbProcessAll.
 * Department editing shares the gPayrollDepartment field between the add, edit and remove
 * handlers.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using Selsanex.Shared;
using NorraZo;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Concurrent;
using MahApps.Metro.Controls;
using NLog;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using static Selsanex.Core.Extensions.Extensions;
using Selsanex.Core.Core;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        #region //  stats

        private void dgPayrollSum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared or refreshed grid can leave no selection, in which case nothing is
                // loaded.
                var sel = (payrollSummary) dgPayrollSum.SelectedItem;
                if (sel == null)
                    return;

                // These detail rows are handed to the stats task below, so populatePayrollStats
                // does not fetch them again.
                var pr = logic.getPayrollSummaryView(sel.payrollStart, sel.payrollEnd, gCompany.CompanyId, false);
                dgPayrollDet.ItemsSource = pr;
                // get stats
                Task t = new Task(() => populatePayrollStats(sel.payrollStart, sel.payrollEnd, pr));
                // The task starts on the thread pool and is not awaited, so the handler returns at
                // once; failures inside are caught by populatePayrollStats itself.
                t.Start();
            }
            catch (Exception)
            {
            }
        }

        public List<DescriptionAmount> gPaymentBreakdown
        {
            get => this._gPaymentBreakdown;
            private set
            {
                // List<T> does not override Equals, so this is a reference check: assigning any
                // newly built list always raises PropertyChanged.
                if (Equals(this._gPaymentBreakdown, value)) return;
                this._gPaymentBreakdown = value;
                this.OnPropertyChanged(nameof(gPaymentBreakdown));
            }
        }

        public List<DescriptionAmount> gTaxBreakdown
        {
            get => this._gTaxBreakdown;
            private set
            {
                if (Equals(this._gTaxBreakdown, value)) return;
                this._gTaxBreakdown = value;
                this.OnPropertyChanged(nameof(gTaxBreakdown));
            }
        }

        public decimal? TotalTaxLiability
        {
            get => this._TotalTaxLiability;
            set
            {
                // Nullable.Equals treats two nulls as equal, so setting null over null raises no
                // notification.
                if (Nullable.Equals(this._TotalTaxLiability, value)) return;
                this._TotalTaxLiability = value;
                this.OnPropertyChanged(nameof(TotalTaxLiability));
            }
        }

        public decimal? TotalEmployeeCost
        {
            get => this._TotalEmployeeCost;
            set
            {
                if (Nullable.Equals(this._TotalEmployeeCost, value)) return;
                this._TotalEmployeeCost = value;
                this.OnPropertyChanged(nameof(TotalEmployeeCost));
            }
        }

        public DescriptionAmount gMaxDepartment
        {
            get => this._gMaxDepartment;
            set
            {
                if (Equals(this._gMaxDepartment, value)) return;
                this._gMaxDepartment = value;
                this.OnPropertyChanged(nameof(gMaxDepartment));
            }
        }

        /// <summary>
        /// When pr is null the summary rows are fetched here with the flag set to true; the
        /// selection handler passes its own rows instead.
        /// </summary>
        public void populatePayrollStats(DateTime? start, DateTime? end,List<payrollSummaryView> pr = null)
        {
            try
            {
                var up = logic.getUserPayrollSummary(start, end, gCompany.CompanyId);
                var p = pr == null ? logic.getPayrollSummaryView(start, end, gCompany.CompanyId, true) : pr;

                // The total covers the same five tax columns that the breakdown below lists one by
                // one.
                TotalTaxLiability = p.Sum(s => s.ED__Tax + s.HEART + s.Income_Tax + s.NHT + s.NIS);

                var taxBreakdown = new List<DescriptionAmount>();
                taxBreakdown.Add(new DescriptionAmount{amount = p.Sum(s => s.ED__Tax), description = "ED. Tax"});
                taxBreakdown.Add(new DescriptionAmount{amount = p.Sum(s => s.HEART), description = "HEART"});
                taxBreakdown.Add(new DescriptionAmount{amount = p.Sum(s => s.Income_Tax), description = "Income Tax"});
                taxBreakdown.Add(new DescriptionAmount{amount = p.Sum(s => s.NHT), description = "NHT"});
                taxBreakdown.Add(new DescriptionAmount{amount = p.Sum(s => s.NIS), description = "NIS"});
                gTaxBreakdown = taxBreakdown;

                // Average gross pay per user row, for example 3 rows grossing 300,000 in total
                // give 100,000. With no rows the division by zero throws, the catch below swallows
                // it, and the department and payment figures keep their previous values.
                TotalEmployeeCost = up.Sum(s => s.grossPay) / up.Count;

                // One entry per user row, not per department total, so the maximum below is the
                // department of the single highest-paid row.
                var dep = up.Select(s => new DescriptionAmount{description = s.user.Department, amount = s.grossPay});
                // Max is recomputed for each element because dep is deferred; on a tie
                // FirstOrDefault keeps the earliest row.
                gMaxDepartment = dep.Where(d => d.amount == dep.Max(x => x.amount)).FirstOrDefault();

                // Null, empty and whitespace salary options form separate groups, each labelled
                // "Cash", so "Cash" can appear more than once.
                gPaymentBreakdown = up.GroupBy(s => s.user.UserDepartment.SalaryOption)
                    .Select(s => new DescriptionAmount{description = string.IsNullOrWhiteSpace(s.Key) ? "Cash" : s.Key, amount = s.Sum(g => g.netPay)}).ToList();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Add new
        private void btnPRProcessAll_Click(object sender, RoutedEventArgs e)
        {
            // The list is kept in a field because the worker's DoWork reads it later on another
            // thread.
            processAllList = getSelectedList();
            if (CMessage.Show("Are you sure?", "Process All " + processAllList.Count, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                processAllWorker = new BackgroundWorker();
                processAllWorker.DoWork += ProcessAllWorker_DoWork;
                processAllWorker.ProgressChanged += ProcessAllWorker_ProgressChanged;
                processAllWorker.RunWorkerCompleted += ProcessAllWorker_RunWorkerCompleted;
                processAllWorker.WorkerReportsProgress = true;
                processAllWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Rows are first split on processed == "Yes" (isProcessed true) or not. If cbExSelected is
        /// checked, selected rows are excluded; otherwise the selected rows are used if any are
        /// selected, else every row. For example, 5 unprocessed rows with 2 selected give 3 rows
        /// when the box is checked and 2 when it is not.
        /// </summary>
        public List<payrollLogSummary> getSelectedList(bool isProcessed = false)
        {
            var isSel = cbExSelected.IsChecked == true;
            var pALL = isProcessed ? dgUserPayroll.Items.Cast<payrollLogSummary>().Where(s => s.processed == ("Yes")).ToList() :
                    dgUserPayroll.Items.Cast<payrollLogSummary>().Where(s => s.processed != ("Yes")).ToList();
            pALL = isSel ? pALL.Where(s => !s.IsSelected).ToList() : pALL.Any(s => s.IsSelected) ? pALL.Where(s => s.IsSelected).ToList() : pALL;
            return pALL;
        }

        private void ProcessAllWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is set when DoWork threw; processing stopped at that item, and the items
            // before it have already been saved.
            if (e.Error != null)
            {
                logic.writeLog("ProcessAllWorker_RunWorkerCompleted", e.Error);
                CMessage.Show("Processing stopped: " + e.Error.Message);
                return;
            }
            CMessage.Show("Complete");
        }

        private void ProcessAllWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This handler runs on the UI thread, so the progress bar can be set directly.
            pbProcessAll.Value = e.ProgressPercentage;
        }

        private void ProcessAllWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Doubles keep the percentage below from being truncated by integer division; an empty
            // list skips the loop.
            double n = processAllList.Count;
            double i = 1;
            foreach (var item in processAllList)
            {
                // Invoke blocks the worker until loadPayroll finishes on the UI thread, so the
                // save below runs only after that item is loaded.
                Dispatcher.Invoke(() =>
                {
                    loadPayroll(item);
                });

                gUserPayroll.generatedDate = DateTime.Now;
                var res = logic.createUpdateCompanyPayroll(gComPayroll);
                // savePayroll(false) runs only when the company payroll record was created or
                // updated.
                if (res) savePayroll(false);

                // With 4 items the reported values are 25, 50, 75 and 100.
                double percentage = (i / n) * 100;
                processAllWorker.ReportProgress((int)percentage);
                i = i + 1;
            }
        }
        private void cbDepartmentAdd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var view = CollectionViewSource.GetDefaultView(usersCollection);
            // Assigning Filter makes the view refresh, so the user list is re-filtered for the new
            // department choice.
            view.Filter = searchUserAdd;
        }

        private void btnNewThreshold_Click(object sender, RoutedEventArgs e)
        {
            // Opens the tax authority's website in the default browser.
            Process.Start("https://www.jamaicatax.gov.jm");
        }

        private void btnLogTimeReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // clear all report sources first
                payrollRep.LocalReport.DataSources.Clear();

                // The clicked menu item's header text chooses both the data and the report layout
                // below.
                MenuItem send = sender as MenuItem;
                List<UserPayrollView> users = new List<UserPayrollView>();
                var all = dgUserPayrollDet.Items.Cast<UserPayrollView>().ToList();
                // Rows selected in userPayrollCollection take priority; otherwise every row in the
                // detail grid is reported.
                if (userPayrollCollection.Any(se => se.IsSelected)) all = userPayrollCollection.Where(se => se.IsSelected).ToList();
                // clear all report sources first
                if (payrollRep.LocalReport.DataSources.Count > 0) payrollRep.LocalReport.DataSources.Clear();

                // "Extended" and "Summary" use the extended view built from the rows and leave;
                // "Extended" then falls through to the Hours Breakdown layout at the end.
                if (send.Header.ToString() == "Extended" || send.Header.ToString() == "Summary")
                {
                    users = SelsanexSharedServices.getExtendedPayrollView(all, leave);
                }
                else
                {
                    users = all;
                }

                // The data source name must match the dataset name inside the RDLC; the ETime
                // branch renames it to "DataSet1" for its layouts.
                ReportDataSource rds = new ReportDataSource
                {
                    Value = users,
                    Name = "DSUserPayroll"
                };

                if (send.Header.ToString() == "Employee Task Breakdown")
                {
                    payrollRep.LocalReport.DataSources.Clear();
                    // This layout is fed task rows for the distinct userpayrollid values instead
                    // of the user rows.
                    rds.Value = logic.getTaskPayrollView(all.Select(t => t.userpayrollid).Distinct());
                    payrollRep.LocalReport.DataSources.Add(rds);
                    payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Employee Task Breakdown.rdlc";
                }
                else if (send.Header.ToString() == "View") payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Employee Time Sheet.rdlc";
                else if (send.Header.ToString() == "Summary") payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Employee Hours Breakdown Summary.rdlc";
                else if (send.Header.ToString().Contains("ETime"))
                {
                    rds.Name = "DataSet1";
                    var ids = all.Select(i => i.userpayrollid).Distinct().ToList();
                    // Attendance is looked up by the distinct userpayrollid values of the chosen
                    // rows.
                    var util = logic.getDepartmentAttendance(ids);
                    rds.Value = util;
                    if (send.Header.ToString().Contains("Location")) payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.ETime Attendance by Location.rdlc";
                    else payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.ETime Attendance by Service.rdlc";
                }
                else payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Employee Hours Breakdown.rdlc";
                payrollRep.LocalReport.DataSources.Add(rds);

                // The report is refreshed with the new source and layout before the panel
                // tbPayrollRep is opened.
                payrollRep.RefreshReport();
                tbPayrollRep.IsOpen = true;
            }
            catch (Exception ex)
            {
                logic.writeLog("btnLogTimeReport_Click", ex);
            }
        }
        private void btnSetPRRemove_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected department nothing is deleted or logged.
            if (gPayrollDepartment != null)
            {
                logic.deletePayrollDepartment(gPayrollDepartment);
                _payroll.Remove(gPayrollDepartment);
                // Each removal writes an audit entry naming the department and the logged-in user.
                logic.AddPayrollLog(new PayrollAuditLog { Action = "Remove Payroll Department", ActionedBy = Settings.Default.username, ActionResult = $"Department {gPayrollDepartment.Department} Removed", DateChanged = DateTime.Now });
            }
        }
        #endregion
        #region Configure

        private void BtnConfigure_Click(object sender, RoutedEventArgs e)
        {
            cwPaymentDeduction.IsOpen = true;
        }

        private void BtnNewDepartment_Click(object sender, RoutedEventArgs e)
        {
            // A new PayrollDepartment is created for each add, so the form starts blank.
            grpPayrollDepartment.Show();
            gPayrollDepartment = new PayrollDepartment();
            Button send = sender as Button;
            // Buttons whose name contains "Task" open the form in task mode: the task checkbox is
            // shown and ticked, the statutory deduction option is hidden, and Tasks payroll types
            // are loaded.
            if (send.Name.Contains("Task"))
            {
                cbSetIsTask.Visibility = Visibility.Visible;
                cbSetIsTask.IsChecked = true;
                cbSetStatDeduc.Visibility = Visibility.Collapsed;
                loadPayrollType("Tasks");
            }
            else
            {
                cbSetIsTask.Visibility = Visibility.Collapsed;
                cbSetStatDeduc.Visibility = Visibility.Visible;
            }
        }

        private void btnEditDep_Click(object sender, RoutedEventArgs e)
        {
            gPayrollDepartment = new PayrollDepartment();
            grpPayrollDepartment.Show();
            Button send = sender as Button;
            if (send.Name.Contains("Task"))
            {
                // The blank instance created above is replaced by the grid's selected row, so the
                // form edits that row; with no selection this is null.
                gPayrollDepartment = (PayrollDepartment)dgPayrollTask.SelectedItem;
                loadPayrollType("Tasks");
            }
            else gPayrollDepartment = (PayrollDepartment)dgPayroll.SelectedItem;
        }

        #endregion

        #region Email
        private void BtnPREmail_Click(object sender, RoutedEventArgs e)
        {
            // The email panel opens only when both period dates give a positive date code.
            if (gPeriodStart.FormatDateCode() > 0 && gPeriodEnd.FormatDateCode() > 0)
            {
                grpEmail.Show();
                // The recipient box is pre-filled with the current user's address, or left empty
                // when there is no user.
                txtSaleEmail.Text = gUser != null ? gUser.EmailAddress : string.Empty;
            }
        }

        private async void btnSaleEmailSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // emailPayadvise returns false on a failed send; exceptions are handled by the
                // catch below.
                var res = await emailPayadvise();
                if (res) CMessage.Show("Email Sent!");
                else CMessage.Show("Send email Failed");
            }
            catch (Exception ex)
            {
                var log = logic.getLog();
                // The exception message and the inner exception are written to the log at Info
                // level.
                log.Log(LogLevel.Info, "Method: btnSaleEmailSend_Click Exception: " + ex.Message + Environment.NewLine + "Inner: " + ex.InnerException);
                CMessage.Show("Something went wrong");
            }
        }
        #endregion

        private void BtnSyncTimeLog_Click(object sender, RoutedEventArgs e)
        {
            // Opens the time-log sync panel; the sync itself is started from there.
            cwSyncTimeLog.Show();
        }
    }
}
