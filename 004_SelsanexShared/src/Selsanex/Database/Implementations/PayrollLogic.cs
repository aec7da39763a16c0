using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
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
        /// Only year is forwarded. The company argument never reaches the business layer.
        /// </summary>
        public static List<payrollThreshold> getPayrollThreshold(Company company ,int year)
        {
            return Selsanex.Logic.logic.getPayrollThreshold(year);
        }

        /// <summary>
        /// gCompany is accepted but not passed on.
        /// </summary>
        public static void createUpdateThreshold(payrollThreshold obj, Company gCompany)
        {
            Selsanex.Logic.logic.createUpdateThreshold(obj);
        }

        public static void deletePayrollThreshold(payrollThreshold obj)
        {
            Selsanex.Logic.logic.deletePayrollThreshold(obj);
        }

        /// <summary>
        /// companyId is not passed on, so the business layer is called the same way for any value,
        /// including null.
        /// </summary>
        public static List<payrollPayment> getPayrollPayment(int? companyId)
        {
            return Selsanex.Logic.logic.getPayrollPayment();
        }

        public static void createUpdatePaymentType(payrollPayment obj)
        {
            Selsanex.Logic.logic.createUpdatePaymentType(obj);
        }

        public static bool deletePayrollPayment(payrollPayment obj)
        {
            return Selsanex.Logic.logic.deletePayrollPayment(obj);
        }

        public static IEnumerable<userPayment> getUserLoan(Company gCompany)
        {
            return Selsanex.Logic.logic.getUserLoan(gCompany);
        }

        public static IEnumerable<user> getAllUsers(Company gCompany)
        {
            return Selsanex.Logic.logic.getAllUsers(gCompany);
        }

    }
}
