/*
 * Handles the actions behind a payroll window: clearing search filters, approving payroll logs,
 * editing a user's payment lines with audit entries, saving thresholds, and building and printing
 * RDLC reports. Printing runs in a fixed order: printReport renders a LocalReport to EMF pages,
 * and CreateStream gives each page its own stream in m_streams. Print then attaches PrintPage,
 * which draws one stream per page and advances m_currentPageIndex until the streams run out.
 * Payment edits change gUserPayment in memory and then call updatePayroll. btnSumPayrollRep picks
 * its report data from a selected summary row, a date range or the whole company, then picks an
 * embedded report file by matching text in the chosen report type.
 */
using Selsanex.Core.Extensions;
using NorraZo;
using MahApps.Metro.Controls;
using NLog;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using Selsanex.Database.Db;
using Selsanex.Database;
using Selsanex.Logic;
using Selsanex.Database.Properties;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        private void btnLogReset_Click(object sender, RoutedEventArgs e)
        {

            // Any exception in the reset is swallowed, so a failure leaves the controls partly
            // cleared without any message.
            try
            {
                // reset search on normal view
                if (grpAddWrk.IsVisible)
                {
                    // In the add-work view, the reset only restores the full user list to the
                    // grid, or clears the grid when there are no users.
                    dgUserWork.ItemsSource = gAllUsers.Count() > 0 ? gAllUsers : null;
                }
                else
                {
                    // gSender holds "reset" while the filter controls are cleared, so their change
                    // events fire while this flag is set, and it returns to "done" afterwards.
                    gSender = "reset";
                    txtPayStart2.Text = string.Empty;
                    txtPayEnd2.Text = string.Empty;
                    // Both date boxes are re-enabled, so a new pay range can be typed after the
                    // reset.
                    txtPayEnd2.IsEnabled = true;
                    txtPayStart2.IsEnabled = true;

                    cbprDepartment2.SelectedIndex = -1;
                    txtprSearch2.Clear();
                    gSender = "done";

                    // Clearing the collection empties the payroll log grid until a new search
                    // fills it.
                    userPayrollCollection.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnPRPrintAll_Click(object sender, RoutedEventArgs e)
        {
            // Summaries for the current period and company are cut down to the users checked in
            // the selection list, then printed in last-name order. For example, with summaries for
            // users 1, 2 and 3 and only 2 and 3 checked, two advices print, sorted by last name.
            var payrollSummaryList = logic.getUserPayrollSummary(gPeriodStart, gPeriodEnd, gCompany.CompanyId);
            var selected = getSelectedList(true).Select(s => s.userid);
            payrollSummaryList = payrollSummaryList.Where(s => selected.Contains(s.userid)).ToList();
            printAllAdvice(payrollSummaryList.OrderBy(s => s.lastname).ToList());
        }

        private void btnLogTimeApprove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The log is saved first, then the same values are copied onto its row in
                // userPayrollCollection, so the grid matches what was stored. Both lookups find
                // that row by userpayrollid.
                gPayrollLog.approved = "Yes";
                gPayrollLog.modifiedBy = Settings.Default.username;
                logic.createUpdateUserPayroll(gPayrollLog);
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().approved = gPayrollLog.approved;
                userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault().modifiedBy = gPayrollLog.modifiedBy;
            }
            catch (Exception)
            {

            }
        }

        private void btnLogTimeDisApprove_Click(object sender, RoutedEventArgs e)
        {
            // This mirrors the approve handler with "No", but has no try block, so a failure in
            // the save call is not caught here.
            gPayrollLog.approved = "No";
            gPayrollLog.modifiedBy = Settings.Default.username;
            logic.createUpdateUserPayroll(gPayrollLog);
            // A log that is not in the grid collection has nothing there to update.
            var listed = userPayrollCollection.Where(s => s.userpayrollid == gPayrollLog.userpayrollid).FirstOrDefault();
            if (listed != null)
            {
                listed.approved = gPayrollLog.approved;
                listed.modifiedBy = gPayrollLog.modifiedBy;
            }
        }

        //method to convert report to stream for printing on report viewer

        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            // ReportViewer calls this once for each rendered page, so m_streams ends up holding
            // the pages in order and a page's index equals its stream index.
            Stream stream = new MemoryStream();
            m_streams.Add(stream);
            return stream;
        }

        private void printReport(LocalReport report, PrintDocument printDoc)
        {
            try
            {
                // m_streams is replaced before rendering, so pages from an earlier print job are
                // not printed again.
                m_streams = new List<Stream>();
                Warning[] warnings;

                report.Render("Image",
                    getDefaultPrint(),
                    CreateStream, out warnings);

                // Rendering leaves each stream positioned at its end, so every one is rewound so
                // that PrintPage can read a whole metafile from it.
                foreach (Stream stream in m_streams)
                    stream.Position = 0;

                try
                {
                    // Print failures are logged on their own, apart from rendering failures. Both
                    // are logged at Info level and are not shown to the user.
                    Print(printDoc);
                }
                catch (Exception ex)
                {
                    NLog.Logger logger = logic.getLog();
                    logger.Log(LogLevel.Info, "Method: PrintReport Exception: " + ex.Message);
                }

            }
            catch (Exception ex)
            {
                NLog.Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: printReport Exception: " + ex.Message);
            }


        }

        /// <summary>
        /// handles printing of report 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            try
            {
                // The current page's EMF stream becomes a Metafile, and m_currentPageIndex picks
                // which page is drawn.
                System.Drawing.Imaging.Metafile pageImage = new
                    System.Drawing.Imaging.Metafile(m_streams[m_currentPageIndex]);

                // The page image is drawn into this fixed rectangle, which starts left of and
                // above the printable origin, whatever the paper size.
                Rectangle adjustedRect = new Rectangle(
                    -35,
                    -25,
                    850,
                    300);

                // Draw a white background for the report
                ev.Graphics.FillRectangle(Brushes.White, adjustedRect);

                // Draw the report content
                ev.Graphics.DrawImage(pageImage, adjustedRect);

                // Printing goes on while streams are left. For example, with two streams, the
                // first call sets the index to 1 and HasMorePages to true, and the second sets it
                // to 2 and HasMorePages to false.
                m_currentPageIndex++;
                ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
            }
            catch (Exception ex)
            {
                NLog.Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: PrintPage Exception: " + ex.Message);
            }
        }

        private void Print(PrintDocument printDoc)
        {
            try
            {
                // Both checks throw into the catch below, so an empty render or a missing printer
                // ends in a log entry rather than an error for the caller.
                if (m_streams == null || m_streams.Count == 0)
                    throw new Exception("Error: no stream to print.");
                if (!printDoc.PrinterSettings.IsValid)
                {
                    throw new Exception("Error: cannot find the default printer.");
                }
                else
                {
                    // The handler is attached just before printing, and the page index is reset to
                    // 0 so PrintPage starts at the first stream.
                    printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
                    m_currentPageIndex = 0;
                    printDoc.Print();
                }
            }
            catch (Exception ex)
            {
                NLog.Logger logger = logic.getLog();
                logger.Log(LogLevel.Info, "Method: Print Exception: " + ex.Message);
            }
        }

        public string getDefaultPrint()
        {
            // Device info for the "Image" renderer: EMF output on a page 8.5 inches wide and 4
            // inches tall, with small margins, which sets how many pages reach CreateStream.
            string deviceInfo =
                      @"<DeviceInfo>
                <OutputFormat>EMF</OutputFormat>
                <PageWidth>8.5in</PageWidth>
                <PageHeight>4in</PageHeight>
                <MarginTop>0.1in</MarginTop>
                <MarginLeft>0.2in</MarginLeft>
                <MarginRight>0.2in</MarginRight>
                <MarginBottom>0.1in</MarginBottom>
            </DeviceInfo>";
            return deviceInfo;
        }
        /// <summary>
        /// Handles view of detailed payroll reports
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSumPayroll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no summary row selected, ps is null and the exception ends in the empty
                // catch, so the detail popup does not open.
                payrollSummary ps = (payrollSummary)dgPayrollSum.SelectedItem;
                updatePayrollSummaryGrid(ps.payrollStart, ps.payrollEnd);
                tbSummary.IsOpen = true;
            }
            catch (Exception)
            {
            }
        }
        public void updateSummaryStats()
        {
            //payroll summary
            txtTotalPay.Content = payrollSummaryCollection.Cast<userPayrollSummary>().Sum(ss => ss.netPay).FormatDPText();
            txtAvgHrs.Content = payrollSummaryCollection.Cast<userPayrollSummary>().Sum(ss => ss.grossPay).FormatDPText();
            txtCount.Content = payrollSummaryCollection.Cast<userPayrollSummary>().Count();
        }

        public List<payrollPayment> gPayrollPayments
        {
            get => _gPayrollPayments;

            set
            {
                // A value that Object.Equals finds equal to the current one is ignored, and no
                // change notification is raised.
                if (Equals(_gPayrollPayments, value))
                {
                    return;
                }

                _gPayrollPayments = value;
                OnPropertyChanged(nameof(gPayrollPayments));
            }
        }

        private void btnprNewPmnt_Click(object sender, RoutedEventArgs e)
        {
            // A new payment object replaces the current one, and the entry boxes go back to blank
            // text and a zero amount.
            gPayrollPayment = new payrollPayment();
            txtPmntDesc.Clear();
            txtPmntAmt.Text = "0.00";
        }

        private void btnPmtRem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                userPayrollPayment ups = (userPayrollPayment)dgUserPmt.SelectedItem;
                if (ups == null) return;

                // "Base Pay" is never removed. Only rows with an ID above zero are deleted from
                // the database; others exist only in the list. An audit entry is written either
                // way.
                if (ups.Description != "Base Pay")
                {
                    // The row leaves the in-memory list before the database delete, so the grid
                    // loses it even if the delete then throws and the empty catch swallows the
                    // error.
                    gUserPayment.Remove(ups);
                    if (ups.ID > 0) logic.deletePayrollPayment(ups);
                    PayrollAuditLog p = new PayrollAuditLog();
                    p.Action = "Remove Payment";
                    p.ActionedBy = Settings.Default.username;
                    p.ActionResult = "Payment " + ups.Description + ", amount: " + ups.Amount + " for " + gUserPayroll.username;
                    p.PayrollPeriod = gUserPayroll.dateStart + " to " + gUserPayroll.dateEnd;
                    p.DateChanged = DateTime.Now;
                    logic.AddPayrollLog(p);
                }

                // updatePayroll runs even when the row was "Base Pay" and nothing was removed.
                updatePayroll();
            }
            catch (Exception)
            {

            }
        }

        private void btnPmtUpd_Click(object sender, RoutedEventArgs e)
        {
            userPayrollPayment ups = (userPayrollPayment)dgUserPmt.SelectedItem;
            if (ups == null) return;

            // Only payment lines other than "Base Pay", "Overtime" and "Bonus" can be edited.
            if (ups.Description != "Base Pay" && ups.Description != "Overtime" && ups.Description != "Bonus")
            {
                // The amount is read before the row leaves the list; the old one is kept for the
                // audit text.
                decimal amount;
                // Text that does not parse leaves the row unchanged and returns before
                // updatePayroll. For example, "150.5" over an old amount of 100 is logged as
                // "from: 100 to: 150.5".
                if (!decimal.TryParse(txtPmtAmount.Text, out amount))
                {
                    CMessage.Show("Please enter a valid amount");
                    return;
                }
                decimal? old = ups.Amount;
                gUserPayment.Remove(ups);
                ups.Amount = amount;
                // The same object is added back with its new amount, so gUserPayment keeps one
                // entry for it.
                gUserPayment.Add(ups);
                PayrollAuditLog p = new PayrollAuditLog();
                p.Action = "Update Payment";
                p.ActionedBy = Settings.Default.username;
                p.ActionResult = "Payment " + ups.Description + ", from: " + old + " to: " + ups.Amount + " for " + gUserPayroll.username;
                p.PayrollPeriod = gUserPayroll.dateStart + " to " + gUserPayroll.dateEnd;
                p.DateChanged = DateTime.Now;
                logic.AddPayrollLog(p);
            }
            else
            {
                CMessage.Show("Modifying not allowed for 'Base Pay', 'Overtime' & 'Bonus'", "Cannot Modify");
            }

            // The payroll is recalculated after an edit, and also after the refusal message for
            // the protected lines.
            updatePayroll();
        }

        private void btnPmtAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // decimal.Parse throws on amount text it cannot read, and the empty catch then
                // drops the new line without any message. Neither the database nor the audit log
                // is written here; the line only joins gUserPayment.
                gUserPayment.Add(new userPayrollPayment
                {
                    Description = txtPmtReason.Text,
                    Amount = decimal.Parse(txtPmtAmount.Text),
                    userId = gUserPayroll.userid,
                    periodStart = gPeriodStart.FormatDateCode(),
                    periodEnd = gPeriodEnd.FormatDateCode(),
                    TaxExempt = cbTaxablePay.IsChecked.Value
                });

                updatePayroll();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Base Pay, Overtime and Bonus are not copied into the edit boxes, which keep their
        /// previous values.
        /// </summary>
        private void dgUserPmt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When no row is selected the handler does nothing, so the edit boxes keep
                // whatever they held.
                userPayrollPayment ups = (userPayrollPayment)dgUserPmt.SelectedItem;
                if (ups != null)
                    if (ups.Description != "Base Pay" && ups.Description != "Overtime" && ups.Description != "Bonus")
                    {
                        // The amount is shown through FormatDP, so the text can later go back
                        // through decimal.TryParse in the update handler.
                        txtPmtAmount.Text = ups.Amount.FormatDP();
                        txtPmtReason.Text = ups.Description;
                    }
            }
            catch (Exception)
            {

            }
        }

        private void btnNewThresh_Click(object sender, RoutedEventArgs e)
        {
            // A new threshold has no saved ID, so the delete handler ignores it until it has been
            // saved.
            gThreshold = new payrollThreshold { };
        }

        private void btnDelThresh_Click(object sender, RoutedEventArgs e)
        {
            // Only a threshold with an ID above zero is deleted, and the threshold list is
            // reloaded afterwards.
            if (gThreshold != null && gThreshold.ID > 0)
            {
                logic.deletePayrollThreshold(gThreshold);
                updateThreshold();
            }
        }

        public payrollThreshold gThreshold
        {
            get => _gThreshold;

            set
            {
                if (Equals(_gThreshold, value))
                {
                    return;
                }

                _gThreshold = value;
                OnPropertyChanged(nameof(gThreshold));
            }
        }

        public ObservableCollection<userDeduction> GUserDeduction
        {
            get => gUserDeduction;

            set
            {
                if (Equals(gUserDeduction, value))
                {
                    return;
                }

                gUserDeduction = value;
                // A change notification is raised for UserDeductionCollection too, so anything
                // bound to it reads it again when the backing collection is replaced.
                OnPropertyChanged(nameof(UserDeductionCollection));
                OnPropertyChanged(nameof(GUserDeduction));
            }
        }

        private void btnSaveThresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected in cbThreshDesc, this throws and the general catch shows
                // its error message before anything is saved.
                string desc = cbThreshDesc.SelectedItem.ToString();
                if (gThreshold == null) gThreshold = new payrollThreshold();
                // The threshold is always stamped with the current calendar year, whatever year it
                // had before.
                gThreshold.Year = DateTime.Now.Year;
                gThreshold.Period = desc;
                gThreshold.CalculatedBy = cbPrPaidBy.SelectionBoxItem.ToString();
                // A null or unchecked box both count as false for excludeWeekends.
                gThreshold.excludeWeekends = cbPrExcludeWeekends.IsChecked == true;
                logic.createUpdateThreshold(gThreshold, gCompany);
                updateThreshold();
            }
            catch (FormatException)
            {
                CMessage.Show("Incorrect format entered for amount or days");
            }
            catch (Exception)
            {
                CMessage.Show("Error occurred" + Environment.NewLine + "Please recheck and try again");
            }
        }

        private void btnSumPayrollRef_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves more than one button. Only a button whose content is "CLEAR"
            // empties the date and processed filters before the summary view is reloaded.
            Button b = sender as Button;
            if (b.Content.ToString() == "CLEAR")
            {
                txtPayAllStart.SelectedDate = null;
                txtPayAllEnd.SelectedDate = null;
                cbThresholdProcessed.SelectedIndex = -1;
            }
            getPayrollSummaryView();
        }

        private void btnSumPayrollRep_Click(object sender, RoutedEventArgs e)
        {
            string url = Settings.Default.DefaultString;

            // The old data sources are cleared and the viewer is reset, so sources from an earlier
            // report do not stay attached to the new one.
            if (payrollRep.LocalReport.DataSources.Count > 0) payrollRep.LocalReport.DataSources.Clear();

            payrollRep.Reset();
            // The names given to the two data sources are the dataset names the report files bind
            // to by name. Both sources are added for every report type.
            ReportDataSource source = new ReportDataSource
            {
                Name = "DataSetPayroll"
            };
            ReportDataSource sourcecompany = new ReportDataSource
            {
                Name = "DataSetCompany"
            };

            List<Company> cpny = new List<Company>() { gCompany };
            sourcecompany.Value = cpny;

            // Three report types read PayrollReportView rows; every other type reads payrollview
            // rows.
            if (!cbReportType.SelectionBoxItem.ToString().Contains("ALL DEDUCTIONS REPORT")
                && !cbReportType.SelectionBoxItem.ToString().Contains("PAY OPTION BREAKDOWN")
                && !cbReportType.SelectionBoxItem.ToString().Contains("PAYROLL BY DEPARTMENT"))
            {

                // add details to reportview dataset
                List<payrollview> pv = new List<payrollview>();
                // Data comes from the single selected summary row's period (flag false) if there
                // is one, else from both picked dates (flag true), else from the whole company.
                if (dgPayrollSum.SelectedItems.Count == 1)
                {
                    payrollSummary ps = (payrollSummary)dgPayrollSum.SelectedItem;
                    pv = logic.getPayrollView(ps.payrollStart, ps.payrollEnd, gCompany, false);

                    if (cbReportType.SelectionBoxItem.ToString().Contains("DEFAULT"))
                    {
                        List<PayrollDeductionsView> uPd = logic.getUserPayrollDeductions(ps.payrollStart, ps.payrollEnd, gCompany);

                        ReportDataSource sourcededuction = new ReportDataSource
                        {
                            Name = "DataSetDeduction",
                            Value = uPd
                        };
                        payrollRep.LocalReport.DataSources.Add(sourcededuction);

                        ReportDataSource sourceded1 = new ReportDataSource
                        {
                            Name = "DataSetDeduction1",
                            Value = uPd.Where(d => d.balance >= 0).ToList()
                        };
                        payrollRep.LocalReport.DataSources.Add(sourceded1);
                    }

                }
                else if (txtPayAllStart.SelectedDate.HasValue && txtPayAllEnd.SelectedDate.HasValue)
                {
                    DateTime ps = txtPayAllStart.SelectedDate.Value.Date;
                    DateTime pe = txtPayAllEnd.SelectedDate.Value.Date;
                    pv = logic.getPayrollView(ps, pe, gCompany, true);

                    if (cbReportType.SelectionBoxItem.ToString().Contains("P24"))
                    {
                        string name = cbStaffReport.SelectedItem as string;
                        UserList staff = UsersCollection.Where(s => s.Name == name).FirstOrDefault();
                        // When no staff name matches, the P24 data is not narrowed and keeps every
                        // user in the range.
                        if (staff != null)
                        {
                            pv = pv.Where(s => s.userid == staff.UserId).ToList();
                        }
                    }

                    if (cbReportType.SelectionBoxItem.ToString().Contains("DEFAULT"))
                    {
                        List<PayrollDeductionsView> uPd = logic.getUserPayrollDeductions(ps, pe, gCompany);

                        ReportDataSource sourcededuction = new ReportDataSource
                        {
                            Name = "DataSetDeduction",
                            Value = uPd
                        };
                        payrollRep.LocalReport.DataSources.Add(sourcededuction);

                        ReportDataSource sourceded1 = new ReportDataSource
                        {
                            Name = "DataSetDeduction1",
                            Value = uPd.Where(d => d.balance >= 0).ToList()
                        };
                        payrollRep.LocalReport.DataSources.Add(sourceded1);
                    }
                }
                else
                    pv = logic.getPayrollView(gCompany);


                // With statutory-only checked, rows are kept when the sum of their five statutory
                // amounts is above zero, and nulls count as zero. For example, NIS 12.5 with the
                // rest null gives 12.5 and is kept, while all nulls give 0 and the row is dropped.
                source.Value = cbStaturyOnly.IsChecked == true ? pv.Where(s =>
                (s.ED__Tax ?? 0) +
                (s.HEART ?? 0) +
                (s.Income_Tax ?? 0) +
                (s.NHT ?? 0) +
                (s.NIS ?? 0) > 0
                ).ToList() : pv;
            }
            else
            {
                List<PayrollReportView> prow = new List<PayrollReportView>();
                // Uses the same three-way choice of data source as the other report branch, here
                // through getPayrollReport.
                if (dgPayrollSum.SelectedItems.Count == 1)
                {
                    payrollSummary ps = (payrollSummary)dgPayrollSum.SelectedItem;
                    prow = logic.getPayrollReport(ps.payrollStart, ps.payrollEnd, gCompany, false);
                }
                else if (txtPayAllStart.SelectedDate.HasValue && txtPayAllEnd.SelectedDate.HasValue)
                {
                    var sm = dgPayrollSum.Items.Cast<payrollSummary>().ToList();

                    DateTime ps = txtPayAllStart.SelectedDate.Value.Date;
                    DateTime pe = txtPayAllEnd.SelectedDate.Value.Date;
                    prow = logic.getPayrollReport(ps, pe, gCompany, true);
                }
                else
                    prow = logic.getPayrollReport(gCompany);

                if (cbReportType.SelectionBoxItem.ToString().Contains("PAY OPTION BREAKDOWN"))
                {
                    // Only the pay-option columns are copied, and rows with the same values are
                    // kept once, so the deduction fields play no part in the result.
                    prow = prow.Select(s => new Database.Db.PayrollReportView
                    {
                        userid = s.userid,
                        username = s.username,
                        firstname = s.firstname,
                        lastname = s.lastname,
                        trn = s.trn,
                        SalaryOption = s.SalaryOption,
                        netpay = s.netpay,
                        grosspay = s.grosspay,
                        dateStart = s.dateStart,
                        dateEnd = s.dateEnd,
                        periodNet = s.periodNet
                    }).GroupBy(s => new { s.userid, s.username, s.firstname, s.lastname, s.trn, s.SalaryOption, s.netpay, s.grosspay, s.dateStart, s.dateEnd, s.periodNet })
                    .Select(g => g.First()).ToList();
                    source.Value = prow;
                }
                else
                {
                    if (cbReportType.SelectionBoxItem.ToString().Contains("ALL DEDUCTIONS REPORT"))
                    {
                        // Only rows with a negative deductionid and a non-blank description are
                        // kept, and each description is trimmed and upper-cased. For example, "
                        // nis " becomes "NIS", so equal names group together in the report.
                        var all_ded = prow.Where(d => d.deductionid < 0 && !string.IsNullOrWhiteSpace(d.deductionDesc)).ToList();
                        all_ded.ForEachIn(d => d.deductionDesc = d.deductionDesc.Trim().ToUpper());
                        source.Value = all_ded;
                    }
                    else
                        source.Value = prow;
                }
            }
            // The payroll and company sources are added after any deduction sources, so the
            // DEFAULT report gets all four.
            payrollRep.LocalReport.DataSources.Add(source);
            payrollRep.LocalReport.DataSources.Add(sourcecompany);

            //Paths to the report file used to generate the report. 
            if (cbReportType.SelectionBoxItem.ToString().Contains("MONTHLY"))
            {
                if (cbReportType.SelectionBoxItem.ToString().Contains("S01"))
                    payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.S01_Schedule_Template.rdlc";
                else
                    payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll Report Monthly.rdlc";
            }
            else
            if (cbReportType.SelectionBoxItem.ToString().Contains("YEARLY"))
            {
                if (cbReportType.SelectionBoxItem.ToString().Contains("S02"))
                    payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.S02_Schedule_Template.rdlc";
                else
                    payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll Report Yearly.rdlc";
            }
            else
            if (cbReportType.SelectionBoxItem.ToString().Contains("ALL DEDUCTIONS REPORT"))
                payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll Deductions.rdlc";
            else
            if (cbReportType.SelectionBoxItem.ToString().Contains("PAY OPTION BREAKDOWN"))
                payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll by Salary.rdlc";
            else
            if (cbReportType.SelectionBoxItem.ToString().Contains("PAYROLL BY DEPARTMENT"))
                payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll by Department.rdlc";
            else
            if (cbReportType.SelectionBoxItem.ToString().Contains("P24"))
            {
                payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll Report P24.rdlc";
            }
            else
            {
                payrollRep.LocalReport.ReportEmbeddedResource = "Selsanex.CloudPayroll.Reports.Payroll Report.rdlc";
            }

            // The report is refreshed with the new sources and file, and then its popup is opened.
            payrollRep.RefreshReport();
            tbPayrollRep.IsOpen = true;
        }
    }
}
