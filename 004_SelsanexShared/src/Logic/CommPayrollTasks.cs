/*
 * Builds the line items of one user's payroll run. The helpers append payment rows for base pay,
 * overtime, bonus, holiday, staff payments, time off, tasks and loans to a shared
 * ObservableCollection of userPayrollPayment, changing their arguments rather than returning
 * totals. updateNetSalary then sums that collection and the deduction collection into the
 * userPayrollSummary, so it has to run after every payment helper or the totals miss rows.
 * addSalaryDeductions is separate and returns the deduction list without the department's exempted
 * entries.
 */
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Implementations;
using Selsanex.Database.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

#nullable enable
namespace Selsanex.Shared.Logic
{
 public static class CommPayrollTasks
  {
    
    //Sheet1: Process Overtime and Bonus
    public static void AddBaseOTandBonus(bool SalaryBased, UserDepartment gUserDepartment, payrollThreshold gPayrollThreshold, ObservableCollection<userPayrollPayment> gUserPayment, DateTime gPeriodStart, DateTime gPeriodEnd, userPayrollSummary gUserPayroll)
    {
      //Base Payment: exception is Task will give Payment Based on done task
      if (gPayrollThreshold.CalculatedBy != "Tasks")
      {
        // A base pay row is added only when the amount is positive. Salary-based users get a null
        // Rate, so the row shows hours but no rate.
        if (gUserPayroll.paymentamount > 0)
          gUserPayment.Add(new userPayrollPayment
          {
            Description = "Base Pay"
           , Amount = gUserPayroll.paymentamount
           , Rate = SalaryBased? null: gUserDepartment.hourlyrate
           , HoursDays = gUserPayroll.totalHours
           , periodStart = gPeriodStart.FormatDateCode()
           , periodEnd = gPeriodEnd.FormatDateCode()
           , userId = gUserPayroll.userid
          });

        //Process OverTime
        if (gUserPayroll.overtimeWorked > 0 && gUserDepartment.overtimerate > 0)
          gUserPayment.Add(new userPayrollPayment
          {
            Description = "Overtime"
           , Amount = gUserPayroll.overTimeAmount
           , Rate = gUserDepartment.overtimerate
           , HoursDays = gUserPayroll.overtimeWorked
           , periodStart = gPeriodStart.FormatDateCode()
           , periodEnd = gPeriodEnd.FormatDateCode()
           , userId = gUserPayroll.userid
          });
      }

      // This sits outside the CalculatedBy check, so task-calculated users still receive their
      // bonus row. The row has no rate or hours.
      if (gUserPayroll.bonusAmount > 0)
        gUserPayment.Add(new userPayrollPayment
        {
          Description = "Bonus"
         , Amount = gUserPayroll.bonusAmount
         , periodStart = gPeriodStart.FormatDateCode()
         , periodEnd = gPeriodEnd.FormatDateCode()
         , userId = gUserPayroll.userid
        });
    }

    /// <summary>
    /// RemoveAll drops every deduction whose description matches an exempted name, so duplicate
    /// descriptions are all removed.
    /// </summary>
    public static List<payrollDeduction> addSalaryDeductions(UserDepartment gUserDepartment)
    {
      //Always Tally these payroll deduction, only remove if exempted
      List<payrollDeduction> glPayrollDeduction = PayrollLogic.getPayrollDeduction();
      //remove exemption
      if (!String.IsNullOrWhiteSpace(gUserDepartment.Exemptions))
        gUserDepartment.Exemptions.Split(',').ForEachIn(ex =>
        {
          // Exemption names must match a deduction description exactly. The text is split on
          // commas and each name is trimmed, so a space after a comma still matches.
          glPayrollDeduction.RemoveAll(d => d.description == ex.Trim());
        });

      return glPayrollDeduction;
    }

    //Process loan and Credit
    public static List<userPayment> updateUserPayment(List<userPayment> gLoan, userPayrollSummary gUserPayroll, payrollLogSummary gPayrollLogSummary, ObservableCollection<userPayrollPayment> gUserPayment)
    {
      // Multiplying by -1 turns a negative installment into a positive payment, e.g. -50 becomes
      // 50.
      var ut = -1;

      // With no loans passed in, the user's loans are loaded here, and that loaded list is what
      // the method returns.
      if (gLoan == null || gLoan.Count == 0)
        gLoan = Selsanex.Logic.logic.getUserLoan((int)gUserPayroll.userid, true);

      // && binds tighter than ||, so this takes rows typed "Payment" plus untyped rows whose
      // installment is negative. ToList fixes the set before the rows are changed.
      foreach (var d in gLoan.Where(s => s.Type == "Payment" || string.IsNullOrWhiteSpace(s.Type) && s.Installment < 0).ToList())
      {
        //update amount payment to negative value
        var iPayment = d.Installment < 0 ? (d.Installment * ut) : d.Installment;

        var pp = new userPayrollPayment();
        //is full hours loan?
        var hrs = d.FullHours == true ? gPayrollLogSummary.totalHours : gUserPayroll.totalHours; //Compute for Full hours else payorllength
        // A "/hr" in the description marks the loan as rate-based. This also writes RateBased back
        // onto the loan object the caller gets back.
        d.RateBased = d.loanDescription.Contains("/hr") || d.RateBased == true ? true : false;
        // Only the text before the first '/' is kept, so "Allowance/hr" becomes "Allowance".
        pp.Description = d.loanDescription.Contains("/hr") ? d.loanDescription.Split('/')[0] : d.loanDescription;
        // Rate-based example: installment 2.5 and 40 hours give an amount of 100, a rate of 2.5
        // and 40 hours.
        pp.Amount = d.RateBased == true ? (hrs * iPayment) : iPayment;
        pp.Rate = d.RateBased == true ? iPayment : null; //loan only computer from installment
        pp.HoursDays = d.RateBased == true ? hrs : null;
        pp.periodEnd = gUserPayroll.payrollEnd;
        pp.periodStart = gUserPayroll.payrollStart;
        pp.userId = gUserPayroll.userid;
        // A null NonTaxable counts as taxable.
        pp.TaxExempt = d.NonTaxable == true ? true : false;

        gUserPayment.Add(pp);

        // The positive installment is added to the running total, and a null total starts at 0.
        d.TotalPayment = (d.TotalPayment ?? 0) + iPayment;
      }

      return gLoan;
    }

    //Gross Total
    public static void updateNetSalary(ObservableCollection<userDeduction> gUserDeduction, ObservableCollection<userPayrollPayment> gUserPayment, userPayrollSummary gUserPayroll, decimal? gStatIncome, decimal? gTaxIncome)
    {
      // Only rows whose dedType is "Deduction" lower net pay, and other types are ignored.
      var lDeduction = gUserDeduction.Where(s => s.dedType == "Deduction").Sum(s => s.amount);
      var lPayment = gUserPayment.Sum(s => s.Amount);

      gUserPayroll.grossPay = lPayment;
      gUserPayroll.totalAdjustment = lDeduction;
      // Example: payments of 1000 and deductions of 150 give a net pay of 850.
      gUserPayroll.netPay = gUserPayroll.grossPay - lDeduction;
      //update tax income and stat income:
      gUserPayroll.statIncome = gStatIncome;
      gUserPayroll.taxIncome = gTaxIncome;
    }

    #region Process Task and TimeOff

    //Process Holiday
    public static void addHolidayPayment(decimal? holidayHours, int multiplier, UserDepartment gUserDepartment, ObservableCollection<userPayrollPayment> gUserPayment, DateTime gPeriodStart, DateTime gPeriodEnd, userPayrollSummary gUserPayroll)
    {
      // A holidayHours of 0 is replaced by 8 hours. A null value is not equal to 0, so it stays
      // null and makes the amount null.
      var defaultHolidayHours = 8;
      decimal? iRate;
      // When the SingleOTRate setting is off, the hourly rate is used. When it is on, the overtime
      // rate is used, or the hourly rate if that is null.
      if (!Selsanex.Database.Properties.Settings.Default.SingleOTRate) iRate = gUserDepartment.hourlyrate;
      else
        iRate = gUserDepartment.overtimerate ?? gUserDepartment.hourlyrate;
      // Example: an hourly rate of 20 with multiplier 2 gives a rate of 40, so 8 hours pay 320.
      iRate = iRate * multiplier;

      holidayHours = (holidayHours == 0 ? defaultHolidayHours : holidayHours);


      gUserPayment.Add(new userPayrollPayment
      {
        Description = "Holiday"
       , Amount = holidayHours * iRate
       , periodStart = gPeriodStart.FormatDateCode()
       , periodEnd = gPeriodEnd.FormatDateCode()
       , HoursDays = holidayHours
       , userId = gUserPayroll.userid
       , Rate = iRate
      });
    }

    public static void addStaffPayment(payrollLogSummary gPayrollLogSummary, List<payrollPayment> gPayrollPayments, ObservableCollection<userPayrollPayment> gUserPayment, DateTime gPeriodStart, DateTime gPeriodEnd, userPayrollSummary gUserPayroll)
    {
      gPayrollPayments.ForEach(i =>
      {
        // A null Rate means a fixed amount. Otherwise the rate is paid per log-summary hour, e.g.
        // 1.5 × 80 = 120.
        var amount = i.Rate == null ? i.Amount : (gPayrollLogSummary.totalHours * i.Rate);
        gUserPayment.Add(new userPayrollPayment
        {
          Description = i.Description
         , Amount = amount
         , HoursDays = i.Rate == null ? null : gPayrollLogSummary.totalHours
         , Rate = i.Rate
         , periodStart = gPeriodStart.FormatDateCode()
         , periodEnd = gPeriodEnd.FormatDateCode()
         , userId = gUserPayroll.userid
        });
      });
    }

    /// <summary>
    /// The list mixes time-off and task rows. Each distinct modifiedBy value is treated as a leave
    /// type: it becomes the row description and is used to look up time off already taken.
    /// </summary>
    public static void addTaskTimeOffPayment(List<userPayroll> TaskorTimeOff, UserDepartment gUserDepartment, ObservableCollection<userPayrollPayment> gUserPayment, DateTime gPeriodStart, DateTime gPeriodEnd, userPayrollSummary gUserPayroll)
    {
      if (TaskorTimeOff.Count > 0)
      {
        //ADD HOUR	TIMEOFF
        var taskTimeOff = TaskorTimeOff.Select(s => s.modifiedBy);
        if (taskTimeOff.Count() > 0) //Time off
        {
          var p = taskTimeOff.Distinct();
          p.ForEachIn(r => {
            const int eightHours = 8;
            const int twentyTwoDays = 22;
            const int tenDays = 10;

            // In "Hours" mode the TotalHours are summed. In any other mode each row counts as one
            // day.
            decimal? lDayHours = Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours" ? TaskorTimeOff.Where(p => p.modifiedBy == r).Sum(s => s.TotalHours) : TaskorTimeOff.Where(p => p.modifiedBy == r).Count();
            decimal? requestedDays = Selsanex.Database.Properties.Settings.Default.PayrollPeriod == "Hours" ? (lDayHours / eightHours) : TaskorTimeOff.Where(p => p.modifiedBy == r).Count();
            decimal? iRate;
            if (!Selsanex.Database.Properties.Settings.Default.SingleOTRate) iRate = gUserDepartment.hourlyrate;
            else
              iRate = gUserDepartment.overtimerate ?? gUserDepartment.hourlyrate;

            var lTimeOff = Selsanex.Logic.logic.getTimeOffTaken(gUserPayroll.userid, gPeriodEnd.Year, r);
            // Sick Leave is capped at 10 days a year and other types at 22. Example: 8 sick days
            // taken plus 3 requested is over 10, so only 2 are paid. If the cap is already
            // exceeded, the result goes negative.
            var lTimeOffHours = r == "Sick Leave" ? ((lTimeOff.TotalDays + requestedDays) > tenDays ? (tenDays - lTimeOff.TotalDays) : requestedDays) : ((lTimeOff.TotalDays + requestedDays) > twentyTwoDays ? (twentyTwoDays - lTimeOff.TotalDays) : requestedDays);
            // In day mode lDayHours and requestedDays are both the day count, so the capped days are
            // paid as they are. In hours mode requestedDays is days, so the capped value is turned
            // back into hours at 8 per day.
            var tHours = (lDayHours == requestedDays ? lTimeOffHours : (lTimeOffHours * eightHours));

            // Zero or negative results, such as those from an exceeded cap, add no row.
            if (tHours > 0)
              gUserPayment.Add(new userPayrollPayment
              {
                Description = r
               , Amount = (tHours * iRate)
               , Rate = iRate
               , periodStart = gPeriodStart.FormatDateCode()
               , periodEnd = gPeriodEnd.FormatDateCode()
               , userId = gUserPayroll.userid
               , HoursDays = tHours
              });
          });
        }
        //RENDER TASK
        var lTask = TaskorTimeOff.Where(d => d.TaskWorked > 0);
        if (lTask.Count() > 0)
        {
          // Task rows are grouped by their department, and each group produces one payment row.
          List<string> t = lTask.Select(s => s.TaskDepartment).Distinct().ToList();
          t.ForEachIn(r =>
          {
            var jit = TaskorTimeOff.Where(p => p.TaskDepartment == r);
            // Rates come from the PayrollDepartment of the group's first row.
            var iDept = jit.First(d => d.TaskDepartment == r).PayrollDepartment;
            var lTaskWorked = jit.Sum(s => s.TaskWorked);

            // A positive overtimerate scales the task count before it is multiplied by the hourly
            // rate. Example: 10 tasks × 1.5 = 15, and 15 × 20 gives 300.
            if (iDept.overtimerate > 0)
              lTaskWorked = lTaskWorked * iDept.overtimerate;

            gUserPayment.Add(new userPayrollPayment
            {
              Description = iDept.Department
             , Amount = lTaskWorked * iDept.hourlyrate
             , HoursDays = lTaskWorked
             , Rate = iDept.hourlyrate
             , periodStart = gPeriodStart.FormatDateCode()
             , periodEnd = gPeriodEnd.FormatDateCode()
             , userId = gUserPayroll.userid
            });
          });
        }
      }
    }
    #endregion
  }
}
