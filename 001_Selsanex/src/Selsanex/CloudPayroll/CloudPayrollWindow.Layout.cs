using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// CloudPayrollWindow layout: places the controls of windowsCallback in the window, in place of
    /// the missing CloudPayrollWindow.xaml. Column order, captions, names and combo items are the
    /// ones the code behind reads.
    /// </summary>
    public partial class CloudPayrollWindow
    {
        /// <summary>
        /// Headers of the six time-sheet report items made in InitializeComponent; btnLogTimeReport_Click
        /// picks the report by header.
        /// </summary>
        private static readonly string[] LogReportHeaders = { "View", "Extended", "Summary", "Employee Task Breakdown", "ETime Attendance by Service", "ETime Attendance by Location" };

        /// <summary>
        /// The Reports menu holds the six report items by header and sits last in the attendance
        /// log menu.
        /// </summary>
        private readonly MenuItem mnLogReports = new MenuItem { Header = "Reports" };
        /// <summary>
        /// Holds only the attendance device item, and is placed in the attendance log menu.
        /// </summary>
        private readonly MenuItem mnDevices = new MenuItem { Header = "Devices" };

        private void BuildLayout()
        {
            // Names the handlers compare against.
            cbPayrollThreshold.Name = nameof(cbPayrollThreshold);
            cbPayrollThreshold2.Name = nameof(cbPayrollThreshold2);
            btnAddWrk.Name = nameof(btnAddWrk);
            btnAddTaskWrk.Name = nameof(btnAddTaskWrk);
            btnAbsense.Name = nameof(btnAbsense);
            btnNewDepartment.Name = nameof(btnNewDepartment);
            btnNewTaskDepartment.Name = nameof(btnNewTaskDepartment);

            // Menu
            Add(mMenu, Head(mnProcessPayroll, "Process Payroll"), Head(mnAttendanceLogs, "Attendance Logs"), Head(mPayrollDepartment, "Departments"),
                Head(mnEmployees, "Employees"), Head(mnDeduction, "Deductions"), Head(mnPayrollSetting, "Settings"));

            // Main screen: processed payrolls and reports
            Add(cbReportType, "DEFAULT", "MONTHLY", "MONTHLY S01", "YEARLY", "YEARLY S02", "ALL DEDUCTIONS REPORT", "PAY OPTION BREAKDOWN", "PAYROLL BY DEPARTMENT", "P24");
            // The first entry, "DEFAULT", is selected on open, so a report type is never
            // unselected at start.
            cbReportType.SelectedIndex = 0;
            // The staff label and combo start collapsed and take no room in the report row until
            // shown.
            lblStaffReport.Visibility = cbStaffReport.Visibility = Visibility.Collapsed;
            // nameof keeps these paths in step when a member is renamed. They are still resolved
            // against the DataContext at run time, so they work only while it exposes members with
            // these exact names.
            Cap(grpPrReport_Copy, Stack(Lbl("Tax Liability"), Bind(new TextBlock(), TextBlock.TextProperty, nameof(TotalTaxLiability)),
                Bind(new DataGrid { IsReadOnly = true, MaxHeight = 160 }, ItemsControl.ItemsSourceProperty, nameof(gTaxBreakdown))));
            // The property after the dot is matched by exact name, lowercase "description"
            // included. A mismatch only blanks the text and gives no compile error.
            Cap(grpPrReport_Copy1, Stack(Lbl("Average Employee Cost"), Bind(new TextBlock(), TextBlock.TextProperty, nameof(TotalEmployeeCost)),
                Lbl("Top Department"), Bind(new TextBlock(), TextBlock.TextProperty, nameof(gMaxDepartment) + ".description"),
                Bind(new DataGrid { IsReadOnly = true, MaxHeight = 160 }, ItemsControl.ItemsSourceProperty, nameof(gPaymentBreakdown))));
            grdAllPayroll.Children.Add(Dock(Side(Table(dgPayrollSum, null, Col("Start", "payrollStart"), Col("End", "payrollEnd"), Col("Cycle", "PayrollCycle"), Col("Gross", "grossPay"), Col("Net", "netPay")),
                    Table(dgPayrollDet, null)),
                Row(Cap(lblprStart2_Copy, "Start"), txtPayAllStart, Cap(lblprEnd2_Copy1, "End"), txtPayAllEnd, Lbl("Cycle"), Shows(cbThresholdProcessed, "PeriodPaidBy"),
                    Cap(btnSumPayrollRef, "REFRESH"), Cap(btnSumPayrollRef_Copy, "CLEAR"), Cap(btnSumPayroll, "DETAILS")),
                Row(Lbl("Report"), cbReportType, Cap(cbStaturyOnly, "Statutory Only"), Cap(lblStaffReport, "Staff"), cbStaffReport, Cap(btnSumPayrollRep_Copy, "REPORT")),
                Row(grpPrReport_Copy, grpPrReport_Copy1)));
            // Must come after the Table call, because Table switches AutoGenerateColumns off;
            // moved above it, the detail grid would show no columns at all.
            dgPayrollDet.AutoGenerateColumns = true;

            // Summary
            cbprDepartmentSelected.DisplayMemberPath = "Department";
            cbprDepartmentSelected.MaxHeight = 60;
            // Salary is the upload type chosen on open.
            cbBankUploadTypeSalary.IsChecked = true;
            // Keeps the selected upload type in step with the current item of the bound list's
            // collection view.
            cbBankUpload.IsSynchronizedWithCurrentItem = true;
            Win(tbSummary, "Processed Payroll", Dock(Table(dgUserPayrollSum, nameof(payrollSummaryCollection), Check(HeaderCheck("dgCheckBoxSum", dgCheckBox_Click), "IsSelected"),
                    Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname"), Col("Cycle", "PayrollCycle"), Col("Total Hours", "totalHours"),
                    Col("Gross", "grossPay"), Col("Net", "netPay"), Col("Paid", "PaymentGenerated"), Col("Generated", "generatedDate")),
                Cap(lblSummary, "PAYROLL SUMMARY"),
                Row(Lbl("Cycle"), Shows(cbPayrollThreshold1, "PeriodPaidBy"), Cap(lblprStart3, "Start"), txtPayStart3, Cap(lblprEnd3, "End"), txtPayEnd3,
                    Lbl("Search"), txtprSearch3, Cap(btnSummaryClear, "CLEAR")),
                Row(Lbl("Department"), Source(cbprDepartment3, "Department", nameof(payrollCollection)), cbprDepartmentSelected, Cap(btnRemSelDepartment, "REMOVE"),
                    Lbl("Status"), Add(cbProcessedPaid, "Paid", "Unpaid"), Cap(cbProcessedMultiple, "Multiple")),
                Row(Cap(cbBankUploadTypeSalary, "Salary"), Cap(cbBankUploadTypeDeduction, "Deductions"), Source(cbBankUpload, null, nameof(bankUploadList)),
                    Cap(btnSummaryBankUpload, "BANK UPLOAD"), Cap(btnSumPrint, "PRINT"), Btn("VIEW", btnSumDetails_Click), Btn("REPRINT", btnSumReprint_Click)),
                Row(Cap(lblprTotalPay, "Net Total"), txtTotalPay, Cap(lblAvgHrs, "Gross Total"), txtAvgHrs, Cap(lblCount, "Count"), txtCount)));

            // Attendance logs
            Add(mnDevices, Head(mnAttDevice, "Attendance Device"));
            Win(tbDetail, "Attendance Logs", Dock(Table(dgUserPayrollDet, nameof(userPayrollCollection), Check(HeaderCheck("dgCheckBoxDet", dgCheckBox_Click), "IsSelected"),
                    Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname"), Col("Department", "Department"), Col("Date", "dateid"),
                    Col("Worked On", "TaskDepartment"), Time("IN", "clockintime", "cbClockInTime"), Time("OUT", "clockouttime", "cbClockOutTime"), Col("Worked", "totalworked"),
                    Col("DED HRS", "HoursAdjusted", true), Col("TOTAL HRS", "TotalHours", true), Col("Approved", "approved"), Col("Tasks", "TaskWorked"), Col("Modified By", "modifiedBy")),
                Add(new Menu(), Head(btnAddWrk, "Add Workers"), Head(btnAddTaskWrk, "Add Task Work"), Head(btnAbsense, "Add Absence"), Head(btnSyncTimeLog, "Sync Time Log"), mnDevices, mnLogReports),
                Row(Lbl("Cycle"), Shows(cbPayrollThreshold2, "PeriodPaidBy"), Cap(lblprStart2, "Start"), txtPayStart2, Cap(lblprEnd2, "End"), txtPayEnd2, Cap(cbLogAutoFill, "Auto Fill")),
                Row(Cap(lblprDep2, "Department"), Source(cbprDepartment2, "Department", nameof(payrollCollection)), Cap(btnClearDepartment, "X"),
                    Cap(lblprDep2Task, "Task"), Source(cbprDepartmentTask, "Department", nameof(payrollTaskCollection)), Cap(btnClearTask, "X"), Lbl("Search"), txtprSearch2),
                Row(Cap(cbLogMissingClockIO, "Missing Clock In/Out"), Cap(cbLogExcludeWeekend, "Exclude Weekends"), Cap(cbLogMultiple, "Multiple"),
                    Cap(btnLogReset, "SEARCH"), Cap(btnLogReset_Copy, "RESET")),
                Row(Btn("CLOCK IN", btnLogAdjustClock_Click), Btn("CLOCK OUT", btnLogAdjustClock_Click), Btn("APPROVE", btnLogTimeApprove_Click),
                    Btn("DISAPPROVE", btnLogTimeDisApprove_Click), Btn("TASKS", btnTaskDetail_Click), cbProgress)));
            // Index 0 is the check-box column, because Table appends the columns in the order they
            // are passed. Reordering the columns above would hide a different one.
            dgUserPayrollDet.Columns[0].Visibility = Visibility.Hidden;
            // Fixed width, since inside a horizontal row this control would otherwise get only its
            // desired width.
            cbProgress.Width = 150;

            // Absence
            cbAbsenseReason.IsSynchronizedWithCurrentItem = true;
            Win(grpAddAbsense, "Add Absence", Dock(Table(dgUserWork2, nameof(usersCollection), Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname")),
                Row(Cap(lblWrSearch2, "Search"), txtWrSearch2, Lbl("Department"), Source(cbDepartmentAdd1, "Department", nameof(payrollCollection))),
                Row(Cap(lblWrSearch2_Copy, "From"), dpAbsenseStart, Lbl("To"), dpAbsenseEnd, Text(btnAddAbsence_Copy, "Reason"), Source(cbAbsenseReason, null, nameof(leave)),
                    Cap(btnAddAbsence, "ADD"))));

            // Attendance device
            Win(grpAttDevice, "Attendance Device", Dock(Table(dgAttDeviceLog, null, Col("User", "UserId"), Col("Device", "DeviceDescription"), Col("Time", "DataDateTime"), Col("Mode", "EnrollMode")),
                Row(Cap(lblWrSearch3, "IP Address"), Bind(txtAttDeviceIP, TextBox.TextProperty, nameof(gAttendanceDevice) + ".IPAddress"),
                    Cap(lblWrSearch3_Copy, "Description"), Bind(txtAttDevDescription, TextBox.TextProperty, nameof(gAttendanceDevice) + ".Description")),
                Row(Cap(btnAddAttDevice, "SAVE"), Cap(btnTestAttConn, "TEST"), Cap(btnAttDevUserUpload, "UPLOAD USERS"), Cap(btnAddLogUpload, "LOAD LOGS")),
                Table(dgAttDevice, nameof(AttendanceDeviceCollection), Col("IP Address", "IPAddress"), Col("Description", "Description"), Col("Port", "Port"))));
            // dgAttDevice is the last top-docked item, and the log grid fills what is left. The
            // cap stops a long device list from squeezing the log grid out.
            dgAttDevice.MaxHeight = 150;

            // Task work
            Win(grpAddTaskWrk, "Task Work", Dock(Side(Table(dgUserWork1, nameof(usersCollection), Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname")),
                    Table(dgUserWorkTask, nameof(gPayrollTask), Col("Task", "TaskDepartment"), Col("Date", "TaskDate"), Col("Amount", "TaskAmount", true))),
                Row(Cap(lblWrSearch1, "Search"), txtWrSearch1, Text(lblWrSearch1_Copy, "Task"), Shows(cbTaskDepartmentLog, "Department"), Lbl("Date"), dpTaskDate),
                Row(lsTaskTotal, Cap(btnTaskDelete, "DELETE"), Cap(btnAddTaskLog1, "SAVE"))));
            lsTaskTotal.MaxHeight = 80;
            // Must follow the Table call, which turns CanUserAddRows off for every grid; this is
            // the only grid here that lets the user add rows.
            dgUserWorkTask.CanUserAddRows = true;

            // Work
            Win(grpAddWrk, "Add Workers", Dock(Table(dgUserWork, nameof(usersCollection), Check(HeaderCheck("dgCheckBoxUser", dgCheckBox_Click), "IsSelected"),
                    Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname"), Col("Department", "Department")),
                Row(Cap(lblWrSearch, "Search"), txtWrSearch, Lbl("Department"), Source(cbDepartmentAdd, "Department", nameof(payrollCollection)), Cap(btnDepartmentClear, "CLEAR")),
                Row(Cap(btnAddUserWrk, "ADD"), Cap(btnAddTaskLog, "ADD TO LOG"))));

            // Time log
            Add(cbUploadType, "Standalone Biometric", "Selsanex Export", "ETime");
            // Opens with "Standalone Biometric" selected.
            cbUploadType.SelectedIndex = 0;
            Win(cwSyncTimeLog, "Sync Time Log", Stack(
                Row(Cap(dpSyncTimeLog1_Copy1, "From"), dpSyncTimeLog, Cap(dpSyncTimeLog1_Copy2, "To"), dpSyncTimeLogEnd, Cap(btnSyncTimeLog_Copy4, "SYNC")),
                Row(Cap(cbUpTimeLog, "Upload File"), Cap(dpSyncTimeLog1_Copy3, "Type"), cbUploadType),
                Row(txtUploadTimeLog, Cap(btnSyncTimeLog1, "BROWSE"), Cap(btnSyncTimeLog_Copy3, "UPLOAD")),
                Row(Lbl("Notes"), txtUploadTimeLog1)));
            Win(cwAddTime, "Adjust Clock", Row(Cap(txtInOutIndicate, "IN"), Lbl("Date"), dpInOutDate, Lbl("Time (HHmm)"), dpInOutTime, Cap(btnSyncTimeLog2, "UPDATE")));

            // Departments
            Win(tbPayrollDepartment, "Departments", Dock(Add(new TabControl(),
                    Cap(tbDepartments, Dock(Departments(dgPayroll, nameof(payrollCollection)),
                        Row(Cap(btnNewDepartment, "NEW"), Btn("EDIT", btnEditDep_Click), Btn("EMPLOYEES", btnAddEmployee_Click)))),
                    Cap(tbTasks, Dock(Departments(dgPayrollTask, nameof(payrollTaskCollection)),
                        Row(Cap(btnNewTaskDepartment, "NEW"), Btn("EDIT", btnEditDep_Click, "btnEditTaskDep"))))),
                Row(Lbl("Cycle"), Shows(cbThresholdDep, "PeriodPaidBy"), Cap(btnDepSearch, "LOAD"), Cap(lblprSearchDep, "Search"), txtprSearchDep)));
            // Cap set these tabs' content only; the tab captions have to be set as headers.
            tbDepartments.Header = "Departments";
            tbTasks.Header = "Tasks";

            // Both panels sit docked inside the employees window and stay collapsed until
            // something makes them visible.
            grpAddUserDepartment.Visibility = grpAddUserDepartmentEx.Visibility = Visibility.Collapsed;
            Win(grpAddUserDepartment, "Add Employee", Row(Text(lblprSearchDep_Copy1, "Employee"), txtEmployee, Cap(btnAddToDepartment, "ADD TO DEPARTMENT"), Cap(btnAddToDepartmentDone, "CLOSE")));
            // SelectedValue is the exemption's description text, the same member the combo shows.
            cbUDExemptions.SelectedValuePath = "description";
            Win(grpAddUserDepartmentEx, "Exemptions", Row(Lbl("Exemption"), Source(cbUDExemptions, "description", nameof(deductionCollection)), Cap(btnAddExemption, "ADD"),
                Cap(btnClearExemption, "CLEAR ALL"), Cap(btnAddExemptionCancel, "CLOSE")));
            // The user columns go through the nested user object, so each row's item must expose a
            // user member.
            Win(grpUserDepartment, "Department Employees", Dock(Table(dgUserDepartment, nameof(UserDepartmentCollection), Col("Username", "user.username"), Col("First Name", "user.firstname"),
                    Col("Last Name", "user.lastname"), Col("Regular", "regularhours", true), Col("Rate", "hourlyrate", true), Col("OT Rate", "overtimerate", true), Col("Bonus %", "bonusrate", true),
                    Col("Salary Option", "SalaryOption", true), Col("Bank", "bankName", true), Col("Account", "bankAccountNumber", true), Col("Exemptions", "Exemptions")),
                Row(Cap(lblprSearchDep_Copy, "Search"), txtUserDepSearch, Cap(btnUserDepSearch, "RELOAD"), Cap(btnAddUserDepartment, "ADD"), Cap(btnDelUserDepartment, "REMOVE"),
                    Cap(btnUserDepExemptions, "EXEMPTIONS")),
                grpAddUserDepartment, grpAddUserDepartmentEx));

            // SelectedValuePath makes SelectedValue the item's ID, which the Dep binding on
            // cbSetThreshold then writes to ThresholdId. "ID" and "Id" are spelled differently on
            // the two item types, and each must match its type's property name exactly.
            cbSetThreshold.SelectedValuePath = "ID";
            cbSetTaskType.SelectedValuePath = "Id";
            // Only cbSetSalaryBased2 is bound. "Rate Based" has no binding of its own: choosing it
            // clears Salary Based through the shared group, and that clearing writes false to
            // SalaryBased.
            cbSetSalaryBased1.GroupName = cbSetSalaryBased2.GroupName = "SalaryBased";
            // The hourly rate here and the salary box further on both bind
            // gPayrollDepartment.hourlyrate, so both edit the same field. Whichever is typed last
            // is what gets saved.
            Cap(cdRateBased, Stack(Row(Cap(lblSetRegHours, "Regular Hours"), Dep(txtSetRegHours, "regularhours")), Row(Cap(lblSetHrlyRate, "Hourly Rate"), Dep(txtSetHrlyRate, "hourlyrate")),
                Row(Cap(lblSetORate, "OT Rate"), Dep(txtSetORate, "overtimerate")), Row(Cap(lblSetBonRate, "Bonus %"), Dep(txtSetBonRate, "bonusrate"))));
            Cap(cdSalaryBased, Stack(Cap(lblSetHrlyRate_Copy1, "Salary Based"), Row(Cap(lblSetHrlyRate1, "Salary"), Dep(txtSetHrlyRate1, "hourlyrate"))));
            Win(grpPayrollDepartment, "Department", Stack(
                Row(Lbl("Department"), Dep(txtUserDep, "Department"), Lbl("Code"), Dep(txtUserDepCode, "DepartmentCode"), Cap(lblSetHrlyRate_Copy, "Cycle"),
                    Dep(Shows(cbSetThreshold, "PeriodPaidBy"), "ThresholdId", Selector.SelectedValueProperty)),
                Row(Bind(Cap(cbSetStatDeduc, "Statutory Deductions"), ToggleButton.IsCheckedProperty, nameof(HasDeductions)), Dep(Cap(cbSetIsTask, "Task Department"), "IsTaskDepartment", ToggleButton.IsCheckedProperty),
                    Dep(Shows(cbSetTaskType, "Description"), "TaskTypeId", Selector.SelectedValueProperty), Dep(Cap(cbSetExcludeFromBase, "Exclude From Base"), "ExcludeFromBase", ToggleButton.IsCheckedProperty)),
                Row(Cap(cbSetSalaryBased1, "Rate Based"), Dep(Cap(cbSetSalaryBased2, "Salary Based"), "SalaryBased", ToggleButton.IsCheckedProperty)),
                Row(cdRateBased, cdSalaryBased),
                Row(Cap(btnprNewDep, "NEW"), Cap(btnSetPRSave, "SAVE"), Cap(btnSetPRRemove, "REMOVE"))));

            // Payment / deduction settings: bound to PayrollSetupViewModel, the DataContext while this is open
            cbDedTypeDed.GroupName = cbDedTypeCon.GroupName = "DedType";
            cbSetEditPerc.GroupName = cbSetEditDol.GroupName = "DedCalc";
            // The paths in this window are plain strings, not nameof. They name members of the
            // settings view model, so they resolve only while that object is the DataContext.
            Win(cwPaymentDeduction, "Payroll Settings", Add(new TabControl(),
                new TabItem { Header = "Deductions", Content = Dock(Sel(Table(dgDeductions, "deductionCollection", Col("Description", "description"), Col("Type", "dedType"),
                        Col("Percentage", "percentage"), Col("Dollar", "dollar")), "SelectedPayrollDeduction"),
                    Row(Bind(Cap(cbDedTypeDed, "Employee Deduction"), ToggleButton.IsCheckedProperty, "IsEmployee"), Bind(Cap(cbDedTypeCon, "Employer Contribution"), ToggleButton.IsCheckedProperty, "IsEmployer"),
                        Bind(Cap(cbSetEditPerc, "Percentage"), ToggleButton.IsCheckedProperty, "IsPercentage"), Bind(Cap(cbSetEditDol, "Dollar"), ToggleButton.IsCheckedProperty, "IsDollar")),
                    Row(Lbl("Description"), Bind(txtprNewDed, TextBox.TextProperty, "SelectedPayrollDeduction.description"), Lbl("Amount"), Bind(txtDedPerc, TextBox.TextProperty, "deductionAmount"),
                        Cmd(Cap(btnprNewDed, "NEW"), "NewDeductionCommand"), Cmd(Cap(btnSetPRSave2, "SAVE"), "SaveDeductionCommand"), Cmd(Cap(btnprDelDed, "DELETE"), "DeleteDeductionCommand"))) },
                new TabItem { Header = "Payments", Content = Dock(Sel(Table(dgPayments, "paymentCollection", Col("Description", "Description"), Col("Amount", "Amount"), Col("Rate", "Rate")), "SelectedPayrollPayment"),
                    Row(Lbl("Cycle"), Sel(Source(cbPaymentThreshold, "PeriodPaidBy", "thresholdCollection"), "SelectedPayCycle"), Lbl("Description"), Bind(txtPmntDesc, TextBox.TextProperty, "SelectedPayrollPayment.Description"),
                        Lbl("Amount"), Bind(txtPmntAmt, TextBox.TextProperty, "PaymentAmount"), Bind(Cap(cbRateBasedPayrollPayment, "Rate Based"), ToggleButton.IsCheckedProperty, "RateBased")),
                    Row(Cmd(Cap(btnprNewPmnt, "NEW"), "NewPaymentCommand"), Cap(btnSavePmnt, "SAVE"), Cap(btnprDelPmnt, "DELETE"))) },
                new TabItem { Header = "Cycles", Content = Dock(Sel(Table(dgThreshold, "thresholdCollection", Col("Cycle", "PeriodPaidBy"), Col("Threshold", "Amount"), Col("Days", "DaysInPayroll"),
                        Col("Exclude Weekends", "excludeWeekends")), "SelectedThreshold"),
                    Row(Cap(lblDedPerc_Copy, "Period"), Sel(Source(cbThreshDesc, null, "PayrollCycles"), "SelectedThreshold.Period"), Cap(lblDedPerc_Copy1, "Paid By"),
                        Sel(Source(cbPrPaidBy, null, "PayrollCyclePays"), "SelectedThreshold.CalculatedBy"), Lbl("Days"), Bind(txtprDays, TextBox.TextProperty, "SelectedThreshold.DaysInPayroll"),
                        Lbl("Threshold"), Bind(txtThreshAmount, TextBox.TextProperty, "SelectedThreshold.Amount"),
                        Bind(Cap(cbPrExcludeWeekends, "Exclude Weekends"), ToggleButton.IsCheckedProperty, "SelectedThreshold.excludeWeekends")),
                    Row(Cmd(Cap(btnNewThresh, "NEW"), "NewThresholdCommand"), Cmd(Cap(btnSaveThresh, "SAVE"), "SaveThresholdCommand"), Cmd(Cap(btnDelThresh, "DELETE"), "DeleteThresholdCommand"))) },
                new TabItem { Header = "Company", Content = Stack(
                    Row(Lbl("Bank Code"), Bind(txtCompBankCode, TextBox.TextProperty, "gCompany.BankCode"), Lbl("Branch"), Bind(txtCompBranchCode, TextBox.TextProperty, "gCompany.BranchCode"),
                        Lbl("Account"), Bind(txtCompAccount, TextBox.TextProperty, "gCompany.AccountNumber"), Lbl("Originator ID"), txtCompOrigId),
                    Row(Lbl("Branch 2"), txtCompBranchCode1, Lbl("Account 2"), txtCompAccount1, Bind(Cap(txtCompAccountType, "Savings"), ToggleButton.IsCheckedProperty, "IsSaving"),
                        Cmd(Cap(btnSaveCompanyAccount, "SAVE"), "SaveCompanyCommand")),
                    Row(Cmd(Bind(Cap(cbSetOnlineAttendance, "Online Attendance"), ToggleButton.IsCheckedProperty, "OnlineAttendance"), "OnlineAttendanceCommand"),
                        Cmd(Bind(Cap(cbSetLimitPayslip, "Limit Payslip"), ToggleButton.IsCheckedProperty, "LimitPayslip"), "LimitPayslipCommand"),
                        Cmd(Bind(Cap(cbSetPayrollOTRate, "Single OT Rate"), ToggleButton.IsCheckedProperty, "SingleOTRate"), "SingleOTRateCommand")),
                    Row(Bind(Cap(cbSetCustomEmail, "Custom Email"), ToggleButton.IsCheckedProperty, "AlertEmailCustom"), Lbl("Email"), Bind(txtCompEmail, TextBox.TextProperty, "gCompany.CompanyEmail"),
                        Lbl("Password"), txtCompPassword, Lbl("SMTP"), Bind(txtCompEmailProvider, TextBox.TextProperty, "gCompany.CompanySmpt"),
                        Lbl("Port"), Bind(txtCompEmailProvider_Copy, TextBox.TextProperty, "gCompany.CompanyServerPort"), Bind(Cap(txtCompSSL, "SSL"), ToggleButton.IsCheckedProperty, "UseSSL"),
                        Cmd(Cap(txtSaveCustomEmail, "SAVE EMAIL"), "CustomEmailCommand")),
                    Row(Lbl("Payslip Name"), Bind(cbSetPayrollOTRate_Copy, TextBox.TextProperty, "PayslipAttachName"), Cmd(Cap(cbSetPayslipAttachName, "SAVE"), "PayslipAttachmentCommand"))) }));

            // Report viewer
            Win(tbPayrollRep, "Report", payRollReport);

            // Payroll
            grpUserPayroll.Child = Stack(
                Row(Cap(lblRegHours_Copy, "Department"), Bind(txtDepartment, ContentProperty, nameof(gPayrollDepartment) + ".Department"), Bind(lblProcessed, ContentProperty, nameof(Processed))),
                Row(Cap(lblRegHours, "Regular Hours:"), Bind(txtRegHours, ContentProperty, nameof(gProcessDepartment) + ".regularhours"),
                    Cap(lblHrlyRate, "Hourly Rate:"), Bind(txtHrlyRate, ContentProperty, nameof(gProcessDepartment) + ".hourlyrate"),
                    Cap(lblORate, "OT Rate"), Bind(txtORate, ContentProperty, nameof(gProcessDepartment) + ".overtimerate"),
                    Cap(lblBonRate, "Bonus %"), Bind(txtBonRate, ContentProperty, nameof(gProcessDepartment) + ".bonusrate")),
                Row(Cap(lblRegHours2, "Hours Work"), Pay(txtRegHours2, "totalHours"), Cap(lblHrlyRate2, "Rate"), Pay(txtHrlyRate2, "hourlyRate"),
                    Cap(lblORate2, "OT Hours"), Pay(txtORate2, "overtimeWorked"), Cap(lblBonRate2, "Bonus"), Pay(txtBonRate2, "bonusAmount"), lblRegHours2_Copy),
                Cap(lblReason_Copy, "Payments"),
                Table(dgUserPmt, nameof(UserPaymentCollection), Col("Description", "Description"), Col("Hrs", "HoursDays"), Col("Rate", "Rate"), Col("Amount", "Amount"), Col("Tax Exempt", "TaxExempt")),
                Row(Cap(lblPmtReason, "Description"), txtPmtReason, Cap(lblPmtAmount, "Amount"), txtPmtAmount, Cap(cbTaxablePay, "Tax Exempt"),
                    Cap(btnPmtAdd, "ADD"), Cap(btnPmtUpd, "UPDATE"), Cap(btnPmtRem, "REMOVE")),
                Lbl("Deductions"),
                Table(dgUserDed, nameof(UserDeductionCollection), Col("Description", "deductionDesc"), Col("Type", "dedType"), Col("Amount", "amount")),
                Row(Cap(lblReason, "Reason"), txtReason, Cap(lblAdjustments, "Amount"), txtAdjustments, Cap(btnPRAdjAdd, "ADD"), Cap(btnPRAdjUpd, "UPDATE"), Cap(btnPRAdjRem, "REMOVE")),
                Row(Cap(lblGross, "Gross"), Pay(txtGross, "grossPay", ContentProperty), Cap(lblStatInc, "Statutory Income"), Pay(txtStatInc, "statIncome", ContentProperty),
                    Cap(lblTaxInc, "Taxable Income"), Pay(txtTaxInc, "taxIncome", ContentProperty), Cap(lblNet, "Net"), Pay(txtNet, "netPay", ContentProperty)),
                Row(Cap(btnPRSave2_Copy, "SAVE"), Cap(btnPRSave2, "PROCESS"), Cap(btnPRPrint, "PRINT"), Cap(btnPREmail, "EMAIL"), Cap(btnPayrollDel, "DELETE")));
            // Caps on the payment and deduction grids keep the totals and buttons under them
            // within reach.
            dgUserPmt.MaxHeight = dgUserDed.MaxHeight = 160;
            // The form is wrapped in a ScrollViewer when placed beside the list, so its tall
            // content can scroll.
            Cap(grpEmpPayroll, grpUserPayroll);
            Win(tbPayroll, "Process Payroll", Dock(Side(Table(dgUserPayroll, nameof(PayrollLogSummaryCollection), Check(HeaderCheck("cbAllPayroll", CheckBox_Click), "IsSelected"),
                    Col("Username", "username"), Col("First Name", "firstname"), Col("Last Name", "lastname"), Col("Hrs", "totalHours"), Col("Processed", "processed"),
                    Check("OT Approved", "OvertimeApproved")), new ScrollViewer { Content = grpEmpPayroll }),
                Add(new Menu(), Head(btnHoliday, "Holidays"), Head(btnOvertime, "Overtime"), Head(btnSpecialRate, "Special Rate"), Head(btnProrateSalary, "Prorate Salary"), Head(btnTask, "Task")),
                Row(Lbl("Cycle"), Shows(cbPayrollThreshold, "PeriodPaidBy"), Cap(lblprStart, "Start"), txtPayStart, Cap(lblprEnd, "End"), txtPayEnd,
                    Cap(lblprDep, "Department"), Source(cbprDepartment, "Department", nameof(payrollCollection)), Cap(btnPRSearch, "SEARCH"), Cap(btnPReset, "RESET")),
                Row(Lbl("Search"), txtprSearch, Cap(cbExSelected, "Exclude Selected"), Cap(btnPRProcessAll, "PROCESS ALL"), Cap(btnPRPrintAll, "PRINT ALL"), pbProcessAll)));
            // Fixed width for the same reason as cbProgress.
            pbProcessAll.Width = 150;

            // Email / task / special rate / overtime / prorate / holiday
            Win(grpEmail, "Email Payslip", Row(Lbl("Email"), txtSaleEmail, Cap(btnSaleEmailSend, "SEND"), Cap(btnPREmail_Copy, "EMAIL ALL")));
            Win(grpTaskDepartment, "Add Task", Row(Lbl("Task"), Source(cbTaskDepartment, "Department", nameof(payrollTaskCollection)), Lbl("Amount"), txtTaskAmount, Cap(btnAddTask, "ADD")));
            txtAllSpecialRateDate.MaxHeight = 80;
            Win(grpSpecialRate, "Special Rate", Stack(
                Row(Lbl("Description"), txtSpecialRateDesc, Lbl("Rate"), txtSpecialRate),
                Row(Lbl("Date"), dpSpecialRateDate, Cap(btnSpecialRateDateAdd, "ADD DATE"), txtAllSpecialRateDate),
                Row(Lbl("Hours"), Cap(lblSpHours, "0.00"), Lbl("Amount"), Cap(lblSpRateAmount, "0.00"), Cap(cbExcFrBasic, "Exclude From Basic")),
                Row(Cap(btnSpecialRate1, "ADD"), Cap(btnSpecialRate1Rem, "REMOVE"))));
            // Time and a Half is the multiplier preselected for overtime.
            rbTimeHalf.IsChecked = true;
            Win(grpGetOvertime, "Overtime", Stack(
                Row(Lbl("Hours"), txtOvertimeHours, Cap(rbTimeHalf, "Time and a Half"), Cap(rbDoubleTime, "Double Time"), Cap(rbTripleTime, "Triple Time")),
                Row(Lbl("Description"), txtOvertimeDesc, Cap(btnAddOvertime, "ADD"), Cap(btnOvertimeClose, "CLOSE"))));
            Win(grpGetProrated, "Prorate Salary", Row(Lbl("Days/Hours Worked"), txtProrateAmount, Cap(btnUpdateProRate, "UPDATE"), Cap(btnProrateClose, "CLOSE")));
            // The holiday multiplier starts at 2.
            txtMultiplier.Text = "2";
            Win(grpHoliday, "Holidays", Stack(
                Bind(lbHolidays, ItemsControl.ItemsSourceProperty, nameof(PayrollHolidays)),
                Row(Lbl("Date"), dpSelectedHoliday, Cap(btnAddHoliday, "ADD"), Cap(btnDelHoliday, "REMOVE")),
                Row(Lbl("Multiplier"), txtMultiplier, Cap(cbAllPayrollHoliday, "All Payroll Holiday"), Cap(btnHolidayUpdate, "UPDATE"))));
            lbHolidays.MaxHeight = 120;

            // Window: menu on top; the main screen under the child windows, dialogs last so they open on top.
            Grid all = new Grid();
            // All of these share one grid cell. Later children draw over earlier ones, so whenever
            // more than one is visible, visibility together with this order decides what the user
            // sees; the report viewer is last and covers everything.
            foreach (UIElement e in new UIElement[] { grdAllPayroll, tbSummary, tbDetail, tbPayrollDepartment, cwPaymentDeduction, tbPayroll, grpAddAbsense, grpAttDevice, grpAddTaskWrk,
                grpAddWrk, cwSyncTimeLog, cwAddTime, grpUserDepartment, grpPayrollDepartment, grpEmail, grpTaskDepartment, grpSpecialRate, grpGetOvertime, grpGetProrated, grpHoliday, tbPayrollRep })
                all.Children.Add(e);
            // The menu docks at the top and the stacked screens fill the rest.
            Content = Dock(all, mMenu);
        }

        /// <summary>
        /// Puts a control that InitializeComponent creates as a local into a panel or menu, with its caption.
        /// </summary>
        private static void Place(object parent, FrameworkElement local, object caption)
        {
            // Menu items take the caption as Header. Anything else must be a ContentControl, or
            // the cast throws InvalidCastException. The same applies to a parent that is neither a
            // Panel nor an ItemsControl.
            if (local is HeaderedItemsControl h) h.Header = caption; else ((ContentControl)local).Content = caption;
            if (parent is Panel p) p.Children.Add(local); else ((ItemsControl)parent).Items.Add(local);
        }

        private static void Win(ContentControl window, string title, UIElement content)
        {
            // Only a ChildWindow has a Title. Other containers show just the bold caption docked
            // above the content.
            if (window is MahApps.Metro.SimpleChildWindow.ChildWindow cw) cw.Title = title;
            window.Content = Dock(content, new TextBlock { Text = title, FontWeight = FontWeights.Bold, Margin = new Thickness(4) });
        }

        /// <summary>
        /// A DockPanel with <paramref name="top"/> stacked at the top and <paramref name="fill"/> filling the rest.
        /// </summary>
        private static DockPanel Dock(UIElement fill, params UIElement[] top)
        {
            DockPanel d = new DockPanel();
            // Top items dock in the order given, so the first one sits at the very top.
            foreach (UIElement e in top)
            {
                DockPanel.SetDock(e, System.Windows.Controls.Dock.Top);
                d.Children.Add(e);
            }
            // The fill element is added last because a DockPanel stretches only its last child
            // over the space left. Added earlier, it would be docked like the others and nothing
            // would fill.
            d.Children.Add(fill);
            return d;
        }

        private static Grid Side(UIElement left, UIElement right)
        {
            Grid g = new Grid();
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition());
            // The left element stays in column 0 by default. Both columns are equal star widths,
            // so each side gets half.
            Grid.SetColumn(right, 1);
            g.Children.Add(left);
            g.Children.Add(right);
            return g;
        }

        private static StackPanel Row(params UIElement[] items) => Stack(items, Orientation.Horizontal);

        private static StackPanel Stack(params UIElement[] items) => Stack(items, Orientation.Vertical);

        private static StackPanel Stack(UIElement[] items, Orientation orientation)
        {
            StackPanel p = new StackPanel { Orientation = orientation, Margin = new Thickness(2) };
            foreach (UIElement e in items)
            {
                // A horizontal StackPanel gives each child only its desired width, so an empty
                // text box or combo would shrink to almost nothing. The 100 minimum applies in
                // vertical stacks as well.
                if (e is TextBox || e is ComboBox || e is PasswordBox || e is ListBox || e is AutoCompleteBox)
                    ((FrameworkElement)e).MinWidth = 100;
                p.Children.Add(e);
            }
            return p;
        }

        private static Label Lbl(string text) => new Label { Content = text };

        private static T Cap<T>(T control, object content) where T : ContentControl
        {
            control.Content = content;
            return control;
        }

        private static TextBlock Text(TextBlock block, string text)
        {
            block.Text = text;
            block.VerticalAlignment = VerticalAlignment.Center;
            return block;
        }

        private static MenuItem Head(MenuItem item, string header)
        {
            item.Header = header;
            return item;
        }

        private static Button Btn(string caption, RoutedEventHandler click, string name = null)
        {
            // An unnamed button gets an empty Name rather than null, so a handler comparing Name
            // against a string simply finds no match.
            Button b = new Button { Content = caption, Name = name ?? string.Empty };
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Adds fixed items: menu items, tabs, combo entries.
        /// </summary>
        private static T Add<T>(T control, params object[] items) where T : ItemsControl
        {
            foreach (object i in items)
                control.Items.Add(i);
            return control;
        }

        /// <summary>
        /// A combo whose items the code sets, showing <paramref name="displayPath"/>.
        /// </summary>
        private static ComboBox Shows(ComboBox combo, string displayPath)
        {
            combo.DisplayMemberPath = displayPath;
            return combo;
        }

        /// <summary>
        /// A combo bound to the list property <paramref name="itemsPath"/>.
        /// </summary>
        private static ComboBox Source(ComboBox combo, string displayPath, string itemsPath)
            => Bind(Shows(combo, displayPath), ItemsControl.ItemsSourceProperty, itemsPath);

        private static T Bind<T>(T element, DependencyProperty property, string path) where T : FrameworkElement
        {
            // The binding path is resolved against the element's DataContext. Mode and update
            // trigger are left to the property's defaults, so TextBox.Text writes back when the
            // box loses focus.
            element.SetBinding(property, path);
            return element;
        }

        private static T Sel<T>(T selector, string path) where T : Selector => Bind(selector, Selector.SelectedItemProperty, path);

        private static T Cmd<T>(T button, string path) where T : ButtonBase => Bind(button, ButtonBase.CommandProperty, path);

        /// <summary>
        /// The path is prefixed with the selected department. For example, Dep(txtUserDep,
        /// "Department") binds Text to "gPayrollDepartment.Department". The default TextBox.Text
        /// suits text boxes only, so combos and check boxes pass their own property.
        /// </summary>
        private static T Dep<T>(T element, string path, DependencyProperty property = null) where T : FrameworkElement
            => Bind(element, property ?? TextBox.TextProperty, nameof(gPayrollDepartment) + "." + path);

        /// <summary>
        /// Same idea as Dep, against the payroll being edited: "grossPay" becomes
        /// "gUserPayroll.grossPay". Labels pass ContentProperty instead of the default text
        /// property.
        /// </summary>
        private static T Pay<T>(T element, string path, DependencyProperty property = null) where T : FrameworkElement
            => Bind(element, property ?? TextBox.TextProperty, nameof(gUserPayroll) + "." + path);

        private static DataGrid Departments(DataGrid grid, string itemsPath)
            => Table(grid, itemsPath, Col("Department", "Department"), Col("Regular Hours", "regularhours"), Col("Rate", "hourlyrate"), Col("OT Rate", "overtimerate"),
                Col("Bonus %", "bonusrate"), Col("Code", "DepartmentCode"));

        private static DataGrid Table(DataGrid grid, string itemsPath, params DataGridColumn[] columns)
        {
            // Every grid built here starts with only the columns given, and with no adding or
            // deleting of rows. Callers that need otherwise change it after this call.
            grid.AutoGenerateColumns = false;
            grid.CanUserAddRows = grid.CanUserDeleteRows = false;
            // A null path leaves ItemsSource unbound, so the grid stays empty until code assigns
            // its items.
            if (itemsPath != null)
                Bind(grid, ItemsControl.ItemsSourceProperty, itemsPath);
            foreach (DataGridColumn c in columns)
                grid.Columns.Add(c);
            return grid;
        }

        /// <summary>
        /// Columns are read-only unless editable is passed. The binding is TwoWay by default, so
        /// editable cells write back to the item.
        /// </summary>
        private static DataGridTextColumn Col(string header, string path, bool editable = false)
            => new DataGridTextColumn { Header = header, Binding = new Binding(path), IsReadOnly = !editable };

        /// <summary>
        /// PropertyChanged makes a tick write to IsSelected at once. With the column's usual
        /// behaviour it would wait until the row edit is committed, and handlers reading IsSelected
        /// would see the old value.
        /// </summary>
        private static DataGridCheckBoxColumn Check(object header, string path)
            => new DataGridCheckBoxColumn { Header = header, Binding = new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged } };

        private static CheckBox HeaderCheck(string name, RoutedEventHandler click)
        {
            // dgCheckBox_Click serves three header boxes, and the name is what differs between
            // them.
            CheckBox c = new CheckBox { Name = name };
            c.Click += click;
            return c;
        }

        /// <summary>
        /// A clock column: shows the time, and edits it in a DateTimePicker named
        /// <paramref name="pickerName"/> that DgUserPayrollDet_CellEditEnding reads.
        /// </summary>
        private static DataGridTemplateColumn Time(string header, string path, string pickerName)
        {
            FrameworkElementFactory show = new FrameworkElementFactory(typeof(TextBlock));
            // Format "g" shows the short date and time of the current culture.
            show.SetBinding(TextBlock.TextProperty, new Binding(path) { StringFormat = "g" });
            FrameworkElementFactory edit = new FrameworkElementFactory(typeof(MahApps.Metro.Controls.DateTimePicker));
            // The name is scoped to each generated cell, so every row's editor can carry the same
            // name and still be found inside its own cell.
            edit.SetValue(NameProperty, pickerName);
            // OneWay, so picking a time in the editor never writes to the row item. The new value
            // reaches the data only through the handler that reads the picker by name when the
            // cell edit ends.
            edit.SetBinding(MahApps.Metro.Controls.DateTimePicker.SelectedDateTimeProperty, new Binding(path) { Mode = BindingMode.OneWay });
            return new DataGridTemplateColumn { Header = header, CellTemplate = new DataTemplate { VisualTree = show }, CellEditingTemplate = new DataTemplate { VisualTree = edit } };
        }
    }
}
