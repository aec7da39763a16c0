/*
 * Reads and writes payroll-related records: employee loan payments, company deductions, the
 * payroll audit log, an inventory snapshot, purchase-order deletion and several payroll summary
 * and report views. Each public method builds its own SelsanexDb from getConnection() and then
 * takes one of two routes. One route is an Entity Framework LINQ query. The other is raw SQL run
 * on the context's underlying connection, with values bound through addParameter and rows read by
 * column position. Most methods catch every exception, log it through writeLog and return an empty
 * list or false, so callers cannot tell "no data" from "query failed". Payroll period filters turn
 * DateTime bounds into integer codes with Extensions.FormatDateCode and compare them with the
 * integer payrollStart and payrollEnd columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using Selsanex.Database.Db;
using System.Threading.Tasks;
using Selsanex.Database.Context;
using Selsanex.Core.Extensions;
using Selsanex.Logic;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        /// <summary>
        /// Returns the loan and payment rows for user p, either all of them or only the outstanding
        /// ones. All of the user's rows are loaded with ToList first, so the outstanding filter
        /// runs in memory rather than in the database.
        /// </summary>
        public static List<Selsanex.Database.Db.userPayment> getUserLoan(int p, bool isOutstanding)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var loans = db.userPayments.Where(u => u.userId == p).ToList();
                    // A row counts as outstanding when LoanTotal exceeds TotalPayment, LoanTotal
                    // is 0, or either amount is null, and ActiveStatus is null or true
                    // (isOutstanding is true on this branch). Example: LoanTotal 500 and
                    // TotalPayment 200 is kept; 500 and 500 is dropped; 500 with ActiveStatus
                    // false is dropped.
                    if (isOutstanding)
                        return loans.Where(u => (u.LoanTotal > u.TotalPayment || u.LoanTotal == 0 || (u.LoanTotal == null || u.TotalPayment == null)) && (u.ActiveStatus == null || u.ActiveStatus == isOutstanding)).ToList();
                    else return loans;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserLoan() Exception: " + ex.Message + " Inner " + ex.InnerException);
                // A failed query looks the same to the caller as a user with no loans.
                return new List<userPayment>();
            }
        }

        /// <summary>
        /// Upserts one loan row: a positive paymentId means update the stored row, anything else
        /// inserts obj as a new row. Returns true once SaveChanges succeeds.
        /// </summary>
        public static bool createUpdateUserLoan(Database.Db.userPayment obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    if (obj.paymentId > 0)
                    {
                        var loan = db.userPayments.Where(s => s.paymentId == obj.paymentId).FirstOrDefault();
                        // SetValues copies obj's property values onto the tracked entity, so
                        // SaveChanges issues an UPDATE only for the properties that differ.
                        db.Entry(loan).CurrentValues.SetValues(obj);
                    }
                    else db.userPayments.Add(obj);

                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserLoan() Exception: " + ex.Message + " Inner " + ex.InnerException);
                return false;
            }
        }

        /// <summary>
        /// Removes the stored row whose paymentId matches loan. The row is looked up again in this
        /// context because Remove needs an entity tracked by the same context.
        /// </summary>
        public static bool deleteUserLoan(userPayment loan)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var storedLoan = db.userPayments.Where(s => s.paymentId == loan.paymentId).FirstOrDefault();
                // If the loan no longer exists, storedLoan is null, Remove throws, and the method
                // returns false.
                db.userPayments.Remove(storedLoan);
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("deleteUserLoan()", ex);
                return false;
            }
        }

        /// <summary>
        /// Applies updates for a batch of loans in one context and one SaveChanges. Items with a
        /// paymentId of 0 or less are skipped rather than inserted. The caller gets no result; a
        /// failure is only logged.
        /// </summary>
        public static void createUpdateUserLoan(List<Database.Db.userPayment> gLoan)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    foreach (var obj in gLoan)
                    {
                        if (obj.paymentId > 0)
                        {
                            var loan = db.userPayments.Where(s => s.paymentId == obj.paymentId).FirstOrDefault();
                            db.Entry(loan).CurrentValues.SetValues(obj);
                        }
                    }
                    // A single SaveChanges sends all of the batch's updates together.
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserLoan(List) Exception: " + ex.Message + " Inner " + ex.InnerException);
            }
        }

        /// <summary>
        /// Returns the deduction rows for a company. There is no try/catch here, so database errors
        /// and a null gCompany reach the caller.
        /// </summary>
        public static List<Database.Db.CompanyDeduction> getCompanyDeductions(Database.Db.Company gCompany)
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            return db.CompanyDeductions.Where(s => s.CompanyId == gCompany.CompanyId).ToList();
        }

        /// <summary>
        /// Upserts a company deduction. On update, only AccountNumber, BranchCode, CompanyId,
        /// Description and Institution are copied onto the stored row; its other properties keep
        /// their stored values. An Id of 0 or less adds the passed object as a new row.
        /// </summary>
        public static void createUpdateCompanyDeduction(Database.Db.CompanyDeduction deduction)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (deduction.Id > 0)
                {
                    var ded = db.CompanyDeductions.Where(d => d.Id == deduction.Id).FirstOrDefault();
                    ded.AccountNumber = deduction.AccountNumber;
                    ded.BranchCode = deduction.BranchCode;
                    ded.CompanyId = deduction.CompanyId;
                    ded.Description = deduction.Description;
                    ded.Institution = deduction.Institution;
                }
                else db.CompanyDeductions.Add(deduction);

                db.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog("createUpdateCompanyDeduction", ex);
            }
        }

        /// <summary>
        /// Rebuilds today's inventory snapshot from the live product list in two statements on one
        /// command and one connection. It returns true only when the insert reports more than one
        /// affected row, so a catalogue of exactly one product yields false.
        /// </summary>
        public static async Task<bool> TakeInventorySnapshot()
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    // Deleting today's rows first means running the snapshot again on the same day
                    // replaces that day's rows instead of duplicating them. "Today" is the
                    // database server's date, from GETDATE().
                    cmd.CommandText = "DELETE FROM InventorySnapshot WHERE SNAPSHOTDATE = CONVERT(DATE, GETDATE())";
                    // The connection is opened by hand because the command was created from the
                    // context's raw connection, which the context has not opened. It stays open
                    // for the second statement.
                    db.Database.Connection.Open();
                    cmd.ExecuteNonQuery();

                    // Products are joined to their category and department; products whose Deleted
                    // flag is 'Yes' are excluded. Each row is stamped with the same server-side
                    // date used by the DELETE above.
                    string sql = "INSERT INTO InventorySnapshot(SnapShotDate, Department, Category, ProductId, Barcode, Description, Quantity) " +
                        "SELECT CONVERT(DATE, GETDATE())snapshotDate, Department, Category, ProductId, Barcode, Description, Quantity " +
                        "from Product p, Category c, Department d where p.Deleted != 'Yes' and p.categoryId = c.categoryId and c.departmentId = d.departmentId";
                    cmd.CommandText = sql;
                    int done = await cmd.ExecuteNonQueryAsync();

                    return done > 1;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: TakeInventorySnapshot() Exception: " + ex.Message + " Inner " + ex.InnerException);
                return false;
            }
        }

        /// <summary>
        /// Returns audit entries whose DateChanged falls inside the optional, inclusive bounds. A
        /// null bound leaves that side open, so calling it with no arguments returns every entry.
        /// Errors give an empty list without being logged.
        /// </summary>
        public static List<PayrollAuditLog> getPayrollAudit(DateTime? from = null, DateTime? to = null)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.PayrollAuditLogs.Where(s => (s.DateChanged >= from || from == null) && (s.DateChanged <= to || to == null)).ToList();
            }
            catch (Exception) { return new List<PayrollAuditLog>(); }
        }

        /// <summary>
        /// Totals gross and net pay per pay period for a company, newest dateStart first. Each
        /// output row is one (dateStart, dateEnd, PayrollCycle) group.
        /// </summary>
        public static List<payrollSummary> getPayrollSummary(Company gCompany)
        {
            try
            {
                List<payrollSummary> summaries = new List<payrollSummary>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    // Summary rows with both payrollstart and payrollend null are excluded. The
                    // isnull/coalesce wrappers turn a missing sum into 0 and a missing cycle into
                    // an empty string. Because grouping is on the raw PayrollCycle, null and ''
                    // cycles come back as two separate rows, both labelled ''.
                    string sql = "select /*cast(generatedDate as date) generatedDate,*/ dateStart, dateEnd, isnull(sum(grossPay),0) totalgross, isnull(sum(netpay),0) totalnet, coalesce([PayrollCycle],'') PayrollCycle from " +
                                  " USERPAYROLLSUMMARY SU , COMPANYPAYROLL C where (su.payrollstart is not null or su.payrollend is not null) AND C.COMPANYID = @companyId and su.companypayrollid = c.id" +
                                  " group by dateStart, dateEnd, PayrollCycle/*, cast(generatedDate as date)*/ order by dateStart desc";
                    cmd.CommandText = sql;
                    addParameter(cmd, "@companyId", gCompany.CompanyId);
                    db.Database.Connection.Open();
                    using (var re = cmd.ExecuteReader())

                    while (re.Read())
                    {
                        // Fields are read by position, so the SELECT list order (start, end,
                        // gross, net, cycle) must stay in step with these indexes.
                        payrollSummary ps = new payrollSummary()
                        {
                            payrollStart = Convert.ToDateTime(re[0].ToString()),
                            payrollEnd = Convert.ToDateTime(re[1].ToString()),
                            grossPay = Convert.ToDecimal(re[2]),
                            netPay = Convert.ToDecimal(re[3]),
                            PayrollCycle = re[4].ToString()
                        };
                        summaries.Add(ps);
                    }
                    return summaries;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollSummary() Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<payrollSummary>();
            }
        }

        /// <summary>
        /// Like the company-wide summary, but only for summary rows whose payrollend code lies
        /// between the two bound codes, inclusive. A null gPeriodStart or gPeriodEnd makes .Value
        /// throw, and the catch returns an empty list.
        /// </summary>
        public static List<payrollSummary> getPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd, Company gCompany)
        {
            try
            {
                List<payrollSummary> summaries = new List<payrollSummary>();
                int start = Extensions.FormatDateCode(gPeriodStart.Value);
                int end = Extensions.FormatDateCode(gPeriodEnd.Value);

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    // Grouping on coalesce(PayrollCycle,'') puts null and empty cycles into one
                    // row here.
                    string sql = "select /*cast(generatedDate as date) generatedDate,*/ dateStart, dateEnd, isnull(sum(grossPay),0) totalgross, isnull(sum(netpay),0) totalnet, coalesce([PayrollCycle],'') PayrollCycle from " +
                                    "USERPAYROLLSUMMARY SU, COMPANYPAYROLL C WHERE su.payrollend between @start and @end and C.COMPANYID = @companyId and su.companypayrollid = c.id " +
                                    "group by dateStart, dateEnd, coalesce(PayrollCycle,'') /*, cast(generatedDate as date)*/ order by dateStart desc";
                    cmd.CommandText = sql;
                    addParameter(cmd, "@start", start);
                    addParameter(cmd, "@end", end);
                    addParameter(cmd, "@companyId", gCompany.CompanyId);
                    db.Database.Connection.Open();
                    using (var re = cmd.ExecuteReader())

                    while (re.Read())
                    {
                        payrollSummary ps = new payrollSummary()
                        {
                            payrollStart = Convert.ToDateTime(re[0].ToString()),
                            payrollEnd = Convert.ToDateTime(re[1].ToString()),
                            grossPay = Convert.ToDecimal(re[2]),
                            netPay = Convert.ToDecimal(re[3]),
                            PayrollCycle = re[4].ToString()
                        };
                        summaries.Add(ps);
                    }
                    return summaries;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollSummary(start, end) Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<payrollSummary>();
            }
        }

        /// <summary>
        /// Builds a per-deduction-type breakdown of deduction amounts for one company and period,
        /// using a dynamic SQL PIVOT. isPeriod = false matches periodStart and periodEnd exactly.
        /// isPeriod = true takes every period that starts on or after start and ends on or before
        /// end.
        /// </summary>
        public static List<payrollSummaryView> getPayrollSummaryView(DateTime? gPeriodStart, DateTime? gPeriodEnd, int companyId, bool isPeriod = false)
        {
            try
            {
                List<payrollSummaryView> summaryView = new List<payrollSummaryView>();
                int start = Extensions.FormatDateCode(gPeriodStart.Value);
                int end = Extensions.FormatDateCode(gPeriodEnd.Value);

                using (SelsanexDb db = new SelsanexDb(getConnection()))
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    // @column is built from the distinct non-empty descriptions in
                    // payrollDeductions. Each one is bracketed by quotename and joined with
                    // commas, and STUFF strips the leading comma. Example: NHT and NIS give
                    // "[NHT],[NIS]". The PIVOT then sums amount per description for each
                    // (periodStart, periodEnd, dedType) row. sp_executesql passes the three
                    // integer parameters into the inner query.
                    string sql = "BEGIN \n" +
                        "DECLARE @column nvarchar(max), @query nVARCHAR(MAX);\n" +
                        "SELECT @column = STUFF((select distinct ','+ quotename(description)+'' FROM payrollDeductions where description != '' FOR\n" +
                        "XML PATH ('')), 1,1,'')\n" +
                        "SET @query = N'\n" +
                        "select pvt.periodStart, periodEnd, dedType, '+@column+' from (\n" +
                        "select periodStart, periodEnd, dedType, deductionDesc, amount \n" +
                        "FROM userDeduction ud, userPayrollSummary ps, companyPayroll cp where periodStart = @start and periodEnd = @end and ud.PayrollId = ps.id and ps.companyPayrollId = cp.Id and companyId = @companyId ) data PIVOT\n" +
                        "(\n" +
                        "SUM(amount)\n" +
                        "FOR deductionDesc in ('+@column+')\n" +
                        ") as pvt'\n" +
                        "EXEC sp_executesql @query, N'@start int, @end int, @companyId int', @start, @end, @companyId \n" +
                        "END";

                    if (isPeriod)
                        sql = "BEGIN \n" +
                        "DECLARE @column nvarchar(max), @query nVARCHAR(MAX);\n" +
                        "SELECT @column = STUFF((select distinct ','+ quotename(description)+'' FROM payrollDeductions where description != '' FOR\n" +
                        "XML PATH ('')), 1,1,'')\n" +
                        "SET @query = N'\n" +
                        "select pvt.periodStart, periodEnd, dedType, '+@column+' from (\n" +
                        "select periodStart, periodEnd, dedType, deductionDesc, amount \n" +
                        "FROM userDeduction ud, userPayrollSummary ps, companyPayroll cp where periodStart >= @start and periodEnd <= @end and ud.PayrollId = ps.id and ps.companyPayrollId = cp.Id and companyId = @companyId ) data PIVOT\n" +
                        "(\n" +
                        "SUM(amount)\n" +
                        "FOR deductionDesc in ('+@column+')\n" +
                        ") as pvt'\n" +
                        "EXEC sp_executesql @query, N'@start int, @end int, @companyId int', @start, @end, @companyId \n" +
                        "END";
                    cmd.CommandText = sql;
                    addParameter(cmd, "@start", start);
                    addParameter(cmd, "@end", end);
                    addParameter(cmd, "@companyId", companyId);
                    db.Database.Connection.Open();
                    using (var re = cmd.ExecuteReader())

                    while (re.Read())
                    {
                        // Each deduction column is found by its name, since the pivot's columns
                        // follow the deduction descriptions; one that is not configured reads 0.
                        decimal Amount(string name)
                        {
                            // Index 3 is where the pivoted deduction columns begin, after
                            // periodStart, periodEnd and dedType.
                            for (int i = 3; i < re.FieldCount; i++)
                                if (string.Equals(re.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                                    return re.IsDBNull(i) ? decimal.Zero : Convert.ToDecimal(re[i]);
                            return decimal.Zero;
                        }
                        // Five deduction names are mapped onto fixed fields. Any other pivoted
                        // column is read by the query but not kept.
                        payrollSummaryView ps = new payrollSummaryView()
                        {
                            payrollStart = Convert.ToInt32(re[0]),
                            payrollEnd = Convert.ToInt32(re[1]),
                            dedType = re.IsDBNull(2) ? string.Empty : re[2].ToString(),
                            ED__Tax = Amount("Ed. Tax"),
                            HEART = Amount("HEART"),
                            Income_Tax = Amount("Income Tax"),
                            NHT = Amount("NHT"),
                            NIS = Amount("NIS")
                        };
                        summaryView.Add(ps);
                    }
                    return summaryView;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollSummary(int, int) Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<payrollSummaryView>();
            }
        }

        /// <summary>
        /// Deletes a supplier purchase order by id with a raw DELETE. Returns true even when no row
        /// matched, because the affected-row count is not checked. It returns false only on an
        /// exception.
        /// </summary>
        public static bool deletePurchaseOrder(int purchaseOrderId)
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            using (var cmd = db.Database.Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = "DELETE FROM SUPPLIERPURCHASEORDER WHERE PURCHASEORDERID = @purchaseOrderId";
                    addParameter(cmd, "@purchaseOrderId", purchaseOrderId);

                    db.Database.Connection.Open();
                    cmd.ExecuteNonQuery();

                    return true;
                }
                catch (Exception ex)
                {
                    writeLog("Method: deletePurchaseOrder Commit Exception: " + ex.Message + " Inner " + ex.InnerException);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns every PAYROLLVIEW row for a company that has a generatedDate. Rows are mapped
        /// through readPayrollView, so the 30 selected columns must keep the order that method
        /// reads.
        /// </summary>
        public static List<payrollview> getPayrollView(Company gCompany)
        {
            try
            {
                List<payrollview> pView = new List<payrollview>();
                SelsanexDb db = new SelsanexDb(getConnection());
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    // The bracketed names alias view columns that contain a space or a dot, such
                    // as [ED. Tax], to plain names. Deduction columns are not coalesced here;
                    // readPayrollView turns their nulls into 0 instead.
                    var sql = "SELECT  id,CompanyId, userid, firstname, lastname, nisNumber, trnActual, payrollStart, payrollEnd, generatedDate, dateStart, dateEnd, grossPay, netPay, dedType, [ED. Tax]ED_Tax , HEART, [Income Tax] Income_Tax,NHT, NIS, Pension, totalGross, totalNet, empContribution,TotalPayroll,Department, prYear, prMonth ,GrossExTax, GrossIncTax FROM PAYROLLVIEW WHERE generateddate is not null and companyId = @companyId";
                    cmd.CommandText = sql;
                    addParameter(cmd, "@companyId", gCompany.CompanyId);
                    db.Database.Connection.Open();
                    var re = cmd.ExecuteReader();

                    while (re.Read())
                    {
                        pView.Add(readPayrollView(re));
                    }
                    return pView;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollView() Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<payrollview>();
            }
        }

        /// <summary>
        /// Returns PAYROLLVIEW rows for a company and period. By default the period must match
        /// payrollStart and payrollEnd exactly. With extended, any row whose payrollEnd code falls
        /// inside the bounds, inclusive, is included. A null date makes .Value throw, and the
        /// method returns an empty list.
        /// </summary>
        public static List<payrollview> getPayrollView(DateTime? gPeriodStart, DateTime? gPeriodEnd, Company gCompany, bool extended = false)
        {
            try
            {
                List<payrollview> pView = new List<payrollview>();
                int stCode = Extensions.FormatDateCode(gPeriodStart.Value);
                int ndCode = Extensions.FormatDateCode(gPeriodEnd.Value);

                SelsanexDb db = new SelsanexDb(getConnection());
                using (var cmd = db.Database.Connection.CreateCommand())
                {
                    var sql = "SELECT id,CompanyId, userid, firstname, lastname, nisNumber, trnActual, payrollStart, payrollEnd, generatedDate, dateStart, dateEnd, grossPay, netPay, dedType, coalesce([ED. Tax],0)ED_Tax , coalesce(HEART, 0) HEART, coalesce([Income Tax],0) Income_Tax," +
                              "coalesce(NHT, 0)NHT,coalesce(NIS, 0) NIS,COALESCE(Pension, 0) Pension, totalGross, totalNet, empContribution,TotalPayroll,Department, prYear, prMonth ,GrossExTax, GrossIncTax FROM PAYROLLVIEW " +
                              "WHERE generateddate is not null and payrollStart = @stCode and payrollEnd = @ndCode and  companyId = @companyId";

                    if (extended)
                        sql = "SELECT id,CompanyId, userid, firstname, lastname, nisNumber, trnActual, payrollStart, payrollEnd, generatedDate, dateStart, dateEnd, grossPay, netPay, dedType, " +
                               "coalesce([ED. Tax],0)ED_Tax , coalesce(HEART, 0) HEART, coalesce([Income Tax],0) Income_Tax,coalesce(NHT, 0)NHT,coalesce(NIS, 0) NIS," +
                               "COALESCE(Pension, 0) Pension, totalGross, totalNet, empContribution,TotalPayroll,Department, prYear, prMonth ,GrossExTax, GrossIncTax FROM PAYROLLVIEW " +
                               "/*ACCOUNTANTS PREFER USING END DATE AS INCLUSION*/" +
                               "WHERE generateddate is not null and payrollend between @stCode and @ndCode and  companyId = @companyId";
                    cmd.CommandText = sql;
                    addParameter(cmd, "@stCode", stCode);
                    addParameter(cmd, "@ndCode", ndCode);
                    addParameter(cmd, "@companyId", gCompany.CompanyId);
                    db.Database.Connection.Open();
                    var re = cmd.ExecuteReader();

                    while (re.Read())
                    {
                        pView.Add(readPayrollView(re));
                    }
                    return pView;
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollView(start, end) Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<payrollview>();
            }
        }

        /// <summary>
        /// Maps one PAYROLLVIEW row by column position, 0 to 29, in the SELECT order shared by both
        /// getPayrollView overloads. Null numeric columns become 0, and a null prYear becomes the
        /// current year. Text columns go through ToString, which yields an empty string for DBNull.
        /// The three date columns have no null check, so they must hold dates. generatedDate is
        /// guaranteed by the callers' "is not null" filter.
        /// </summary>
        private static payrollview readPayrollView(System.Data.Common.DbDataReader re)
        {
            return new payrollview()
            {
                id = Convert.ToInt32(re[0]),
                CompanyId = Convert.ToInt32(re[1]),
                userid = Convert.ToInt32(re[2]),
                firstname = re[3].ToString(),
                lastname = re[4].ToString(),
                nisNumber = re[5].ToString(),
                trnActual = re[6].ToString(),
                payrollStart = Convert.ToInt32(re[7]),
                payrollEnd = Convert.ToInt32(re[8]),
                generatedDate = Convert.ToDateTime(re[9].ToString()),
                dateStart = Convert.ToDateTime(re[10].ToString()),
                dateEnd = Convert.ToDateTime(re[11].ToString()),
                grossPay = re.IsDBNull(12) ? decimal.Zero : Convert.ToDecimal(re[12]),
                netPay = re.IsDBNull(13) ? decimal.Zero : Convert.ToDecimal(re[13]),
                dedType = re.IsDBNull(14) ? string.Empty : re[14].ToString(),
                ED__Tax = re.IsDBNull(15) ? decimal.Zero : Convert.ToDecimal(re[15]),
                HEART = re.IsDBNull(16) ? decimal.Zero : Convert.ToDecimal(re[16]),
                Income_Tax = re.IsDBNull(17) ? decimal.Zero : Convert.ToDecimal(re[17]),
                NHT = re.IsDBNull(18) ? decimal.Zero : Convert.ToDecimal(re[18]),
                NIS = re.IsDBNull(19) ? decimal.Zero : Convert.ToDecimal(re[19]),
                Pension = re.IsDBNull(20) ? decimal.Zero : Convert.ToDecimal(re[20]),
                totalGross = re.IsDBNull(21) ? decimal.Zero : Convert.ToDecimal(re[21]),
                totalNet = re.IsDBNull(22) ? decimal.Zero : Convert.ToDecimal(re[22]),
                empContribution = re.IsDBNull(23) ? decimal.Zero : Convert.ToDecimal(re[23]),
                TotalPayroll = re.IsDBNull(24) ? decimal.Zero : Convert.ToDecimal(re[24]),
                Department = re[25].ToString(),
                prYear = re.IsDBNull(26) ? DateTime.Now.Year : Convert.ToInt32(re[26]),
                prMonth = re[27].ToString(),
                GrossExTax = re.IsDBNull(28) ? decimal.Zero : Convert.ToDecimal(re[28]),
                GrossIncTax = re.IsDBNull(29) ? decimal.Zero : Convert.ToDecimal(re[29])
            };
        }

        /// <summary>
        /// LINQ counterpart of the dated getPayrollView over PayrollReportViews. extended selects
        /// rows whose payrollEnd code is within the bounds, inclusive; otherwise payrollStart and
        /// payrollEnd must equal the two codes. The filter runs in the database when ToList
        /// executes.
        /// </summary>
        public static List<PayrollReportView> getPayrollReport(DateTime? gPeriodStart, DateTime? gPeriodEnd, Company gCompany, bool extended = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                int stCode = Extensions.FormatDateCode(gPeriodStart.Value);
                int ndCode = Extensions.FormatDateCode(gPeriodEnd.Value);

                if (extended)
                    return db.PayrollReportViews.Where(p => p.payrollEnd >= stCode && p.payrollEnd <= ndCode && p.CompanyId == gCompany.CompanyId).ToList();
                else return db.PayrollReportViews.Where(p => p.payrollStart == stCode && p.payrollEnd == ndCode && p.CompanyId == gCompany.CompanyId).ToList();
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollReport() Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<PayrollReportView>();
            }
        }

        /// <summary>
        /// Returns every report row for the company with no period filter. Errors give an empty
        /// list without being logged.
        /// </summary>
        public static List<PayrollReportView> getPayrollReport(Company company)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.PayrollReportViews.Where(d => d.CompanyId == company.CompanyId).ToList();
            }
            catch (Exception) { return new List<PayrollReportView>(); }
        }
    }
}
