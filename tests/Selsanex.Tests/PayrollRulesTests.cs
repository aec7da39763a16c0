using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selsanex.Database.Db;
using Selsanex.Shared;
using Selsanex.Shared.Logic;
using Xunit;

namespace Selsanex.Tests
{
    public class PayrollRulesTests
    {
        [Fact]
        public void StatutoryThresholdsFollowThePeriodStart()
        {
            Func<int, decimal?> nis = year => SelsanexSharedServices.getNISThreshold(new userPayrollSummary { dateStart = new DateTime(year, 5, 1) });
            // NIS weekly cap 2884.6153 is 3 % of the 5,000,000 yearly ceiling: 12,500 a month as the pay screen scales it
            Assert.Equal(12500.07M, Math.Round(nis(2024).Value / 7 * 30.3334951119739M, 2));
            // Each year has its own weekly NIS cap, chosen by the year of dateStart; older years
            // have smaller caps.
            Assert.Equal(new decimal?[] { 1730.7692M, 865.38M, 793.27M, 721.15M }, new[] { 2021, 2020, 2019, 2018 }.Select(nis));
            // 3 % of 600,000 = 18,000.
            Assert.Equal(18000M, SelsanexSharedServices.calculatePercentage(600000M, 3M));
            // A null amount gives null, not zero.
            Assert.Null(SelsanexSharedServices.calculatePercentage(null, (decimal?)25M));

            Func<int, decimal?> tax = year => SelsanexSharedServices.getIncomeTaxThreshold(new userPayrollSummary { dateStart = new DateTime(year, 5, 1) });
            // The yearly income-tax threshold is also picked by the year of the period start.
            Assert.Equal(new decimal?[] { 1700088M, 1500096M, 1000272M }, new[] { 2024, 2023, 2016 }.Select(tax));
            // Monthly: 1,700,088 / 12 = 141,674; income tax 25 % of 415,826 taxable
            Assert.Equal(103956.50M, SelsanexSharedServices.calculatePercentage(415826M, 25M));
        }

        [Fact]
        public void PayLinesForBaseOvertimeBonusHolidayStaffPaymentsAndLoans()
        {
            DateTime start = new DateTime(2024, 5, 1), end = new DateTime(2024, 5, 31);
            var dept = new UserDepartment { hourlyrate = 500M, overtimerate = 750M };
            // 160 hours × 500 = 80,000 base and 10 hours × 750 = 7,500 overtime. The lines take
            // these amounts from the summary.
            var pay = new userPayrollSummary { userid = 7, payrollStart = 20240501, payrollEnd = 20240531, totalHours = 160M, paymentamount = 80000M, overtimeWorked = 10M, overTimeAmount = 7500M, bonusAmount = 4000M };
            var lines = new ObservableCollection<userPayrollPayment>();

            // A cycle calculated by "Hours" gives base, overtime and bonus lines, in that order.
            CommPayrollTasks.AddBaseOTandBonus(false, dept, new payrollThreshold { CalculatedBy = "Hours" }, lines, start, end, pay);
            Assert.Equal(new[] { "Base Pay:80000", "Overtime:7500", "Bonus:4000" }, lines.Select(l => l.Description + ":" + l.Amount));
            lines.Clear();
            // A cycle calculated by "Tasks" gives only the bonus line.
            CommPayrollTasks.AddBaseOTandBonus(false, dept, new payrollThreshold { CalculatedBy = "Tasks" }, lines, start, end, pay);
            Assert.Equal("Bonus", Assert.Single(lines).Description);

            lines.Clear();
            // SingleOTRate is process-wide, so it is pinned before the holiday payment is priced.
            Selsanex.Database.Properties.Settings.Default.SingleOTRate = false;
            CommPayrollTasks.addHolidayPayment(0M, 2, dept, lines, start, end, pay);
            // Meal is a rate: 50 × 168 logged hours = 8,400. Phone is a fixed 3,000.
            CommPayrollTasks.addStaffPayment(new payrollLogSummary { totalHours = 168M }, new List<payrollPayment> { new payrollPayment { Description = "Meal", Rate = 50M }, new payrollPayment { Description = "Phone", Amount = 3000M } }, lines, start, end, pay);
            var loans = new List<userPayment>
            {
                new userPayment { loanDescription = "Travel/hr", Type = "Payment", Installment = 100M },
                new userPayment { loanDescription = "Refund", Installment = -2000M, TotalPayment = 500M },
                new userPayment { loanDescription = "Car loan", Type = "Deduction", Installment = 5000M }
            };
            // "Travel/hr" is priced on the summary's 160 hours, not the log's 168 (100 × 160 =
            // 16,000), and its description loses the "/hr". The negative refund becomes a 2,000
            // pay line and adds to its running total (500 + 2,000 = 2,500). The Deduction gives no
            // pay line.
            CommPayrollTasks.updateUserPayment(loans, pay, new payrollLogSummary { totalHours = 168M }, lines);
            Assert.Equal(new[] { "Holiday:8000", "Meal:8400", "Phone:3000", "Travel:16000", "Refund:2000" }, lines.Select(l => l.Description + ":" + l.Amount));
            Assert.Equal(2500M, loans[1].TotalPayment);

            var deductions = new ObservableCollection<userDeduction> { new userDeduction { deductionDesc = "NIS", dedType = "Deduction", amount = 1000M }, new userDeduction { deductionDesc = "HEART", dedType = "Contribution", amount = 1500M } };
            // Gross is rebuilt as the net 36,400 plus the 1,000 of type Deduction = 37,400. The
            // 1,500 Contribution is not added. Statutory and taxable income are the passed values.
            CommPayrollTasks.updateNetSalary(deductions, lines, pay, 36400M, 20000M);
            Assert.Equal(new decimal?[] { 37400M, 1000M, 36400M, 36400M, 20000M }, new[] { pay.grossPay, pay.totalAdjustment, pay.netPay, pay.statIncome, pay.taxIncome });
        }
    }
}
