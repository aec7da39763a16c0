/*
 * Builds bank payment upload files from payroll, deduction and supplier-payment rows, and also
 * holds unrelated helpers: background messaging sends, payroll thresholds, timesheet imports,
 * exchange-rate lookup and kitchen messages. Each getBankUpload overload wraps its rows as
 * PaymentFile objects and passes them to getBankFile. getBankFile picks a line layout from the
 * type string, builds a list of text lines and asks the user where to save them through a
 * SaveFileDialog. Exceptions from getBankFile reach the overloads, which turn them into a false
 * return. The messaging helpers each create a Messaging object, call one method on it inside
 * Task.Run and then dispose it, so callers never wait for the send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Diagnostics;
using System.Linq;
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Logic;
using System.Windows.Forms;
using RabbitMQ.Client;
using System.Text;
using System.Threading.Tasks;
using Selsanex.Database.Db;
using System.IO;
using System.ServiceModel.Syndication;
using System.Xml;


namespace Selsanex.Shared
{
    public static class SelsanexSharedServices
    {
        /// <summary>
        /// Salary rows are exported with IsSupplier false, so layouts that branch on it build payee
        /// names from Firstname and Lastname rather than Name. The note "Salary" is passed on and
        /// cut to six characters in getBankFile. True only means no exception was thrown; a
        /// cancelled save dialog also returns true.
        /// </summary>
        public static bool getBankUpload(List<userPayrollSummary> exportItems, string type, Company company)
        {
            try
            {
                List<PaymentFile> paymentfiles = new List<PaymentFile>();
                exportItems.ForEach(p => paymentfiles.Add(new PaymentFile(p)));
                getBankFile(type, paymentfiles, company, false, "Salary");
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("getBankUpload", ex);
                return false;
            }
        }

        /// <summary>
        /// Deduction rows are exported with IsSupplier true, so the supplier-style Name field is
        /// used for payee names and the ID columns, and the payment note is "Deduct".
        /// </summary>
        public static bool getBankUpload(List<SalaryDeductionsView> exportItems, string type, Company company)
        {
            try
            {
                List<PaymentFile> paymentfiles = new List<PaymentFile>();
                exportItems.ForEach(p => paymentfiles.Add(new PaymentFile(p)));
                getBankFile(type, paymentfiles, company, true, "Deduct");
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("getBankUpload", ex);
                return false;
            }
        }

        /// <summary>
        /// A single supplier payment becomes a one-row export. Unlike the payroll overloads, this
        /// one returns false without logging the exception.
        /// </summary>
        public static bool getBankUpload(Supplier supplier, ExpensePayment payment, string type, Company company)
        {
            try
            {
                var paymentfiles = new List<PaymentFile>();
                paymentfiles.Add(new PaymentFile(supplier, payment));

                getBankFile(type, paymentfiles, company, true, "Payment");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each SupplierPayment contributes its Supplier and Payment pair as one row. An empty list
        /// still reaches getBankFile, which then writes only the header and total lines a format
        /// has, or throws if company banking details are missing.
        /// </summary>
        public static bool getBankUpload(List<SupplierPayment> supplierPayments, string type, Company company)
        {
            try
            {
                List<PaymentFile> paymentfiles = new List<PaymentFile>();
                supplierPayments.ForEach(sp => paymentfiles.Add(new PaymentFile(sp.Supplier, sp.Payment)));
                getBankFile(type, paymentfiles, company, true, "Payment");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void getBankFile(string type, List<PaymentFile> paymentfiles, Company company, bool IsSupplier = false, string paymentNote = "")
        {
            // The note is cut to its first six characters, so "Payment" is written as "Paymen".
            // The note must be at least six characters long, and every caller in this class passes
            // one that is.
            paymentNote = paymentNote.Substring(0, 6);
            // The dialog is configured inside each format branch and shown only once all lines are
            // built, so a throw in a branch stops the export before the user is asked for a path.
            var path = new SaveFileDialog();
            List<BlankFile> blankfile = new List<BlankFile>();

            // PaymentAmount is held as a string and parsed per row. A value that does not convert
            // throws FormatException before any format is chosen. The total covers every row
            // passed in; the formats below that drop rows without bank, branch or account total
            // the rows they write instead (NCB ELink the 077 rows).
            decimal totalAmount = paymentfiles.Sum(s => Convert.ToDecimal(s.PaymentAmount));
            // Pipe-delimited lines with no filtering and no total line. The branch code is
            // zero-padded to five digits ("12" becomes "00012"), and the amount is written exactly
            // as the PaymentAmount string holds it.
            if (type == BankUploadFileType.NCBRTGS)
            {
                blankfile = paymentfiles.Select(s => new BlankFile()
                {
                    line = $"{s.BankCode}|{s.BranchCode.PadLeft(5, '0')}|{s.AccountNumber}|{s.Name}|{paymentNote}|{s.PaymentAmount}"
                }).ToList();

                // The timestamp goes into the default file name, so exports saved in different
                // minutes do not share a name.
                var filename = $"{company.CompanyName} RTGS {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects the "All files" entry rather than the
                // .txt filter.
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".txt";
            }
            else if (type == BankUploadFileType.NCBElink)
            {
                // Only rows whose bank code is exactly "077" are kept, so payees at other banks
                // are silently left out of this file and of its debit total.
                var allLocalBanks = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && b.BankCode == "077" && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber));
                // Each line is fixed-width: a trace field of 6, a name field of 60 (for salary
                // rows, 30 for the first name and 30 for the last), bank 4, branch 5, then the
                // account zero-padded to 9 and space-padded to 17, "JMD", the amount right-aligned
                // in 13, and "CR". For example, account "12345" becomes "000012345" followed by
                // eight spaces.
                blankfile = allLocalBanks.Select(s => new BlankFile()
                {
                    line = (s.TraceNumber.PadRight(6)
                    + (IsSupplier ? s.Name.Trim().PadRight(60) :
                    (s.Firstname.Trim().PadRight(30) + s.Lastname.Trim().PadRight(30)))
                    + s.BankCode.PadRight(4) + s.BranchCode.PadRight(5) + s.AccountNumber.PadLeft(9, '0').PadRight(17)
                    + "JMD" + s.PaymentAmount.PadLeft(13) + "CR")
                }).ToList();

                // The balancing debit line goes last and totals the rows written. Without
                // company banking details the whole export is abandoned by throwing, and the
                // caller's catch turns that into a false return.
                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    // The company line leaves the six-character trace field blank. It uses the
                    // same column widths as the payee lines, so its amount lines up under theirs.
                    blankfile.Add(new BlankFile()
                    {
                        line = (
                        " ".PadLeft(6)
                        + company.CompanyName.Trim().PadRight(60)
                        + company.BankCode.PadRight(4) + company.BranchCode.PadRight(5) + company.AccountNumber.PadLeft(9, '0').PadRight(17)
                        + "JMD" + Extensions.FormatDP(allLocalBanks.Sum(s => Convert.ToDecimal(s.PaymentAmount))).PadLeft(13) + "DR")
                    });
                }
                else throw new Exception($"Incomplete Company Banking Info");              

                var filename = $"{company.CompanyName} ELINK {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".txt";
            }
            else if (type == BankUploadFileType.NCBACH)
            {
                // Rows missing bank, branch or account are dropped. ToList fixes the set, so the
                // total, the detail lines and the counts below all describe the same rows.
                var alldata = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber)).ToList();
                // The total is recomputed from the kept rows, replacing the total of every row, so
                // the control line matches the detail lines.
                totalAmount = alldata.Sum(s => Convert.ToDecimal(s.PaymentAmount));
                // The header line is written only when the company banking details are complete.
                // When they are not, the control check below throws, so a file without a header is
                // never saved.
                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    blankfile.Add(new BlankFile()
                    {
                        line = ($"H{company.AccountNumber.PadRight(20)}{company.OtherNumber.PadRight(10)}PPDACH {paymentNote}{company.BankCode.PadLeft(8, '0')}{DateTime.Now.ToString("yyyyMMdd")}" + "JMD".PadRight(100))
                    });
                }

                // Each detail line starts with "T": the account padded to 17, the first letter of
                // the account type (or "S" when none is given), the amount right-aligned in 18,
                // the five-digit branch followed by the bank code, and a 15-character ID. The ID
                // is the first two letters of Name for suppliers or the two initials for staff,
                // followed by the trace number. The name is cut or padded to exactly 22
                // characters, then comes "CR0" and a padded reference built from the trace number.
                // Names shorter than two characters, and empty first or last names, make Substring
                // throw.
                blankfile.AddRange(alldata.Select(s => new BlankFile()
                {
                    line = "T"
                    + s.AccountNumber.PadRight(17)
                    + (string.IsNullOrWhiteSpace(s.AccountType) ? "S" : s.AccountType.Substring(0, 1))
                    + s.PaymentAmount.PadLeft(18)
                    + s.BranchCode.PadLeft(5, '0') + s.BankCode
                    + ((IsSupplier ? s.Name.Substring(0, 2) : s.Firstname.Substring(0, 1) + s.Lastname.Substring(0, 1)) + s.TraceNumber).PadRight(15)
                    + s.Name.PadRight(22).Substring(0, 22)
                    + "CR0" + ("00000077" + s.TraceNumber.PadLeft(7, '0')).PadRight(75)
                }).ToList());

                // The control line carries a zero field, the total, and the row count twice: in
                // six digits and then in seven. For example, three rows give "000003" and
                // "0000003".
                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    blankfile.Add(new BlankFile()
                    {
                        line = "C".PadRight(11) + "0.00".PadLeft(18) + totalAmount.FormatDP().PadLeft(18) + "000000"
                        + alldata.Count().ToString().PadLeft(6, '0') + alldata.Count().ToString().PadLeft(7, '0') + "".PadRight(94)
                    });
                }
                else throw new Exception($"Incomplete Company Banking Info");               

                var filename = $"{company.CompanyName} ACH {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".txt";
            }
            else if (type == BankUploadFileType.SagicorDirectAdvantage)
            {
                // The filtered query is not materialised, so the Sum and the two Count calls below
                // re-evaluate it against the same list, which yields the same rows each time.
                var alldata = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber));
                totalAmount = alldata.Sum(s => Convert.ToDecimal(s.PaymentAmount));

                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    // Comma-separated header with a fixed originator field and today's date as
                    // yyyyMMdd, written only when the company banking details are complete.
                    blankfile.Add(new BlankFile()
                    {
                        line = $"H,{company.AccountNumber},{company.OtherNumber},PPD, {paymentNote},000081,{DateTime.Now.ToString("yyyyMMdd")}"
                    });
                }

                // The credit lines carry the same fields as the fixed-width layout above,
                // separated by commas instead of padded. The name is still padded and cut to
                // exactly 22 characters.
                blankfile.AddRange(alldata.Select(s => new BlankFile()
                {
                    line = $"T," + s.AccountNumber +
                    $",{(string.IsNullOrWhiteSpace(s.AccountType) ? "S" : s.AccountType.Substring(0, 1))}" +
                    $",{s.PaymentAmount}" +
                    $",{s.BranchCode.PadLeft(5, '0') + s.BankCode}" +
                    $",{s.Name.PadRight(22).Substring(0, 22)}" +
                    $",CR" +
                    $",0" +
                    $",{s.TraceNumber.ToString()},Salary,Payment"
                }).ToList());

                // A balancing debit line for the company account follows the payee lines. It uses
                // the company's CompanyId as its trace and the literal "Originator" as its name.
                // This line is added before the completeness check below, so missing details still
                // end in a throw.
                blankfile.Add(new BlankFile()
                {
                    line = $"T," + $"{company.AccountNumber}" +
                $",{(string.IsNullOrWhiteSpace(company.AccountType) ? "S" : company.AccountType.Substring(0, 1))}" +
                $",{totalAmount.FormatDP()}" +
                $",{company.BranchCode + company.BankCode}" +
                $",{"Originator".PadRight(22).Substring(0, 22)}" +
                $",DR" +
                $",0" +
                $",{company.CompanyId.ToString()},Salary,Payment"
                });

                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    // The control line repeats the total as both credit and debit value. Its last
                    // two numbers are the credit-line count and that count plus one for the debit
                    // line; four payees give 4 and 5.
                    blankfile.Add(new BlankFile()
                    {
                        line = $"C,{totalAmount.FormatDP()},{totalAmount.FormatDP()},1,{alldata.Count().ToString()},{(alldata.Count() + 1).ToString()}"
                    });
                }
                else throw new Exception($"Incomplete Company Banking Info");               

                var filename = $"{company.CompanyName} Sagicor DA {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";
            }
            else if (type == BankUploadFileType.JMMBMoneyline)
            {
                // The total is rebuilt from the rows that have full bank details, so the control
                // line agrees with the credit lines.
                var allLocalBanks = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber));
                totalAmount = allLocalBanks.Sum(s => Convert.ToDecimal(s.PaymentAmount));

                // The first line of the file is a column-title row for the fields that follow.
                blankfile.Add(new BlankFile() { line = "Identifier, Account Number, Account Type, Amount, Financial Institution ID, Participant ID, Participant Name, TR Type, Notification, Discretionary Data, Trace ID #, Addenda" });

                // Unlike the layout above, the trace number goes in the participant column, the
                // name is cut or padded to 20 characters, and the trailing fields are left empty
                // apart from "Salary".
                blankfile.AddRange(allLocalBanks.Select(s => new BlankFile()
                {
                    line = $"T," +
                    $"{s.AccountNumber}" +
                    $",{(string.IsNullOrWhiteSpace(s.AccountType) ? "S" : s.AccountType.Substring(0, 1))}" +
                    $",{s.PaymentAmount}" +
                    $",{s.BranchCode.PadLeft(5, '0') + s.BankCode}" +
                    $",{s.TraceNumber}" +
                    $",{s.Name.PadRight(20).Substring(0, 20)}" +
                    $",CR" +
                    $",0" +
                    $",,,Salary"
                }).ToList());

                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    // The control line gives the total once and the row count twice. No debit line
                    // for the company is written.
                    blankfile.Add(new BlankFile()
                    {
                        line = $"C,,0,{totalAmount.FormatDP()},{allLocalBanks.Count().ToString()},,0,{allLocalBanks.Count().ToString()}"
                    });
                }
                else throw new Exception($"Incomplete Company Banking Info");               

                var filename = $"{company.CompanyName} JMMB Moneyline {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";
            }
            else if (type == BankUploadFileType.JMMBEPay)
            {
                // This layout writes every row with no bank-detail filter, no total and no check
                // on the company banking details. Each line holds first name, last name,
                // UsernameID, TRN and amount.
                var filename = $"{company.CompanyName} {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";

                blankfile = paymentfiles.Select(s => new BlankFile()
                {
                    line = s.Firstname + "," +
                    s.Lastname + "," +
                    s.UsernameID + "," +
                    s.TRN + "," +
                    s.PaymentAmount
                }).ToList();
            }
            else if (type == BankUploadFileType.FCIBDirectPayment)
            {
                // Rows lacking bank details are dropped, but no total or control line is written,
                // and the company details are not checked. The company account still appears in
                // every row.
                var allLocalBanks = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber));

                // Account type maps by exact string: "Savings" gives 2, "Checking" gives 1, and
                // anything else, including null, gives 9. The transaction code is 77 for
                // supplier-style exports and 51 for salary.
                blankfile = allLocalBanks.Select(s => new BlankFile()
                {
                    line = $"{s.Name},{s.BankCode},{s.BranchCode},{s.AccountNumber},{s.PaymentAmount}," +
                    $"{(s.AccountType == "Savings" ? "2" : s.AccountType == "Checking" ? "1" : "9")}" +
                    $",{(IsSupplier ? "77" : "51")},,00,{company.AccountNumber},{s.TraceNumber}"
                }).ToList();

                var filename = $"{company.CompanyName} FCIB DirectPayment {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";
            }
            else if (type == BankUploadFileType.JNLive)
            {
                // The total covers only rows with full bank details, matching the detail block
                // written below.
                var allLocalBanks = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber));
                totalAmount = allLocalBanks.Sum(s => Convert.ToDecimal(s.PaymentAmount));

                // The file has two blocks, a batch header block and a detail block. Each block
                // starts with its own row of column titles.
                blankfile.Add(new BlankFile()
                {
                    line = "Batch Number,Batch Name,Source Type,Source,Payee,Extraction Date,Total Records Count,Total Batch Value,Batch Currency,Batch Status,Contact Email,Payee Contact Email,Copy Amount Flag,Copy Batch Flag,Reference Contact,,,"
                });

                // The batch number adds CompanyId and the numeric year, month and day together as
                // integers rather than joining them as text. The same value is written in the
                // header and in every detail row.
                int batch = company.CompanyId + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day;

                if (!string.IsNullOrWhiteSpace(company.BankCode) && !string.IsNullOrWhiteSpace(company.BranchCode) && !string.IsNullOrWhiteSpace(company.AccountNumber))
                {
                    // The header counts and totals the detail rows below, those with full bank
                    // details.
                    blankfile.Add(new BlankFile()
                    {
                        line = $"{batch.ToString()}," +
                        $"{company.CompanyName}" +
                        $",1" +
                        $",{company.AccountNumber}" +
                        $",JNBS" +
                        $",{DateTime.Now.ToString("dd/MM/yyyy")}" +
                        $",{allLocalBanks.Count().ToString()}" +
                        $",{totalAmount.ToString()}" +
                        $",JMD" +
                        $",A" +
                        $",{company.CompanyEmail}" +
                        $",UNKNOWN" +
                        $",TRUE" +
                        $",TRUE" +
                        $",,,,"
                    });
                }

                // Two rows of empty fields separate the header block from the detail block.
                blankfile.Add(new BlankFile()
                {
                    line = ",,,,,,,,,,,,,,,,,"
                });

                blankfile.Add(new BlankFile()
                {
                    line = ",,,,,,,,,,,,,,,,,"
                });

                blankfile.Add(new BlankFile()
                {
                    line = "Batch Number,Reference Number,First Name,Middle Name,Last Name,Transaction Amount,Transaction Currency,Account Number,Account Type,Deduction Code,Deduction Description,Transaction Type,Detail Record Status,In Effective Date,Transaction Code,Transaction Date,Bank Routing Number,Branch Transit Number"
                });

                // Each detail row repeats the batch number. The middle name and the deduction
                // columns are empty, today's date is used for both the effective date and the
                // transaction date, and the account type is reduced to its first letter (or "S").
                blankfile.AddRange(allLocalBanks.Select(s => new BlankFile()
                {
                    line = $"{batch.ToString()}" +
                    $",{s.TraceNumber}" +
                    $",{s.Firstname}" +
                    $",," +
                    $",{s.Lastname}" +
                    $",{s.PaymentAmount}" +
                    $",JMD" +
                    $",{s.AccountNumber}" +
                    $",{(string.IsNullOrWhiteSpace(s.AccountType) ? "S" : s.AccountType.Substring(0, 1))}" +
                    $",," +
                    $",Credit" +
                    $",A" +
                    $",{DateTime.Now.ToString("dd/MM/yyyy")}" +
                    $",0" +
                    $",{DateTime.Now.ToString("dd/MM/yyyy")}" +
                    $",{s.BankCode}" +
                    $",{s.BranchCode}"
                }).ToList());

                var filename = $"{company.CompanyName} JN Live" + DateTime.Now.ToString("dd-MMM-yy HHmm");

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";
            }
            else if (type == BankUploadFileType.ScotiaBankACH)
            {
                // This layout also requires a check digit; rows without one are left out. No
                // header or total lines are written, and the company banking details are not
                // checked.
                var allLocalBanks = paymentfiles.Where(b => !string.IsNullOrWhiteSpace(b.BankCode) && !string.IsNullOrWhiteSpace(b.BranchCode) && !string.IsNullOrWhiteSpace(b.AccountNumber) && !string.IsNullOrWhiteSpace(b.CheckDigit));

                // Name is cut to its first 32 characters with Take, which unlike Substring does
                // not throw on shorter names. The routing field joins branch, bank and check digit
                // without separators.
                blankfile.AddRange(allLocalBanks.Select(s => new BlankFile()
                {
                    line = $"{new string(s.Name.Take(32).ToArray())}," +
                    $"{s.TRN}," +
                    $"{s.BranchCode + s.BankCode + s.CheckDigit}," +
                    $"{s.AccountNumber}" +
                    $",JMD" +
                    $",{s.AccountType}" +
                    $",{s.PaymentAmount}" +
                    $",{paymentNote}"
                }).ToList());

                var filename = $"{company.CompanyName} ScotiaBank" + DateTime.Now.ToString("dd-MMM-yy HHmm");

                path.Filter = "ach files (*.ach)|*.ach|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".ach";
            }
            else
            {
                // Any type string not matched above falls through to a generic comma-separated
                // layout that writes every row without filtering.
                var filename = $"{company.CompanyName} {DateTime.Now.ToString("dd-MMM-yy HHmm")}";

                path.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                path.FilterIndex = 2;
                path.FileName = filename;
                path.DefaultExt = ".csv";

                blankfile = paymentfiles.Select(s => new BlankFile()
                {
                    line = s.BankCode + "," + s.BranchCode + "," + s.AccountNumber + "," + s.Name + ",Salary," + s.PaymentAmount + "," + s.AccountType
                }).ToList();
                // The closing line shows the company name and the total taken before any branch
                // ran, which covers every row passed in.
                blankfile.Add(new BlankFile() { line = company.CompanyName + "  " + totalAmount.ToString() });
            }


            StringBuilder textline = new StringBuilder();
            blankfile.ForEach(s => textline.AppendLine(s.line));
            // Every brace anywhere in the built text is replaced by a space before saving,
            // including braces inside names or account fields.
            textline = textline.Replace('{', ' ').Replace('}', ' ');

            // Only an OK result writes the file. A cancelled dialog returns normally, and the
            // calling getBankUpload still reports true.
            if (path.ShowDialog() == DialogResult.OK)
                File.WriteAllText(path.FileName, textline.ToString());
        }

        public static void LaunchSelsanexTray()
        {
            try
            {
                // When a debugger is attached, nothing is killed or started.
                if (!Debugger.IsAttached)
                {
                    // Running tray and messaging processes are killed before a fresh tray
                    // executable is started, so only the new instance stays running. Any failure,
                    // including a missing executable, is logged and not rethrown.
                    Process.GetProcessesByName("Selsanex.Tray").ForEachIn(s => s.Kill());
                    Process.GetProcessesByName("Selsanex Messaging Service").ForEachIn(s => s.Kill());
                    Process.Start("Selsanex.Tray.exe");
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("LaunchSelsanexTray", ex);
            }
        }

        public static void OnlineOrderUpdate(Transaction gSaleTransaction, string OnlineEventType)
        {
            // The send runs on a pool thread and the method returns at once. Exceptions inside the
            // task are not observed here.
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging();
                messagingServiceLocal.OnlineOrderUpdate(gSaleTransaction, OnlineEventType);
                messagingServiceLocal.Dispose();
            });
        }

        public static void OnlineOrderConfirmed(Order order)
        {
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging();
                messagingServiceLocal.OnlineOrderConfirmed(order);
                messagingServiceLocal.Dispose();
            });
        }

        public static void SendForDelivery(Transaction gSaleTransaction)
        {
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging();
                messagingServiceLocal.SendForDelivery(gSaleTransaction);
                messagingServiceLocal.Dispose();
            });
        }

        /// <summary>
        /// This helper and the next two construct Messaging with "local", while the three above use
        /// the parameterless constructor.
        /// </summary>
        public static void SendToCashier(int transactionId)
        {
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging("local");
                messagingServiceLocal.SendToCashier(transactionId);
                messagingServiceLocal.Dispose();
            });
        }

        public static void SendToPick(int transactionId)
        {
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging("local");
                messagingServiceLocal.SendToPick(transactionId);
                messagingServiceLocal.Dispose();
            });
        }

        public static void SendSelsanexAlert(string message)
        {
            Task.Run(() =>
            {
                Messaging messagingServiceLocal = new Messaging("local");
                messagingServiceLocal.SendSelsanexAlert(message);
                messagingServiceLocal.Dispose();
            });
        }

        #region payroll related

        public static decimal? getNISThreshold(userPayrollSummary gUserPayroll)
        {
            // The threshold comes from the newest tier whose start the pay period's dateStart has
            // reached. Anything before the oldest boundary gets the lowest value. The value is
            // computed as a double and converted to decimal.
            double result = gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2022") ? 2884.6153 :

            gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2021") ? 1730.7692 :

            gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2020") ? 865.38 :

            gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2019") ? 793.27 : 721.15;

            return Convert.ToDecimal(result);
        }

        public static decimal? getIncomeTaxThreshold(userPayrollSummary gUserPayroll = null)
        {
            var reference_date = DateTime.Now;

            // With no payroll row, the current date chooses the tier. With a row, its dateStart
            // does, so past periods keep the threshold that applied to them. The last two tiers
            // give the same value.
            if (gUserPayroll == null)
                return Convert.ToDecimal(reference_date >= Convert.ToDateTime("1-Apr-2024") ? 1700088 :

                reference_date >= Convert.ToDateTime("1-Apr-2017") ? 1500096 :

                reference_date >= Convert.ToDateTime("1-Jun-2016") ? 1000272 : 1000272);

            var result = gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2024") ? 1700088 :

            gUserPayroll.dateStart >= Convert.ToDateTime("1-Apr-2017") ? 1500096 :

            gUserPayroll.dateStart >= Convert.ToDateTime("1-Jun-2016") ? 1000272 : 1000272;

            return Convert.ToDecimal(result);
        }

        public static decimal? calculatePercentage(decimal? amount, decimal? percentage)
        {
            // Percentage is expressed as a whole number, so an amount of 2000 at 15 gives 300. In
            // this nullable overload, a null amount or percentage gives null.
            return (percentage / 100) * amount;
        }

        public static decimal calculatePercentage(decimal amount, decimal percentage)
        {
            return (percentage / 100) * amount;
        }

        public static List<EtimePeriod> GetEtimes(string uploadFile)
        {
            string sep = ",";
            List<String[]> data = new List<string[]>();
            // The whole file is read at once and each line is split on commas, with no handling of
            // quoted fields. Rows are indexed up to field 10, so shorter rows throw
            // IndexOutOfRangeException.
            String[] CSV = File.ReadAllLines(uploadFile);
            List<string> filter = new List<string>(CSV);
            filter.ForEach(r => data.Add(r.Split(sep.ToCharArray())));

            List<EtimePeriod> EtimePeriods = new List<EtimePeriod>();

            // Rows with an empty first field (ID) are dropped before validation, so blank lines do
            // not count as date errors.
            data = data.Where(a => !string.IsNullOrWhiteSpace(a[0])).ToList();

            // The fifth field must parse exactly as M/d/yyyy. A header row with a non-empty first
            // field would therefore count as an error.
            var dataerrors = data.Where(a => DateTime.TryParseExact(a[4], "M/d/yyyy", null, System.Globalization.DateTimeStyles.None, out DateTime result) == false).ToList();
            // Instead of throwing, invalid dates produce a one-item list whose ServiceCode is
            // "Invalid Date" and whose Hours holds the number of bad rows, which callers must
            // check for.
            if (dataerrors.Count > 0)
            {
                var err = new List<EtimePeriod>();
                err.Add(new EtimePeriod()
                {
                    ServiceCode = "Invalid Date",
                    Hours = dataerrors.Count
                });
                return err;
            }

            // Hours adds fields 7 and 8, and NextDayHrs adds fields 9 and 10. LocationId joins
            // client and site as "client-site".
            var etimeCurrent = data.Select(a => new EtimePeriod()
            {

                IDNumber = a[0],
                ServiceCode = a[1],
                SiteId = a[2],
                ClientId = a[3],
                ShiftDate = DateTime.ParseExact(a[4], "M/d/yyyy", null),
                Hours = Convert.ToDecimal(a[6]) + Convert.ToDecimal(a[7]),
                NextDayHrs = Convert.ToDecimal(a[8]) + Convert.ToDecimal(a[9]),
                LocationId = a[3] + "-" + a[2]
            }).ToList();

            // Hours past midnight become a separate entry dated the following day, carrying the
            // same employee, service and location.
            var etimeNextDay = etimeCurrent.Where(s => s.NextDayHrs > 0).Select(s => new EtimePeriod()
            {
                IDNumber = s.IDNumber,
                ServiceCode = s.ServiceCode,
                SiteId = s.SiteId,
                ClientId = s.ClientId,
                ShiftDate = s.ShiftDate.AddDays(1),
                Hours = s.NextDayHrs,
                LocationId = s.LocationId
            }).ToList();

            EtimePeriods.AddRange(etimeCurrent);

            var newNextDate = new List<EtimePeriod>();

            etimeNextDay.ForEach(n =>
            {
                // A next-day entry is merged into an existing row with the same date, ID, location
                // and service. For example, 2 next-day hours from a day-D shift are added to an
                // 8-hour row on day D+1, giving 10. Only rows from the file are searched, so two
                // next-day entries with the same key are both appended separately.
                if (EtimePeriods.Any(e => e.ShiftDate == n.ShiftDate && e.IDNumber == n.IDNumber && e.LocationId == n.LocationId && e.ServiceCode == n.ServiceCode))
                    EtimePeriods.FirstOrDefault(e => e.ShiftDate == n.ShiftDate && e.IDNumber == n.IDNumber && e.LocationId == n.LocationId && e.ServiceCode == n.ServiceCode).Hours += n.Hours;
                else newNextDate.Add(n);
            });
            EtimePeriods.AddRange(newNextDate);
            // IDNumber is a string, so the sort is textual and "10" comes before "9".
            return EtimePeriods.OrderBy(s => s.IDNumber).ToList();
        }

        public static List<TimeClock> getTimeClock(string uploadFile)
        {
            string sep = "\t";
            List<String[]> data = new List<string[]>();
            String[] CSV = File.ReadAllLines(uploadFile);
            List<string> filter = new List<string>(CSV);
            // The first line is skipped as a header. The remaining lines are split on tabs, taking
            // the user ID from field 3 and the punch time from field 7.
            filter.Skip(1).ForEachIn(r => data.Add(r.Split(sep.ToCharArray())));

            List<TimeClock> timeClocks = new List<TimeClock>();

            timeClocks.AddRange(data.Select(a => new TimeClock()
            {
                userid = Convert.ToInt32(a[2]),
                checktime = Convert.ToDateTime(a[6])
            }));

            var distinctusers = timeClocks.Select(s => s.userid).Distinct();
            // For each user, punches are sorted by time and those at even positions (first, third,
            // and so on) are marked "I". Every unmarked punch is logged as Out. For example,
            // punches at 08:00, 12:00, 13:00 and 17:00 become In, Out, In, Out. An odd count
            // leaves the last punch as In.
            distinctusers.ForEachIn(i =>
            {
                timeClocks.OrderBy(s => s.userid).Where(r => r.userid == i).OrderBy(d => d.checktime)
                .Where((elem, idx) => idx % 2 == 0)
                .ForEachIn(d =>
                {
                    d.checktype = "I";
                });
            });
            timeClocks.ForEach(s =>
            {
                // Every punch is written through PayrollLogic.AddTimeLog as it is classified, so
                // importing the same file twice logs the punches again.
                PayrollLogic.AddTimeLog(s.userid, s.checktime, s.checktype == "I" ? AttendanceType.In : AttendanceType.Out);
            });
            return timeClocks;
        }

        public static List<SelsanexAttendanceExport> GetSelsanexAttendanceExports(string uploadFile)
        {
            string sep = ",";
            List<String[]> data = new List<string[]>();
            String[] CSV = File.ReadAllLines(uploadFile);
            List<string> filter = new List<string>(CSV);
            // No header line is skipped, so every line must hold a parseable clock-in, clock-out
            // and hours value, or the conversion throws.
            filter.ForEach(r => data.Add(r.Split(sep.ToCharArray())));

            List<SelsanexAttendanceExport> selsanexAttendanceExports = new List<SelsanexAttendanceExport>();

            selsanexAttendanceExports = data.Select(s => new SelsanexAttendanceExport()
            {
                Username = s[0],
                ClockInTime = Convert.ToDateTime(s[1]),
                ClockOutTime = Convert.ToDateTime(s[2]),
                Hours = Convert.ToDecimal(s[3])
            }).ToList();
            return selsanexAttendanceExports;
        }

        public static List<UserPayrollView> getExtendedPayrollView(List<UserPayrollView> items, List<string> leave)
        {
            return items.Select(d =>
            {
                // Regular hours are capped at 8 per row and the rest counts as overtime. For
                // example, 10 total hours give 8 worked and 2 overtime, while 6 give 6 and 0.
                var max_hours = 8;
                var responseItem = new UserPayrollView()
                {
                    userId = d.userId,
                    firstname = d.firstname,
                    lastname = d.lastname,
                    dateid = d.dateid,
                    Department = d.Department,
                    TotalHours = d.TotalHours,
                    totalworked = d.totalworked,
                    LunchHourAdjusted = d.LunchHourAdjusted,
                    HoursAdjusted = d.HoursAdjusted,
                    modifiedBy = leave.Contains(d.modifiedBy) ? d.modifiedBy : string.Empty,
                    hoursworked = (d.TotalHours > max_hours) ? max_hours : d.TotalHours,
                    overtimeworked = d.TotalHours > max_hours ? d.TotalHours - max_hours : 0,
                    WeekOfYear = d.dateid.Value.WeekOfYear()
                };
                return responseItem;
            }).ToList();
        }

        #endregion

        #region fx rate

        public static List<ExchangeRate> GetExchangeRates()
        {
            List<ExchangeRate> fxRates = new List<ExchangeRate>();
            // Stored rates are tried first. This call is outside the try, so its exceptions reach
            // the caller.
            fxRates = logic.getRate();
            try
            {
                // The online feed is used only when no stored rates exist. Feed errors are logged
                // and the empty stored list is returned.
                if (fxRates.Count == 0)
                    fxRates = GetBOJFXRates();
            }
            catch (Exception ex)
            {
                logging.writeLog("GetExchangeRates", ex);
            }
            return fxRates;
        }

        public static List<ExchangeRate> GetBOJFXRates()
        {
            try
            {
                int base_ForeignCost = 1;
                string baseUrl = Selsanex.Database.Properties.Settings.Default.BOJFXRatesURL;
                XmlReader xReader = XmlReader.Create(baseUrl);
                SyndicationFeed feed = SyndicationFeed.Load(xReader);
                string current_USD = "USD";
                string embed_CAD = "CAD";
                string current_GBP = "GBP";
                string current_EURO = "EUR";

                List<ExchangeRate> fxRates = new List<ExchangeRate>();
                if (feed != null)
                {
                    // Only the first feed item's summary is parsed. "Rate" and semicolons are
                    // removed and a space is inserted before "GBP", so each currency code starts a
                    // space-separated segment.
                    string distill = feed.Items.First().Summary.Text.Replace("Rate", "").Replace("GBP", " GBP").Trim().Replace(";", string.Empty);

                    int usd = distill.IndexOf(current_USD);
                    int cad = distill.IndexOf(embed_CAD);
                    int gbp = distill.IndexOf(current_GBP);
                    int eur = distill.IndexOf(current_EURO);
                    // Segments are cut at fixed lengths from each currency code's position, with
                    // EUR running to the end of the text. A change in the summary's wording shifts
                    // these cuts.
                    string _usd = distill.Substring(usd, 42);
                    string _cad = distill.Substring(cad, 41);
                    string _gbp = distill.Substring(gbp, 43);
                    string _eur = distill.Substring(eur);
                    var distills = new List<string>();
                    distills.Add(_usd);
                    distills.Add(_cad);
                    distills.Add(_gbp);
                    distills.Add(_eur);
                    string date = feed.Items.First().PublishDate.ToString("dd-MMM-yyyy hh:mm:s tt");
                    distills.ForEach(fx => {
                        // Each segment is split on single spaces. The fourth token is taken as the
                        // rate and passed through quickMaths.getPriceExTax with 15 and false, then
                        // RoundDown.
                        var fxr = fx.Split(' ');
                        var rate = quickMaths.getPriceExTax(Convert.ToDecimal(fxr[3]), 15, false).RoundDown();
                        fxRates.Add(new ExchangeRate() { currency = fxr[0], rate = rate, dateChanged = Convert.ToDateTime(date) });
                    });
                }
                // JMD is inserted first with rate 1 whenever parsing succeeds, even if the feed
                // was null. A failure returns an empty list without the JMD entry.
                fxRates.Insert(0, new ExchangeRate() { dateChanged = DateTime.Now, currency = "JMD", rate = base_ForeignCost });
                return fxRates;
            }
            catch (Exception ex)
            {
                logging.writeLog("GetFXRates", ex);
                return new List<ExchangeRate>();
            }
        }

        public static IEnumerable<string> SplitAlpha(string input)
        {
            // Splits text into alternating runs of letters and non-letters. For example,
            // "USD123.45" gives "USD" and "123.45". An empty input returns a single empty string.
            var result = new List<string> { String.Empty };
            for (int i = 0; i < input.Length; i++)
            {
                result[result.Count - 1] += input[i];
                if (i + 1 < input.Length && Char.IsLetter(input[i]) != Char.IsLetter(input[i + 1]))
                    result.Add(String.Empty);
            }
            return result;
        }

        #endregion


        #region kitchen related

        public static void SendToKitchen(KitchenOrder order)
        {
            // The Messaging object is created on the calling thread, so a constructor failure
            // reaches the caller. Only the send and the dispose run on the pool thread.
            Messaging messagingServiceLocal = new Messaging("local");
            Task.Run(() =>
            {
                messagingServiceLocal.SendToKitchen(order);
                messagingServiceLocal.Dispose();
            });
        }

        public static void CancelToKitchen(List<ProductSaleTransaction> productSaleTransactions, int? RefundBillNumber = null)
        {
            try
            {
                // The Select is deferred, so the item objects are built only when the query is
                // enumerated, after this try has ended.
                var kitchenItems = productSaleTransactions.Select(s => new KitchenOrderItem()
                {
                    amountSentToKitchen = s.amountSentToKitchen == 0 ? s.quantityTendered : s.amountSentToKitchen,
                    category = s.category,
                    barcode = s.barcode,
                    department = s.department,
                    description = s.description,
                    lineNote = s.lineNote,
                    productId = s.productId,
                    productTransactionId = s.productTransactionId,
                    quantityTendered = s.quantityTendered,
                    referenceNum = s.referenceNum,
                    sellingUnit = s.sellingUnit,
                    sentToKitchen = s.sentToKitchen,
                    transactionId = RefundBillNumber == null ? s.transactionId : RefundBillNumber
                });
                // Only the Messaging construction and the task start fall inside this try.
                // Failures during the send happen on the pool thread and are not logged here.
                Messaging messagingServiceLocal = new Messaging("local");
                Task.Run(() =>
                {
                    messagingServiceLocal.CancelToKitchen(kitchenItems);
                    messagingServiceLocal.Dispose();
                });
            }
            catch (Exception ex)
            {
                logging.writeLog("CancelToKitchen", ex);
            }
        }
        #endregion
    }
}
