/*
 * Flattens a supplier expense payment, a salary deduction or a user payroll summary into one set
 * of string fields for a payment record, with amounts formatted through FormatDP. Each constructor
 * sets only the fields its source provides, and the rest stay null.
 */
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;


namespace Selsanex.Shared
{
    public class PaymentFile
    {
        public PaymentFile(Supplier supplier, ExpensePayment payment)
        {

            AccountNumber = supplier.BankAccountNumber;
            BankCode = supplier.BankCode;
            BranchCode = supplier.BranchCode;
            Firstname = supplier.supplierName;
            PaymentAmount = payment.amountPaid.FormatDP();
            TraceNumber = payment.id.ToString();
            AccountType = supplier.BankAccountType;
            // A null, empty or whitespace check digit is stored as an empty string.
            CheckDigit = string.IsNullOrWhiteSpace(supplier.checkDigit) ? string.Empty : supplier.checkDigit;
        }

        public PaymentFile(SalaryDeductionsView pay)
        {
            AccountNumber = pay.AccountNumber;
            BankCode = pay.BankCode;
            BranchCode = pay.BranchCode;
            Firstname = pay.Institution;
            PaymentAmount = pay.amount.FormatDP();
            // The id is joined to the period start and end text with no separator, so one
            // deduction id yields a different trace number for each period. CheckDigit, Lastname,
            // UsernameID and TRN stay null here.
            TraceNumber = pay.Id.ToString() + pay.periodStart.ToString() + pay.periodEnd.ToString();
            AccountType = pay.AccountType;


        }

        /// <summary>
        /// Leaves every property null until it is set.
        /// </summary>
        public PaymentFile()
        {
        }

        public PaymentFile(userPayrollSummary pay)
        {
            var u = pay.user;
            AccountNumber = u.bankAccountNumber;
            BankCode = u.bankName;
            BranchCode = u.bankAccountName;
            Firstname = u.firstname;
            Lastname = u.lastname;
            PaymentAmount = pay.netPay.FormatDP();
            TraceNumber = pay.id.ToString();
            AccountType = u.AccountType;
            UsernameID = u.username;
            TRN = u.trnActual;
            CheckDigit = string.IsNullOrWhiteSpace(u.CheckDigit) ? string.Empty : u.CheckDigit;
        }

        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public string AccountNumber { get; set; }
        public string CheckDigit { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        /// <summary>
        /// With a null Lastname, as from the supplier and deduction constructors, this gives the
        /// first name with a trailing space.
        /// </summary>
        public string Name => Firstname + " " + Lastname;
        public string PaymentAmount { get; set; }
        public string TraceNumber { get; set; }
        public string AccountType { get; set; }
        public string UsernameID { get; set; }
        public string TRN { get; set; }

    }
}
