/*
 * Exposes payroll operations as static methods: company deductions, user loans, company info,
 * payroll deductions, thresholds, payment types, weekly overtime and users. Each method passes its
 * arguments to the matching method on `logic` and returns that result, or returns nothing for the
 * void ones. getWeeklyOvertime is the only method that passes more than it receives: it adds the
 * weekday of its start date. The class keeps no state of its own, so calls need no set order and
 * no instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selsanex.CloudPayroll;
using Selsanex.Database.Db;
using Selsanex.Shared;
using System.Net.NetworkInformation;

namespace Selsanex.Database.Implementations
{
    /// <summary>
    /// Has no fields or instance members, so callers reach everything through the static methods
    /// without constructing it.
    /// </summary>
    public class PayrollLogic
    {
        /// <summary>
        /// create company deduction
        /// </summary>

        public static void createUpdateCompanyDeduction(CompanyDeduction deduction)
        {
            // Returns nothing, so unlike createUpdateUserLoan the caller gets no success flag from
            // this call.
            logic.createUpdateCompanyDeduction(deduction);
        }

        /// <summary>
        /// create or update user loan
        /// </summary>
        public static bool createUpdateUserLoan(userPayment obj)
        {
            return logic.createUpdateUserLoan(obj);
        }

        /// <summary>
        /// get company base deductions
        /// </summary>
        public static List<CompanyDeduction> getCompanyDeductions(Company gCompany)
        {
            return logic.getCompanyDeductions(gCompany);
        }

        public static Company getCompanyInfo()
        {
            return logic.getCompanyInfo();
        }

        public static async Task<string> createUpdateCompanyInfo(Company obj)
        {
            // Awaits the forwarded task and hands back its string, so an exception from that task
            // surfaces when the caller awaits this method.
            return await logic.createUpdateCompanyInfo(obj);
        }

        /// <summary>
        /// get Payroll Deduction
        /// </summary>
        public static List<payrollDeduction> getPayrollDeduction()
        {
            return logic.getPayrollDeduction();
        }

        /// <summary>
        /// create / update Payroll deduction
        /// </summary>
        public static bool createUpdatePayrollDeduction(payrollDeduction obj)
        {
            return logic.createUpdatePayrollDeduction(obj);
        }

        /// <summary>
        /// deleate deduction
        /// </summary>
        public static bool deletePayrollDed(payrollDeduction obj)
        {
            return logic.deletePayrollDed(obj);
        }


        public static List<payrollThreshold> getPayrollThreshold(Company company, int year)
        {
            return logic.getPayrollThreshold(company, year);
        }

        /// <summary>
        /// create/ update threshold
        /// </summary>
        public static void createUpdateThreshold(payrollThreshold obj, Company gCompany)
        {
            logic.createUpdateThreshold(obj, gCompany);
        }


        public static void deletePayrollThreshold(payrollThreshold obj)
        {
            logic.deletePayrollThreshold(obj);
        }


        /// <summary>
        /// get payroll payment options
        /// </summary>
        public static List<payrollPayment> getPayrollPayment(int? companyId)
        {
            // The nullable company id is forwarded as is, so null reaches the call without any
            // check here.
            return logic.getPayrollPayment(companyId);
        }


        /// <summary>
        /// create update payroll
        /// </summary>
        public static void createUpdatePaymentType(payrollPayment obj)
        {
            logic.createUpdatePaymentType(obj);
        }


        public static bool deletePayrollPayment(payrollPayment obj)
        {
            return logic.deletePayrollPayment(obj);
        }


        public static decimal? getWeeklyOvertime(int? userid, DateTime start, DateTime end)
        {
            // The fourth argument is the start date's DayOfWeek cast to int, where Sunday is 0 and
            // Saturday is 6. For example, a start on a Monday passes 1. The start and end dates
            // are not checked for order here.
            return logic.getWeeklyOvertime(userid, start, end, (int)start.DayOfWeek);
        }

        /// <summary>
        /// get loans
        /// </summary>
        public static IEnumerable<userPayment> getUserLoan(Company gCompany)
        {
            // Typed as IEnumerable, so a caller that needs a count or indexing must first copy the
            // result into a list.
            return logic.getUserLoan(gCompany);
        }

        /// <summary>
        /// get all users
        /// </summary>
        public static IEnumerable<user> getAllUsers(Company gCompany)
        {
            return logic.getAllUsers(gCompany);
        }
    }
}
