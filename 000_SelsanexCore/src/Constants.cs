using System.Collections.Generic;

namespace Selsanex.Core
{
    /// <summary>
    /// The names a connection is asked for by; SelsanexConnection picks the stored string from them.
    /// Provider is the ADO.NET provider name of those strings.
    /// </summary>
    public static class DatabaseConnectionType
    {
        public const string Client = "Client";
        public const string Cloud = "Cloud";
        public const string Database = "Database";
        public const string Inventory = "Inventory";
        public const string License = "License";
        public const string Log = "Log";
        public const string Master = "Master";
        public const string Offline = "Offline";
        public const string Payroll = "Payroll";
        public const string Sale = "Sale";
        public const string Server = "Server";
        public const string Provider = "System.Data.SqlClient";
    }

    /// <summary>
    /// Values of Transaction.transactionStatus.
    /// </summary>
    public static class TransactionStatus
    {
        public const string Cancelled = "Cancelled";
        public const string Charged = "Charged";
        public const string Complimentary = "Complimentary";
        public const string Open = "Open";
        public const string Paid = "Paid";
        public const string Pending = "Pending";
        public const string Refund = "Refund";
    }

    /// <summary>
    /// Values of Transaction.transactionType.
    /// </summary>
    public static class TransactionType
    {
        public const string AccountPayment = "Account Payment";
        public const string Bill = "Bill";
        public const string ChargedBill = "Charged Bill";
        public const string Consignment = "Consignment";
        public const string CreditNote = "Credit Note";
        public const string Drop = "Drop";
        public const string Layaway = "Layaway";
        public const string PayOut = "Pay Out";
        public const string PrepaidBill = "Prepaid Bill";
        public const string Quote = "Quote";
    }

    /// <summary>
    /// Values of paymentStatus on client transactions.
    /// </summary>
    public static class PaymentStatus
    {
        public const string Outstanding = "Outstanding";
        public const string Paid = "Paid";
        public const string Partial = "Partial";
        public const string Refund = "Refund";
        public const string Used = "Used";
    }

    /// <summary>
    /// Values of Client.clientType, which is stored in capitals.
    /// </summary>
    public static class ClientType
    {
        public const string CHARGE = "CHARGE";
        public const string COD = "COD";
        public const string CONSIGNMENT = "CONSIGNMENT";
        public const string LAYAWAY = "LAYAWAY";
        public const string PREPAID = "PREPAID";
    }

    public static class AuthRequestType
    {
        public const string Cancel = "Cancel";
        public const string ChargeBill = "Charge Bill";
        public const string Discount = "Discount";
        public const string Drop = "Drop";
        public const string NegativeSale = "Negative Sale";
        public const string Payout = "Payout";
        public const string PriceChange = "Price Change";
        public const string Refund = "Refund";
        public const string TaxExempt = "Tax Exempt";
    }

    public static class TenderType
    {
        public const string Card = "Card";
        public const string Cash = "Cash";
        public const string Cheque = "Cheque";
        public const string GiftCard = "Gift Card";
        public const string Loyalty = "Loyalty";
        public const string Wallet = "Wallet";
    }

    public static class FXCurrencyType
    {
        public const string JMD = "JMD";
    }

    public static class IncreaseType
    {
        public const string Percentage = "Percentage";
    }

    /// <summary>
    /// The stock locations inside a branch; any other transfer target is a branch name.
    /// </summary>
    public static class TransferLocation
    {
        public const string Shelf = "Shelf";
        public const string Backroom = "Backroom";
        public const string Warehouse = "Warehouse";

        public static readonly List<string> Listed = new List<string> { Shelf, Backroom, Warehouse };
    }

    /// <summary>
    /// The bank upload file formats SelsanexSharedServices.getBankFile can write.
    /// </summary>
    public static class BankUploadFileType
    {
        public const string NCBRTGS = "NCB RTGS";
        public const string NCBElink = "NCB Elink";
        public const string NCBACH = "NCB ACH";
        public const string SagicorDirectAdvantage = "Sagicor Direct Advantage";
        public const string JMMBMoneyline = "JMMB Moneyline";
        public const string JMMBEPay = "JMMB EPay";
        public const string FCIBDirectPayment = "FCIB Direct Payment";
        public const string JNLive = "JN Live";
        public const string ScotiaBankACH = "Scotia Bank ACH";

        public static readonly List<string> Listed = new List<string>
        {
            NCBRTGS, NCBElink, NCBACH, SagicorDirectAdvantage, JMMBMoneyline, JMMBEPay, FCIBDirectPayment, JNLive, ScotiaBankACH
        };
    }

    /// <summary>
    /// Pay periods of a payroll threshold (payrollThreshold.Period).
    /// </summary>
    public static class PayrollCycle
    {
        public const string Weekly = "Weekly";
        public const string Fortnightly = "Fortnightly";
        public const string Monthly = "Monthly";

        public static readonly List<string> Listed = new List<string> { Weekly, Fortnightly, Monthly };
    }

    /// <summary>
    /// What a payroll threshold pays by (payrollThreshold.CalculatedBy).
    /// </summary>
    public static class PayrollCyclePay
    {
        public static readonly List<string> Listed = new List<string> { "Hours", "Days", "Tasks" };
    }

    /// <summary>
    /// Leave descriptions kept in a time log's modifiedBy and paid as userPayrollPayment lines.
    /// </summary>
    public static class VacationTypes
    {
        public static readonly List<string> Listed = new List<string> { "Vacation", "Sick Leave" };
    }

    public static class AttendanceType
    {
        public const string In = "In";
        public const string Out = "Out";
    }

    public static class Literals
    {
        public const string Yes = "Yes";
        public const string No = "No";
    }

    /// <summary>
    /// Values of the SaleScreen setting.
    /// </summary>
    public static class SaleUI
    {
        public const string Retail = "Retail";
        public const string Hospitality = "Hospitality";
    }
}
