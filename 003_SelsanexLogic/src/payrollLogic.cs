/*
 * Reads and writes payroll data: log summaries, per-user payroll summaries, year-to-date rows,
 * departments, company payroll records, deductions and payments. Entity Framework queries go
 * through a new SelsanexDb context built per call. Raw SQL through SqlClient handles the grouped
 * totals, the deduction pivot and the payment delete. DateTime inputs become integer codes through
 * FormatDateCode, and those codes are matched against the stored period columns. Calls share no
 * state, and most methods catch every exception, log it through logging.writeLog, and return an
 * empty list, a new blank object or false; getLastYTD returns its empty list without logging, and
 * getConnection has no handler.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {
        /// <summary>
        /// Builds the Payroll connection string with the flag set to false; several methods below
        /// call logic.getConnection with the flag set to true instead, so the two paths do not take
        /// the same arguments.
        /// </summary>
        public static string getConnection()
        {
            Connections.SelsanexConnection connection = new Connections.SelsanexConnection();

            return connection.getConnection(Core.DatabaseConnectionType.Payroll, false);
        }

        /// <summary>
        /// Returns an un-run query over a context that is never disposed, so the database is only
        /// hit when the caller enumerates the result. Errors raised then surface in the caller, not
        /// in this catch.
        /// </summary>
        public static IEnumerable<payrollLogSummary> getPayrollLogSummary(DateTime start)
        {
            try
            {
                var selsanexDb = new SelsanexDb(getConnection());

                // Period columns hold integer date codes, so the DateTime is turned into the same
                // code before the comparison is built.
                int datecode = start.FormatDateCode();
                var pp = selsanexDb.payrollLogSummaries.Where(p => p.payrollStart == datecode);

                return pp;
            }
            catch (Exception e)
            {
                logging.writeLog("getPayrollLogSummary", e);

                return new List<payrollLogSummary>();
            }
        }

        /// <summary>
        /// Matches start and end codes exactly, so a summary with the same start but a different
        /// end is left out. Like the single-date overload, it returns a deferred query.
        /// </summary>
        public static IEnumerable<payrollLogSummary> getPayrollLogSummary(DateTime start, DateTime end)
        {
            try
            {
                var selsanexDb = new SelsanexDb(getConnection());

                int datecode1 = start.FormatDateCode();
                int datecode2 = end.FormatDateCode();
                var pp = selsanexDb.payrollLogSummaries.Where(p => p.payrollStart == datecode1 && p.payrollEnd == datecode2);

                return pp;
            }
            catch (Exception e)
            {
                logging.writeLog("getPayrollLogSummary", e);

                return new List<payrollLogSummary>();
            }
        }

        /// <summary>
        /// Uses logic.getConnection with the flag true rather than this class's getConnection. It
        /// gives null when no row matches the period and user, but a new empty summary when an
        /// exception is caught, so callers meet both shapes.
        /// </summary>
        public static payrollLogSummary getPayrollLogSummary(DateTime start, DateTime end, int? userId)
        {
            try
            {
                var selsanexDb = new SelsanexDb(logic.getConnection(Core.DatabaseConnectionType.Payroll, true));

                int codeStart = start.FormatDateCode();
                int codeEnd = end.FormatDateCode();
                var pp = selsanexDb.payrollLogSummaries.Where(p => p.payrollStart == codeStart
                && p.payrollEnd == codeEnd && p.userid == userId).FirstOrDefault();

                return pp;
            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollLogSummary", x);

                return new payrollLogSummary();
            }
        }

        /// <summary>
        /// Finds the first log summary for the payroll and user and sets its processed flag back to
        /// "No". With a null id the comparison still runs, and no row may match.
        /// </summary>
        public static void UnProcessLogSummary(int? userId, int? payrollId)
        {
            try
            {
                SelsanexDb dbContext = new SelsanexDb(logic.getConnection(Core.DatabaseConnectionType.Payroll, true));
                var summ = dbContext.payrollLogSummaries.Where(p => p.PayrollId == payrollId && p.userid == userId).FirstOrDefault();

                if (summ != null)
                    summ.processed = "No";

                // Runs even when no summary was found; the context then has no tracked changes to
                // write.
                dbContext.SaveChanges();
            }
            catch (Exception e)
            {
                logging.writeLog("UnProcessLogSummary", e);
            }
        }

        /// <summary>
        /// First throws when no role matches; the catch logs that and returns a new, unsaved
        /// UserRole.
        /// </summary>
        public static UserRole getRole(string role)
        {
            try
            {
                var selsanexDb = new SelsanexDb(getConnection());
                return selsanexDb.UserRoles.Where(r => r.role == role).First();
            }
            catch (Exception e)
            {
                logging.writeLog("getRole", e);

                return new UserRole();
            }
        }

        /// <summary>
        /// Loads the year-to-date rows of the same user's most recent other payroll summary. The
        /// summary passed in is skipped by its dateStart, so for a run over the latest period this
        /// gives the previous period's totals.
        /// </summary>
        public static List<userPayrollYTD> getLastYTD(userPayrollSummary payrollSummary)
        {
            try
            {
                var selsanexDb = new SelsanexDb(getConnection());

                // Any summary of the user with a different dateStart counts, including later ones.
                // If the user has summaries starting on days A, B and C and the given one starts
                // on C, maxDate is the later of A and B.
                var maxDate = selsanexDb.userPayrollSummaries.Where(u => u.userid == payrollSummary.userid
                && payrollSummary.dateStart != u.dateStart).Max(m => m.dateStart);

                var maxPayroll = selsanexDb.userPayrollSummaries.Where(u => u.userid == payrollSummary.userid
                && maxDate == u.dateStart).FirstOrDefault();

                // When no summary matched maxDate, maxPayroll is null and reading its id throws;
                // the catch returns an empty list and writes no log.
                List<userPayrollYTD> ytds = selsanexDb.userPayrollYTDs.Where(u => u.PayrollId == maxPayroll.id).ToList();

                return ytds;
            }
            catch (Exception)
            {
                return new List<userPayrollYTD>();
            }
        }

        /// <summary>
        /// Deletes every payment row for the user whose period start and end codes match exactly.
        /// Failures are logged and never passed to the caller, so the caller cannot tell whether
        /// anything was removed.
        /// </summary>
        public static void deletePayrollPayment(int? userId, int? start, int? end)
        {
            try
            {
                // This uses the Database connection type, not the Payroll one that the Entity
                // Framework methods use. The connection is disposed when the call ends.
                using (SqlConnection conn = new SqlConnection { ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true) })
                using (SqlCommand cmd = new SqlCommand())
                {
                    conn.Open();

                    cmd.Connection = conn;
                    cmd.CommandText = "DELETE FROM userpayrollpayment where userid = @userId and periodStart = @start and periodEnd = @end";
                    // A null argument is bound as DBNull. Under SQL Server's default ANSI_NULLS
                    // setting, "= NULL" is never true, so any null argument makes the delete match
                    // no rows.
                    cmd.Parameters.AddWithValue("@userId", (object)userId ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@start", (object)start ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@end", (object)end ?? DBNull.Value);

                    cmd.ExecuteNonQuery();
                }
            }catch(Exception e)
            {
                logging.writeLog("deletePayrollPayment(userid, start, end)", e);
            }
        }

        /// <summary>
        /// Gives one total row per distinct dateStart, dateEnd and PayrollCycle across all user
        /// payroll summaries, newest start first.
        /// </summary>
        public static List<payrollSummary> getPayrollSummary()
        {
            try
            {
                List<payrollSummary> summaries = new List<payrollSummary>();
                using (SqlConnection conn = new SqlConnection { ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true) })

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    // A row is included when either payroll code is present. isnull makes a
                    // group's sums 0 instead of NULL, and coalesce gives a missing cycle as an
                    // empty string, so the reader below never meets DBNull in those columns.
                    string query = "select /*cast(generatedDate as date) generatedDate,*/ dateStart, dateEnd, isnull(sum(grossPay),0) totalgross, isnull(sum(netpay),0) totalnet, coalesce([PayrollCycle],'') PayrollCycle from  USERPAYROLLSUMMARY SU where payrollstart is not null or payrollend is not null group by dateStart, dateEnd, PayrollCycle/*, cast(generatedDate as date)*/ order by dateStart desc";

                    cmd.CommandText = query;
                    conn.Open();
                    using (SqlDataReader sdr = cmd.ExecuteReader())
                    while (sdr.Read())
                    {
                        // Columns are read by position, so their order must match the select list:
                        // dateStart, dateEnd, gross, net, cycle. The dates go through their string
                        // form before conversion.
                        payrollSummary summ = new payrollSummary
                        {
                            payrollStart = Convert.ToDateTime(sdr[0].ToString()),
                            payrollEnd = Convert.ToDateTime(sdr[1].ToString()),
                            grossPay = Convert.ToDecimal(sdr[2]),
                            netPay = Convert.ToDecimal(sdr[3]),
                            PayrollCycle = sdr[4].ToString()
                        };

                        summaries.Add(summ);
                    }

                    return summaries;
                }

            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollSummary()", x);

                return new List<payrollSummary>();
            }
        }
        
        /// <summary>
        /// Same totals as the overload without parameters, but only for summaries whose payrollend
        /// code falls between the two codes, both ends included, regardless of start.
        /// </summary>
        public static List<payrollSummary> getPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd)
        {
            try
            {
                List<payrollSummary> summaries = new List<payrollSummary>();
                // Value throws when either date is null; the catch then logs and returns an empty
                // list.
                int start = gPeriodStart.Value.FormatDateCode();
                int end = gPeriodEnd.Value.FormatDateCode();
                using (SqlConnection conn = new SqlConnection { ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true) })

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    // Here the grouping uses coalesce(PayrollCycle,''), so a NULL cycle and an
                    // empty one fall into a single group.
                    string query = "select /*cast(generatedDate as date) generatedDate,*/ dateStart, dateEnd, isnull(sum(grossPay),0) totalgross, isnull(sum(netpay),0) totalnet, coalesce([PayrollCycle],'') PayrollCycle from USERPAYROLLSUMMARY SU WHERE /*ACCOUNTANTS PREFER USING END DATE AS INCLUSION*/payrollend between @start and @end group by dateStart, dateEnd, coalesce(PayrollCycle,'') /*, cast(generatedDate as date)*/ order by dateStart desc";

                    cmd.CommandText = query;
                    cmd.Parameters.AddWithValue("@start", start);
                    cmd.Parameters.AddWithValue("@end", end);
                    conn.Open();
                    using (SqlDataReader sdr = cmd.ExecuteReader())
                    while (sdr.Read())
                    {
                        payrollSummary summ = new payrollSummary
                        {
                            payrollStart = Convert.ToDateTime(sdr[0].ToString()),
                            payrollEnd = Convert.ToDateTime(sdr[1].ToString()),
                            grossPay = Convert.ToDecimal(sdr[2]),
                            netPay = Convert.ToDecimal(sdr[3]),
                            PayrollCycle = sdr[4].ToString()
                        };

                        summaries.Add(summ);
                    }

                    return summaries;
                }

            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollSummary(start, end)", x);

                return new List<payrollSummary>();
            }
        }

        /// <summary>
        /// Returns deduction amounts per period and deduction type, with one column per configured
        /// deduction description. By default it takes only rows whose period matches both codes
        /// exactly; with isPeriod true it takes every period lying inside the range. Errors are
        /// logged under the label "getPayrollSummary(int, int)".
        /// </summary>
        public static List<payrollSummaryView> getPayrollSummaryView(DateTime? gPeriodStart, DateTime? gPeriodEnd, bool isPeriod = false)
        {
            try
            {
                List<payrollSummaryView> summaries = new List<payrollSummaryView>();
                int start = gPeriodStart.Value.FormatDateCode();
                int end = gPeriodEnd.Value.FormatDateCode();
                using (SqlConnection conn = new SqlConnection { ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true) })

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    // The column list is built inside SQL Server. Each distinct non-empty
                    // description is bracketed with quotename and joined with leading commas, and
                    // STUFF drops the first comma. The pivot text is then run through
                    // sp_executesql, which passes @start and @end on as typed int parameters.
                    string query = @"BEGIN 
DECLARE @column nvarchar(max), @query nVARCHAR(MAX);
SELECT @column = STUFF((select distinct ','+ quotename(description)+'' FROM payrollDeductions where description != '' FOR
XML PATH ('')), 1,1,'')
SET @query = N'
select pvt.periodStart, periodEnd, dedType, '+@column+' from (
select periodStart, periodEnd, dedType, deductionDesc, amount 
FROM userDeduction where periodStart = @start and periodEnd = @end ) data PIVOT
(
SUM(amount)
FOR deductionDesc in ('+@column+')
) as pvt'
EXEC sp_executesql @query, N'@start int, @end int', @start = @start, @end = @end 
END";

                    // Only the userDeduction filter changes: periodStart >= @start and periodEnd
                    // <= @end. A period whose codes both lie within the requested range counts,
                    // even if it does not share either boundary.
                    if (isPeriod)
                        query = @"BEGIN 
DECLARE @column nvarchar(max), @query nVARCHAR(MAX);
SELECT @column = STUFF((select distinct ','+ quotename(description)+'' FROM payrollDeductions where description != '' FOR
XML PATH ('')), 1,1,'')
SET @query = N'
select pvt.periodStart, periodEnd, dedType, '+@column+' from (
select periodStart, periodEnd, dedType, deductionDesc, amount 
FROM userDeduction where periodStart >= @start and periodEnd <= @end ) data PIVOT
(
SUM(amount)
FOR deductionDesc in ('+@column+')
) as pvt'
EXEC sp_executesql @query, N'@start int, @end int', @start = @start, @end = @end 
END";

                    cmd.CommandText = query;
                    cmd.Parameters.AddWithValue("@start", start);
                    cmd.Parameters.AddWithValue("@end", end);
                    conn.Open();
                    using (SqlDataReader sdr = cmd.ExecuteReader())
                    while (sdr.Read())
                    {
                        // Each deduction column is found by its name, since the pivot's columns
                        // follow the deduction descriptions; one that is not configured reads 0.
                        decimal Amount(string name)
                        {
                            // The search starts at index 3 because columns 0 to 2 are always
                            // periodStart, periodEnd and dedType; only the pivoted columns follow
                            // them.
                            for (int i = 3; i < sdr.FieldCount; i++)
                                if (string.Equals(sdr.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                                    return sdr.IsDBNull(i) ? decimal.Zero : Convert.ToDecimal(sdr[i]);
                            return decimal.Zero;
                        }
                        // Five named deductions are mapped onto fixed properties. A configured
                        // description outside these five still comes back as a column but is not
                        // copied, and its amount is dropped.
                        payrollSummaryView summ = new payrollSummaryView
                        {
                            payrollStart = Convert.ToInt32(sdr[0]),
                            payrollEnd = Convert.ToInt32(sdr[1]),
                            dedType = sdr.IsDBNull(2) ? string.Empty : sdr[2].ToString(),
                            ED__Tax = Amount("Ed. Tax"),
                            HEART = Amount("HEART"),
                            Income_Tax = Amount("Income Tax"),
                            NHT = Amount("NHT"),
                            NIS = Amount("NIS")
                        };

                        summaries.Add(summ);
                    }

                    return summaries;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollSummary(int, int)", x);

                return new List<payrollSummaryView>();
            }
        }

        /// <summary>
        /// use this method with transaction report 
        /// </summary>
        public static List<UserPayrollView> getUserPayrollViewEnd(DateTime? end)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    // One day is added and the filter uses a strict less-than. With end at
                    // midnight of day D, every clock-out before midnight of D+1 is kept, so the
                    // whole end day is included and there is no lower bound.
                    end = end.Value.AddDays(1);
                    var pp = selsanexDb.UserPayrollViews.Where(u => u.clockouttime < end.Value).ToList();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getUserPayrollView", x);

                return new List<UserPayrollView>();
            }
        }

        /// <summary>
        /// Returns attendance views whose clock-in falls between start and end, both ends included.
        /// </summary>
        public static List<UserPayrollView> getUserPayrollView(DateTime start, DateTime end)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    // Only 23 hours are added. With end at midnight of day D, the cutoff is 23:00
                    // on D, so a clock-in at 23:30 that day is left out.
                    end = end.AddHours(23);
                    var pp = selsanexDb.UserPayrollViews.Where(u => u.clockintime >= start && u.clockintime <= end).ToList();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getUserPayrollView", x);

                return new List<UserPayrollView>();
            }
        }

        /// <summary>
        /// Has only a lower bound: every attendance row clocked in at or after start is returned.
        /// Errors are logged under the label "getUserPayrollView".
        /// </summary>
        public static List<userPayroll> getAttendanceLog(DateTime start)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    var pp = selsanexDb.userPayrolls.Where(u => u.clockintime >= start).ToList();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getUserPayrollView", x);

                return new List<userPayroll>();
            }
        }

        /// <summary>
        /// Looks up the user first, then the payroll department whose payrollid equals that user's
        /// department id.
        /// </summary>
        public static PayrollDepartment getPayrollDepartment(int? userId)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    user user = selsanexDb.users.Where(u => u.userId == userId).FirstOrDefault();
                    // A missing user, or a user without a UserDepartment, throws here; the catch
                    // then returns a new, empty PayrollDepartment instead of null.
                    var pp = selsanexDb.PayrollDepartments.Where(p => p.payrollid == user.UserDepartment.DepartmentId).FirstOrDefault();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollDepartment", x);

                return new PayrollDepartment();
            }
        }
        /// <summary>
        /// Returns null when no department has the id, and a new empty PayrollDepartment only when
        /// an exception is caught.
        /// </summary>
        public static PayrollDepartment getPayrollDepartmentById(int? departmentId)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    var pp = selsanexDb.PayrollDepartments.Where(p => p.payrollid == departmentId).FirstOrDefault();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getPayrollDepartment", x);

                return new PayrollDepartment();
            }
        }

        /// <summary>
        /// update userpayrollsummary if id > 0 otherwise insert
        /// </summary>
        public static bool createupdatePayrollSummary(userPayrollSummary obj)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    // An id above zero means an existing row is updated; zero or a negative id
                    // means obj is inserted as a new row.
                    if(obj.id > 0)
                    {
                        // When no row has this id, summary is null and the first assignment
                        // throws, so the method logs it and returns false without inserting.
                        userPayrollSummary summary = selsanexDb.userPayrollSummaries.Where(u => u.id == obj.id).FirstOrDefault();

                        // Every listed field is copied, including the period codes and userid, so
                        // callers must send a fully filled object; the id and any field not listed
                        // here are left unchanged.
                        summary.bonusAmount = obj.bonusAmount;
                        summary.companyPayrollId = obj.companyPayrollId;
                        summary.dateEnd = obj.dateEnd;
                        summary.dateStart = obj.dateStart;
                        summary.firstname = obj.firstname;
                        summary.generatedDate = obj.generatedDate;
                        summary.grossPay = obj.grossPay;
                        summary.hourlyRate = obj.hourlyRate;
                        summary.lastname = obj.lastname;
                        summary.netPay = obj.netPay;
                        summary.nisNumber = obj.nisNumber;
                        summary.overTimeAmount = obj.overTimeAmount;
                        summary.overtimeWorked = obj.overtimeWorked;
                        summary.paymentamount = obj.paymentamount;
                        summary.payrollEnd = obj.payrollEnd;
                        summary.payrollStart = obj.payrollStart;
                        summary.statIncome = obj.statIncome;
                        summary.taxIncome = obj.taxIncome;
                        summary.totalAdjustment = obj.totalAdjustment;
                        summary.totalAmount = obj.totalAmount;
                        summary.totalHours = obj.totalHours;
                        summary.trn = obj.trn;
                        summary.trnActual = obj.trnActual;
                        summary.userid = obj.userid;
                        summary.username = obj.username;
                        summary.PayrollCycle = obj.PayrollCycle;
                        summary.PayrollCycleId = obj.PayrollCycleId;
                    }
                    else
                    {
                        // The object passed in is attached to this context, which is disposed at
                        // the end of the using block once SaveChanges has run.
                        selsanexDb.userPayrollSummaries.Add(obj);
                    }

                    selsanexDb.SaveChanges();

                    return true;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("createupdatePayrollSummary", x);

                return false;
            }
        }

        /// <summary>
        /// Exact match on both period codes gives at most the first record, or null when none
        /// matches; a new empty companyPayroll comes back only on an exception.
        /// </summary>
        public static companyPayroll getCompanyPayroll(int? gPeriodStart, int? gPeriodEnd)
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    var pp = selsanexDb.companyPayrolls.Where(c => c.payrollStart == gPeriodStart && c.payrollEnd == gPeriodEnd).FirstOrDefault();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getCompanyPayroll", x);

                return new companyPayroll();
            }
        }

        public static List<companyPayroll> getCompanyPayroll()
        {
            try
            {
                using (SelsanexDb selsanexDb = new SelsanexDb(getConnection()))
                {
                    // Sorting by payrollStart descending puts the latest company payroll period
                    // first.
                    var pp = selsanexDb.companyPayrolls.OrderByDescending(s => s.payrollStart).ToList();
                    return pp;
                }
            }
            catch (Exception x)
            {
                logging.writeLog("getCompanyPayroll", x);

                return new List<companyPayroll>();
            }
        }

        public static userPayrollSummary getUserPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd, int? userId)
        {
            try
            {
                SelsanexDb selsanexDb = new SelsanexDb(getConnection());
                // Value throws when either date is null, and that throw lands in the catch below.
                int stCode = gPeriodStart.Value.FormatDateCode(), ndCode = gPeriodEnd.Value.FormatDateCode();
                var summary = selsanexDb.userPayrollSummaries.Where(c => c.payrollStart == stCode 
                && c.payrollEnd == ndCode && c.userid == userId).FirstOrDefault();
                
                // Null when no summary matches the period codes and user; a new empty
                // userPayrollSummary only after an exception. The context here is not wrapped in
                // using, unlike its neighbours.
                return summary;
            }
            catch (Exception x)
            {
                logging.writeLog("getUserPayrollSummary", x);

                return new userPayrollSummary();
            }
        }
    }
}
