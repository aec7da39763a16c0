/*
 * Declares the state of a payroll window that also implements change notification. The state
 * covers the company and license, the payroll period bounds, payroll views and summaries,
 * deduction and payment collections, tax thresholds and totals, and attendance data from devices,
 * cloud logs and exports. Separate BackgroundWorker fields are kept for deleting summaries,
 * processing all, loading etime data, loading cloud attendance, and loading users. Change
 * notification goes through the PropertyChanged event, which OnPropertyChanged raises and
 * OnNotifyPropertyChanged forwards to.
 */
using BioMetrixCore;
using Selsanex.Database.Db;
using Selsanex.Database.Extensions;
using Selsanex.Database.Models;
using Selsanex.Shared;
using Selsanex.Shared.ViewModels.Payroll;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Db = Selsanex.Database.Db;
using License = Selsanex.Database.Models.License;


namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Being readonly, this reference can be set only at its declaration or in a constructor,
        /// so the window keeps one parent for its whole lifetime.
        /// </summary>
        readonly CloudParentWindow _parentWindow;
        private readonly CultureInfo culture;
        private Db.Company _Company { get; set; }
        private License _License { get; set; }

        private IEnumerable<UserPayrollView> gPayrollView;
        private List<Db.userPayrollSummary> gPayrollSummary;
        public ObservableCollection<payrollLogSummary> _summaryData { get; set; }
        private DateTime gPeriodStart;
        private DateTime gPeriodEnd;

        private string gSender;
        private bool isRunning;

        public userPayrollSummary UserPayrollSummary { get; set; }

        public List<payrollDeduction> PayrollDeductions { get; set; }

        /// <summary>
        /// These two public collections start empty rather than null, so code can add to them
        /// without checking them first.
        /// </summary>
        public ObservableCollection<userDeduction> gUserDeduction = new ObservableCollection<userDeduction>();
        public ObservableCollection<userPayrollPayment> gUserPayment = new ObservableCollection<userPayrollPayment>();

        private global::Selsanex.Database.Db.companyPayroll gCompPayroll { get; set; }
        private List<userPayrollYTD> gUserYTD;
        private user _user { get; set; }
        public Db.PayrollDepartment PayrollDepartment { get; set; }

        public Db.UserDepartment UserDepartment { get; set; }

        public ProcessDepartment ProcessDepartment { get; set; }

        private decimal? gStatIncome;
        private decimal? gTaxIncome;
        private List<payrollThreshold> gThresholds;
        private List<Db.userPayment> gLoan;
        private List<userPayroll> gUserHolidays;
        private bool HolidayIsSeparate = false;
        public bool IsLoaded { get; private set; }

        private string _Processed;
        public string _searchTerm;

        private BackgroundWorker deleteSummaryWorker;
        private userPayroll gPayrollLog;
        private List<Stream> m_streams;
        private int m_currentPageIndex;
        public payrollPayment gPayrollPayment;

        private List<CloudPayrollWindow.DescriptionAmount> gAdditions { get; set; }
        private List<CloudPayrollWindow.DescriptionAmount> gDeductions { get; set; }
        private decimal? gTotalAdditions { get; set; }
        private decimal? gTotalDeductions { get; set; }
        private CloudPayrollWindow.DescriptionAmount gAddition { get; set; }

        private BackgroundWorker processAllWorker;
        private List<payrollLogSummary> processAllList;
        private BackgroundWorker etimeLoad;
        private BackgroundWorker cloudAttendanceLoad;
        private List<string> InvalidUsers;
        private List<EtimePeriod> EtimePeriods;
        private List<SelsanexAttendanceExport> SelsanexAttendanceExports;
        private List<Db.TimeLogView> cloudAttendance;
        private payrollThreshold gPayrollThreshold;

        /// <summary>
        /// The readonly modifier fixes only the reference, not the contents. Holidays are changed
        /// by adding to or removing from this one instance, so any CollectionChanged subscriber
        /// stays attached.
        /// </summary>
        private readonly ObservableCollection<DateTime> _Holidays = new ObservableCollection<DateTime>();

        public List<UserList> UsersCollection;
        private PayrollSetupViewModel payrollSetupViewModel;

        public ZkemClient objZkeeper;
        /// <summary>
        /// This starts as an empty collection, so the device list is never null before devices are
        /// added.
        /// </summary>
        private ObservableCollection<AttendanceDevice> gAttendanceDevices = new ObservableCollection<AttendanceDevice>();
        private BackgroundWorker load;
        private bool IncludeToday;

        public List<AttendanceDeviceLog> deviceLogs;
        private BackgroundWorker userLoad;
        private user gUserLog { get; set; }
        /// <summary>
        /// This starts empty, like the device list above, so user loading can fill it without
        /// creating it first.
        /// </summary>
        private ObservableCollection<user> gAllUsers = new ObservableCollection<user>();
        public bool isAttendance;
        public List<BiometricAttendance> BiometricLogs;

        /// <summary>
        /// The field target puts NonSerialized on the event's generated backing field, so
        /// serializers that honor the attribute skip the list of subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private userPayrollSummary _gUserPayroll;
        private payrollLogSummary _gPayrollLogSummary;
        private List<payrollDeduction> _glPayrollDeduction;
        private companyPayroll _gComPayroll;
        private user _gUser;
        private PayrollDepartment _gPayrollDepartment;
        private UserDepartment _gUserDepartment;
        private ProcessDepartment _gProcessDepartment;
        private bool _IsProcessed;
        private List<DescriptionAmount> _gPaymentBreakdown;
        /// <summary>
        /// Among these backing fields, only the tax breakdown is given a starting value. The other
        /// reference fields begin as null, and the flag begins as false.
        /// </summary>
        private List<DescriptionAmount> _gTaxBreakdown = new List<DescriptionAmount>();
        private decimal? _TotalTaxLiability;
        private decimal? _TotalEmployeeCost;
        private DescriptionAmount _gMaxDepartment;
        private AttendanceDevice _gAttendanceDevice;
        private user _gTaskWorker;
        private List<payrollPayment> _gPayrollPayments;
        private payrollThreshold _gThreshold;

        /// <summary>
        /// The null-conditional invoke reads the event once, so raising it with no subscribers does
        /// nothing instead of throwing.
        /// </summary>
        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        /// <summary>
        /// This attribute tells the PropertyChanged weaver not to warn about this method. The
        /// method itself only forwards the name to OnPropertyChanged.
        /// </summary>
        [PropertyChanged.SuppressPropertyChangedWarnings]
        private void OnNotifyPropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
    }
}
