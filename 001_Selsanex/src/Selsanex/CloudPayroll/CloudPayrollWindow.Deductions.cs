/*
 * Keeps a pay period in step with two date pickers, exposes the payroll state the window binds to,
 * and computes one employee's pay slip. The date handler works out the missing end of the period
 * from the PayrollDays setting, stores the period in gPeriodStart and gPeriodEnd, and refreshes
 * the time-log grid. updatePayroll reads gUserPayment, glPayrollDeduction, gLoan and the
 * department's threshold. It fills gUserDeduction in two passes, moves the company total to the
 * new gross, and then calls updateNetSalary. updateUserPayment loads and refreshes gLoan, which
 * updatePayroll's loan loops read. Property setters notify bindings only when the value really
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Database;
using NLog;
using MahApps.Metro.Controls;
using System.Net.NetworkInformation;
using Microsoft.Reporting.WinForms;
using Selsanex.Database.Models;
using Selsanex.Shared;
using System.ComponentModel;
using NorraZo;
using Selsanex.Shared.Logic;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// Interaction logic for CloudPayrollWindow.xaml
    /// </summary>
    public partial class CloudPayrollWindow : MetroWindow, INotifyPropertyChanged
    {
        private void txtPayEnd2_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            
            try
            {
                // The reset guard and isRunning stop the handler from reacting while the pickers
                // are being cleared or while it sets a picker itself. Setting SelectedDate below
                // raises this event again, and isRunning makes that nested call return at once.
                if (gSender == "reset") return;
                if (isRunning) return;
                // Both start as a default DateTime rather than null. With no picker set, the
                // period becomes the default date at both ends instead of failing on the casts
                // below.
                DateTime? startDate = new DateTime(), endDate = new DateTime();
                var senderDate = sender as DatePicker;
                if (string.IsNullOrWhiteSpace(Settings.Default.PayrollDays))
                {
                    CMessage.Show("Selected Payroll Period has no days set.");
                    return;
                }

                // This is the number of days in the period minus one, because the start day
                // counts. With PayrollDays of 7, paid is 6, so the end is the start plus six days,
                // seven days inclusive. A non-numeric setting throws here and ends in the catch.
                double paid = Convert.ToDouble(Settings.Default.PayrollDays) - 1;
                if (txtPayStart2.SelectedDate != null)
                {
                    startDate = txtPayStart2.SelectedDate;
                    // With auto-fill off the end is dropped here. The block below picks it up
                    // again if the end picker has a value.
                    if (cbLogAutoFill.IsChecked == true)
                    {
                        if (txtPayEnd2.SelectedDate == null)
                        {
                            // Set before the assignment so that the event this assignment raises
                            // is ignored.
                            isRunning = true;
                            txtPayEnd2.SelectedDate = ((DateTime) txtPayStart2.SelectedDate).AddDays(paid);
                        }

                        endDate = txtPayEnd2.SelectedDate;
                    }
                    else
                    {
                       
                        endDate = null;
                    }
                   
                }
                // This runs even after the start block, so a picked end date always replaces the
                // derived one. In the mirror case, a missing start is filled by going back paid
                // days from the end.
                if (txtPayEnd2.SelectedDate != null)
                {
                    endDate = txtPayEnd2.SelectedDate;
                    if (cbLogAutoFill.IsChecked == true)
                    {
                        if (txtPayStart2.SelectedDate == null)
                        {
                            isRunning = true;
                            txtPayStart2.SelectedDate = ((DateTime) txtPayEnd2.SelectedDate).AddDays(-paid);
                        }

                        startDate = txtPayStart2.SelectedDate;                       
                    }
                    // With auto-fill off and no start date, the period collapses to the end date.
                    else if (txtPayStart2.SelectedDate == null)
                        startDate = endDate;
                }

                // When only a start is known and auto-fill is off, endDate is null and the period
                // is the single start day.
                gPeriodStart =(DateTime) startDate;
                if (endDate == null)
                    gPeriodEnd = (DateTime) startDate;
                else
                    gPeriodEnd = (DateTime) endDate;
                updateUserTimeLogGrid(gPeriodStart, gPeriodEnd);
                isRunning = false;
            }
            catch (Exception ex)
            {
              
                // Errors are only logged at Info level; no message is shown to the user.
                Logger log = logic.getLog();
                log.Info("Method: txtPayEnd_SelectedDateChanged Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// Like the other setters here, this skips equal values so bindings are notified only on a
        /// real change.
        /// </summary>
        public userPayrollSummary gUserPayroll
        {
            get => _gUserPayroll;
            set
            {
                if (Equals(_gUserPayroll, value)) return;
                _gUserPayroll = value;
                OnPropertyChanged(nameof(gUserPayroll));
            }
        }

        public payrollLogSummary gPayrollLogSummary
        {
            get => _gPayrollLogSummary;
            set
            {
                if (Equals(_gPayrollLogSummary, value)) return;
                _gPayrollLogSummary = value;
                OnPropertyChanged(nameof(gPayrollLogSummary));
            }
        }

        /// <summary>
        /// Holds the deduction definitions. updatePayroll may reassign this list without its HEART
        /// entries, which also notifies bindings.
        /// </summary>
        public List<payrollDeduction> glPayrollDeduction
        {
            get => _glPayrollDeduction;
            set
            {
                if (Equals(_glPayrollDeduction, value)) return;
                _glPayrollDeduction = value;
                OnPropertyChanged(nameof(glPayrollDeduction));
            }
        }

        /// <summary>
        /// Exposes the same collection that updatePayroll clears and refills, so bound grids follow
        /// each pass without being reassigned.
        /// </summary>
        public ObservableCollection<userDeduction> UserDeductionCollection => gUserDeduction;

        public ObservableCollection<userPayrollPayment> UserPaymentCollection => gUserPayment;

        public companyPayroll gComPayroll
        {
            get => _gComPayroll;
            set
            {
                if (Equals(_gComPayroll, value)) return;
                _gComPayroll = value;
                OnPropertyChanged(nameof(gComPayroll));
            }
        }

        public user gUser
        {
            get => _gUser;
            set
            {
                if (Equals(_gUser, value)) return;
                _gUser = value;
                OnPropertyChanged(nameof(gUser));
            }
        }

        /// <summary>
        /// Also raises HasDeductions, so anything bound to that property refreshes when the
        /// department changes.
        /// </summary>
        public PayrollDepartment gPayrollDepartment
        {
            get => _gPayrollDepartment;
            set
            {
                if (Equals( _gPayrollDepartment, value)) return;
                _gPayrollDepartment = value;
                OnPropertyChanged(nameof(HasDeductions));
                OnPropertyChanged(nameof(gPayrollDepartment));
            }
        }

        public UserDepartment gUserDepartment
        {
            get => _gUserDepartment;
            set
            {
                if (Equals(_gUserDepartment, value)) return;
                _gUserDepartment = value;
                OnPropertyChanged(nameof(gUserDepartment));
            }
        }

        public ProcessDepartment gProcessDepartment
        {
            get => _gProcessDepartment;
            set
            {
                if (Equals(_gProcessDepartment, value)) return;
                _gProcessDepartment = value;
                OnPropertyChanged(nameof(gProcessDepartment));
            }
        }
       
        /// <summary>
        /// Only a userId of exactly zero, the default, reloads the department; any other id,
        /// including null, keeps the current one and just checks it. The department is returned
        /// even on the warning path, so it can be null.
        /// </summary>
        public PayrollDepartment updateSettings(int? userId = 0)
        {
            try
            {
                if (userId == 0) gPayrollDepartment = logic.getPayrollDepartment(userId);

                if (gPayrollDepartment == null || gPayrollDepartment.payrollid == 0)
                {
                    CMessage.Show(
                        "User not assigned to a Department " + Environment.NewLine +
                         "Please assign user before continuing", "No Department");
                    // Zeroing the rate boxes and unbinding the deduction grid leaves no figures
                    // from an earlier selection on screen.
                    txtORate2.Text = "0.00";
                    txtHrlyRate2.Text = "0.00";
                    txtBonRate2.Text = "0.00";
                    dgDeductions.ItemsSource = null;
                    return gPayrollDepartment;
                }

                return gPayrollDepartment;
            }
            catch (Exception e)
            {
                // Exceptions are swallowed and the current department is returned unchanged.
                return gPayrollDepartment;

            }
        }

        /// <summary>
        /// Returns false, after showing a message, when the period's threshold is missing or any
        /// step throws. Returns true once deductions, gross and the company total are updated and
        /// net salary has been recomputed.
        /// </summary>
        public bool updatePayroll()
        {
            try
            {
                // The first pass only needs pension and NIS amounts to work out statutory income.
                // The list is cleared again before the final deductions are built.
                gUserDeduction.Clear();

                string[] nisPension = new string[] {"NIS", "Pension","V Pension", "V1 Pension", "V2 Pension", "V3 Pension"};
                // The gross this slip last put in the company total, taken off below.
                decimal? previousGross = gUserPayroll.grossPay ?? 0;
                gUserPayroll.grossPay = gUserPayment.Sum(s => s.Amount);

                // Tax-exempt payments are taken out so that percentages in the first pass and the
                // tax bases below use taxable gross only. The full gross is restored near the end.
                decimal? taxExempt = gUserPayment.Where(s => s.TaxExempt == true).Sum(r => r.Amount);
                gUserPayroll.grossPay = gUserPayroll.grossPay - taxExempt;

                var getNonTaxable = glPayrollDeduction
                    .Where(s => nisPension.Contains(s.description)).ToList();
                foreach (var item in getNonTaxable)
                {
                    userDeduction deduct = new userDeduction
                    {
                        userid = gUserPayroll.userid,
                        periodStart =  gUserPayroll.payrollStart,
                        periodEnd =  gUserPayroll.payrollEnd,
                       deductionDesc = item.description,
                       dedType = item.dedType,
                       deductionid = item.deductionid,
                       amount = item.dollar > 0 ? item.dollar : item.percentage > 0
                            ? SelsanexSharedServices.calculatePercentage(gUserPayroll.grossPay, item.percentage)
                            : 0
                    };
                    // Zero results, such as definitions with neither a dollar amount nor a
                    // percentage set, are left out.
                    if (deduct.amount > 0) gUserDeduction.Add(deduct);
                }

               
                //Getting all pension in userLoan to be calculated as total deduction
                foreach (var item in gLoan.Where(s => s.loanDescription.ToUpper().Contains("PENSION")).ToList())
                {
                      // Pension loans are added even at zero, and their description match ignores
                      // case.
                      gUserDeduction.Add(new userDeduction
                    {
                        amount =    item.IsPercentage == true
                            ? SelsanexSharedServices.calculatePercentage(gUserPayroll.grossPay, item.Installment)
                            : item.Installment,
                        deductionDesc = item.loanDescription,
                        periodEnd = gUserPayroll.payrollEnd,
                        periodStart = gUserPayroll.payrollStart,
                        userid = gUserPayroll.userid,
                        SalaryDeductionId = item.paymentId,
                        dedType = "Deduction"
                    });
                }

                
                // Sums every pension entry of type Deduction, from both definitions and loans; the
                // result is 0 when there are none.
                decimal? totalDeduction = gUserDeduction.
                    Where(s => s.deductionDesc.
                        ToUpper().Contains("PENSION") && s.dedType == "Deduction").Count() <= 0 
                    ? 0 
                    : gUserDeduction.Where(s => s.deductionDesc.ToUpper().Contains("PENSION") && s.dedType == "Deduction").Sum(s => s.amount);

                // Only an entry named exactly NIS counts here.
                decimal? NISDeduction =
                    gUserDeduction.Where(s => s.deductionDesc == "NIS" && s.dedType == "Deduction").Count() <= 0
                    ? 0
                    : gUserDeduction.Where(s => s.deductionDesc == "NIS" && s.dedType == "Deduction").Sum(s => s.amount);
                
                
                // get Pay days for calculation accuracy
                var period = Convert.ToInt32(Settings.Default.PayrollDays);
                // Thresholds for the current calendar year; they are used only when the department
                // has no threshold of its own.
                gThresholds = logic.getPayrollThreshold(gCompany, DateTime.Now.Year);
                decimal? statTax = 0;
                var prorationThreshold = gPayrollDepartment.payrollThreshold;
                // statTax is the cap on the NIS that may be taken off statutory income. It is
                // given for a seven-day period and scaled in the longer branches.
                statTax = SelsanexSharedServices.getNISThreshold(gUserPayroll);

                

                // The pay length is checked before the department's own period, so a period of up
                // to 7 days is treated as weekly whatever that threshold says. When the department
                // has a threshold, that threshold is used in whichever branch runs.
                if (period <= 7 || prorationThreshold != null && prorationThreshold.Period == "Weekly")
                {
                    // Statutory income is taxable gross less pensions and less NIS up to the cap.
                    // For example, gross 40,000, pensions 2,000 and NIS 1,500 with a cap of 1,200
                    // give 36,800.
                    gStatIncome = gUserPayroll.grossPay - totalDeduction - (NISDeduction >= statTax ? statTax : NISDeduction);
                    payrollThreshold thresHold = prorationThreshold ??
                                                 gThresholds.Where(s => s.Period == "Weekly").FirstOrDefault();
                    if (thresHold != null && thresHold.ID > 0)
                    {
                        // Taxable income is what is left above the threshold, and it can go below
                        // zero.
                        gTaxIncome = gStatIncome - thresHold.Amount; 
                    }
                    else
                    {
                        // Returning here leaves gUserDeduction holding the first-pass entries and
                        // leaves the company total untouched.
                        CMessage.Show("Weekly threshold not configured");
                        return false;
                    }
                }
                else if (period <= 14 || prorationThreshold != null && prorationThreshold.Period == "Fortnightly")
                {
                    // The fortnightly cap is twice the weekly one, so 1,200 becomes 2,400.
                    statTax = statTax / 7 * 14;
                    gStatIncome = gUserPayroll.grossPay - totalDeduction -
                                                 (NISDeduction >= statTax ? statTax : NISDeduction);
                    payrollThreshold thresHold = prorationThreshold ??
                                                 gThresholds.Where(s => s.Period == "Fortnightly").FirstOrDefault();
                    if (thresHold != null && thresHold.ID > 0)
                    {
                        gTaxIncome = gStatIncome - thresHold.Amount;
                    }
                    else
                    {
                        CMessage.Show("Fortnightly threshold not configured");
                        return false;
                    }
                }
                else
                {
                    // Any longer period is monthly, the longest cycle. The seven-day cap is scaled
                    // by the monthly factor, so 1,200 becomes about 5,200.
                    statTax = statTax / 7 * 30.3334951119739M;
                    gStatIncome = gUserPayroll.grossPay - totalDeduction -
                                                 (NISDeduction >= statTax ? statTax : NISDeduction);
                    payrollThreshold thresHold = prorationThreshold ??
                                                 gThresholds.Where(s => s.Period == "Monthly").FirstOrDefault();

                    if (thresHold != null && thresHold.ID > 0)
                    {
                        gTaxIncome = gStatIncome - thresHold.Amount;      
                    }
                    else
                    {
                        CMessage.Show("Monthly threshold not configured");
                        return false;
                    }
                }

                gUserDeduction.Clear();
                // When HEART is already applied, the HEART definition is dropped from the stored
                // list itself, not only for this run.
                glPayrollDeduction = Settings.Default.HeartApplied 
                    ? glPayrollDeduction.Where(s => s.description != "HEART").ToList() 
                    : glPayrollDeduction;
               

                foreach (var item in glPayrollDeduction)
                {
                    userDeduction deduct = new userDeduction
                    {
                        userid = gUserPayroll.userid,
                        periodStart = gUserPayroll.payrollStart,
                        periodEnd = gUserPayroll.payrollEnd,
                       deductionDesc = item.description,
                       dedType = item.dedType,
                       deductionid = item.deductionid,
                    };

                    // Above 500,000 of taxable income, the 30 rate replaces the configured
                    // percentage. It is applied to the whole taxable income, not just to the part
                    // above that level.
                    if (item.description == "Income Tax")
                    {
                        
                        decimal percentage = 30M;
                        deduct.amount = gTaxIncome > new decimal(500000)
                            ? SelsanexSharedServices.calculatePercentage(gTaxIncome, percentage)
                            : SelsanexSharedServices.calculatePercentage(gTaxIncome, item.percentage);
                        
                    }
                    else if (item.description.ToUpper() == "ED. TAX")
                    {
                        // Education tax is based on statutory income, not on taxable gross.
                        deduct.amount = SelsanexSharedServices.calculatePercentage(gStatIncome, item.percentage);
                    }
                    // A pension set as a dollar amount is listed at that amount, as in the first
                    // pass that took it off statutory income.
                    else if (item.description.Contains("Pension"))
                        deduct.amount = item.dollar > 0 ? item.dollar :
                            SelsanexSharedServices.calculatePercentage(gUserPayroll.grossPay, item.percentage);
                    else
                        deduct.amount =
                            item.dollar > 0 ? item.dollar 
                            : item.percentage > 0 
                                ? SelsanexSharedServices.calculatePercentage(gUserPayroll.grossPay, item.percentage)
                            : 0;
                    // NIS is capped at the period's scaled cap. With a fortnightly cap of 2,400, a
                    // computed 2,600 is listed as 2,400.
                    if (item.description.ToUpper() == "NIS") deduct.amount = deduct.amount >= statTax ? statTax : deduct.amount;
                    // Zero and negative amounts are left out of the final list.
                    if (deduct.amount > 0) gUserDeduction.Add(deduct);

                }

                // && binds tighter than ||. Loans typed Deduction are added at any installment,
                // while untyped loans need a positive one.
                foreach (var item in gLoan.Where(s => s.Type == "Deduction" || string.IsNullOrWhiteSpace(s.Type) && s.Installment > 0).ToList())
                {
                    gUserDeduction.Add(new userDeduction
                    {
                        amount = item.IsPercentage == true
                            ? SelsanexSharedServices.calculatePercentage(gUserPayroll.grossPay, item.Installment)
                            : item.Installment,
                        deductionDesc = item.loanDescription,
                        periodEnd = gUserPayroll.payrollEnd,
                        periodStart = gUserPayroll.payrollStart,
                        userid = gUserPayroll.userid,
                        SalaryDeductionId = item.paymentId,
                        dedType = "Deduction"
                    });
                }

                // The company total moves by the change in this slip's gross: the gross added on
                // the last run comes off and the new full gross goes on, so repeated runs do not
                // pile up. For example, a previous 50,000 and a new 52,000 raise the total by
                // 2,000.
                gComPayroll.totalPaid = gComPayroll.totalPaid - previousGross;

                // grossPay goes back to the full sum, tax-exempt payments included, and that is
                // the figure the next run takes off.
                gUserPayroll.grossPay = gUserPayment.Sum(s => s.Amount);
                gComPayroll.totalPaid = gComPayroll.totalPaid + gUserPayroll.grossPay;
                
                // Runs after the deductions and gross are set, so net salary is computed from the
                // final figures.
                updateNetSalary();

                txtAdjustments.Clear();
                txtReason.Clear();
                
               
                // Regular hours become editable only when the ManualAdd setting is Yes; otherwise
                // their read-only state is left as it is.
                if (Settings.Default.ManualAdd == "Yes")  txtRegHours2.IsReadOnly = false;
                

                return true;
            }
            catch (Exception e)
            {
                // Any failure gives the same generic message; the exception itself is neither
                // shown nor logged.
                CMessage.Show("Error occured, please check configuration");
                return false;
            }

        }

        /// <summary>
        /// Loans are read from the store only when none are held. The result from CommPayrollTasks
        /// replaces gLoan, which updatePayroll's loan loops read.
        /// </summary>
        public void updateUserPayment()
        {
            if (gLoan == null || gLoan.Count == 0)
                gLoan = logic.getUserLoan(gUserPayroll.userid.Value, true);

            gLoan = CommPayrollTasks.updateUserPayment(gLoan, gUserPayroll, gPayrollLogSummary, gUserPayment);
        }


    }
}
