/*
 * Payroll-window handlers that manage worker attendance logs, payslip summaries and pay-advice
 * printing. Attendance logs are added for the chosen workers over gPeriodStart..gPeriodEnd and
 * saved through logic.createUpdateUserPayroll. Removals of logs and processed payslips run on
 * BackgroundWorker instances: the click handler first stores the rows in deleteList or
 * deleteSummaryList, and DoWork then reads that field. Printing loads the "Pay Advice All" report
 * with its data sources, and each subreport is filled per user by LocalReport_SubreportProcessing,
 * which also stores the fetched summary in gUserPayroll. loadPayrollType relabels the labels and
 * grid columns for hour, task or day based payroll.
 */
#region

using DateTimeExtensions;
using Selsanex.Core.Extensions;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using NorraZo;
using MahApps.Metro.Controls;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Selsanex.Logic;
using Binding = System.Windows.Data.Binding;
using Cursors = System.Windows.Input.Cursors;
using Button = System.Windows.Controls.Button;
using MenuItem = System.Windows.Controls.MenuItem;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Image = System.Windows.Controls.Image;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using Selsanex.Core;
#endregion

namespace Selsanex.CloudPayroll
{
    /// <summary>
    ///     Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {

        /// <summary>
        /// Clears the payroll-period entry fields, the department choice, the summaries and
        /// holidays, then calls clearPayroll. gSender is "reset" while the first fields are cleared
        /// and becomes "date" before the payment fields are cleared, so any code that reads gSender
        /// during those changes sees whichever value is current at that point.
        /// </summary>
        private void btnPReset_Click(object sender, RoutedEventArgs e)
        {
            gSender = "reset";
            txtRegHours2.Text = "0.00";
            txtORate2.Text = "0.00";
            txtHrlyRate2.Text = "0.00";
            txtBonRate2.Text = "0.00";
            txtAdjustments.Text = "0.00";
            txtPayStart.Text = string.Empty;
            txtPayEnd.Text = string.Empty;
            txtPayEnd.IsEnabled = true;
            txtPayStart.IsEnabled = true;
            cbprDepartment.SelectedIndex = -1;
            txtReason.Clear();
            gSender = "date";
            txtPmtReason.Clear();
            txtPmtAmount.Clear();

            PayrollLogSummary.Clear();
            _Holidays.Clear();
            clearPayroll();
        }
        /// <summary>
        /// Sets labels, grid headers and detail-column visibility for the payroll type. "Hours" and
        /// "Tasks" are matched exactly, and any other value, null included, gets the day-based
        /// layout. Columns are addressed by position, so the indexes depend on the column order
        /// defined for each grid. Every branch finishes by loading txtprDays from the PayrollDays
        /// setting, and any exception is written to the log instead of being thrown.
        /// </summary>
        public void loadPayrollType(string type)
        {
            try
            {
                if (type == "Hours")
                {
                    // This branch only runs when type is "Hours", so each conditional here always
                    // takes its first option.
                    lblRegHours.Content = type == "Hours" ? "Regular Hours:" : "Minimum Tasks";
                    lblHrlyRate.Content = type == "Hours" ? "Hourly Rate:" : "Task Rate";
                    lblRegHours2.Content = "Hours Work";
                    dgUserPayroll.Columns[4].Header = "Hrs";
                    dgUserPmt.Columns[1].Header = "Hrs";
                    dgUserPayrollSum.Columns[5].Header = "Total Hours";
                    lblSetRegHours.Content = type == "Hours" ? "Regular Hours" : "Minimum Tasks";
                    lblSetHrlyRate.Content = type == "Hours" ? "Hourly Rate" : "Task Rate";
                    dgPayroll.Columns[2].Header = "Hours";
                    dgUserPayrollDet.Columns[6].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[7].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[8].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[9].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[10].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[11].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[12].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[13].Visibility = Visibility.Hidden;
                }
                else if (type == "Tasks")
                {
                    lblRegHours.Content = "Minimum Tasks";
                    lblHrlyRate.Content = "Task Rate";
                    lblRegHours2.Content = "Hours Work";
                    lblSetRegHours.Content = "Minimum Tasks";
                    lblSetHrlyRate.Content = "Task Rate";
                    dgUserPayroll.Columns[4].Header = "Tsks";
                    dgUserPmt.Columns[1].Header = "Amnt";
                    dgUserPayrollDet.Columns[6].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[6].Header = "Worked On";
                    dgUserPayrollDet.Columns[7].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[8].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[9].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[10].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[11].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[12].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[13].Visibility = Visibility.Visible;
                    // Only the task layout fills the task-type list and shows cbSetIsTask. The
                    // other branches leave both as they are.
                    cbSetTaskType.ItemsSource = logic.getTaskType().ToList();
                    cbSetIsTask.Visibility = Visibility.Visible;
                }
                else
                {
                    lblRegHours.Content = "Minimum Days:";
                    lblHrlyRate.Content = "Daily Rate:";
                    lblRegHours2.Content = "Days Work";
                    dgUserPayroll.Columns[4].Header = "Days";
                    dgUserPayrollSum.Columns[5].Header = "Total Days";
                    lblSetHrlyRate.Content = "Daily Rate";
                    lblSetRegHours.Content = "Minimum Days";
                    dgPayroll.Columns[1].Header = "Days";
                    dgUserPayrollDet.Columns[6].Visibility = Visibility.Visible;
                    dgUserPayrollDet.Columns[6].Header = "Worked On";
                    dgUserPayrollDet.Columns[7].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[8].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[9].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[10].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[11].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[12].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[13].Visibility = Visibility.Hidden;
                    dgUserPayrollDet.Columns[14].Visibility = Visibility.Hidden;
                }
                txtprDays.Text = Settings.Default.PayrollDays;
            }
            catch (Exception ex)
            {
                logic.writeLog("loadPayrollType", ex);
            }
        }
        /// <summary>
        /// Opens one of three entry panels, chosen by the name of the clicked menu item. It needs a
        /// payroll cycle selected in cbPayrollThreshold2; without one it only shows a message.
        /// </summary>
        private void btnAddWrk_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (cbPayrollThreshold2.SelectedIndex >= 0)
            {
                gAllUsers.Clear();

                payrollThreshold threshold;
                List<user> users;
                // Fills gAllUsers with the users of the selected cycle and returns that cycle for
                // the department query below.
                getusers(out threshold, out users);
                if (mi.Name == "btnAddTaskWrk")
                {
                    // For task work, the user list is replaced by every payroll user returned
                    // without a cycle filter, and the department list is narrowed to task
                    // departments of the cycle.
                    users = logic.getPayrollUsers().ToList();
                    gAllUsers.Clear();
                    users.ForEachIn(u => gAllUsers.Add(u));
                    cbTaskDepartmentLog.ItemsSource = logic.getPayrollDepartment(threshold.ID, gCompany).Where(d => d.IsTaskDepartment == true);
                }
                if (mi.Name == "btnAddTaskWrk")
                    grpAddTaskWrk.Show();
                else if (mi.Name == "btnAbsense")
                    grpAddAbsense.Show();
                else
                    grpAddWrk.Show();
            }
            else
            {
                CMessage.Show("Select Payroll Cycle");
            }
        }

        /// <summary>
        /// Takes the cycle from cbPayrollThreshold2, loads its users into gAllUsers and clears the
        /// department choice in the add panel.
        /// </summary>
        private void getusers(out payrollThreshold threshold, out List<user> users)
        {
            gAllUsers.Clear();
            threshold = cbPayrollThreshold2.SelectedItem as payrollThreshold;
            users = logic.getPayrollUsers(threshold).ToList();
            users.ForEachIn(u => gAllUsers.Add(u));
            cbDepartmentAdd.SelectedIndex = -1;
        }
        /// <summary>
        /// Builds default attendance logs for the workers ticked in dgUserWork and saves them all
        /// in one createUpdateUserPayroll call. A DateTime whose Year is 1 still holds its default
        /// value, so only a start date means one day and both dates mean a range. Any exception is
        /// reported as an invalid date.
        /// </summary>
        private void btnAddUserWrk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<user> selected = dgUserWork.Items.Cast<user>().Where(s => s.IsSelected).ToList();
                Button b = sender as Button;
                List<userPayroll> userPayrolls = new List<userPayroll>();
                // Single-day case: a start date is set but no end date. The grid is refreshed for
                // that one day only.
                if (gPeriodEnd.Year == 1 && gPeriodStart.Year != 1)
                {
                    foreach (user user in selected)
                    {
                        userPayroll userPayroll = new userPayroll
                        {
                            userid = user.userId,
                            dateid = gPeriodStart.Date,
                            clockintime = gPeriodStart.AddHours(8),
                            clockouttime = gPeriodStart.AddHours(16)
                        };
                        // Every log runs from 08:00 to 16:00 on its date. Span.Hours is the
                        // whole-hour part of the span, so totalworked is 8.
                        TimeSpan Span = Convert.ToDateTime(userPayroll.clockouttime) - Convert.ToDateTime(userPayroll.clockintime);
                        decimal Hours = Span.Hours;
                        userPayroll.totalworked = Hours;
                        userPayrolls.Add(userPayroll);
                    }

                    logic.createUpdateUserPayroll(userPayrolls);
                    updateUserPayrollGrid(gPeriodStart);
                    CMessage.Show(selected.Count().ToString() + " Workers added");
                }
                else if (gPeriodStart.Year != 1 && gPeriodEnd.Year != 1)
                {
                    foreach (user user in selected)
                    {
                        // The range includes both ends. With the end three days after the start,
                        // days is 3 and i runs from 0 to 3, giving four logs per worker. An end
                        // before the start gives a negative value and no logs.
                        int days = (gPeriodEnd - gPeriodStart).Days;
                        for (double i = 0; i <= days; i++)
                        {
                            DateTime date = gPeriodStart.AddDays(i);
                            userPayroll userPayroll = new userPayroll
                            {
                                userid = user.userId,
                                dateid = date.Date,
                                clockintime = date.AddHours(8),
                                clockouttime = date.AddHours(16)

                            };
                            TimeSpan Span = Convert.ToDateTime(userPayroll.clockouttime) - Convert.ToDateTime(userPayroll.clockintime);
                            decimal Hours = Span.Hours;
                            userPayroll.totalworked = Hours;
                            userPayrolls.Add(userPayroll);
                        }
                    }
                    logic.createUpdateUserPayroll(userPayrolls);
                    updateUserTimeLogGrid(gPeriodStart, gPeriodEnd);
                    CMessage.Show(selected.Count().ToString() + " Workers added");
                }
                else
                {
                    CMessage.Show("Invalid selection");
                }

            }
            catch (Exception ex)
            {
                CMessage.Show("Invalid Date Selected");
            }
        }

        private void btnSumPrint_Click(object sender, RoutedEventArgs e)
        {
            // Prints only the rows ticked in the summary grid; when none are ticked it prints the
            // whole payrollSummaryCollection. Either way the rows are sorted by last name.
            var b = dgUserPayrollSum.Items.Cast<userPayrollSummary>().Any(s => s.IsSelected == true);
            IEnumerable<userPayrollSummary> sel = b == true ? dgUserPayrollSum.Items.Cast<userPayrollSummary>().Where(s => s.IsSelected == true) : payrollSummaryCollection.ToList();
            printAllAdvice(sel.OrderBy(s => s.lastname).ToList());
        }

        /// <summary>
        /// Rebuilds the pay-advice report from nothing, then opens tbPayrollRep to show it. Each
        /// ReportDataSource name must match a dataset name in the embedded RDLC. Per-user details
        /// are supplied later through the SubreportProcessing handler attached here.
        /// </summary>
        public void printAllAdvice(List<userPayrollSummary> source)
        {
            if (payrollRep.LocalReport.DataSources.Count > 0)
                payrollRep.LocalReport.DataSources.Clear();

            payrollRep.Reset();

            ReportDataSource dataSource = new ReportDataSource("DataSet1", source);
            payrollRep.LocalReport.DataSources.Add(dataSource);

            payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Pay Advice All.rdlc";
            payrollRep.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            DateTime? dtFrom = txtPayStart.SelectedDate;
            DateTime? dtTo = txtPayEnd.SelectedDate;
                
            // Contribution and deduction totals are fetched for the date range picked in
            // txtPayStart and txtPayEnd. A date that has not been picked is passed on as null.
            List<payrollview> deductionTotals = logic.getPayrollView(dtFrom, dtTo, gCompany, false);
            ReportDataSource dataPayrollView = new ReportDataSource("DataSetPayroll", deductionTotals.Where(d => d.dedType == "Contribution"));
            payrollRep.LocalReport.DataSources.Add(dataPayrollView);

            List<PayrollDeductionsView> payrollDeductions = logic.getUserPayrollDeductions(dtFrom, dtTo, gCompany);
            ReportDataSource dataDeductionView = new ReportDataSource("DataSetDeductions", payrollDeductions);
            payrollRep.LocalReport.DataSources.Add(dataDeductionView);
            // Has the same deductions as DataSetDeductions, limited to rows whose balance is zero
            // or more.
            ReportDataSource dataDeductionView2 = new ReportDataSource("DataSetDeductions1", payrollDeductions.Where(d => d.balance >= 0));
            payrollRep.LocalReport.DataSources.Add(dataDeductionView2);

            
            var compDS = new ReportDataSource("DataSetCompany");
            // The report reads the company through a one-item list.
            var companyDS = new List<Company> { gCompany };
            compDS.Value = companyDS;
            payrollRep.LocalReport.DataSources.Add(compDS);
            payrollRep.Clear();
            payrollRep.Refresh();
            payrollRep.RefreshReport();
            tbPayrollRep.IsOpen = true;
        }
        /// <summary>
        /// Fills the data sources of one subreport instance. The report passes the user id, start
        /// date and end date as parameters 0, 1 and 2, and they are read by position, so that order
        /// must stay the same in the report.
        /// </summary>
        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            int userid = Convert.ToInt32(e.Parameters[0].Values[0]);
            DateTime dtFrom = Convert.ToDateTime(e.Parameters[1].Values[0]);
            DateTime dtTo = Convert.ToDateTime(e.Parameters[2].Values[0]);


            // The summary is stored in the shared field gUserPayroll as well as in the local
            // value. The data sources below read it from that field.
            var payment = gUserPayroll = logic.getUserPayrollSummary(dtFrom, dtTo, userid, gCompany.CompanyId);
            ReportDataSource dsUserPayroll = new ReportDataSource("DataSetPayAdvice");
            var UserPayroll = new List<userPayrollSummary> { payment };
            dsUserPayroll.Value = UserPayroll;
            e.DataSources.Add(dsUserPayroll);

            ReportDataSource dsCompany = new ReportDataSource("DataSetCompany");
            var companyDS = new List<Company> { gCompany };
            dsCompany.Value = companyDS;
            e.DataSources.Add(dsCompany);

            ReportDataSource dsUserDeduction = new ReportDataSource("DataSetDeductions");
            // Only rows of type "Deduction" are given. When there is no summary or it has no
            // deductions, an empty list is passed.
            dsUserDeduction.Value = gUserPayroll != null && gUserPayroll.userDeductions.Count > 0 ? gUserPayroll.userDeductions.Where(s => s.dedType == "Deduction") : new List<userDeduction>();
            e.DataSources.Add(dsUserDeduction);

            ReportDataSource dsPayment = new ReportDataSource("DSPayrollPayment")
            {
                Value = gUserPayroll.userPayrollPayments
            };
            e.DataSources.Add(dsPayment);

            ReportDataSource dsUserYTD = new ReportDataSource("DataSetYTD");
            // With LimitPayslip on, a year-to-date row is left out when its description matches a
            // deduction of that summary that has no deductionid.
            if (Settings.Default.LimitPayslip)
                dsUserYTD.Value = gUserPayroll.userPayrollYTDs.Where(y => !y.userPayrollSummary.userDeductions.Where(d => d.deductionid == null)
                                                                                                              .Select(s => s.deductionDesc)
                                                                                                              .Contains(y.description));
            else
                dsUserYTD.Value = gUserPayroll.userPayrollYTDs;
            
            e.DataSources.Add(dsUserYTD);
        }

        /// <summary>
        /// deleteList is set by btnRemWorker_Click before the worker starts, and the worker's
        /// DoWork then walks through it.
        /// </summary>
        BackgroundWorker removeAttendanceWorker;
        List<UserPayrollView> deleteList = new List<UserPayrollView>();

        /// <summary>
        /// Removes attendance logs after a Yes confirmation. By default it takes the highlighted
        /// grid rows. When the button text contains "SELECTED" (upper case) it takes the rows whose
        /// IsSelected flag is set instead. The deletes run on a new BackgroundWorker so the window
        /// stays responsive.
        /// </summary>
        private void btnRemWorker_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button b = sender as Button;
                deleteList = new List<UserPayrollView>();
                if (CMessage.Show("Are you sure?", "Remove user log for day", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
                {
                    deleteList = dgUserPayrollDet.SelectedItems.Cast<UserPayrollView>().ToList();
                    if (b.Content.ToString().Contains("SELECTED"))
                        deleteList = dgUserPayrollDet.Items.Cast<UserPayrollView>().Where(s => s.IsSelected == true).ToList();

                    removeAttendanceWorker = new BackgroundWorker();
                    removeAttendanceWorker.DoWork += RemoveAttendanceWorker_DoWork;
                    removeAttendanceWorker.ProgressChanged += RemoveAttendanceWorker_ProgressChanged;
                    removeAttendanceWorker.RunWorkerCompleted += RemoveAttendanceWorker_RunWorkerCompleted;
                    removeAttendanceWorker.WorkerReportsProgress = true;
                    removeAttendanceWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {

            }

        }

        private void RemoveAttendanceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CMessage.Show("Delete complete");
        }

        /// <summary>
        /// Raised on the thread that started the worker, so the progress bar can be set directly.
        /// </summary>
        private void RemoveAttendanceWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            cbProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Deletes each log in deleteList on the worker thread and reports progress as the
        /// rounded-up share done. With four items that is 25, 50, 75 and 100.
        /// </summary>
        private void RemoveAttendanceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var tot = (double)deleteList.Count;
            var prog = (double)1;
            double perc = 0;
            foreach (UserPayrollView item in deleteList)
            {
                string feedback = logic.deleteUserPayrollLog(item.userpayrollid);
                if (feedback == "success")
                {
                    // The bound collection is changed through the Dispatcher so the removal runs
                    // on the UI thread. Only logs whose delete returned "success" are removed from
                    // it.
                    Dispatcher.Invoke(() =>
                    {
                        return _userPayroll.Remove(item);
                    });
                }
                // An audit entry is added for every item, whatever the delete returned. It records
                // only the date part of the clock-in and clock-out times.
                PayrollAuditLog log = new PayrollAuditLog
                {
                    Action = "Remove Employee Attendance",
                    ActionedBy = Settings.Default.username,
                    ActionResult = "Attendance for " + item.username + ", in: " + (item.clockintime.HasValue ? item.clockintime.Value.Date.ToString() : string.Empty) + " out:" + (item.clockouttime.HasValue ? item.clockouttime.Value.Date.ToString() : string.Empty) + " Removed",
                    DateChanged = DateTime.Now
                };
                logic.AddPayrollLog(log);
                perc = Math.Ceiling((prog / tot) * 100);
                removeAttendanceWorker.ReportProgress((int)perc);
                prog++;
            }
        }

        private void dgUserPayrollDet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // gPayrollLog is first set to an empty record, so when nothing is selected, or the
                // lookup throws, it does not keep the previous row. Errors are written to the log
                // at Info level.
                gPayrollLog = new userPayroll();
                UserPayrollView selected = (UserPayrollView)dgUserPayrollDet.SelectedItem;
                if (selected == null) return;
                gPayrollLog = logic.getUserPayroll(selected.userpayrollid);
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(LogLevel.Info, "Method: dgUserPayrollDet_SelectionChanged Exception: " + ex.Message + " Inner: " + ex.InnerException);
            }
        }

        List<userPayrollSummary> deleteSummaryList;
        /// <summary>
        /// Removes processed payslips after a Yes confirmation. It takes the highlighted summary
        /// rows, or the ticked rows of payrollSummaryCollection when the button text contains
        /// "Selected". The work then runs on deleteSummaryWorker.
        /// </summary>
        private void btnRemSummary_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button b = sender as Button;
                if (CMessage.Show("Are you sure?", "Remove process payslip", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
                {
                    deleteSummaryList = dgUserPayrollSum.SelectedItems.Cast<userPayrollSummary>().ToList();
                    if (b.Content.ToString().Contains("Selected"))
                        deleteSummaryList = payrollSummaryCollection.Where(d => d.IsSelected).ToList();
                    deleteSummaryWorker = new BackgroundWorker();
                    deleteSummaryWorker.DoWork += DeleteSummaryWorker_DoWork;
                    deleteSummaryWorker.ProgressChanged += DeleteSummaryWorker_ProgressChanged;
                    deleteSummaryWorker.RunWorkerCompleted += DeleteSummaryWorker_RunWorkerCompleted;
                    deleteSummaryWorker.WorkerReportsProgress = true;
                    deleteSummaryWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {

            }

        }
        private void DeleteSummaryWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CMessage.Show("Payslips removed");
        }

        private void DeleteSummaryWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Removes each payslip in turn on the worker thread. The UI collection _payrollSummary is
        /// changed only through the Dispatcher.
        /// </summary>
        private void DeleteSummaryWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            deleteSummaryList.ForEachIn(sel =>
            {
                deleteProcessedPayroll(sel);
                Dispatcher.Invoke(() =>
                {
                    return _payrollSummary.Remove(sel);
                });
            });

        }

        /// <summary>
        /// Clears the date, department and search filters of the summary tab. gSender is "reset"
        /// while the fields are cleared and is set back to "date" at the end.
        /// </summary>
        private void btnSummaryClear_Click(object sender, RoutedEventArgs e)
        {
            gSender = "reset";
            txtPayStart3.Text = string.Empty;
            txtPayEnd3.Text = string.Empty;
            txtPayStart3.IsEnabled = true;
            txtPayEnd3.IsEnabled = true;
            cbprDepartmentSelected.Items.Clear();
            cbprDepartment3.SelectedIndex = -1;
            txtprSearch3.Clear();
            gSender = "date";
        }
    }
}
