/*
 * Reads and writes sales commissions, loans, deductions, thresholds, payment types and company
 * details, using a SelsanexDb context built from getConnection with either the Sale or the Payroll
 * connection. Each method opens its own context, runs one query or one save, and on any exception
 * logs through logging.writeLog and returns an empty list, false, "failure" or nothing instead of
 * throwing. Save methods share one pattern: a positive key loads the stored row and copies values
 * onto it, while a key of zero or less adds the object as a new row. generateCommission reads
 * through getCommission before running a stored procedure via runScript, and getWeeklyOvertime
 * uses plain ADO.NET instead of the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Database.Context;
using Selsanex.Core;

namespace Selsanex.Logic
{
    public static partial class logic
    {
       
        /// <summary>
        /// Matches only rows whose stored period equals start and end exactly, with the full
        /// DateTime values compared, so a period stored with a different time of day is not found.
        /// Errors return an empty list, so callers cannot tell a failure from a period with no
        /// rows.
        /// </summary>
        public static List<SaleRepCommission> getCommission(DateTime start,DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                var list = db.SaleRepCommissions.Where(s => s.startDate == start && s.endDate == end).ToList();
                return (list);
            }
            catch(Exception ex)
            {
                logging.writeLog("getCommission", ex);

                return new List<SaleRepCommission>();
            }
        }

        /// <summary>
        /// Unlike the exact-match overload, returns every commission period lying inside the range:
        /// the row must start on or after start and end on or before end. For a January-to-March
        /// range, a row covering February is kept, but a row running from mid-March into April is
        /// not.
        /// </summary>
        public static List<SaleRepCommission> getCommissionReport(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                var list = db.SaleRepCommissions.Where(s => s.startDate >= start && s.endDate <= end).ToList();
                return (list);
            }
            catch(Exception ex)
            {
                logging.writeLog("getCommission Exception: " + ex.Message);
                
                return new List<SaleRepCommission>();
            }
        }

        /// <summary>
        /// Builds an exec statement for the generateCommission procedure and hands it to runScript,
        /// returning its result. Both dates lose their time part and are written as dd-MMM-yyyy: a
        /// two-digit day, a three-letter month name from the current culture, and a four-digit
        /// year.
        /// </summary>
        public static bool generateCommission(DateTime start, DateTime end)
        {
            try
            {
                var list = getCommission(start, end);
                // getCommission returns either a materialised list or a new empty list, so this
                // branch runs on every call, whether or not rows already exist for the period.
                if (list != null)
                {
                    string cmd = string.Empty;
                    // The isSideA setting decides whether the procedure is called by its bare name
                    // or through saledbA.dbo.
                    if(Database.Properties.Settings.Default.isSideA)
                        cmd = "exec generateCommission '" + start.Date.ToString("dd-MMM-yyyy") + "', '" + end.Date.ToString("dd-MMM-yyyy") + "'";
                    else
                        cmd = "exec saledbA.dbo.generateCommission '" + start.Date.ToString("dd-MMM-yyyy") + "', '" + end.Date.ToString("dd-MMM-yyyy") + "'";
                    
                    return runScript(cmd);
                }
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("generateCommission Exception: "+ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Filters on the Month string together with the current calendar year from the local
        /// clock, so a month from an earlier year cannot be reached through this overload.
        /// </summary>
        public static List<SaleRepCommission> getCommission(string month)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                var thisYear = DateTime.Now.Year;
                var list = db.SaleRepCommissions.Where(s => s.Month == month && s.Year == thisYear).ToList();
                return (list);
            }
            catch (Exception ex)
            {
                logging.writeLog("getCommission Exception: " + ex.Message);
               
                return new List<SaleRepCommission>();
            }
        }

        /// <summary>
        /// Returns every userPayments row for all users, with no filter applied to the query.
        /// </summary>
        public static List<userPayment> getUserLoan(Company gCompany)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                
                var list = db.userPayments.ToList();
                return list;
            }
            catch(Exception ex)
            {
                logging.writeLog("getUserLoan()", ex);
                return new List<userPayment>();
            }
        }

        /// <summary>
        /// Loads all payment rows for user p. With isOutstanding false the whole list comes back,
        /// settled and inactive loans included.
        /// </summary>
        public static List<userPayment> getUserLoan(int p, bool isOutstanding)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var list = db.userPayments.Where(u => u.userId == p).ToList();
                // Runs in memory after ToList. A row is kept when a balance remains, or when
                // either total is zero or null, and its ActiveStatus is true or null, because
                // isOutstanding is true inside this branch. The explicit null checks are needed
                // because a lifted > comparison is false when either side is null. Example: totals
                // 500 and 300 with status null are kept; 500 and 500 with status true are dropped;
                // 500 and 300 with status false are dropped.
                if (isOutstanding)
                    return list.Where(u => (u.LoanTotal > u.TotalPayment || u.LoanTotal == 0 || u.LoanTotal == null || u.TotalPayment == null) && (u.ActiveStatus == isOutstanding || u.ActiveStatus == null)).ToList();
                return list;
            }
            catch(Exception ex)
            {
                logging.writeLog("getUserLoan()", ex);
                return new List<userPayment>();
            }
        }

        /// <summary>
        /// Batch update only. Entries with a paymentId of zero or less are skipped, not inserted,
        /// unlike the single-object overload. All updates go through one SaveChanges at the end, so
        /// an exception on any item leaves the whole batch unsaved and only logged.
        /// </summary>
        public static void createUpdateUserLoan(List<userPayment> gLoan)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                foreach(userPayment loan in gLoan)
                {
                    if(loan.paymentId > 0)
                    {
                        var entity = db.userPayments.Where(s=>s.paymentId ==loan.paymentId).FirstOrDefault();
                        // SetValues copies every scalar property of the incoming object onto the
                        // tracked row, so each column takes the caller's value, not only the
                        // fields the caller changed.
                        db.Entry(entity).CurrentValues.SetValues(loan);
                    }
                }
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserLoan(List)", ex);
            }
        }

        /// <summary>
        /// Finds the row by paymentId alone and returns true only after SaveChanges succeeds. A
        /// missing row makes Remove throw, which is logged, and the method returns false.
        /// </summary>
        public static bool deleteUserLoan(userPayment loan)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var entity = db.userPayments.Where(s=>s.paymentId ==loan.paymentId).FirstOrDefault();
                db.userPayments.Remove(entity);
                db.SaveChanges();
                return true;
            }
            catch(Exception ex)
            {
                logging.writeLog("deleteUserLoan()",ex);
                return false;
            }
        }

        /// <summary>
        /// Inserts when paymentId is zero or less. Otherwise it overwrites every scalar column of
        /// the stored row through SetValues. Returns false when the lookup, the copy or the save
        /// throws.
        /// </summary>
        public static bool createUpdateUserLoan(userPayment obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                if(obj.paymentId > 0)
                {
                    var entity = db.userPayments.Where(s => s.paymentId == obj.paymentId).FirstOrDefault();
                    db.Entry(entity).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.userPayments.Add(obj);
                }
                db.SaveChanges();
                return true;
            }
            catch(Exception ex)
            {
                logging.writeLog("getUserLoan()", ex);
                return false;
            }
        }

        /// <summary>
        /// Reads gCompany.CompanyId, so a null argument throws inside the try and yields an empty
        /// list. ToList materialises the rows before the using block disposes the context.
        /// </summary>
        public static List<CompanyDeduction> getCompanyDeductions(Company gCompany)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true)))
                {
                    return db.CompanyDeductions.Where(s => s.CompanyId == gCompany.CompanyId).ToList();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getCompanyDeductions", ex);
                return new List<CompanyDeduction>();
            }
        }

        public static void createUpdateCompanyDeduction(CompanyDeduction deduction)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true)))
                {
                    // Only the seven assigned fields are copied on update. Other columns keep their
                    // stored values.
                    if (deduction.Id > 0)
                    {
                        // When no row has this Id, entity is null and the first assignment throws;
                        // this is logged and nothing is saved.
                        var entity = db.CompanyDeductions.Where(d => d.Id == deduction.Id).FirstOrDefault();
                        entity.AccountNumber = deduction.AccountNumber;
                        entity.AccountName = deduction.AccountName;
                        entity.BankCode = deduction.BankCode;
                        entity.BranchCode = deduction.BranchCode;
                        entity.CompanyId = deduction.CompanyId;
                        entity.Description = deduction.Description;
                        entity.Institution = deduction.Institution;
                    }
                    else
                    {
                        db.CompanyDeductions.Add(deduction);
                    }
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateCompanyDeduction", ex);
            }
        }
        /// <summary>
        /// Returns all payroll deductions across every payroll, unfiltered.
        /// </summary>
        public static List<payrollDeduction> getPayrollDeduction()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var list =db.payrollDeductions.ToList();

                return list;
            }
            catch(Exception ex)
            {
                logging.writeLog("createUpdatePayrollDepartment", ex);
                return new List<payrollDeduction>();
            }
        }

        /// <summary>
        /// The update copies five fields: description, percentage, payrollId, dollar and dedType.
        /// First throws when no row has the deductionid, which the catch turns into false.
        /// </summary>
        public static bool createUpdatePayrollDeduction(payrollDeduction obj)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true)))
                {
                    if (obj.deductionid > 0)
                    {
                        var entity = db.payrollDeductions.First(d => d.deductionid == obj.deductionid);
                        entity.description = obj.description;
                        entity.percentage = obj.percentage;
                        entity.payrollId = obj.payrollId;
                        entity.dollar = obj.dollar;
                        entity.dedType = obj.dedType;
                    }
                    else
                    {
                        db.payrollDeductions.Add(obj);
                    }
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdatePayrollDeduction", ex);
                return false;
            }
        }

        /// <summary>
        /// The lookup needs both payrollId and deductionid to match. If the caller's payrollId
        /// differs from the stored one, nothing is found, Remove throws, and the method returns
        /// false.
        /// </summary>
        public static bool deletePayrollDed(payrollDeduction obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var entity = db.payrollDeductions.Where(g => g.payrollId == obj.payrollId && g.deductionid == obj.deductionid).FirstOrDefault();
                db.payrollDeductions.Remove(entity);
                db.SaveChanges();

                return true;
            }
            catch(Exception ex)
            {
                logging.writeLog("deletePayrollDed", ex);
                return false;
            }
        }

        /// <summary>
        /// Failures, including a missing ID, are only logged; the caller gets no result to check.
        /// </summary>
        public static void deletePayrollThreshold(payrollThreshold obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var entity = db.payrollThresholds.Where(i => i.ID == obj.ID).FirstOrDefault();
                db.payrollThresholds.Remove(entity);
                db.SaveChanges();
            }
            catch(Exception ex)
            {
                logging.writeLog("deletePayrollThreshold", ex);
            }
        }

        /// <summary>
        /// The update copies six fields: Year, Period, Amount, DaysInPayroll, CalculatedBy and
        /// excludeWeekends. When ID is zero or less, obj is added as a new row.
        /// </summary>
        public static void createUpdateThreshold(payrollThreshold obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                if(obj.ID > 0)
                {
                    var entity = db.payrollThresholds.Where(s => s.ID == obj.ID).FirstOrDefault();
                    entity.Year = obj.Year;
                    entity.Period = obj.Period;
                    entity.Amount = obj.Amount;
                    entity.DaysInPayroll = obj.DaysInPayroll;
                    entity.CalculatedBy = obj.CalculatedBy;
                    entity.excludeWeekends = obj.excludeWeekends;
                }
                else
                {
                    db.payrollThresholds.Add(obj);
                }
                db.SaveChanges();
            }
            catch(Exception ex)
            {
                logging.writeLog("createUpdateThreshold", ex);
            }
        }

        /// <summary>
        /// Returns the thresholds stored for one year, materialised before the context is disposed.
        /// </summary>
        public static List<payrollThreshold> getPayrollThreshold(int year)
        {
            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true)))
                {
                    var yearThreshold = db.payrollThresholds.Where(s => s.Year == year).ToList();
                    return yearThreshold;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayrollThreshold", ex);
                return new List<payrollThreshold>();
            }
        }

        /// <summary>
        /// Returns every payment type row, unfiltered.
        /// </summary>
        public static List<payrollPayment> getPayrollPayment()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var list = db.payrollPayments.ToList();
                return list;
            }
            catch(Exception ex)
            {
                logging.writeLog("getPayrollPayment", ex);
                return new List<payrollPayment>();
            }
        }

        /// <summary>
        /// The update copies four fields: Description, Rate, Amount and HoursDays. A missing row
        /// makes the first assignment throw, and the error is only logged.
        /// </summary>
        public static void createUpdatePaymentType(payrollPayment obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                if(obj.ID > 0)
                {
                    var entity = db.payrollPayments.FirstOrDefault(s => s.ID == obj.ID);
                    entity.Description = obj.Description;
                    entity.Rate = obj.Rate;
                    entity.Amount = obj.Amount;
                    entity.HoursDays = obj.HoursDays;
                }
                else
                {
                    db.payrollPayments.Add(obj);
                }
                db.SaveChanges();
            }
            catch(Exception ex)
            {
                logging.writeLog("createUpdatePaymentType", ex);
            }
        }

        /// <summary>
        /// Deletes by ID and reports success as true, or false when the lookup, removal or save
        /// throws.
        /// </summary>
        public static bool deletePayrollPayment(payrollPayment obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                var entity = db.payrollPayments.Where(s => s.ID == obj.ID).FirstOrDefault();
                db.payrollPayments.Remove(entity);
                db.SaveChanges();

                return true;
            }
            catch(Exception ex)
            {
                logging.writeLog("deletePayrollPayment(payrollPayment)", ex);
                return false;
            }
        }

        /// <summary>
        /// Takes the first Companies row with no ordering, so it returns null when the table is
        /// empty. On an exception it returns a new blank Company instead.
        /// </summary>
        public static Company getCompanyInfo()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                return db.Companies.FirstOrDefault();
            }
            catch(Exception ex)
            {
                logging.writeLog("getcompanyinfo", ex);
                return new Company();
            }
        }

        /// <summary>
        /// Only the lookup is awaited; SaveChanges runs synchronously. The outcome comes back as
        /// the string "success" or "failure", not as a bool.
        /// </summary>
        public static async Task<string> createUpdateCompanyInfo(Company obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll, true));
                if(obj.CompanyId >0)
                {
                   var comp = await db.Companies.Where(c => c.CompanyId == obj.CompanyId).FirstOrDefaultAsync();
                    db.Entry(comp).CurrentValues.SetValues(obj);
                    
                }
                else
                {
                    db.Companies.Add(obj);
                }
                db.SaveChanges();
                return "success";

            }
            catch(Exception ex)
            {
                logging.writeLog("createUpdateCompanyInfo", ex);
                return "failure";
            }
        }

        /// <summary>
        /// Returns raw view rows inside a date window; this method does no ranking or grouping.
        /// Exceptions are swallowed without logging.
        /// </summary>
        public static List<ProductSaleView> getTopProducts(DateTime? start = null, DateTime? end = null)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale, true));
                // A missing start resets the window to the last three months up to now, replacing
                // any end that was passed. A start given without an end leaves the window
                // open-ended.
                if (start == null)
                {
                    start = DateTime.Now.AddMonths(-3);
                    end = DateTime.Now;
                }
                var list = db.ProductSaleViews.Where(s => s.orderDate >= start && (end == null || s.orderDate <= end)).ToList();
                return list;
            }
            catch(Exception)
            {
                return new List<ProductSaleView>();
            }
        }

        /// <summary>
        /// Matches rows whose periodStart and periodEnd equal the arguments exactly.
        /// </summary>
        public static List<SalaryDeductionsView> getSalaryDeductions(int? periodStart, int? periodEnd)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll,true));
                var list = db.SalaryDeductionsViews.Where(s => s.periodStart == periodStart && s.periodEnd == periodEnd).ToList();
                return list;
            }
            catch(Exception ex)
            {
                logging.writeLog("getSalaryDeductions", ex);
                return new List<SalaryDeductionsView>();
            }
        }

        /// <summary>
        /// Sums, for one user, the weekly hours above 40 across the dates in dateList, using the
        /// Database connection. A failure is logged and returns 0.
        /// </summary>
        public static decimal? getWeeklyOvertime(int? userid, string dateList, int weekStart)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection())
                {
                    connection.ConnectionString = getConnection(DatabaseConnectionType.Database, true);
                    decimal? result = 0;
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        // Maps the incoming day number to a SET DATEFIRST value. After the
                        // decrement, a negative value (input 0 or less) becomes 7, zero (input 1)
                        // becomes 1, and anything else returns to its input value. So 0 maps to 7,
                        // 3 maps to 3, and 6 maps to 6. This lines up DayOfWeek numbering (Sunday
                        // is 0) with DATEFIRST numbering (Sunday is 7).
                        weekStart--;
                        weekStart = (weekStart < 0) ? 7 : (weekStart == 0) ? 1 : (weekStart+1);

                        cmd.Connection = connection;
                        // dateList is expected as values joined by ',', so "a','b','c" splits into
                        // three values bound as @date0 to @date2. A null dateList becomes a single
                        // empty-string parameter.
                        var dates = (dateList ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
                        var dateParams = new List<string>();
                        for (int i = 0; i < dates.Length; i++)
                        {
                            dateParams.Add("@date" + i);
                            cmd.Parameters.AddWithValue("@date" + i, dates[i]);
                        }
                        cmd.Parameters.AddWithValue("@userid", (object)userid ?? DBNull.Value);
                        // DATEFIRST is set in the same batch so that datepart(week) groups the
                        // clock-in times by the chosen first day. The inner query totals
                        // TotalHours per week and keeps only the part above 40; the outer query
                        // sums those weeks. Example: weeks of 45 and 38 hours give 5 + 0 = 5.
                        string query = "set datefirst " + weekStart + " select userid, sum(coalesce(week_overtime,0)) overtime from (select userid, datepart(week, clockintime) work_week, sum(TotalHours) week_hours, case when sum(TotalHours)-40 < 0 then 0 else sum(TotalHours) - 40 end week_overtime from userpayroll where dateid in (" + string.Join(",", dateParams) + ")and userid = @userid group by userid, datepart(week, clockintime)) d group by userid";
                        cmd.CommandText = query;
                        connection.Open();
                        // The query groups by userid under a single-user filter, so at most one
                        // row comes back. When no dates match, result keeps its starting value of
                        // 0.
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                            result = (decimal)reader[1];
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getWeeklyOvertime", ex);
                return 0;
            }
        }

    }
}
