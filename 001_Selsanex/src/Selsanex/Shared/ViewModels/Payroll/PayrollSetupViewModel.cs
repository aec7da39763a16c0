/*
 * Backs a payroll setup screen with three editable grids: deductions, tax thresholds and payment
 * types. Each grid is an ObservableCollection that is cleared and refilled from the logic layer,
 * and each selection property writes to the single working object that the New, Save and Delete
 * commands act on. Every save or delete reloads its grid. The boolean options read and write
 * Database.Properties.Settings.Default, and some of them also write a CentralSetting record,
 * either in their setter or through their own command. gCompany must be set before the grids load,
 * because the threshold and payment queries use it.
 */
using Selsanex.Database.Db;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Selsanex.Database;
using Selsanex.Shared;
using Selsanex.Logic;
using Selsanex.Core;
using Selsanex.CloudPayroll;
using Selsanex.Database.Implementations;
using logic = Selsanex.CloudPayroll.logic;
using PayrollLogic = Selsanex.Database.Implementations.PayrollLogic;
using Selsanex.Core.Extensions;
using DateTimeExtensions;
using System.Windows;

namespace Selsanex.Shared.ViewModels.Payroll
{
    public class PayrollSetupViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Loads the company from logic.getCompanyInfo() and sets no cycle limit, so HasLimit stays
        /// false and CycleLimit stays 0. The company is assigned before InitGrids because
        /// updateThresholdGrid and updatePaymentGrid both read gCompany.
        /// </summary>
        public PayrollSetupViewModel()
        {
            gCompany = logic.getCompanyInfo();
            InitGrids();
            InitCommands();
        }

        /// <summary>
        /// Takes the company from the caller and turns on the cycle limit. With HasLimit true,
        /// SaveThresholdCommand stops saving once the threshold grid holds exactly CycleLimit rows.
        /// </summary>
        public PayrollSetupViewModel(Company company, int cycleLimit)
        {
            gCompany = company;
            CycleLimit = cycleLimit;
            HasLimit = true;
            InitGrids();
            InitCommands();
        }

        public int CycleLimit { get; set; }
        public bool HasLimit { get; set; }

        /// <summary>
        /// Each update method clears its collection before refilling it, so calling InitGrids again
        /// does not duplicate rows.
        /// </summary>
        private void InitGrids()
        {
            updateDeductionGrid();
            updateThresholdGrid();
            updatePaymentGrid();
        }


        /// <summary>
        /// Each command ignores its parameter and calls the matching private handler.
        /// </summary>
        private void InitCommands()
        {
            NewDeductionCommand = new RelayCommand(new Action<object>(o => NewDeductionCommand_Click()));
            SaveDeductionCommand = new RelayCommand(new Action<object>(o => SaveDeductionCommand_Click()));
            DeleteDeductionCommand = new RelayCommand(new Action<object>(o => DeleteDeductionCommand_Click()));
            NewThresholdCommand = new RelayCommand(new Action<object>(o => NewThresholdCommand_Click()));
            SaveThresholdCommand = new RelayCommand(new Action<object>(o => SaveThresholdCommand_Click()));
            DeleteThresholdCommand = new RelayCommand(new Action<object>(o => DeleteThresholdCommand_Click()));
            NewPaymentCommand = new RelayCommand(new Action<object>(o => NewPaymentCommand_Click()));
            SavePaymentCommand = new RelayCommand(new Action<object>(o => SavePaymentCommand_Click()));
            DeletePaymentCommand = new RelayCommand(new Action<object>(o => DeletePaymentCommand_Click()));
            SaveCompanyCommand = new RelayCommand(new Action<object>(o => SaveCompanyCommand_Click()));
            OnlineAttendanceCommand = new RelayCommand(new Action<object>(o => OnlineAttendanceCommand_Click()));
            LimitPayslipCommand = new RelayCommand(new Action<object>(o => LimitPayslipCommand_Click()));
            SingleOTRateCommand = new RelayCommand(new Action<object>(o => SingleOTRateCommand_Click()));
            CustomEmailCommand = new RelayCommand(new Action<object>(o => CustomEmailCommand_Click()));
            PayslipAttachmentCommand = new RelayCommand(new Action<object>(o => PayslipAttachmentCommand_Click()));
        }

        /// <summary>
        /// Clears the bound collection and refills it in place instead of replacing it, so anything
        /// bound to deductionCollection keeps the same instance and sees the changes through its
        /// collection notifications. The query takes no company argument, unlike the threshold and
        /// payment loads.
        /// </summary>
        public void updateDeductionGrid()
        {
            _deduction.Clear();
            List<payrollDeduction> deductions = logic.getPayrollDeduction();
            deductions.ForEachIn(d => _deduction.Add(d));
        }

        public ICommand NewDeductionCommand { get; set; }

        public ICommand SaveDeductionCommand { get; set; }

        public ICommand DeleteDeductionCommand { get; set; }

        public Company gCompany { get; set; }

        /// <summary>
        /// Created once at construction; the update methods only Clear and Add on this instance.
        /// </summary>
        public ObservableCollection<payrollDeduction> _deduction { get; set; } = new ObservableCollection<payrollDeduction>();

        public ObservableCollection<payrollDeduction> deductionCollection
        {
            get { return _deduction; }
        }

        private payrollDeduction gPayrollDeduction { get; set; }

        /// <summary>
        /// Stores the row in gPayrollDeduction, the working object that IsEmployee, IsEmployer,
        /// IsPercentage, IsDollar, deductionAmount and the Save and Delete commands all read.
        /// </summary>
        public payrollDeduction SelectedPayrollDeduction
        {
            get
            {
                return gPayrollDeduction;
            }
            set
            {
                if (Equals(SelectedPayrollDeduction, value)) return;
                gPayrollDeduction = value;
            }
        }

        /// <summary>
        /// True only when the selected row's dedType is exactly "Deduction". The setter acts only
        /// when given true and a row is selected. Setting it to false changes nothing, so switching
        /// away from it is done by setting IsEmployer to true, as with a radio pair.
        /// </summary>
        public bool IsEmployee
        {
            get
            {
                if (SelectedPayrollDeduction == null)
                    return false;

                return SelectedPayrollDeduction.dedType == "Deduction";
            }
            set
            {
                if (Equals(IsEmployee, value)) return;
                if (value && SelectedPayrollDeduction != null)
                    SelectedPayrollDeduction.dedType = "Deduction";

            }
        }

        /// <summary>
        /// The counterpart of IsEmployee for dedType "Contribution". Again only a true value writes
        /// anything.
        /// </summary>
        public bool IsEmployer
        {
            get
            {
                if (SelectedPayrollDeduction == null)
                    return false;

                return SelectedPayrollDeduction.dedType == "Contribution";
            }
            set
            {
                if (Equals(IsEmployer, value)) return;
                if (value && SelectedPayrollDeduction != null)
                    SelectedPayrollDeduction.dedType = "Contribution";
            }
        }

        /// <summary>
        /// With no row selected this reads true, so percentage is the default mode. With a row
        /// selected it is true only when percentage is above zero, so a row with both amounts at
        /// zero or null reads as neither percentage nor dollar. Setting it true puts a placeholder
        /// 1 in percentage and zeroes dollar, which makes the getter read true right away.
        /// </summary>
        public bool IsPercentage
        {
            get
            {
                if (SelectedPayrollDeduction == null) return true;
                return SelectedPayrollDeduction.percentage > decimal.Zero;
            }
            set
            {
                if (Equals(IsPercentage, value)) return;

                if (value)
                {
                    gPayrollDeduction.percentage = 1;
                    gPayrollDeduction.dollar = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// True only when the selected row's dollar is above zero. Setting it true writes dollar 1
        /// and percentage 0, mirroring IsPercentage.
        /// </summary>
        public bool IsDollar
        {
            get
            {
                if (SelectedPayrollDeduction == null)
                    return false;

                return SelectedPayrollDeduction.dollar > decimal.Zero;
            }
            set
            {
                if (Equals(IsDollar, value)) return;

                if (value && gPayrollDeduction != null)
                {
                    gPayrollDeduction.dollar = 1;
                    gPayrollDeduction.percentage = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Also reads "Percentage" when no row is selected or both amounts are zero.
        /// </summary>
        public string DedTypeDesc => IsDollar ? "Dollar" : "Percentage";


        /// <summary>
        /// Dollar takes precedence: dollar 25 returns 25 whatever percentage holds, and dollar 0 or
        /// null with percentage 7 returns 7. A null amount fails the greater-than-zero test, so
        /// .Value is only reached for non-null values.
        /// </summary>
        public decimal deductionAmount
        {
            get
            {
                if (gPayrollDeduction == null)
                    return decimal.Zero;

                return gPayrollDeduction.dollar > decimal.Zero ? gPayrollDeduction.dollar.Value : gPayrollDeduction.percentage > decimal.Zero ? gPayrollDeduction.percentage.Value : decimal.Zero;
            }
            set
            {
                if (Equals(deductionAmount, value)) return;

                // Typing an amount with nothing selected starts a new unsaved row. IsDollar then
                // reads false, so the value lands in percentage.
                if (gPayrollDeduction == null)
                    gPayrollDeduction = new payrollDeduction();

                // The value goes to dollar in dollar mode and to percentage otherwise; the other
                // field is zeroed.
                bool dollarMode = IsDollar;
                gPayrollDeduction.dollar = dollarMode ? value : decimal.Zero;
                gPayrollDeduction.percentage = dollarMode ? decimal.Zero : value;
            }
        }

        /// <summary>
        /// Passes the current working row to the delete call and reloads the grid from storage.
        /// </summary>
        private void DeleteDeductionCommand_Click()
        {
            PayrollLogic.deletePayrollDed(gPayrollDeduction);
            updateDeductionGrid();
        }
        private void SaveDeductionCommand_Click()
        {
            PayrollLogic.createUpdatePayrollDeduction(gPayrollDeduction);
            updateDeductionGrid();
        }
        /// <summary>
        /// Replaces only the working object. Nothing is stored or added to the grid until
        /// SaveDeductionCommand runs.
        /// </summary>
        private void NewDeductionCommand_Click()
        {
            gPayrollDeduction = new payrollDeduction();
        }
        /// <summary>
        /// The annual figure from the shared services, fetched again on every read. ThresholdValue
        /// divides it per pay period.
        /// </summary>
        public decimal? IncomeTaxThreshold
        {
            get
            {
                return SelsanexSharedServices.getIncomeTaxThreshold(null);
            }
        }
        public int PayrollCycleInYear { get; set; }

        /// <summary>
        /// Maps a cycle name to its pay periods per year: PayrollCycle.Weekly gives 52,
        /// PayrollCycle.Fortnightly gives 26, and any other string, null included, gives 12. It
        /// also stores the result in PayrollCycleInYear as a side effect.
        /// </summary>
        public int PayrollCycleYearCount(string payrollCycle)
        {
            PayrollCycleInYear = payrollCycle == PayrollCycle.Weekly ? 52 :
                payrollCycle == PayrollCycle.Fortnightly ? 26 : 12;
            return PayrollCycleInYear;
        }

        public ICommand NewThresholdCommand { get; set; }

        public ICommand SaveThresholdCommand { get; set; }

        public ICommand DeleteThresholdCommand { get; set; }

        /// <summary>
        /// Loads the current year's thresholds for the company. If there are none, it falls back
        /// one year and no further. Each row's PeriodPaidBy is built as Period followed by
        /// CalculatedBy in parentheses, with no space in between.
        /// </summary>
        public void updateThresholdGrid()
        {
            _threshold.Clear();
            List<payrollThreshold> d = PayrollLogic.getPayrollThreshold(gCompany, DateTime.Now.Year);
            if (d.Count == 0)
                d = PayrollLogic.getPayrollThreshold(gCompany, (DateTime.Now.Year - 1));

            d.ForEachIn(p =>
            {
                p.PeriodPaidBy = p.Period  + "(" + p.CalculatedBy + ")";
                _threshold.Add(p);
            });
        }

        /// <summary>
        /// Both lists are rebuilt from the Listed sources on each read.
        /// </summary>
        public List<string> PayrollCycles => (List<string>)PayrollCycle.Listed.ToList();
        public List<string> PayrollCyclePays => (List<string>)PayrollCyclePay.Listed.ToList();

        string _ThresholdValue;
        /// <summary>
        /// Holds a cycle name and converts the annual income tax threshold into a per-period Amount
        /// on the working threshold. For example, 52000 with "Weekly" gives 1000, with
        /// "Fortnightly" gives 2000, and with any other name gives 52000 / 12. A null annual
        /// threshold makes Amount null. Setting the same name again returns early and does not
        /// recompute.
        /// </summary>
        public string ThresholdValue
        {
            get { return _ThresholdValue; }
            set
            {
                if (string.Equals(_ThresholdValue, value, StringComparison.Ordinal)) return;

                _ThresholdValue = value;

                // With no threshold selected, choosing a cycle starts a new unsaved one.
                if (gThreshold == null)
                    gThreshold = new payrollThreshold();

                  gThreshold.Amount =  IncomeTaxThreshold / PayrollCycleYearCount(value);
            }
        }
        public payrollThreshold gThreshold { get; set; }

        public payrollThreshold SelectedThreshold
        {
            get
            {
                return gThreshold;
            }
            set
            {
                if (Equals(SelectedThreshold, value)) return;

                gThreshold = value;
            }
        }

        public ObservableCollection<payrollThreshold> _threshold { get; set; } = new ObservableCollection<payrollThreshold>();

        public ObservableCollection<payrollThreshold> thresholdCollection
        {
            get { return _threshold; }
        }

        /// <summary>
        /// Acts only on a stored row (ID above zero). An unsaved new threshold is ignored, and the
        /// grid is not reloaded in that case.
        /// </summary>
        private void DeleteThresholdCommand_Click()
        {
            if (gThreshold != null && gThreshold.ID > 0)
            {
                PayrollLogic.deletePayrollThreshold(gThreshold);
                updateThresholdGrid();
            }
        }
        private void SaveThresholdCommand_Click()
        {

            // Once the grid count equals CycleLimit, any save is refused, including edits to
            // existing rows, and the working object is reset to a blank threshold. The test is an
            // exact match on the count.
            if (HasLimit && thresholdCollection.Count == CycleLimit)
            {
                gThreshold = new payrollThreshold();
                return;
            }

            // With nothing selected, the first Save just opens a blank threshold and stores
            // nothing.
            if (gThreshold == null)
            {
                gThreshold = new payrollThreshold();
                return;
            }


            // Year is always stamped with the current year, even for a row shown through the
            // previous-year fallback in updateThresholdGrid.
            gThreshold.Year = DateTime.Now.Year;
            PayrollLogic.createUpdateThreshold(gThreshold, gCompany);
            updateThresholdGrid();

        }
        private void NewThresholdCommand_Click()
        {
            gThreshold = new payrollThreshold();
        }

        public ICommand NewPaymentCommand { get; set; }

        public ICommand SavePaymentCommand { get; set; }

        public ICommand DeletePaymentCommand { get; set; }

        /// <summary>
        /// Deletes only a stored payment (ID above zero), but reloads the grid either way, which
        /// also discards unsaved edits shown in it.
        /// </summary>
        private void DeletePaymentCommand_Click()
        {
            if (gPayrollPayment != null && gPayrollPayment.ID > 0)
                PayrollLogic.deletePayrollPayment(gPayrollPayment);

            updatePaymentGrid();
        }

        /// <summary>
        /// Needs both a working payment and a chosen pay cycle. The payment is linked to the
        /// selected threshold's ID and to the current company before it is written.
        /// </summary>
        private void SavePaymentCommand_Click()
        {
            if (gPayrollPayment == null || SelectedPayCycle == null)
                return;

            gPayrollPayment.thresholdId = SelectedPayCycle.ID;
            gPayrollPayment.CompanyId = gCompany.CompanyId;
            PayrollLogic.createUpdatePaymentType(gPayrollPayment);
            updatePaymentGrid();
        }
        private void NewPaymentCommand_Click()
        {
            gPayrollPayment = new payrollPayment();

        }
        /// <summary>
        /// _RateBased is the flag the user sets; RateBased also reads true for any payment whose
        /// Rate is above zero.
        /// </summary>
        public bool _RateBased { get; set; }
        public bool RateBased
        {
            get
            {
                // Reading this with no payment selected creates a blank payment as a side effect
                // and returns false.
                if (gPayrollPayment == null)
                {
                    gPayrollPayment = new payrollPayment();
                    return false;
                }
                return _RateBased || gPayrollPayment.Rate > decimal.Zero ? true : false;
            }
            // Moves the figure between the two fields. For example, Amount 15 switched to
            // rate-based becomes Rate 15 and Amount 0, and switching back reverses it.
            set
            {
                if (Equals(RateBased, value)) return;

                _RateBased = value;

                if (!value)
                {
                    gPayrollPayment.Amount = gPayrollPayment.Rate;
                    gPayrollPayment.Rate = decimal.Zero;
                }
                else
                {
                    gPayrollPayment.Rate = gPayrollPayment.Amount;
                    gPayrollPayment.Amount = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// The getter prefers Rate when it is above zero and otherwise returns Amount, with null
        /// read as 0. Like RateBased, it creates a blank payment when none is selected.
        /// </summary>
        public decimal PaymentAmount
        {
            get
            {

                if (gPayrollPayment == null)
                    gPayrollPayment = new payrollPayment();

                return gPayrollPayment.Rate > decimal.Zero ? gPayrollPayment.Rate.GetValueOrDefault() : gPayrollPayment.Amount.GetValueOrDefault();
            }
            set
            {

                // The setter chooses the target field from the _RateBased flag alone, not from the
                // RateBased getter.
                if (Equals(PaymentAmount, value)) return;

                if (_RateBased)
                    gPayrollPayment.Rate = value;
                else
                    gPayrollPayment.Amount = value;
            }
        }

        /// <summary>
        /// The threshold row whose ID becomes the payment's thresholdId when it is saved.
        /// </summary>
        public payrollThreshold SelectedPayCycle { get; set; }

        public payrollPayment gPayrollPayment { get; set; }

        public payrollPayment SelectedPayrollPayment
        {
            get
            {
                return gPayrollPayment;
            }

            set
            {

                if (Equals(SelectedPayrollPayment, value)) return;

                gPayrollPayment = value;
            }
        }

        public ObservableCollection<payrollPayment> _Payment { get; set; } = new ObservableCollection<payrollPayment>();

        public ObservableCollection<payrollPayment> paymentCollection
        {
            get { return _Payment; }
        }

        /// <summary>
        /// Loads payment types for the current company only, so gCompany must be set first.
        /// </summary>
        public void updatePaymentGrid()
        {
            _Payment.Clear();
            List<payrollPayment> payments = PayrollLogic.getPayrollPayment(gCompany.CompanyId);
            payments.ForEach(s => _Payment.Add(s));
        }

        public ICommand SaveCompanyCommand { get; set; }
        public bool IsSaving { get; set; }

        /// <summary>
        /// Maps IsSaving to the account type text ("Savings" when true, "Checking" otherwise) and
        /// then awaits the company save through the Database.Implementations PayrollLogic. Because
        /// the handler is async void, the command returns before the save finishes.
        /// </summary>
        private async void SaveCompanyCommand_Click()
        {
            gCompany.AccountType = IsSaving ? "Savings" : "Checking";
            await Selsanex.Database.Implementations.PayrollLogic.createUpdateCompanyInfo(gCompany);
        }
        public ICommand OnlineAttendanceCommand { get; set; }

        public ICommand LimitPayslipCommand { get; set; }

        public ICommand SingleOTRateCommand { get; set; }

        public ICommand CustomEmailCommand { get; set; }

        public ICommand PayslipAttachmentCommand { get; set; }

        /// <summary>
        /// Unlike OnlineAttendance, LimitPayslip, SingleOTRate and AlertEmailCustom, this setter
        /// writes its CentralSetting record on every change instead of waiting for a command. The
        /// setting name matches the property name.
        /// </summary>
        public bool FlexyTimeOT
        {
            get { return Database.Properties.Settings.Default.FlexyTimeOT; }
            set
            {
                if (Equals(FlexyTimeOT, value)) return;

                Database.Properties.Settings.Default.FlexyTimeOT = value;

                var s = new CentralSetting()
                {
                    Active = value,
                    DateActivated = DateTime.Now,
                    Description = "Overtime Calculated on 40hour",
                    Name = "FlexyTimeOT"
                };
                ConfigLogic.CreateUpdateCentralSetting(s);
            }
        }

        /// <summary>
        /// Changes only the local setting. OnlineAttendanceCommand later sends the current value to
        /// the central settings under the name "Online Attendance".
        /// </summary>
        public bool OnlineAttendance
        {
            get { return Database.Properties.Settings.Default.OnlineAttendance; }
            set
            {
                if (Equals(OnlineAttendance, value)) return;

                Database.Properties.Settings.Default.OnlineAttendance = value;
            }
        }

        /// <summary>
        /// Local only; LimitPayslipCommand sends it under the name "Limit Payslip", spelled with a
        /// space.
        /// </summary>
        public bool LimitPayslip
        {
            get { return Database.Properties.Settings.Default.LimitPayslip; }
            set
            {
                if (Equals(LimitPayslip, value)) return;

                Database.Properties.Settings.Default.LimitPayslip = value;
            }
        }

        /// <summary>
        /// Local only; SingleOTRateCommand sends it as "SingleOTRate".
        /// </summary>
        public bool SingleOTRate
        {
            get { return Database.Properties.Settings.Default.SingleOTRate; }
            set
            {
                if (Equals(SingleOTRate, value)) return;

                Database.Properties.Settings.Default.SingleOTRate = value;
            }
        }

        /// <summary>
        /// Local only; CustomEmailCommand sends it together with the company record.
        /// </summary>
        public bool AlertEmailCustom
        {
            get { return Database.Properties.Settings.Default.AlertEmailCustom; }
            set
            {
                if (Equals(AlertEmailCustom, value)) return;

                Database.Properties.Settings.Default.AlertEmailCustom = value;
            }
        }
        /// <summary>
        /// Ordinal comparison, so a change that differs only in letter case is still stored.
        /// </summary>
        public string PayslipAttachName
        {
            get { return Database.Properties.Settings.Default.PayslipAttachName; }
            set
            {
                if (string.Equals(PayslipAttachName, value, StringComparison.Ordinal)) return;

                Database.Properties.Settings.Default.PayslipAttachName = value;
            }
        }
        /// <summary>
        /// Stored in the company's CompanyPassword2 as the text "Yes" or "No". Any other stored
        /// value reads as false. It reaches storage only when the company is saved, through
        /// SaveCompanyCommand or CustomEmailCommand.
        /// </summary>
        public bool UseSSL
        {
            get { return gCompany.CompanyPassword2 == "Yes"; }
            set
            {
                if (Equals(UseSSL, value)) return;

                gCompany.CompanyPassword2 = value ? "Yes" : "No";
            }
        }

        /// <summary>
        /// Works like FlexyTimeOT: the local setting and the central "HeartApplied" record are both
        /// written on each change.
        /// </summary>
        public bool HeartApplied
        {
            get { return Database.Properties.Settings.Default.HeartApplied; }
            set
            {
                if (Equals(HeartApplied, value)) return;

                Database.Properties.Settings.Default.HeartApplied = value;

                var h = new CentralSetting()
                {
                    Active = value,
                    DateActivated = DateTime.Now,
                    Description = "Company Deducts Heart",
                    Name = "HeartApplied"
                };
                ConfigLogic.CreateUpdateCentralSetting(h);
            }
        }

        /// <summary>
        /// Saves the company through the CloudPayroll logic alias, not the PayrollLogic call used
        /// by SaveCompanyCommand. It then records AlertEmailCustom centrally and calls
        /// CentralConfig.getCustomEmail last, after both writes.
        /// </summary>
        async void CustomEmailCommand_Click()
        {
            await logic.createUpdateCompanyInfo(gCompany);
            CentralSetting cs = new CentralSetting()
            {
                Active = AlertEmailCustom,
                DateActivated = DateTime.Now,
                Description = "Use company custom email address to send payslips",
                Name = "AlertEmailCustom"
            };
            ConfigLogic.CreateUpdateCentralSetting(cs);
            CentralConfig.getCustomEmail();
        }

        /// <summary>
        /// Records the current SingleOTRate value, which its setter has already changed locally.
        /// </summary>
        void SingleOTRateCommand_Click()
        {
            var o = new CentralSetting()
            {
                Active = SingleOTRate,
                Description = "Use OT Rate for All overtime calculations",
                Name = "SingleOTRate",
                DateActivated = DateTime.Now
            };
            ConfigLogic.CreateUpdateCentralSetting(o);
        }

        void LimitPayslipCommand_Click()
        {
            var u = new CentralSetting()
            {
                Active = LimitPayslip,
                Description = "Limit Payslip",
                Name = "Limit Payslip",
                DateActivated = DateTime.Now
            };
            ConfigLogic.CreateUpdateCentralSetting(u);
        }

        void OnlineAttendanceCommand_Click()
        {
            var k = new CentralSetting()
            {
                Active = OnlineAttendance,
                Description = "Online Attendance",
                Name = "Online Attendance",
                DateActivated = DateTime.Now,
            };
            ConfigLogic.CreateUpdateCentralSetting(k);
        }

        /// <summary>
        /// Always marks the setting active and carries the attachment name in Description, not in
        /// Active.
        /// </summary>
        void PayslipAttachmentCommand_Click()
        {
            var pa = new CentralSetting()
            {
                Active = true,
                DateActivated = DateTime.Now,
                Description = PayslipAttachName,
                Name = "PayslipAttachName"
            };
            ConfigLogic.CreateUpdateCentralSetting(pa);
        }
    }
}
