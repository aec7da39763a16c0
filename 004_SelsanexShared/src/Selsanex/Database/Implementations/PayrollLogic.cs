using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Database.Implementations
{
    /// <summary>
    /// Holds all logic for payroll functionality.
    /// </summary>
    public static class PayrollLogic
    {
        /// <summary>
        /// Every method forwards to Selsanex.Logic.logic with no checks of its own, so null and
        /// validation handling are whatever that layer does.
        /// </summary>
        public static void createUpdateCompanyDeduction(CompanyDeduction deduction)
        {
            Selsanex.Logic.logic.createUpdateCompanyDeduction(deduction);

        }
        public static bool createUpdateUserLoan(userPayment obj)
        {
            return Selsanex.Logic.logic.createUpdateUserLoan(obj);

        }
        public static List<CompanyDeduction> getCompanyDeductions(Company gCompany)
        {
            return Selsanex.Logic.logic.getCompanyDeductions(gCompany);

        }

        public static Company getCompanyInfo()
        {
            return Selsanex.Logic.logic.getCompanyInfo();
        }

        /// <summary>
        /// Returns the business layer's string unchanged once its task completes.
        /// </summary>
        public static async Task<string> createUpdateCompanyInfo(Company obj)
        {
            return await Selsanex.Logic.logic.createUpdateCompanyInfo(obj);
        }

        public static List<payrollDeduction> getPayrollDeduction()
        {
            return Selsanex.Logic.logic.getPayrollDeduction();
        }  

       public static bool createUpdatePayrollDeduction(payrollDeduction obj)
       {
           return Selsanex.Logic.logic.createUpdatePayrollDeduction(obj);
       }

        public static bool deletePayrollDed(payrollDeduction obj)
        {
            return Selsanex.Logic.logic.deletePayrollDed(obj);
        }

        /// <summary>
        /// The company's thresholds for the year; year is forwarded as given, with no range check.
        /// </summary>
        public static List<payrollThreshold> getPayrollThreshold(Company company ,int year)
        {
            return Selsanex.Logic.logic.getPayrollThreshold(company, year);
        }

        /// <summary>
        /// A new threshold gets gCompany's id.
        /// </summary>
        public static void createUpdateThreshold(payrollThreshold obj, Company gCompany)
        {
            Selsanex.Logic.logic.createUpdateThreshold(obj, gCompany);
        }

        public static void deletePayrollThreshold(payrollThreshold obj)
        {
            Selsanex.Logic.logic.deletePayrollThreshold(obj);
        }

        /// <summary>
        /// The company's payroll payment options.
        /// </summary>
        public static List<payrollPayment> getPayrollPayment(int? companyId)
        {
            return Selsanex.Logic.logic.getPayrollPayment(companyId);
        }

        public static void createUpdatePaymentType(payrollPayment obj)
        {
            Selsanex.Logic.logic.createUpdatePaymentType(obj);
        }

        public static bool deletePayrollPayment(payrollPayment obj)
        {
            return Selsanex.Logic.logic.deletePayrollPayment(obj);
        }

        public static decimal? getWeeklyOvertime(int? userid, DateTime start, DateTime end)
        {
            // The week start day comes from start alone. DayOfWeek numbers Sunday as 0 through
            // Saturday as 6, so a range starting on a Wednesday passes 3. end does not affect this
            // value.
            return Selsanex.Logic.logic.getWeeklyOvertime(userid, start, end, (int)start.DayOfWeek);
        }

        /// <summary>
        /// The loans of gCompany's employees (logic.getUserLoan reads every company's).
        /// </summary>
        public static IEnumerable<userPayment> getUserLoan(Company gCompany)
        {
            return Selsanex.Logic.logic.getUserLoan(gCompany).Where(u => u.user?.CompanyId == gCompany.CompanyId);
        }

        /// <summary>
        /// gCompany's employees (logic.getAllUsers reads every company's).
        /// </summary>
        public static IEnumerable<user> getAllUsers(Company gCompany)
        {
            return Selsanex.Logic.logic.getAllUsers(gCompany).Where(u => u.CompanyId == gCompany.CompanyId);
        }

    }
}
