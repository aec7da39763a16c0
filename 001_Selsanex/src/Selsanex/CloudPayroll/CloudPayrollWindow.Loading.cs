/*
 * Loads and refreshes the payroll window's bound data: payroll cycles (thresholds), departments,
 * deductions, employee time rows, payroll log summaries and processed-payroll summaries. All of it
 * is fetched through `logic` and then either poured into observable collections or assigned
 * straight to combo box and grid ItemsSource. On load, Window_Loaded refreshes cycles, deductions
 * and the summary grid, awaits the license, and only then runs checkSetupWizard, which reads both
 * the cycle list and gLicense. Picking a period date runs txtPayEnd_SelectedDateChanged, which
 * fills in the missing end of the period from PayrollDays, stores gPeriodStart/gPeriodEnd, reloads
 * employee rows and log summaries, then scans the period for holidays. Fields of the class such as
 * gPayrollView, gPayrollThreshold, gPayrollSummary and _Holidays carry state between these
 * methods.
 */
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic;
using NorraZo;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Selsanex.Core;
using Selsanex.Shared;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using DateTimeExtensions;
using DateTimeExtensions.WorkingDays;
using Selsanex.Database.Properties;
using Db = Selsanex.Database.Db;

namespace Selsanex.CloudPayroll
{ 
    /// <summary>
    /// Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        #region Constructor
        /// <summary>
        /// The window is its own DataContext, so XAML bindings resolve against these properties;
        /// gCompany is set after InitializeComponent so its change notification reaches the
        /// bindings.
        /// </summary>
        public CloudPayrollWindow(Company company)
        {
            InitializeComponent();
            DataContext = this;

            gCompany = company;
        }

        /// <summary>
        /// Takes the company from logic.getCompanyInfo() instead of from the caller.
        /// </summary>
        public CloudPayrollWindow()
        {
            InitializeComponent();
            DataContext = this;

            gCompany = logic.getCompanyInfo();
        }

        #endregion

        #region Events 
        /// <summary>
        /// Equal values are ignored, so bindings are notified only on a real change.
        /// </summary>
        public Company gCompany
        {
            get => _Company;
            set
            {
                if (Equals(_Company, value)) return;
                _Company = value;
                OnNotifyPropertyChanged(nameof(gCompany));
            }
        }

        /// <summary>
        /// Stays unset until Window_Loaded's await returns; checkSetupWizard reads PayrollPlan from
        /// it.
        /// </summary>
        public Selsanex.Database.Models.License gLicense
        {
            get => _License;
            set
            {
                if (Equals(_License, value)) return;
                _License = value;
                OnNotifyPropertyChanged(nameof(gLicense));
            }
        }
        #endregion

        /// <summary>
        /// Replaced wholesale by updateThreshold; because it is a plain List, bindings are not
        /// notified, which is why updateThreshold assigns the combo boxes directly.
        /// </summary>
        private List<Db.payrollThreshold> _threshold = new List<Db.payrollThreshold>();
        public List<Db.payrollThreshold> threshold => _threshold;
        public void updateThreshold()
        {
            // Only cycles for the current calendar year are loaded; cbSetThreshold receives this
            // full list before the role filter below.
            _threshold = logic.getPayrollThreshold(gCompany, DateTime.Now.Year);
            cbSetThreshold.ItemsSource = _threshold;

            //Payroll Period
            var val = _threshold.Where(s => Settings.Default.Role.Contains(s.PeriodPaidBy)).ToList();
            // Cycles are kept only where the Role setting contains their PeriodPaidBy; when no
            // cycle matches, the unfiltered list is kept rather than an empty one.
            if(val.Count() > 0)
            _threshold = val;

            // All five combo boxes share the same list instance, filtered or not.
            cbThresholdProcessed.ItemsSource = cbPayrollThreshold2.ItemsSource = cbPayrollThreshold1.ItemsSource = cbPayrollThreshold.ItemsSource = cbThresholdDep.ItemsSource = _threshold;
        }

        /// <summary>
        /// Skipped entirely on the "Enterprise" plan; otherwise checks one setup step at a time and
        /// opens the editor for the first missing one, calling its click handler with null sender
        /// and args.
        /// </summary>
        public void checkSetupWizard()
        {
            if (gLicense.PayrollPlan != "Enterprise")
            {
                if (threshold.Count == 0)
                {
                    CMessage.Show("Setup Payroll by adding your Payroll Cycles");
                    mnPayrollSetting_Click(null, null);
                }
                else
                {
                    // One cycle with at least one department is enough to pass this step.
                    var checkCycleWithDepartments = threshold.Any(s => s.PayrollDepartments.Count() > 0);

                    if (!checkCycleWithDepartments)
                    {
                        CMessage.Show("Setup Payroll by adding your Departments");
                        mPayrollDepartment_Click(null, null);
                    }
                    else if (gCompany.users.Count == 0)
                    {
                        CMessage.Show("Setup Payroll by adding Staff");
                        BtnUsers_Click(null, null);
                    }
                    else if (gCompany.users.Count < 20 && gCompany.users.Where(s => s.UserDepartment != null).Count() == 0)
                    {
                        CMessage.Show("Setup Payroll by assigning Staff to Departments");
                        mPayrollDepartment_Click(null, null);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new list from BankUploadFileType.Listed on every get.
        /// </summary>
        public List<String> bankUploadList
        {
            get
            {
                return BankUploadFileType.Listed.ToList();
            }
        }

        /// <summary>
        /// For a Clerk role the detail flyout is pinned open without a close button and the menu is
        /// disabled. updateThreshold must precede checkSetupWizard, which reads the cycle list, and
        /// the license is awaited first for the same reason. Any exception is logged at Info level
        /// and swallowed, and every later step is skipped.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Settings.Default.Role.Contains("Clerk"))
                {
                    tbDetail.IsOpen = true;
                    tbDetail.ShowCloseButton = false;
                    mMenu.IsEnabled = false;
                }
                else
                    mMenu.IsEnabled = true;

                updateThreshold();
                updateDeductionGrid();
                getPayrollSummaryView();
                gLicense = await LicenseLogic.getLicense(gCompany);
                logic.MinimizeFootprint();

                checkSetupWizard();
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(LogLevel.Info, $"Method: Window_Loaded Exception: {ex.Message}");
            }
        }

        /// <summary>
        /// These collections are cleared and refilled in place rather than replaced, so bindings
        /// keep pointing at the same instances.
        /// </summary>
        private ObservableCollection<userPayrollSummary> _payrollSummary = new ObservableCollection<userPayrollSummary>();
        public ObservableCollection<userPayrollSummary> payrollSummaryCollection => _payrollSummary;


        private ObservableCollection<UserPayrollView> _userPayroll = new ObservableCollection<UserPayrollView>();
        public ObservableCollection<UserPayrollView> userPayrollCollection => _userPayroll;

        private ObservableCollection<Db.PayrollDepartment> _payroll = new ObservableCollection<Db.PayrollDepartment>();
        public ObservableCollection<Db.PayrollDepartment> payrollCollection => _payroll;
        private ObservableCollection<Db.PayrollDepartment> _payrollTask = new ObservableCollection<Db.PayrollDepartment>();
        public ObservableCollection<Db.PayrollDepartment> payrollTaskCollection => _payrollTask;

        private ObservableCollection<Db.payrollDeduction> _deduction = new ObservableCollection<Db.payrollDeduction>();
        public ObservableCollection<Db.payrollDeduction> deductionCollection => _deduction;

        /// <summary>
        /// Rebuilds both department lists for a cycle, each ordered by Department name. Exceptions
        /// are swallowed, so a failure can leave the lists partly filled.
        /// </summary>
        public void updatePayrollGrid(int thresholdId)
        {
            try
            {
                _payroll.Clear();
                _payrollTask.Clear();
                var Data = logic.getPayrollDepartment(thresholdId, gCompany).OrderBy(d => d.Department);

                // A placeholder entry named "Clear" always sits first in the non-task list.
                _payroll.Add(new PayrollDepartment() { Department = "Clear" });

                // A null IsTaskDepartment counts as a regular department; only true goes to the
                // task list.
                Data.Where(s => s.IsTaskDepartment == false || s.IsTaskDepartment == null).ForEachIn(p => _payroll.Add(p));
                Data.Where(s => s.IsTaskDepartment == true).ForEachIn(p => _payrollTask.Add(p));

                var DepartmentsTask = Data.Where(d => d.IsTaskDepartment == true).ToList();

                // The task department combo and its label are made visible whether or not any task
                // department exists.
                lblprDep2Task.Visibility = cbprDepartmentTask.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The date-range query runs only when both dates are picked; if either is missing, the
        /// overload without dates is used.
        /// </summary>
        public void getPayrollSummaryView()
        {
            List<payrollSummary> li = new List<payrollSummary>();
            if (txtPayAllStart.SelectedDate.HasValue && txtPayAllEnd.SelectedDate.HasValue)
            {
                var start = txtPayAllStart.SelectedDate.Value.Date;
                var end = txtPayAllEnd.SelectedDate.Value.Date;

                li = logic.getPayrollSummary(start, end, gCompany);
            }
            else
                li = logic.getPayrollSummary(gCompany);

            // When a cycle is selected, rows are kept only where PayrollCycle equals that cycle's
            // PeriodPaidBy.
            if (cbThresholdProcessed.SelectedIndex >= 0)
            {
                var thresh = cbThresholdProcessed.SelectedItem as Db.payrollThreshold;
                li = li.Where(s => s.PayrollCycle == thresh.PeriodPaidBy).ToList();
            }

            dgPayrollSum.ItemsSource = li;
        }

        /// <summary>
        /// Refills the deduction list in place; errors are swallowed silently.
        /// </summary>
        public void updateDeductionGrid()
        {
            try
            {
                _deduction.Clear();
                var li = logic.getPayrollDeduction();
                li.ForEachIn(d => _deduction.Add(d));
            }
            catch (Exception)
            {
            }
        }
        #region Query/Model Binding

        /// <summary>
        /// Builds a new list from VacationTypes.Listed on every get.
        /// </summary>
        public List<String> leave
        {
            get
            {
                return VacationTypes.Listed.ToList();
            }
        }

        private ObservableCollection<payrollLogSummary> _payrollLogSummary = new ObservableCollection<payrollLogSummary>();

        /// <summary>
        /// Replacing the collection raises notifications for both this name and its alias
        /// PayrollLogSummaryCollection.
        /// </summary>
        public ObservableCollection<payrollLogSummary> PayrollLogSummary
        {
            get { return _payrollLogSummary; }
            set
            {
                if (Equals(_payrollLogSummary, value)) return;
                _payrollLogSummary = value;
                OnNotifyPropertyChanged(nameof(PayrollLogSummaryCollection));
                OnNotifyPropertyChanged(nameof(PayrollLogSummary));
            }
        }
        public ObservableCollection<payrollLogSummary> PayrollLogSummaryCollection => PayrollLogSummary;

        #endregion


        /// <summary>
        /// Builds gPayrollView for the active cycle gPayrollThreshold, which must be set, and makes
        /// sure every listed employee has a log summary for the period.
        /// </summary>
        public void updateUserPayrollGrid(DateTime start, DateTime? end = null, List<int> FilterIds = null)
        {
            try
            {
                userPayrollCollection.Clear();
                gPayrollView = new List<UserPayrollView>();

                if (!end.HasValue)
                    gPayrollView = logic.getUserPayrollView(start, gCompany.CompanyId, gPayrollThreshold.ID);
                else
                    gPayrollView = logic.getUserPayrollView(start, end.Value, gCompany.CompanyId, gPayrollThreshold.ID);

                // FilterIds, when given, keeps only those users' rows.
                if (FilterIds != null)
                    gPayrollView = gPayrollView.Where(s => FilterIds.Contains(s.userId)).ToList();
                // User ids are captured before the deleted and weekend filters, so existing logs
                // are still loaded for users whose rows are all removed below.
                var userIds = gPayrollView.Select(s => s.userId).ToList();

                // Only rows whose isDeleted is false stay.
                gPayrollView = gPayrollView.Where(s => s.isDeleted == false).ToList();
                // With excludeWeekends set, rows clocked in on Saturday or Sunday are dropped.
                if (gPayrollThreshold.excludeWeekends == true)
                    gPayrollView = gPayrollView.Where(d => (d.clockintime.Value.DayOfWeek != DayOfWeek.Saturday && d.clockintime.Value.DayOfWeek != DayOfWeek.Sunday)).ToList();

                PayrollLogSummary.Clear();
                // Loads stored logs for the period, limited to users seen in the view.
                var UserPayrollLog = logic.getPayrollLogSummary(start, end.Value, gCompany.CompanyId).Where(s =>
                    userIds.Contains(s.UserId));
                UserPayrollLog.ForEachIn(d => PayrollLogSummary.Add(d));

                // The anonymous type compares by value, so Distinct yields one entry per employee
                // identity.
                gPayrollView.Select(g => new {
                    g.trn, g.trnActual, g.nisNumber, g.firstname, g.lastname, g.userId, g.username
                }).Distinct().ForEachIn(p =>
                {
                    // An employee with no log for the period gets one, with hours counted as
                    // loadPayroll counts them; savePayroll stores it.
                    if (PayrollLogSummary.Any(l => l.UserId == p.userId)) return;
                    var rows = gPayrollView.Where(s => s.userId == p.userId);
                    // totalHours example: rows of 8, null and 7.5 hours give 15.5 when
                    // PayrollPeriod is "Hours", and 3 (a row count) otherwise.
                    var user = new payrollLogSummary
                    {
                        trn = p.trn,
                        trnActual = p.trnActual,
                        nisNumber = p.nisNumber,
                        firstname = p.firstname,
                        lastname = p.lastname,
                        userid = p.userId,
                        username = p.username,
                        payrollStart = start.FormatDateCode(),
                        payrollEnd = end.Value.FormatDateCode(),
                        CompanyId = gCompany.CompanyId,
                        processed = "No",
                        totalHours = Settings.Default.PayrollPeriod == "Hours" ? rows.Sum(s => s.TotalHours ?? 0) : rows.Count()
                    };
                    PayrollLogSummary.Add(user);
                });

            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(LogLevel.Info, $"Method: updateUserPayrollGrid Exception: {ex.Message}");
            }
            
        }

        /// <summary>
        /// Uses the cycle picked in cbPayrollThreshold2, not gPayrollThreshold, and also overwrites
        /// the shared gPayrollView.
        /// </summary>
        public void updateUserTimeLogGrid(DateTime start, DateTime? end = null)
        {
            try
            {
                // The grid is cleared first, so with no cycle selected it stays empty after the
                // message.
                _userPayroll.Clear();
                var payrollThreshold = cbPayrollThreshold2.SelectedItem as Db.payrollThreshold;
                if (payrollThreshold == null)
                {
                    CMessage.Show("Select a Cycle");
                    return;
                }

                if (!end.HasValue)
                    gPayrollView = logic.getUserPayrollView(start, gCompany.CompanyId, payrollThreshold.ID);
                else
                    gPayrollView = logic.getUserPayrollView(start, end.Value, gCompany.CompanyId, payrollThreshold.ID);

                gPayrollView.ForEachIn(p => _userPayroll.Add(p));
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(LogLevel.Info, $"Method: updateUserPayrollGrid Exception: {ex.Message}");
            }
        }

        /// <summary>
        /// Fetches summaries, caches them in gPayrollSummary and refreshes the stats; null dates
        /// are passed through to logic unchanged.
        /// </summary>
        public void updatePayrollSummaryGrid(DateTime? start, DateTime? end)
        {
            try
            {
                payrollSummaryCollection.Clear();
                gPayrollSummary = new List<userPayrollSummary>();
                gPayrollSummary = logic.getUserPayrollSummary(start, end, gCompany.CompanyId);
                gPayrollSummary.ForEachIn(p => _payrollSummary.Add(p));

                updateSummaryStats();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Re-shows the cached gPayrollSummary without querying again.
        /// </summary>
        public void updatePayrollSummaryGrid()
        {
            try
            {
                payrollSummaryCollection.Clear();
                gPayrollSummary.ForEachIn(p => _payrollSummary.Add(p));

                updateSummaryStats();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Shows the given list without updating the gPayrollSummary cache.
        /// </summary>
        public void updatePayrollSummaryGrid(List<Db.userPayrollSummary> li)
        {
            try
            {
                payrollSummaryCollection.Clear();
                li.ForEachIn(p => _payrollSummary.Add(p));

                updateSummaryStats();
            }
            catch (Exception)
            {

            }
        }

        #region Evnets
        /// <summary>
        /// Starts a blank department that btnSetPRSave_Click later fills in and saves.
        /// </summary>
        private void btnprNewDep_Click(object sender, RoutedEventArgs e)
        {
            gPayrollDepartment = new PayrollDepartment();
        }

        private void btnSetPRSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no cycle selected, the department keeps whatever ThresholdId it already
                // had.
                if (cbSetThreshold.SelectedIndex >= 0)
                    gPayrollDepartment.ThresholdId = (cbSetThreshold.SelectedItem as payrollThreshold).ID;

                gPayrollDepartment.CompanyId = gCompany.CompanyId;

                if (logic.createUpdatePayrollDepartment(gPayrollDepartment))
                    CMessage.Show("Sucess");
                else
                    CMessage.Show("Error occured");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs only when gSender is "date". isRunning stops the re-entry caused by setting the
        /// other picker from inside this handler.
        /// </summary>
        private void txtPayEnd_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (gSender != "date")
                    return;

                if (isRunning)
                    return;

                DateTime? StDate = new DateTime?(), EnDate = new DateTime?();
                if (string.IsNullOrWhiteSpace(Settings.Default.PayrollDays))
                {
                    CMessage.Show("Selected Payroll Period has no days set.");
                    return;
                }
                // Period length is inclusive: PayrollDays "14" gives startCase 13, so a start of
                // the 1st fills an end of the 14th. A non-numeric setting throws and is logged.
                double startCase = Convert.ToDouble(Settings.Default.PayrollDays) - 1;

                if (txtPayStart.SelectedDate.HasValue)
                {
                    StDate = txtPayStart.SelectedDate;

                    // An end date that is already chosen is kept, even if it does not match
                    // PayrollDays.
                    if (!txtPayEnd.SelectedDate.HasValue)
                    {
                        // Set before assigning the date, because that assignment raises this same
                        // event again.
                        isRunning = true;
                        txtPayEnd.SelectedDate = txtPayStart.SelectedDate.Value.AddDays(startCase);
                    }

                    EnDate = txtPayEnd.SelectedDate;
                }
                else if (txtPayEnd.SelectedDate.HasValue)
                {
                    EnDate = txtPayEnd.SelectedDate;

                    if (!txtPayStart.SelectedDate.HasValue)
                    {
                        isRunning = true;
                        txtPayStart.SelectedDate = txtPayEnd.SelectedDate.Value.AddDays(-startCase);
                    }
                    StDate = txtPayStart.SelectedDate;
                }
                else
                    return;

                gPeriodStart = StDate.Value;
                gPeriodEnd = EnDate.Value;

                

                // When a department is selected, only its assigned users' rows are loaded.
                var payDepart = cbprDepartment.SelectedItem as Db.PayrollDepartment;
                if (payDepart != null)
                {
                    var useids = payDepart.UserDepartments.Select(s => s.UserId).ToList();
                    updateUserPayrollGrid(gPeriodStart, gPeriodEnd,useids);
                }
                else
                    updateUserPayrollGrid(gPeriodStart, gPeriodEnd);

                isRunning = false;

                updateHolidays();
            }
            catch (Exception ex)
            {
                Logger log = logic.getLog();
                log.Log(LogLevel.Info, $"Method: txtPayEnd_SelectedDateChanged Exception: {ex.Message}");
            }
        }

        
        #region Window Layout

        /// <summary>
        /// Collects the Jamaican holidays from gPeriodStart's date through gPeriodEnd inclusive,
        /// then lets the user decide whether to keep them.
        /// </summary>
        private void updateHolidays()
        {
            WorkingDayCultureInfo CultureJM = new WorkingDayCultureInfo("en-JM", "Jamaica");
            _Holidays.Clear();
            for (DateTime i = gPeriodStart.Date; i <= gPeriodEnd; i = i.AddDays(1))
            {
                if (i.IsHoliday(CultureJM))
                    _Holidays.Add(i);
            }

            // Answering No clears the list, so the period is treated as having no holidays.
            if (_Holidays.Count > 0)
                if (CMessage.Show("Payroll Period has holidays, keep?", "Holidays", MessageBoxButton.YesNo) == MessageBoxResult.No)
                    _Holidays.Clear();
        }
        #endregion
        #endregion
    }
}
