/*
 * Static data-access helpers for payroll records: departments, company payroll periods, per-user
 * payroll summaries, year-to-date totals, deductions, pay-advice views and the payroll log. Each
 * method opens its own SelsanexDb context on getConnection(), queries or upserts through LINQ, and
 * saves or returns the result. A caught exception is passed to writeLog and a fallback is returned
 * (an empty object or list, false, or "failure"), so callers never see the exception. Upserts find
 * an existing row by a natural key, such as user or company plus period start and end, then update
 * it or add a new one. Periods are integer date codes; the DateTime overloads convert them with
 * FormatDateCode. The raw-SQL YTD insert reads saved summary and deduction rows, so those must be
 * stored before it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        #region Payroll Department

        /// <summary>
        /// Returns null when no department has this payrollid, but an empty PayrollDepartment when
        /// the query throws, so a non-null result does not by itself prove a row was found.
        /// </summary>
        public static PayrollDepartment getPayrollDepartmentById(int? DepartmentId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    return db.PayrollDepartments.Where(p => p.payrollid == DepartmentId)
                        .FirstOrDefault();

                }
            }
            catch (Exception ex)
            {

                writeLog("Method: getPayrollDepartment", ex);

                return new PayrollDepartment();
            }
        }

        /// <summary>
        /// Contains over DepartmentCodes becomes an IN list in the query, and every match must also
        /// belong to gCompany. ToList loads all rows before the method returns.
        /// </summary>
        public static List<PayrollDepartment> getPayrollDepartmentByCode(List<string> DepartmentCodes, Company gCompany)
        {
            try
            {
                var db = new SelsanexDb(getConnection());

                return db.PayrollDepartments.Where(p => DepartmentCodes.Contains(p.DepartmentCode)
                && p.CompanyId == gCompany.CompanyId)
                       .ToList();

            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollDepartmentByCode", ex);

                return new List<PayrollDepartment>();
            }
        }

        #endregion

        /// <summary>
        /// A successful removal returns "success". An id with no row leaves obj null, Remove then
        /// throws, and the error is logged and reported as "failure".
        /// </summary>
        public static string deleteUserPayrollLog(int p)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    var obj = db.userPayrolls.Where(u => u.userpayrollid == p).FirstOrDefault();

                    db.userPayrolls.Remove(obj);
                    db.SaveChanges();

                    return "success";
                }
            }
            catch (Exception ex)
            {

                writeLog("Method: deleteUserPayrollLog", ex);
                return "failure";
            }
        }

        public static bool createupdatePayrollSummary(userPayrollSummary obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // A summary is added only when none exists for the same user, payrollStart and
                    // payrollEnd. An existing one (a saved draft) takes obj's values and false is returned.
                    var item = db.userPayrollSummaries.Where(u => u.userid == obj.userid && u.payrollStart == obj.payrollStart && u.payrollEnd == obj.payrollEnd).FirstOrDefault();
                    if (item == null)
                    {
                        db.userPayrollSummaries.Add(obj);
                        db.SaveChanges();

                        return true;
                    }
                    // SetValues copies every scalar property of obj, id included. Setting obj.id
                    // to the stored id first means the tracked entity's key is not changed.
                    obj.id = item.id;
                    db.Entry(item).CurrentValues.SetValues(obj);
                    db.SaveChanges();
                    return false;
                }
            }
            catch (Exception ex)
            {

                writeLog("Method: createupdatePayrollSummary", ex);

                // A logged exception also returns false, so false can mean either an updated draft
                // or a failure.
                return false;
            }
        }

        /// <summary>
        /// Only PaymentGenerated is copied from each input item onto the stored row with the same
        /// id; all other fields in obj are ignored. An empty list loads nothing and still returns
        /// true.
        /// </summary>
        public static bool MarkPayrollAsPaid(List<userPayrollSummary> obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // get the Ids to only filter to those
                    var ids = obj.Select(s => s.id);

                    // get the records from the database in list form
                    var all = db.userPayrollSummaries.Where(u => ids.Contains(u.id)).ToList();

                    obj.ForEach(o =>
                    {
                        // If an input id has no stored row, one is null and the assignment throws.
                        // The catch returns false before SaveChanges runs, so none of the edits
                        // are saved.
                        var one = all.FirstOrDefault(d => d.id == o.id);
                        one.PaymentGenerated = o.PaymentGenerated;
                    });

                    // One SaveChanges writes every PaymentGenerated change together.
                    db.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {

                writeLog("Method: createupdatePayrollSummary", ex);
                return false;
            }
        }
        #region PAYROLL -> Company Payroll
        /// <summary>
        /// Get the Company Payroll via the Company ID and the Period start and end date
        /// </summary>
        /// <param name="gPeriodStart">integer starting date</param>
        /// <param name="gPeriodEnd">integer ending date</param>
        /// <param name="companyId">integer companyId</param>
        /// <returns>Company payroll object</returns>
        public static companyPayroll getCompanyPayroll(int? gPeriodStart, int? gPeriodEnd, int? companyId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    return db.companyPayrolls.Where(c => c.payrollStart == gPeriodStart && c.payrollEnd == gPeriodEnd
                    && c.CompanyId == companyId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getCompanyPayroll", ex);

                // No match returns null; only an exception yields this empty companyPayroll.
                return new companyPayroll();
            }
        }

        /// <summary>
        /// Get the Company Payroll via the Company ID
        /// </summary>
        /// <param name="companyId">integer companyId</param>
        /// <returns>Company payroll object</returns>
        public static List<companyPayroll> getCompanyPayroll(int? companyId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Periods are ordered newest first by payrollStart.
                    return db.companyPayrolls.Where(g => g.CompanyId == companyId)
                        .OrderByDescending(s => s.payrollStart).ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getCompanyPayroll", ex);
                return new List<companyPayroll>();
            }
        }

        #region Payroll -> User Payroll

        /// <summary>
        /// Use the gPeriodStart, gPeriodEnd, and userId to lookupt the userPayrollSummary
        /// </summary>
        /// <param name="gPeriodStart">nullable DateTime </param>
        /// <param name="gPeriodEnd">nullable DateTime</param>
        /// <param name="userId">userId</param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public static userPayrollSummary getUserPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd, int? userId, int? companyId)
        {
            try
            {

                var db = new SelsanexDb(getConnection());
                {
                    // A null gPeriodStart or gPeriodEnd makes .Value throw, which ends in the
                    // catch and an empty summary.
                    int stCode = gPeriodStart.Value.FormatDateCode();
                    int ndCode = gPeriodEnd.Value.FormatDateCode();

                    // The row is chosen by period codes and userid only; companyId plays no part
                    // in this filter.
                    var rs = db.userPayrollSummaries.Where(c => c.payrollStart == stCode && c.payrollEnd == ndCode
                     && c.userid == userId).FirstOrDefault();

                    return rs;
                }


            }
            catch (Exception ex)
            {

                writeLog("Method: getUserPayrollSummary", ex);

                return new userPayrollSummary();
            }
        }

        public static List<userPayrollSummary> getUserPayrollSummary(DateTime? gPeriodStart, DateTime? gPeriodEnd, int? companyId)
        {
            try
            {

                var db = new SelsanexDb(getConnection());
                {

                    int stCode = gPeriodStart.Value.FormatDateCode();
                    int ndCode = gPeriodEnd.Value.FormatDateCode();
                    // The company's payroll row for the period is found first. User summaries are
                    // then limited to those linked to it through companyPayrollId and matching the
                    // same period codes.
                    var rs = db.companyPayrolls.Where(c => c.CompanyId == companyId && c.payrollStart == stCode && c.payrollEnd == ndCode).FirstOrDefault();

                    if (rs != null)
                    {
                        return db.userPayrollSummaries.Where(c => c.payrollStart == stCode && c.payrollEnd == ndCode && c.companyPayrollId == rs.ID)
                                                       .ToList();
                    }
                    else
                    {

                        // A company with no payroll row for this period gets an empty list, not
                        // null.
                        return new List<userPayrollSummary>();
                    }

                }


            }
            catch (Exception ex)
            {

                writeLog("Method: getUserPayrollSummary List", ex);


                return new List<userPayrollSummary>();
            }
        }

        #endregion

        /// <summary>
        /// Method to create or update the company payroll table
        /// </summary>
        /// <param name="obj">Object to save</param>
        /// <returns></returns>
        public static bool createUpdateCompanyPayroll(companyPayroll obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    var item = db.companyPayrolls.Where(c => c.payrollStart == obj.payrollStart && c.payrollEnd == obj.payrollEnd
                    && c.CompanyId == obj.CompanyId).FirstOrDefault();

                    // An existing row for the same company and period only has totalPaid updated;
                    // every other value in obj is ignored. When no row exists, obj is added whole.
                    if (item != null)
                        item.totalPaid = obj.totalPaid;
                    else
                        db.companyPayrolls.Add(obj);

                    db.SaveChanges();
                    return true;
                };
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateCompanyPayroll", ex);

                return false;
            }
        }
        #endregion

        // **********************************************
        #region Payroll YTD
        /// <summary>
        /// Retrieve a list of Payroll YTD per user
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="userid">User id</param>
        /// <returns>list of YTD items</returns>
        public static List<userPayrollYTD> getUserPayrollYTD(int year, int? userid)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // The filter uses payrollYear and userID only, so all descriptions (Gross and
                    // each deduction) for that year come back.
                    return db.userPayrollYTDs.Where(c => c.payrollYear == year && c.userID == userid).ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserPayrollYTD", ex);

                return new List<userPayrollYTD>();
            }
        }

        public static bool createUpdateUserPayrollYTD(userPayrollSummary payroll)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                using (var command = db.Database.Connection.CreateCommand())
                {
                    // The YTD year comes from dateEnd. A null dateEnd throws here, and the method
                    // returns false.
                    int year = payroll.dateEnd.Value.Year;

                    // The inner gYTD set takes the user's summaries whose dateEnd falls in @year,
                    // labels them 'Gross', and keeps a running SUM of grossPay ordered by
                    // payrollStart. UNION ALL adds userDeduction rows other than 'Contribution',
                    // with a running sum per DEDUCTIONDESC ordered by periodEnd. The year is read
                    // as the first four characters of periodEnd converted to text. The outer WHERE
                    // keeps only rows for @payrollId, so one row is inserted per description,
                    // holding the total through that payroll.
                    string sql = "INSERT INTO " +
                                      "userPayrollYTD(USERID, payrollYear, description, PayrollId ,amountYTD) " +
                                      "select USERID, [YEAR], [description], PAYROLLID, RUNNINGTOTAL " +
                                      "FROM (" +
                                          "SELECT USERID, [Year], [Description], PayrollId, " +
                                                  "SUM(grossPay) OVER" +
                                                  "(" +
                                                      "PARTITION BY USERID, [YEAR] " +
                                                      "ORDER BY payrollStart ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW" +
                                                  ") AS RunningTotal " +
                                          "from( " +
                                              "SELECT  USERID, payrollStart, YEAR(dateEnd)[Year], 'Gross' [description], GROSSPAY, ID PayrollId " +
                                              "FROM userPayrollSummary WHERE YEAR(dateEnd) = @year AND USERID = @userid)gYTD " +
                                              "UNION ALL " +
                                              "select userid, [year], deductiondesc, PayrollId, " +
                                                      "sum(amount) over(PARTITION BY USERID, DEDUCTIONDESC, USERID ORDER BY periodEnd ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) ytd " +
                                              "FROM( " +
                                                  "SELECT USERID, PayrollId, periodEnd, substring(convert(varchar(8), periodEnd),1,4) [year], DEDUCTIONDESC, amount " +
                                                  "FROM userDeduction WHERE dedType != 'Contribution' AND USERID =@userid AND substring(convert(varchar(8), periodEnd),1,4) = @year)dYTD )YTD " +
                                      "where PayrollId =@payrollId";

                    command.CommandText = sql;
                    // @payrollId is the summary id, so the summary must already be saved and carry
                    // its id before this runs.
                    addParameter(command, "@year", year);
                    addParameter(command, "@userid", payroll.userid);
                    addParameter(command, "@payrollId", payroll.id);

                    // The command was built from EF's underlying connection, which EF has not
                    // opened here, so it is opened explicitly before executing. Disposing db at
                    // the end of the using closes it.
                    db.Database.Connection.Open();

                    // This statement only inserts. A second call for the same payroll adds another
                    // set of rows; it does not replace the first set.
                    int rs = command.ExecuteNonQuery();

                    // Zero inserted rows returns false, for example when the summary's dateEnd
                    // year has no matching rows for the user.
                    return (rs >= 1);

                }

            }
            catch (Exception ex)
            {

                writeLog("Method: createUpdateUserPayrollYTD", ex);

                return false;
            }
        }

        /// <summary>
        /// Create or update User Payroll YTD
        /// </summary>
        /// <param name="objList">PayrollYTD items</param>
        /// <returns>boolean value of true or false</returns>
        public static object createUpdateUserPayrollYTD(List<userPayrollYTD> objList)
        {
            try
            {
                // temp variable
                List<userPayrollYTD> item;
                using (var db = new SelsanexDb(getConnection()))
                {
                    // loop through each item in the supplied list.
                    foreach (var obj in objList)
                    {
                        //search and retrieve any item that matches in userId, year and description
                        item = db.userPayrollYTDs.Where(c => c.payrollYear == obj.payrollYear
                            && c.userID == obj.userID && c.description == obj.description
                            ).ToList();

                        // is there any item that matches?
                        if (item.Count > 0)
                        {
                            // assign first item to the variable and update the amountYTD
                            var t = item.FirstOrDefault();
                            // Only amountYTD is copied onto the first match; other fields of obj
                            // are discarded.
                            t.amountYTD = obj.amountYTD;

                        }
                        else
                        {
                            // insert new record
                            db.userPayrollYTDs.Add(obj);
                        }

                    }

                    // One SaveChanges commits every update and insert from the list together.
                    db.SaveChanges();

                    return true;

                }

            }
            catch (Exception ex)
            {

                writeLog("Method: createUpdateUserPayrollYTD", ex);

                return false;
            }
        }
        #endregion

        // ************************
        #region User deduction/payroll details
        public static object createUpdateUserDeduction(userDeduction obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // The key is user, period start and end, deduction description and deduction
                    // type. Any match is overwritten with all of obj's values through SetValues;
                    // otherwise obj is inserted.
                    var item = db.userDeductions.Where(c => c.userid == obj.userid
                    && c.periodStart == obj.periodStart
                    && c.periodEnd == obj.periodEnd
                    && c.deductionDesc == obj.deductionDesc
                    && c.dedType == obj.dedType
                    ).ToList();

                    if (item.Count > 0)
                    {
                        var u = item.FirstOrDefault();

                        db.Entry(u).CurrentValues.SetValues(obj);

                    }
                    else
                        db.userDeductions.Add(obj);

                    db.SaveChanges();

                    return true;
                };
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateUserDeduction", ex);

                return false;
            }
        }

        public static object createUpdateUserDeduction(List<userDeduction> li, int PayrollId)
        {
            try
            {
                var db = new SelsanexDb(getConnection());
                foreach (var obj in li)
                {
                    // Unlike the single-item overload, this match also requires the same
                    // PayrollId, so identical deductions under another payroll are left alone.
                    var item = db.userDeductions.Where(c => c.userid == obj.userid
                    && c.periodStart == obj.periodStart
                    && c.periodEnd == obj.periodEnd
                    && c.deductionDesc == obj.deductionDesc
                    && c.dedType == obj.dedType
                    && c.PayrollId == PayrollId
                    ).FirstOrDefault();



                    // Every item is linked to PayrollId before insert or update, so newly added
                    // rows also carry the payroll link.
                    obj.PayrollId = PayrollId;
                    if (item != null)
                    {
                        // A recalculated row comes without the stored row's id.
                        obj.userdeductionid = item.userdeductionid;
                        db.Entry(item).CurrentValues.SetValues(obj);
                    }
                    else
                    {
                        // Queries run against the database, not against items added earlier in
                        // this loop, so duplicate keys within li are each inserted.
                        db.userDeductions.Add(obj);
                    }
                };

                // All items are saved in one SaveChanges after the loop; an exception on any item
                // means none are saved.
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateUserDeduction(List)", ex);

                return false;
            }
        }

        public static List<PayAdviceView> getPayAdviceAll(int? gPeriodStart, int? gPeriodEnd, int? companyId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Rows come from PayAdviceViews, matched on periodStart and periodEnd codes
                    // plus companyId.
                    return db.PayAdviceViews.Where(g => g.periodStart == gPeriodStart && g.periodEnd == gPeriodEnd && g.companyId == companyId)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayAdvice", ex);

                return new List<PayAdviceView>();
            }
        }
        public static List<userPayAdviceView> getPayAdvice(int? gPeriodStart, int? gPeriodEnd, int? companyId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // This view uses payrollStart and payrollEnd for the period instead of
                    // periodStart and periodEnd.
                    return db.userPayAdviceViews.Where(g => g.payrollStart == gPeriodStart && g.payrollEnd == gPeriodEnd && g.companyId == companyId)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateUserDeduction", ex);

                return new List<userPayAdviceView>();
            }
        }

        public static List<userDeduction> getUserDeduction(int? start, int? end, int? userid)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Returns every deduction row for the user whose stored period codes match
                    // start and end exactly.
                    return db.userDeductions.Where(g => g.periodStart == start && g.periodEnd == end && g.userid == userid)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserDeduction", ex);

                return new List<userDeduction>();
            }
        }

        public static List<userDeduction> getRepDeduction(int? start, int? end, int? userid)
        {

            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Applies the same user and period filter as getUserDeduction.
                    return db.userDeductions.Where(u => u.userid == userid && u.periodStart == start && u.periodEnd == end)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getUserDeduction", ex);

                return new List<userDeduction>();
            }
        }

        public static List<liYTD> getRepYTD(int? start, int? end, int? userid)
        {

            try
            {
                var db = new SelsanexDb(getConnection());


                List<liYTD> li = new List<liYTD>();

                using (db)
                using (var command = db.Database.Connection.CreateCommand())
                {
                    // DISTINCT collapses the view's repeated YTD values, so each year, description
                    // and amount appears once for this user and period.
                    string sql = "SELECT distinct payrollYear, description, amountYTD FROM userPayAdviceView where payrollstart = @start and payrollend = @end and userid = @userid";
                    command.CommandText = sql;
                    addParameter(command, "@start", start);
                    addParameter(command, "@end", end);
                    addParameter(command, "@userid", userid);

                    db.Database.Connection.Open();
                    // The reader's using covers the whole while loop, so the reader is closed
                    // before li is returned.
                    using (var res = command.ExecuteReader())

                    while (res.Read())
                    {
                        // The direct casts require the columns to be int, string and decimal. Any
                        // other type throws, and everything read so far is discarded for an empty
                        // list.
                        liYTD t = new liYTD()
                        {
                            payrollYear = res.IsDBNull(0) ? (int?)null : (int)res[0],
                            description = res.IsDBNull(1) ? null : (string)res[1],
                            amountYTD = res.IsDBNull(2) ? (decimal?)null : (decimal?)res[2]
                        };
                        li.Add(t);
                    }

                    return li;

                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getRepYTD", ex);

                return new List<liYTD>();
            }
        }

        private static void addParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as DBNull.Value, because ADO.NET treats a parameter whose Value
            // is null as not supplied.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
        #endregion

        #region User -> Payroll Table
        /// <summary>
        /// Nothing is returned; a failure is only written to the log, with the message and the
        /// inner exception text.
        /// </summary>
        public static void createUpdatePayrollLog(payrollLogSummary obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // A summaryId of zero or less always inserts. A positive id with no stored row
                    // also falls back to inserting obj as given.
                    if (obj.summaryId > 0)
                    {
                        var log = db.payrollLogSummaries.Where(o => o.summaryId == obj.summaryId).FirstOrDefault();

                        if (log != null)
                        {
                            // Copies the listed fields one by one onto the tracked row, so any
                            // field not listed here keeps its stored value.
                            log.userid = obj.userid;
                            log.PayrollId = obj.PayrollId;
                            log.trn = obj.trn;
                            log.payrollStart = obj.payrollStart;
                            log.payrollEnd = obj.payrollEnd;
                            log.username = obj.username;
                            log.firstname = obj.firstname;
                            log.lastname = obj.lastname;
                            log.totalHours = obj.totalHours;
                            log.processed = obj.processed;
                            log.modified = obj.modified;
                            log.modifiedDate = obj.modifiedDate;
                        }
                        else
                            db.payrollLogSummaries.Add(obj);

                    }
                    else
                    {
                        db.payrollLogSummaries.Add(obj);
                    }

                    db.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdatePayrollLog Exception: "+ex.Message+" Inner: "+ex.InnerException);

            }
        }





        #endregion
    }

}
