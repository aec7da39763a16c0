/*
 * Reads and writes payroll payments, payroll report and view rows, employee deductions, biometric
 * attendance, and user accounts with their roles. Most methods open a new SelsanexDb context from
 * getConnection(), run one LINQ query or one batch of changes, and catch any exception instead of
 * throwing. On failure they log through logging.writeLog and return an empty list, a blank user,
 * false or a failure string. A few methods skip the context and run SQL text directly, either over
 * a SqlConnection or over the context's own connection. Period filters turn DateTime values into
 * integer codes with FormatDateCode, then match them exactly or, when extended is true, as a
 * range.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Extensions;
using Selsanex.Database.Scripts;
using DatabaseConnectionType = Selsanex.Core.DatabaseConnectionType;

#endregion

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {
        #region payroll_settings

        #region userpayrollpayment

        /// <summary>
        /// Deletes the payment row whose ID matches obj.ID and returns true once SaveChanges
        /// succeeds. When no row matches, selected is null and Remove throws. Any exception is
        /// logged and the method returns false, so a caller cannot tell a missing row from a
        /// database error.
        /// </summary>
        public static bool deletePayrollPayment(userPayrollPayment obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                userPayrollPayment selected =
                    db.userPayrollPayments.Where(s => s.ID == obj.ID).FirstOrDefault();
                db.userPayrollPayments.Remove(selected);
                db.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("deletePayrollPayment(userPayrollPayment)", ex);
            }

            return false;
        }

        /// <summary>
        /// Returns the payments for one user in one period, matching userId, periodStart and
        /// periodEnd exactly. An empty list means either no match or a logged error.
        /// </summary>
        public static List<userPayrollPayment> getUserPayment(int? start, int? end, int? userId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                return db.userPayrollPayments.Where(u => u.userId == userId && u.periodStart == start && u.periodEnd == end)
                        .ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserPayment", ex);
                return new List<userPayrollPayment>();
            }
        }

        /// <summary>
        /// Saves a batch of payments under one payroll. Items with ID &gt; 0 are copied onto their
        /// stored rows, and all other items are inserted. Every item gets PayrollId set to the
        /// given value.
        /// </summary>
        public static void createUpdateUserPayment(List<userPayrollPayment> gUserPayment, int PayrollId)
        {
            try
            {
                SelsanexDb selsanexdbe = new SelsanexDb(getConnection());
                // Changes only accumulate in the context here; the single SaveChanges after the
                // loop writes the whole batch together. If any item fails, for example an ID that
                // matches no row so ox is null, the exception skips SaveChanges and nothing in the
                // batch is written.
                foreach(var item in gUserPayment)
                {
                    // lets check if this is a new payment or an
                    // old one that is being updated
                    if(item.ID > 0)
                    {
                        // we are updating
                        userPayrollPayment ox = selsanexdbe.userPayrollPayments.Where(u => u.ID == item.ID).FirstOrDefault();
                        ox.HoursDays = item.HoursDays;
                        ox.periodEnd = item.periodEnd;
                        ox.periodStart = item.periodStart;
                        ox.Rate = item.Rate;
                        ox.Amount = item.Amount;
                        // PayrollId comes from the argument, not from the item, so an updated
                        // payment is moved onto the payroll being saved.
                        ox.PayrollId = PayrollId;
                        ox.TaxExempt = item.TaxExempt;
                    } else
                    {
                        // we are creating
                        item.PayrollId = PayrollId;
                        selsanexdbe.userPayrollPayments.Add(item);
                    }
                }

                selsanexdbe.SaveChanges();
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdateUserPayment", e);
            }
        }

        #endregion

        /// <summary>
        /// Returns payroll report rows for a period. By default both period codes must match
        /// exactly. With extended, it returns every report whose start and end both fall inside the
        /// range. A null date makes .Value throw, which is caught, logged and returned as an empty
        /// list.
        /// </summary>
        public static List<PayrollReportView> getPayrollReport(DateTime? gPeriodStart,
                                                               DateTime? gPeriodEnd, bool extended = false)
        {
            try
            {
                SelsanexDb selsanexdb = new SelsanexDb(getConnection());

                int stCode = gPeriodStart.Value.FormatDateCode(), ndCode = gPeriodEnd.Value.FormatDateCode();

                // Containment test: a report that starts at stCode and ends at ndCode matches. So
                // does any shorter period wholly inside that range. A report that overlaps only
                // one edge does not match.
                if (extended)
                    return selsanexdb.PayrollReportViews.Where(p => p.payrollStart >= stCode && p.payrollEnd <= ndCode)
                                    .ToList();

                return selsanexdb.PayrollReportViews.Where(p => p.payrollStart == stCode && p.payrollEnd == ndCode)
                                .ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayrollReport()", ex);
                return new List<PayrollReportView>();
            }
        }

        /// <summary>
        /// Returns every report row unfiltered. Unlike the other readers, it returns an empty list
        /// on failure without logging anything.
        /// </summary>
        public static List<PayrollReportView> getPayrollReport()
        {
            try
            {
                SelsanexDb selsanexdb = new SelsanexDb(getConnection());

                return selsanexdb.PayrollReportViews.ToList();
            }
            catch (Exception)
            {
                return new List<PayrollReportView>();
            }
        }

        /// <summary>
        /// Only rows with a generatedDate are returned, so rows not yet marked as generated stay
        /// hidden.
        /// </summary>
        public static List<payrollview> getPayrollView()
        {
            try
            {
                SelsanexDb selsanexdb = new SelsanexDb(getConnection());

                return selsanexdb.payrollviews.Where(d => d.generatedDate != null).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayrollView()", ex);
                return new List<payrollview>();
            }
        }

        /// <summary>
        /// Period version of the view reader, again limited to rows that have a generatedDate. Null
        /// dates throw on .Value, and the error is caught and logged.
        /// </summary>
        public static List<payrollview> getPayrollView(DateTime? gPeriodStart, DateTime? gPeriodEnd, bool extended = false)
        {
            try
            {
                int start = gPeriodStart.Value.FormatDateCode(), end = gPeriodEnd.Value.FormatDateCode();

                SelsanexDb selsanexdb = new SelsanexDb(getConnection());
                // The extended range checks only payrollEnd. A period that starts before start but
                // ends inside the range is still included, unlike the containment test in
                // getPayrollReport.
                if (extended)
                    return
                        selsanexdb.payrollviews.Where(p => p.payrollEnd >= start && p.payrollEnd <= end)
                                 .Where(d => d.generatedDate != null).ToList();

                return
                    selsanexdb.payrollviews.Where(p => p.payrollStart == start && p.payrollEnd == end)
                             .Where(d => d.generatedDate != null).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPayrollView(start, end)", ex);
                return new List<payrollview>();
            }
        }

        /// <summary>
        /// Builds a payrollview from a data reader by column position. It expects at least 29
        /// columns in the fixed order 0 through 28, so a change in the query's column order
        /// silently shifts values into the wrong fields.
        /// </summary>
        private static payrollview readPayrollView(System.Data.Common.DbDataReader re)
        {
            payrollview obj = new payrollview();
            obj.id = System.Convert.ToInt32(re[0]);
            obj.userid = System.Convert.ToInt32(re[1]);
            obj.firstname = re[2].ToString();
            obj.lastname = re[3].ToString();
            obj.nisNumber = re[4].ToString();
            obj.trnActual = re[5].ToString();
            obj.payrollStart = System.Convert.ToInt32(re[6]);
            obj.payrollEnd = System.Convert.ToInt32(re[7]);
            // Columns 8 to 10 are converted through their string form. A NULL there becomes an
            // empty string, which does not parse as a date and makes this throw.
            obj.generatedDate = System.Convert.ToDateTime(re[8].ToString());
            obj.dateStart = System.Convert.ToDateTime(re[9].ToString());
            obj.dateEnd = System.Convert.ToDateTime(re[10].ToString());
            // Nullable money columns fall back to 0, so a missing deduction reads the same as a
            // zero deduction.
            obj.grossPay = re.IsDBNull(11) ? 0 : System.Convert.ToDecimal(re[11]);
            obj.netPay = re.IsDBNull(12) ? 0 : System.Convert.ToDecimal(re[12]);
            obj.dedType = re.IsDBNull(13) ? string.Empty : re[13].ToString();
            obj.ED__Tax = re.IsDBNull(14) ? 0 : System.Convert.ToDecimal(re[14]);
            obj.HEART = re.IsDBNull(15) ? 0 : System.Convert.ToDecimal(re[15]);
            obj.Income_Tax = re.IsDBNull(16) ? 0 : System.Convert.ToDecimal(re[16]);
            obj.NHT = re.IsDBNull(17) ? 0 : System.Convert.ToDecimal(re[17]);
            obj.NIS = re.IsDBNull(18) ? 0 : System.Convert.ToDecimal(re[18]);
            obj.Pension = re.IsDBNull(19) ? 0 : System.Convert.ToDecimal(re[19]);
            obj.totalGross = re.IsDBNull(20) ? 0 : System.Convert.ToDecimal(re[20]);
            obj.totalNet = re.IsDBNull(21) ? 0 : System.Convert.ToDecimal(re[21]);
            obj.empContribution = re.IsDBNull(22) ? 0 : System.Convert.ToDecimal(re[22]);
            obj.TotalPayroll = re.IsDBNull(23) ? 0 : System.Convert.ToDecimal(re[23]);
            obj.Department = re[24].ToString();
            // A NULL payroll year defaults to the current calendar year at read time.
            obj.prYear = re.IsDBNull(25) ? DateTime.Now.Year : System.Convert.ToInt32(re[25]);
            obj.prMonth = re[26].ToString();
            obj.GrossExTax = re.IsDBNull(27) ? 0 : System.Convert.ToDecimal(re[27]);
            obj.GrossIncTax = re.IsDBNull(28) ? 0 : System.Convert.ToDecimal(re[28]);
            
            return obj;
        }
        #endregion

        #region users

        /// <summary>
        /// Copies login state onto the stored user with the same userId. When lastLoginDate is null
        /// it uses the current time. If no user matches, nothing is saved and no error is raised.
        /// </summary>
        public static void logInOutUser(user user)
        {
            try
            {
                SelsanexDb SelsanexDB = new SelsanexDb(getConnection());
                user selected = SelsanexDB.users.Where(s => s.userId == user.userId).FirstOrDefault();
                if (selected != null)
                {
                    selected.lastLoginDate = user.lastLoginDate != null ? user.lastLoginDate : DateTime.Now;
                    selected.isLoggedIn = user.isLoggedIn;
                    selected.lastLoggedInPC = user.lastLoggedInPC;
                    selected.isLocked = user.isLocked;

                    SelsanexDB.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("logInOutUser", ex);
            }
        }

        /// <summary>
        /// Deletes one deduction row with a parameterised DELETE over a direct SqlConnection. The
        /// trimmed connection string comes from
        /// logic.getConnection(DatabaseConnectionType.Database, true). A null userdeductionid is
        /// sent as DBNull.
        /// </summary>
        public static void removeUserDeduction(userDeduction selected)
        {
            try
            {
                var connection = new SqlConnection() {ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true).Trim()};
                // Both using blocks dispose the command and the connection, even when
                // ExecuteNonQuery throws inside the try.
                using (connection)
                using (SqlCommand cmd = new SqlCommand())
                {
                    connection.Open();
                    cmd.Connection = connection;
                    cmd.CommandText = "DELETE FROM userdeduction where userdeductionid = @userdeductionid";
                    cmd.Parameters.AddWithValue("@userdeductionid", (object)selected.userdeductionid ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("removeUserDeduction", ex);
            }
        }

        /// <summary>
        /// Returns deduction view rows for a period. Without extended, both periodStart and
        /// periodEnd must match. With extended, only periodEnd has to fall inside the range, the
        /// same rule that getPayrollView uses.
        /// </summary>
        public static List<PayrollDeductionsView> getUserPayrollDeductions(DateTime? payrollStart,
                                                                           DateTime? payrollEnd, bool extended = false)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                int? start = payrollStart.Value.FormatDateCode(), end = payrollEnd.Value.FormatDateCode();
                if (extended)
                    return db.PayrollDeductionsViews.Where(d => d.periodEnd >= start && d.periodEnd <= end).ToList();

                return db.PayrollDeductionsViews.Where(d => d.periodStart == start && d.periodEnd == end).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getUserPayrollDeductions", ex);
                return new List<PayrollDeductionsView>();
            }
        }

        /// <summary>
        /// Reads attendance from the embedded PayrollAttendance script, with a date filter and sort
        /// order appended to its text. The appended clause only works if the script ends where a
        /// WHERE clause can follow.
        /// </summary>
        public static List<BiometricAttendance> getDeviceAttendanceLog(DateTime start, DateTime end)
        {
            try
            {
                var xDevice = new SqlConnection() {ConnectionString = logic.getConnection(DatabaseConnectionType.Database, true) };
                List<BiometricAttendance> attendance = new List<BiometricAttendance>();
                using (xDevice)
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = xDevice;
                    string command = ScriptHelper.getEmbeddedScript(ScriptHelper.DatabaseScript.PayrollAttendance) +
                                     " where d_date between @start and @end order by d_date, I, UserId";
                    cmd.CommandText = command;
                    // Both bounds are cut to midnight. A start at 14:30 becomes midnight of that
                    // day, and BETWEEN is inclusive, so a d_date of exactly midnight on the end
                    // day is included.
                    cmd.Parameters.Add("@start", SqlDbType.DateTime).Value = start.Date;
                    cmd.Parameters.Add("@end", SqlDbType.DateTime).Value = end.Date;
                    xDevice.Open();
                    using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        // The casts require column 0 to be a date, column 1 an int and column 2 a
                        // date. A NULL in any of them throws, which aborts the whole read and
                        // returns an empty list.
                        var obj = new BiometricAttendance()
                        {
                            Date = (DateTime) reader[0],
                            userId = (int) reader[1],
                            TimeIn = (DateTime) reader[2]
                        };
                        // Column 3 may be NULL for a user who clocked in but not out; TimeOut is
                        // then left at its default.
                        if (!reader.IsDBNull(3))
                            obj.TimeOut = (DateTime) reader[3];

                        attendance.Add(obj);
                    }

                    return attendance;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getDeviceAttendanceLog", ex);
                return new List<BiometricAttendance>();
            }
        }

        /// <summary>
        /// Updates an existing user when userId &gt; 0, otherwise inserts obj. It returns "success"
        /// or "fail". An update whose userId matches no row throws a NullReferenceException, which
        /// is caught, and the method returns "fail".
        /// </summary>
        public static string createUpdateUser(user obj)
        {
            SelsanexDb SelsanexDB = new SelsanexDb(getConnection());
            try
            {
                if (obj.userId > 0)
                {
                    user selected = SelsanexDB.users.Where(u => u.userId == obj.userId).FirstOrDefault();
                    selected.username = obj.username;
                    selected.firstname = obj.firstname;
                    selected.lastname = obj.lastname;
                    selected.password = obj.password;
                    selected.lastLoginDate = obj.lastLoginDate;
                    selected.Deleted = obj.Deleted;
                    selected.dateHired = obj.dateHired;
                    selected.imageId = obj.imageId;
                    selected.userImage = obj.userImage;
                    selected.isAuthorized = obj.isAuthorized;
                    selected.swipeID = obj.swipeID;
                    selected.DepartmentId = obj.DepartmentId;
                    selected.Department = obj.Department;
                    selected.trnActual = obj.trnActual;
                    selected.nisNumber = obj.nisNumber;
                    selected.isLoggedIn = obj.isLoggedIn;
                    selected.isLocked = obj.isLocked;
                    selected.lastLoggedInPC = obj.lastLoggedInPC;
                    selected.LoanTotal = obj.LoanTotal;
                    selected.Balance = obj.Balance;
                    selected.Installment = obj.Installment;
                    selected.LoanDate = obj.LoanDate;
                    selected.TotalPayment = obj.TotalPayment;
                    selected.EmailAddress = obj.EmailAddress;
                }
                else
                {
                    // Loads every user to find the highest userId. With ids 1, 2 and 5 stored, uid
                    // is 6; with no users, uid is 1. Only the trn code uses uid, and obj.userId is
                    // not assigned from it.
                    List<user> users = SelsanexDB.users.ToList();
                    int uid = 0;
                    if (users.Count > 0)
                        uid = users.Max(s => s.userId) + 1;
                    else
                        uid = 1;
                    // Pads uid to four digits: 7 gives USER0007, 42 gives USER0042 and 1234 gives
                    // USER1234. From 10000 onward the code simply grows, for example USER10000.
                    obj.trn = "USER" + (uid < 10 ? "000" + uid.ToString() :
                        (uid < 100 ? "00" + uid.ToString() :
                        (uid < 1000 ? "0" + uid.ToString() : uid.ToString())));
                    SelsanexDB.users.Add(obj);
                }

                SelsanexDB.SaveChanges();

                // Runs after SaveChanges, so the user row is written first. A user named selsanex
                // is then given the SysAd role through the UserRole overload, using obj.userId as
                // it stands after the save.
                if (obj.username == "selsanex")
                {
                    UserRole role = new UserRole()
                    {
                        role = "SysAd",
                        userId = obj.userId,
                        Deleted = "No"
                    };

                    createUpdateUser(role);
                }

                return "success";
            }
            catch (SqlException errorSQL)
            {
                logging.writeLog("createUpdateUser", errorSQL);
                return "fail";
            }
            catch (Exception error)
            {
                logging.writeLog("createUpdateUser", error);
                return "fail";
            }
        }

        /// <summary>
        /// Updates an existing user's core fields and adds any listed roles the user lacks. First()
        /// throws when no user matches, and the method then returns "Error occurred". Roles the
        /// user has but that are missing from the list are left in place.
        /// </summary>
        public static string createUpdateUser(user obj, List<string> roles)
        {
            try
            {
                using (SelsanexDb SelsanexDB = new SelsanexDb(getConnection()))
                {
                    user selected = SelsanexDB.users.Where(u => u.userId == obj.userId).First();
                    
                    selected.firstname = obj.firstname;
                    selected.lastname = obj.lastname;
                    selected.username = obj.username;
                    selected.trn = obj.trn;
                    selected.lastLoginDate = obj.lastLoginDate;
                    selected.password = obj.password;
                    selected.Deleted = obj.Deleted;
                    selected.isAuthorized = obj.isAuthorized;
                    selected.swipeID = obj.swipeID;

                    // Compares against the roles getUserRole returns. With existing roles Admin
                    // and roles Admin, Payroll, only a new Payroll row is added.
                    List<string> userRole = getUserRole(Convert.ToInt32(obj.userId));
                    bool foundRole = false;
                    foreach (string r in roles)
                    {
                        foundRole = false;
                        foreach (string s in userRole)
                        {
                            if (r == s)
                            {
                                foundRole = true;
                                break;
                            }
                        }

                        if (!foundRole)
                            SelsanexDB.UserRoles.Add(new UserRole() { userId = selected.userId, role = r });
                    }

                    SelsanexDB.SaveChanges();

                    return "Success";
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUser", ex);
                return "Error occurred";
            }
        }

        /// <summary>
        /// Inserts or updates a role by its role name and userId pair. When a row already exists
        /// only Deleted actually changes, because role and userId are written back with the values
        /// used to find it.
        /// </summary>
        public static string createUpdateUser(UserRole obj)
        {
            SelsanexDb SelsanexDB = new SelsanexDb(getConnection());
            try
            {
                var selected = SelsanexDB.UserRoles.Where(r => r.role == obj.role && r.userId == obj.userId).ToList();
                if (selected.Count > 0)
                {
                    var selectedRole = selected.First();
                    selectedRole.role = obj.role;
                    selectedRole.userId = obj.userId;
                    selectedRole.Deleted = obj.Deleted;
                }
                else
                {
                    SelsanexDB.UserRoles.Add(obj);
                }

                SelsanexDB.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                logging.writeLog("createUpdateUser(role)", ex);
                return "fail";
            }
        }

        /// <summary>
        /// Returns the first user whose username and password match exactly and who is not marked
        /// Deleted "Yes". When nothing matches, First throws and the method returns a blank user,
        /// so callers get the same result for a wrong login and a database error.
        /// </summary>
        public static user getUser(string username, string password)
        {
            user toReturn = new user();
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                    toReturn = db.users.First(u => u.username == username && u.password == password && u.Deleted != "Yes");

                return toReturn;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUser(username, password)", ex);
                return new user();
            }
        }
        /// <summary>
        /// Filters through the UserDepartment and PayrollDepartment navigation chain on the
        /// department name, excluding users marked Deleted "Yes".
        /// </summary>
        public static List<user> getUserByDepartment(string dep)
        {
            try
            {
                SelsanexDb SelsanexDB = new SelsanexDb(getConnection());
                List<user> return_v = (from u in SelsanexDB.users
                                       where u.UserDepartment.PayrollDepartment.Department == dep && u.Deleted != "Yes"
                                       select u).ToList();
                return return_v;
            }
            catch (Exception ex)
            {
                logging.writeLog("getuser(string)", ex);
                return new List<user>();
            }
        }

        /// <summary>
        /// Recalculates loan totals in userpayment for each given deduction, over the context's own
        /// connection. It runs two SQL statements per deduction, in order.
        /// </summary>
        public static void undoEmployeeDeduction(List<userDeduction> userloan)
        {
            try
            {
                SelsanexDb selsanexdb = new SelsanexDb(getConnection());
                List<KeyValuePair<string, userDeduction>> statements = new List<KeyValuePair<string, userDeduction>>();
                userloan.ForEach(l =>
                {
                    // First statement: sets totalpayment to the sum of the remaining userdeduction
                    // amounts with the same user and description. If no rows remain, SUM yields
                    // NULL.
                    statements.Add(new KeyValuePair<string, userDeduction>("update userpayment set totalpayment = (select sum(amount) from userdeduction where userid = userpayment.userid and deductiondesc = userpayment.loandescription) where userid = @userid and loandescription = @loandescription", l));
                    // Must run after the first statement because it reads the fresh totalpayment.
                    // With a loantotal of 1000 and remaining deductions of 200 and 150,
                    // totalpayment becomes 350 and balance becomes 650.
                    statements.Add(new KeyValuePair<string, userDeduction>("update userpayment set balance = loantotal - totalpayment where userid = @userid and loandescription = @loandescription", l));
                });
                using (selsanexdb)
                using (var cmd = selsanexdb.Database.Connection.CreateCommand())
                {
                    selsanexdb.Database.Connection.Open();
                    // One command object is reused for every statement. Parameters are cleared
                    // each time so values from the previous deduction do not remain.
                    statements.ForEach(s =>
                    {
                        cmd.CommandText = s.Key;
                        cmd.Parameters.Clear();
                        addParameter(cmd, "@userid", (object)s.Value.userid ?? DBNull.Value);
                        addParameter(cmd, "@loandescription", s.Value.deductionDesc ?? string.Empty);
                        // A failing statement is logged and the loop goes on, so one deduction's
                        // error does not stop the others. However, a failed first statement still
                        // lets its balance statement run.
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            logging.writeLog("undoEmployeeDeduction (execute)", e);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("undoEmployeeDeduction", ex);
            }
        }

        /// <summary>
        /// Adds a parameter through DbCommand.CreateParameter, so it works with whatever provider
        /// the context's connection uses rather than only SqlCommand.
        /// </summary>
        private static void addParameter(System.Data.Common.DbCommand cmd, string name, object value)
        {
            var parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Case-insensitive username lookup, done by upper-casing both sides, that skips users
        /// marked Deleted "Yes". It returns null when no user matches, but a blank user when an
        /// exception occurs.
        /// </summary>
        public static user getUser(string username)
        {
            try
            {
                SelsanexDb SelsanexDB = new SelsanexDb(getConnection());

                return SelsanexDB.users.Where(u => u.Deleted != "Yes" && u.username.ToUpper() == username.ToUpper()).FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getUser(username)", ex);
                return new user();
            }
        }

        /// <summary>
        /// Returns the user with this id, or null if none. An exception is logged and a blank user
        /// is returned instead.
        /// </summary>
        public static user getUser(int? userId)
        {
            try
            {
                SelsanexDb SelsanexDB = new SelsanexDb(getConnection());
                user obj = SelsanexDB.users.Where(c => c.userId == userId).FirstOrDefault();
                return obj;
            }
            catch (Exception ex)
            {
                logging.writeLog("getUser", ex);
                return new user();
            }
        }
        #endregion
    }
}
