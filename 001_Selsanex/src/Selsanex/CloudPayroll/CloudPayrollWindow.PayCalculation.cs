/*
 * Builds one employee's pay slip for the selected period in the payroll window. It works through
 * the window's shared fields: it resets the per-employee state, loads the user, the department and
 * the company's period record, and then either reloads a saved summary or works out pay from the
 * attendance log. Base, overtime and bonus, holiday, staff, time-off and task payments are added
 * to gUserPayment in that order. Payments are then refreshed, deductions are set and totals are
 * computed. gPeriodStart, gPeriodEnd and gCompany must already be set before loadPayroll runs.
 */
using DateTimeExtensions;
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ComboBox = System.Windows.Controls.ComboBox;

namespace Selsanex.CloudPayroll
{
    public partial class CloudPayrollWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Uses the saved summary for the period if one exists and returns without recalculating,
        /// with the department's deductions set.
        /// Otherwise it works pay out from attendance, then refreshes payments, applies deductions
        /// and totals. With no threshold, the calculation is skipped but the refresh and totals
        /// still run.
        /// </summary>
        private void loadPayroll(payrollLogSummary payrollLog)
        {
            string sCheck = "";
            // Resets the per-employee state so nothing carries over from the previously loaded
            // slip. glPayrollDeduction is only created here; it is cleared or refilled later,
            // depending on the department.
            gUserPayroll = new userPayrollSummary();
            gUserPayment.Clear();
            if (glPayrollDeduction == null) glPayrollDeduction = new List<payrollDeduction>();
            gUserDeduction.Clear();
            gUser = new user();
            gLoan = new List<userPayment>();

            gPayrollLogSummary = new payrollLogSummary();
            gPayrollLogSummary = payrollLog;
            // If no user or department is found, the method stops here and leaves the window
            // holding the empty objects set above.
            gUser = logic.getUser(gPayrollLogSummary.userid);
            if (gUser == null || gUser.UserDepartment == null)
            {
                NorraZo.CMessage.Show("Employee not assigned to a Department", "Unable to Process");
                return;
            }
            gUserDepartment = gUser.UserDepartment;
            gPayrollDepartment = gUserDepartment.PayrollDepartment;
            gProcessDepartment = new ProcessDepartment(gUserDepartment);
            gComPayroll = new companyPayroll();
            // A null record or one with ID 0 means none is stored for this period and company, so
            // a fresh one with totalPaid 0 is used and later additions to totalPaid still work.
            gComPayroll = logic.getCompanyPayroll(gPeriodStart.FormatDateCode(), gPeriodEnd.FormatDateCode(), gCompany.CompanyId);
            if (gComPayroll == null || gComPayroll.ID == 0) gComPayroll = new companyPayroll
            {
                payrollStart = gPeriodStart.FormatDateCode(),
                payrollEnd = gPeriodEnd.FormatDateCode(),
                totalPaid = 0,
                CompanyId = gCompany.CompanyId
            };
            gUserYTD = new List<userPayrollYTD>();
            // Year-to-date rows are picked by the year of the period end, so a period running from
            // December into January reads the new year's rows.
            int year = gPeriodEnd.Year;

            gUserPayroll = logic.getUserPayrollSummary(gPeriodStart, gPeriodEnd, gUser.userId, gCompany.CompanyId);
            if (gUserPayroll != null)
            {
                // Status trace: processed "Yes" with a generated date gives PROCESSED. "Yes"
                // without a generated date gives SAVED, and the log is relabelled "Saved". "No"
                // always shows SAVED. Any other value with a generated date shows NOT PROCESSED.
                IsProcessed = gPayrollLogSummary.processed == "Yes" && gUserPayroll.generatedDate.HasValue;
                Processed = gPayrollLogSummary.processed == "Yes" ? "PROCESSED" : "NOT PROCESSED";
                gUserYTD = gUserPayroll.userPayrollYTDs.Where(s => s.payrollYear == year).ToList();
                // Rows are added into the existing window collections, which were cleared above,
                // rather than replacing them.
                gUserPayroll.userDeductions.ForEachIn(d => gUserDeduction.Add(d));
                gUserPayroll.userPayrollPayments.ToList().ForEachIn(g => gUserPayment.Add(g));
                Processed = (gPayrollLogSummary.processed != "No" && gUserPayroll.generatedDate.HasValue) ? Processed : "SAVED";
                gPayrollLogSummary.processed = (gPayrollLogSummary.processed != "Yes" || gUserPayroll.generatedDate.HasValue) ? gPayrollLogSummary.processed : "Saved";
                gLoan = logic.getUserLoan(gUser.userId, true);
                // A saved draft's gross is not yet in the stored company total.
                if (!gUserPayroll.generatedDate.HasValue) gComPayroll.totalPaid = gComPayroll.totalPaid + gUserPayroll.grossPay;
                // The department's deductions, for the next recalculation of this slip.
                if (gPayrollDepartment.hasDeductions == null || gPayrollDepartment.hasDeductions == "Yes") addSalaryDeductions();
                else if (glPayrollDeduction.Count > 0) glPayrollDeduction.Clear();
                return;
            }

            // The pay cycle picked in cbPayrollThreshold; its selection when none was picked yet.
            if (gPayrollThreshold == null) gPayrollThreshold = cbPayrollThreshold.SelectedItem as payrollThreshold;
            // Called before any calculation, whether or not a threshold was found.
            setProcessed(false);
            if (gPayrollThreshold != null)
            {
                // The log's total hours go through FormatDP and back to decimal, so later
                // subtractions start from that formatted value.
                gUserPayroll = new userPayrollSummary
                {
                    userid = gPayrollLogSummary.userid,
                    username = gPayrollLogSummary.username,
                    firstname = gPayrollLogSummary.firstname,
                    lastname = gPayrollLogSummary.lastname,
                    trn = gPayrollLogSummary.trn,
                    trnActual = gPayrollLogSummary.trnActual,
                    nisNumber = gPayrollLogSummary.nisNumber,

                    payrollStart = gPeriodStart.FormatDateCode(),
                    payrollEnd = gPeriodEnd.FormatDateCode(),
                    totalHours = Convert.ToDecimal(gPayrollLogSummary.totalHours.FormatDP()),
                    dateStart = gPeriodStart,
                    dateEnd = gPeriodEnd,
                    PayrollCycle = gPayrollThreshold.PeriodPaidBy,
                    PayrollCycleId = gPayrollThreshold.ID,
                    DepartmentId = gProcessDepartment.DepartmentId
                };
                // Stays 0 for salary-based staff or when no holidays are listed, and is passed to
                // addHolidayPayment in either case.
                decimal? holidayTotal = 0;
                gUserHolidays = new List<userPayroll>();

                //update hours worked
                bool isSalaryBased = gPayrollDepartment.SalaryBased == true;
                List<userPayroll> workList = logic.getAttendanceLog(gUser.userId, gPeriodStart, gPeriodEnd);

                if (_Holidays.Count > 0 && !isSalaryBased)
                {
                    List<userPayroll> hol = workList.Where(s => _Holidays.Contains(s.dateid.Value)).ToList();
                    if (hol.Count > 0) gUserHolidays.AddRange(hol);

                    // Holiday entries are matched on dateid. Two 8-hour holiday entries give 16 in
                    // "Hours" mode or 2 in other modes; with HolidayIsSeparate, 40 base hours drop
                    // to 24.
                    holidayTotal = Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours" ? gUserHolidays.Sum(s => s.TotalHours ?? 0) : gUserHolidays.Count();
                    if (HolidayIsSeparate) gUserPayroll.totalHours = gUserPayroll.totalHours - holidayTotal;
                }

                // Department codes and task codes are gathered together, blanks are dropped, and
                // all of them are looked up in one call.
                List<string> departmentsInTask = workList.Select(s => s.DepartmentCode).Distinct().ToList();
                departmentsInTask.AddRange(workList.Select(s => s.TaskCode).Distinct().ToList()); //include task code

                departmentsInTask = departmentsInTask.Where(s => !String.IsNullOrWhiteSpace(s)).ToList();
                List<PayrollDepartment> taskDepartments = logic.getPayrollDepartmentByCode(departmentsInTask, gCompany);
                if (taskDepartments.Count > 0)
                {
                    workList.ForEachIn<userPayroll>(a =>
                    {
                        // Entries are matched on DepartmentCode only, so an entry whose department
                        // is known only by its task code keeps its own name and id.
                        PayrollDepartment pay = taskDepartments.Where(d => d.DepartmentCode == a.DepartmentCode).FirstOrDefault();
                        if (pay != null)
                        {
                            a.Department = pay.Department;
                            a.DepartmentId = pay.payrollid;
                        }
                    });

                    // Each code is cut at its first '-' ("KIT-01" becomes "KIT"). Only plain
                    // departments on the current threshold are kept: those not flagged as task
                    // departments and with no task type.
                    var matchTask = logic.getPayrollDepartmentByCode(departmentsInTask.Select(s => s.Split('-')[0]).ToList(), gCompany)
                        .Where(s => s.ThresholdId == gPayrollThreshold.ID && ((s.IsTaskDepartment == null || s.IsTaskDepartment == false) && (s.TaskTypeId == null))).ToList();
                    decimal? avg = matchTask.Average(p => p.hourlyrate);
                    // Rates of 500 and 500 average 500 and all match, so the switch below can run;
                    // 500 and 600 average 550, and nothing changes. The user's department is
                    // replaced only when it is not among the matches. The first match is then
                    // used, keeping the user department's exemptions.
                    if (matchTask.Count > 0 && matchTask.All(s => s.hourlyrate == avg))
                    {
                        PayrollDepartment dept = matchTask.Where(b => b.payrollid == gUserDepartment.DepartmentId).FirstOrDefault();
                        if (dept == null)
                        {
                            dept = matchTask.FirstOrDefault();
                            gPayrollDepartment = dept;
                            gUserPayroll.DepartmentId = gPayrollDepartment.payrollid;
                            gProcessDepartment = new ProcessDepartment(gPayrollDepartment, gUserDepartment.Exemptions);
                        }
                    }
                }
                var excludedDepartments = taskDepartments.Where(d => d.ExcludeFromBase == true).Select(d => d.DepartmentCode);
                // Hours, or entry counts outside "Hours" mode, from departments flagged
                // ExcludeFromBase leave the base total. For example, 40 hours with 6 in such a
                // department leaves 34.
                List<userPayroll> userTasKList = workList.Where(s => excludedDepartments.Contains(s.DepartmentCode) || excludedDepartments.Contains(s.TaskCode)).ToList();
                if (userTasKList.Count > 0)
                {
                    decimal taskTotal = Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours" ? userTasKList.Sum(s => s.TotalHours ?? 0) : userTasKList.Count();
                    gUserPayroll.totalHours = gUserPayroll.totalHours - taskTotal;
                }
                if (isSalaryBased)
                {
                    // Salary-based staff get the department's hourlyrate value as a fixed amount,
                    // and hours and rate are cleared from the slip.
                    gUserPayroll.hourlyRate = null;
                    gUserPayroll.totalHours = null;
                    gUserPayroll.paymentamount = gProcessDepartment.hourlyrate;
                }
                else
                {
                    if (Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours")
                    {
                        List<string> validDays = new List<string>();
                        // Entries whose modifiedBy is in leave mark leave days. These days and
                        // holidays are left out of validDays, unless _Holidays is empty, in which
                        // case holidays still count.
                        List<DateTime?> leaveDays = workList.Where(s => leave.Contains(s.modifiedBy)).Select(s => s.dateid).ToList();
                        for (var day = gPeriodStart; day <= gPeriodEnd; day = day.AddDays(1))
                        {

                            if (((!day.IsHoliday()) || (_Holidays.Count == 0 && day.IsHoliday())) && !leaveDays.Contains(day))
                                validDays.Add(day.ToString("d-MMM-yyyy"));
                        }
                        if (gProcessDepartment.overtimerate > 0)
                        {
                            if (Selsanex.Database.Properties.Settings.Default.FlexyTimeOT)
                                gUserPayroll.overtimeWorked = logic.getWeeklyOvertime(gUserPayroll.userid, String.Join("','", validDays), (int)gPeriodStart.DayOfWeek);
                            else
                                gUserPayroll.overtimeWorked = gUserPayroll.totalHours > gProcessDepartment.regularhours ? gUserPayroll.totalHours - gProcessDepartment.regularhours : 0;

                            gUserPayroll.overTimeAmount = gProcessDepartment.overtimerate * gUserPayroll.overtimeWorked;
                            if (gUserPayroll.overTimeAmount > 0) gUserPayroll.totalHours = gUserPayroll.totalHours - gUserPayroll.overtimeWorked;
                        }

                        gUserPayroll.paymentamount = gUserPayroll.totalHours * gProcessDepartment.hourlyrate;
                        // bonusrate is a percentage of base pay: 10 on 20000 gives 2000.
                        gUserPayroll.bonusAmount = gUserPayroll.paymentamount * ((gProcessDepartment.bonusrate ?? 0) / 100);
                        gUserPayroll.hourlyRate = gProcessDepartment.hourlyrate;

                    }
                    else
                    {
                        // Base pay is capped at the regular units. With 12 days worked, 10 regular
                        // and a rate of 5000, the base is 50000. Here overtimerate multiplies
                        // hourlyrate: 2 extra days × 1.5 × 5000 gives 15000, paid only when
                        // OvertimeApproved. totalHours is not reduced in this branch.
                        gUserPayroll.overtimeWorked = gUserPayroll.totalHours > gProcessDepartment.regularhours ? gUserPayroll.totalHours - gProcessDepartment.regularhours : 0;
                        gUserPayroll.paymentamount = gUserPayroll.totalHours > gProcessDepartment.regularhours ?
                          gProcessDepartment.regularhours * gProcessDepartment.hourlyrate : gUserPayroll.totalHours * gProcessDepartment.hourlyrate;


                        gUserPayroll.overTimeAmount = !gPayrollLogSummary.OvertimeApproved ? 0 : ((gUserPayroll.overtimeWorked * (gProcessDepartment.overtimerate ?? 0)) * gProcessDepartment.hourlyrate);
                        gUserPayroll.bonusAmount = gUserPayroll.paymentamount * ((gProcessDepartment.bonusrate ?? 0) / 100);
                        gUserPayroll.hourlyRate = gProcessDepartment.hourlyrate;

                    }
                }
                sCheck = "before payment";
                AddBaseOTandBonus(isSalaryBased);
                sCheck = "bonus";
                // addHolidayPayment returns the holiday total that is kept in holidayTotal.
                holidayTotal = addHolidayPayment(holidayTotal);

                addStaffPayment();

                // These are the same leave entries used for leaveDays above, passed as whole
                // records.
                var timeOffDays = (from s in workList where leave.Contains(s.modifiedBy) select s).ToList();
                addTaskTimeOffPayment(timeOffDays);

                List<UserPayrollTask> TaskWork = new List<UserPayrollTask>();

                var checkDays = workList.Select(s => s.userpayrollid).Distinct().ToList();
                // Task records are fetched for the distinct attendance ids of the period.
                TaskWork = logic.getUserPayrollTask(checkDays);
                if (TaskWork.Count > 0)
                {
                    // Only task departments with a positive TaskAmount get a payment line. Each
                    // line uses the summed amount times that department's rate: three records of 4
                    // give 12, and 12 × 200 is 2400. Departments not found in taskDepartments, or
                    // with no positive rate, add nothing.
                    var taskDeptId = TaskWork.Where(d => d.TaskAmount > 0).Select(s => s.TaskDepartmentId).Distinct().ToList();
                    taskDeptId.ForEachIn<int?>(r =>
                    {
                        var task = TaskWork.Where(p => p.TaskDepartmentId == r);
                        List<PayrollDepartment> payrollTask = taskDepartments.Where(d => d.payrollid == r && d.hourlyrate > 0).ToList();
                        var total = task.Sum(s => s.TaskAmount);
                        payrollTask.ForEachIn<PayrollDepartment>(tsk =>
                        {
                            gUserPayment.Add(new userPayrollPayment
                            {
                                Description = tsk.Department,
                                Amount = (total * (tsk.hourlyrate ?? 0)),
                                HoursDays = total,
                                Rate = tsk.hourlyrate,
                                periodStart = gPeriodStart.FormatDateCode(),
                                periodEnd = gPeriodEnd.FormatDateCode(),
                                userId = gUserPayroll.userid
                            });
                        });
                    });
                }
            }

            // Runs even when no threshold was found. Payments are refreshed, then deductions are
            // set, then updatePayroll computes the totals.
            updateUserPayment();
            if (gPayrollDepartment.hasDeductions == null || gPayrollDepartment.hasDeductions == "Yes")
            {
                //salary deductions.
                addSalaryDeductions();
            }
            else if (glPayrollDeduction.Count > 0) glPayrollDeduction.Clear();
            updatePayroll();
        }
    }
}
