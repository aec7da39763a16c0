/*
 * Static data-access and logging helpers for client, payroll and user records in the cloud
 * database. Most methods open their own SelsanexDb context on the connection string from
 * getConnection, run one Entity Framework query or save, and return the entity, a list or a status
 * string. Most of them catch exceptions, log through one of the writeLog overloads and return an
 * empty object or list, or a status string, instead of throwing. Each writeLog overload passes one
 * formatted line to Core.logging and swallows any failure there. Saving a new user can trigger a
 * second save through the UserRole overload of createUpdateUser, in a separate context.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Logic.Connections;
using Selsanex.Core.Extensions;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {
        #region Load Screen
        /// <summary>
        /// Declares the Win32 psapi EmptyWorkingSet function, which asks Windows to remove as many
        /// pages as possible from the working set of the process whose handle it receives.
        /// </summary>
        [DllImport("psapi.dll")]
        static extern int EmptyWorkingSet(IntPtr hwProc);

        /// <summary>
        /// Release as much memory as possible
        /// </summary>
        public static void MinimizeFootprint()
        {
            // Only the current process is trimmed. Pages leave physical memory and are faulted
            // back in on next use, so allocated memory is not reduced. The int result is ignored,
            // so a failed call goes unnoticed.
            EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);
        }
        #endregion

        public static string getConnection()
        {
            // Every data method here gets its connection through this path: the Cloud connection
            // type with false as the second argument.
            SelsanexConnection connection = new SelsanexConnection();
            return connection.getConnection(Core.DatabaseConnectionType.Cloud, false);
        }

        public static string getConnection(string contType, bool isEntity = false)
        {
            // Both arguments are ignored, so any contType or isEntity value yields the same cloud
            // connection string as the parameterless overload.
            return getConnection();

        }

        public static IEnumerable<payrollLogSummary> getPayrollLogSummary(DateTime start, DateTime end, int CompanyId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Both dates become integer date codes through the FormatDateCode extension so
                // they can be compared with the integer payrollStart and payrollEnd columns.
                int startcode = start.FormatDateCode();
                int endcode = end.FormatDateCode();

                // Matches only summaries whose start and end codes both equal the requested ones
                // exactly for this company; an overlapping but different range is not returned.
                // The query is returned without ToList, so it runs when the caller enumerates it,
                // against the context created above.
                return db.payrollLogSummaries.Where(p => p.payrollStart == startcode && p.payrollEnd == endcode
                && p.CompanyId == CompanyId);
            }
            catch (Exception ex)
            {
                writeLog("Method: getPayrollLogSummary", ex);
                return new List<payrollLogSummary>();
            }
        }

        #region Logging
        public static Logger getLog()
        {
            // The logger name is "logFile." plus today's date code, so each day gets a different
            // logger name, and NLog rules keyed on that name decide where output goes.
            Logger log = LogManager.GetLogger("logFile." + DateTime.Now.FormatDateCode().ToString());
            return log;
        }
        #endregion

        public static UserRole getRole(string role)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // First throws when no role row has this name. The catch then logs it and
                    // returns an empty UserRole, so callers never receive null here.
                    return db.UserRoles.First(r => r.role == role);
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getRole", ex);
                return new UserRole();
            }
        }

        public static ExpenseItem getExpenseItem(int i)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // FirstOrDefault gives null when no item has this id. An empty ExpenseItem
                    // comes back only on an exception, so callers must handle both null and an
                    // empty object.
                    return db.ExpenseItems.Where(s => s.id == i).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getExpenseItem", ex);
                return new ExpenseItem();
            }
        }



        /// <summary>
        /// Writes log file to Log directory and adds time
        /// </summary>
        /// <param name="method"></param>
        /// <param name="exception"></param>
        /// <param name="inner"></param>
        public static void writeLog(string method, string exception, string inner)
        {
            try
            {
                // All three parts are joined into a single log line. The empty catch keeps a
                // logging failure from reaching the caller.
                Core.logging.writeLog("Method: " + method + " Exception: " + exception +
                " Inner: " + inner);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes log file to Log directory and adds time
        /// </summary>
        /// <param name="method"></param>
        /// <param name="message"></param>
        public static void writeLog(string method, string message)
        {
            try
            {
                // Produces "Method: <method> Message: <message>" as a single line.
                Core.logging.writeLog("Method: " + method + " Message: " + message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes exceptions to LogFile
        /// </summary>
        /// <param name="method">String indicating the method name</param>
        /// <param name="ex">The exception object</param>
        public static void writeLog(string method, Exception ex)
        {
            try
            {
                // A missing inner exception makes the null-conditional yield null, which
                // concatenates as empty, so the line ends in " Inner: ". Callers in this file
                // already pass text starting with "Method: ", so for example getRole logs "Method:
                // Method: getRole Exception: <message>", then a newline and " Inner: ".
                Core.logging.writeLog("Method: " + method + " Exception: " + ex.Message + Environment.NewLine + " Inner: " +
                ex.InnerException?.Message);
            }
            catch (Exception)
            {
            }
        }

        public static void writeLog(string message)
        {
            try
            {
                // Used when the caller has already composed the full text, as createUpdateClient
                // and the two-list createUpdateUser do.
                Core.logging.writeLog(" Message: " + message);
            }
            catch (Exception)
            {
            }
        }
        #region Client
        public static List<Client> getClient()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // ToList runs the query inside the try, so database errors are caught here and
                // become an empty list.
                var filt = db.Clients.Where(c => c.Deleted != "Yes").ToList();
                return filt;
            }
            catch (Exception ex)
            {
                writeLog("Method: getClient", ex);
                return new List<Client>();
            }
        }

        public static async Task<Client> getClientByAddress(string address)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Exact match on addressLine1. With several matching clients, the one returned
                // depends on the database because there is no ordering. Gives null when none
                // match, an empty Client on failure, and logs under the label getClient.
                Client list = await db.Clients.Where(c => c.addressLine1 == address).FirstOrDefaultAsync();
                return list;
            }
            catch (Exception ex)
            {
                writeLog("Method: getClient", ex);
                return new Client();
            }
        }

        public static Client getClient(string name)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Compares case-insensitively against first and last name joined by one space.
                    // For example, "AB CD" matches firstname "ab" and lastname "cd", but "AB  CD"
                    // with two spaces does not.
                    Client filt = db.Clients.Where(d => d.firstname.ToUpper() +
                    " " + d.lastname.ToUpper() == name.ToUpper()).First();

                    return filt;
                }
            }
            catch (Exception)
            {
                // A missing client makes First throw, so this returns an empty Client without
                // writing any log entry.
                return new Client();
            }
        }

        public static Client getClientByAccount(string clientId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Gives null when no client has this account number, and an empty Client,
                // unlogged, on failure.
                Client filt = db.Clients.Where(c => c.accountnum == clientId).FirstOrDefault();
                return filt;
            }
            catch (Exception)
            {
                return new Client();
            }
        }

        public static Client getClient(int? clientId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var filt = db.Clients.Where(c => c.ClientId == clientId);

                // First throws when no client has this id. The catch logs the error and returns an
                // empty Client rather than null.
                return filt.First();
            }
            catch (Exception ex)
            {
                writeLog("Method: getClient", ex);
                return new Client();
            }
        }

        public static Client getClientByCard(string accountId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Same account-number lookup as getClientByAccount, but every match is loaded
                    // and the first is taken. No match throws and ends in a logged empty Client
                    // instead of null.
                    var filt = db.Clients.Where(c => c.accountnum == accountId).ToList();

                    return filt.First();
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: getClient", ex);
                return new Client();
            }
        }

        public static List<ClientCategory> getClientCategory()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Only categories whose Deleted value is not "Yes" are returned, materialized
                // inside the try.
                var filt = db.ClientCategories.Where(d => d.Deleted != "Yes").ToList();
                return filt;
            }
            catch (Exception ex)
            {
                writeLog("Method: getClientCategory", ex);
                return new List<ClientCategory>();
            }
        }

        public static ClientCategory getClientCategory(string category)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Exact category-name match. Gives null when missing and an empty ClientCategory
                // on failure.
                ClientCategory filt = db.ClientCategories.Where(s => s.category == category).FirstOrDefault();
                return filt;
            }
            catch (Exception ex)
            {
                writeLog("Method: getClientCategory", ex);
                return new ClientCategory();
            }
        }

        /// <summary>
        /// Returns a list of creditHistory for a client
        /// </summary>
        /// <param name="clientId"></param>
        /// <returns>List<CreditHistory></returns>
        public static List<CreditHistory> getClientCreditHistory(int? clientId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Newest entries come first, by descending creditHistoryId. A failure yields
                    // an empty list with no log entry.
                    var filt = db.CreditHistories.Where(d => d.clientId == clientId).OrderByDescending(s => s.creditHistoryId).ToList();
                    return filt;
                }
            }
            catch (Exception)
            {
                return new List<CreditHistory>();
            }
        }

        public static string createUpdateClient(Client obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // A positive ClientId selects update of the stored row. Any other value adds
                    // obj as a new client.
                    if (obj.ClientId > 0)
                    {
                        // If no stored client has this id, client is null and the next assignment
                        // throws, so the method returns "fail" and inserts nothing.
                        Client client = db.Clients.Where(cl => cl.ClientId == obj.ClientId).FirstOrDefault();
                        // Each field is copied onto the tracked entity so that SaveChanges writes
                        // it. Fields not listed here keep their stored values.
                        client.firstname = obj.firstname;
                        client.lastname = obj.lastname;
                        client.gender = obj.gender;
                        client.trn = obj.trn;
                        client.accountnum = obj.accountnum;
                        client.contact1 = obj.contact1;
                        client.contact2 = obj.contact2;
                        client.fax = obj.fax;
                        client.email = obj.email;
                        client.gctExempt = obj.gctExempt;
                        client.active = obj.active;
                        client.checksAccepted = obj.checksAccepted;
                        client.dateRegistered = obj.dateRegistered;
                        client.terms = obj.terms;
                        client.clientCategory = obj.clientCategory;
                        client.clientNotes = obj.clientNotes;
                        // Null amounts are stored as 0. A client with no credit limit set, for
                        // example, saves creditlimit as 0; the same holds for the next two amounts
                        // and prepaidAmount.
                        client.creditlimit = obj.creditlimit.GetValueOrDefault();
                        client.outstandingAmt = obj.outstandingAmt.GetValueOrDefault();
                        client.availableCredit = obj.availableCredit.GetValueOrDefault();
                        client.contactName1 = obj.contactName1;
                        client.contactName2 = obj.contactName2;
                        client.contactNumber1 = obj.contactNumber1;
                        client.contactNumber2 = obj.contactNumber2;
                        client.prepaidAmount = obj.prepaidAmount.GetValueOrDefault();
                        // Client types are stored upper-case. A null clientType throws here, which
                        // ends in "fail".
                        client.clientType = obj.clientType.ToUpper();
                        client.Deleted = obj.Deleted;
                        client.company = obj.company;
                        client.overrideLimit = obj.overrideLimit;
                        client.EnforcePO = obj.EnforcePO;
                        client.isCardEnabled = obj.isCardEnabled;
                        client.lastTransactionId = obj.lastTransactionId;
                        client.clientImage = obj.clientImage;
                        client.DateOfBirth = obj.DateOfBirth;
                        client.AnniversaryDate = obj.AnniversaryDate;
                        client.BroughtForward = obj.BroughtForward;
                        client.addressCity = obj.addressCity;
                        client.addressCountry = obj.addressCountry;
                        client.addressLine1 = obj.addressLine1;
                        client.addressLine2 = obj.addressLine2;
                        client.addressParishState = obj.addressParishState;
                        client.availableLoyalty = obj.availableLoyalty;
                        client.CompanyId = obj.CompanyId;
                    }
                    else
                    {
                        db.Clients.Add(obj);
                    }
                    // One SaveChanges covers both branches, so the update or insert is written as
                    // a single save.
                    db.SaveChanges();
                    return ("success");
                }
            }
            catch (Exception e)
            {
                // Uses the message-only overload with its own formatting. InnerException?.ToString
                // includes the inner type and stack trace, not only its message.
                writeLog("Method: createUpdateClient Exception: " + e.Message + "Inner " + e.InnerException?.ToString());
                return ("fail");
            }
        }

        public static string createUpdateCreditHistory(CreditHistory obj)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Every call inserts a new history row; an existing row is never updated.
                    db.CreditHistories.Add(obj);
                    db.SaveChanges();
                    return ("success");
                }
            }
            catch (Exception e)
            {
                // Failure returns the exception message itself, unlogged, so callers must treat
                // anything other than "success" as an error.
                return (e.Message);
            }
        }
        #endregion

        public static List<userPayrollYTD> getLastYTD(userPayrollSummary payrollSummary, int year)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // A prior payroll counts if it ends on or after 1 January of year. One running
                // from late December into January is included, while one ending on 31 December of
                // the previous year is not.
                DateTime yearStart = new DateTime(year, 1, 1);
                // Finds the latest start date among this user's other payrolls that began before
                // the given one and reach into the year.
                DateTime? maxDate = db.userPayrollSummaries
                    .Where(u => u.userid == payrollSummary.userid && payrollSummary.dateStart != u.dateStart
                        && u.dateStart < payrollSummary.dateStart && u.dateEnd >= yearStart)
                    .Max(m => m.dateStart);
                // Loads the payroll with that latest start date. When no earlier payroll
                // qualifies, this lookup finds nothing and the method ends in its catch, returning
                // an empty list.
                userPayrollSummary maxPayroll = db.userPayrollSummaries
                    .Where(u => u.userid == payrollSummary.userid && maxDate == u.dateStart)
                    .FirstOrDefault();
                // The year-to-date rows of that earlier payroll are returned as the running totals
                // to build on.
                List<userPayrollYTD> ytd = db.userPayrollYTDs.Where(u => u.PayrollId == maxPayroll.id).ToList();
                return ytd;
            }
            catch (Exception)
            {
                return new List<userPayrollYTD>();
            }
        }

        #region User
        public static List<UserPayrollTask> getUserPayrollTask(List<int> ids)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Contains becomes an IN list on UserPayrollId, so an empty ids list returns no
                // tasks. Failure returns an empty list without logging.
                List<UserPayrollTask> filt = db.UserPayrollTasks.Where(d => ids.Contains((int)d.UserPayrollId)).ToList();
                return filt;
            }
            catch (Exception)
            {
                return new List<UserPayrollTask>();
            }
        }

        public static string createUpdateUser(user obj)
        {
            using (var db = new SelsanexDb(getConnection()))
            {
                try
                {
                    // A positive userId updates the stored user; otherwise obj is inserted as a
                    // new user.
                    if (obj.userId > 0)
                    {
                        //Need to update
                        var storedUser = db.users.Where(u => u.userId == obj.userId).FirstOrDefault();

                        // When no user has this id, the method returns "success" without saving
                        // anything.
                        if (storedUser == null)
                            return "success";

                        storedUser.username = obj.username;
                        storedUser.firstname = obj.firstname;
                        storedUser.lastname = obj.lastname;
                        storedUser.password = obj.password;
                        storedUser.lastLoginDate = obj.lastLoginDate;
                        storedUser.Deleted = obj.Deleted;
                        storedUser.dateHired = obj.dateHired;
                        storedUser.imageId = obj.imageId;
                        storedUser.userImage = obj.userImage;
                        storedUser.isAuthorized = obj.isAuthorized;
                        storedUser.swipeID = obj.swipeID;
                        storedUser.DepartmentId = obj.DepartmentId;
                        storedUser.Department = obj.Department;
                        storedUser.trnActual = obj.trnActual;
                        storedUser.nisNumber = obj.nisNumber;
                        storedUser.isLoggedIn = obj.isLoggedIn;
                        storedUser.isLocked = obj.isLocked;
                        storedUser.lastLoggedInPC = obj.lastLoggedInPC;
                        storedUser.LoanTotal = obj.LoanTotal;
                        storedUser.Balance = obj.Balance;
                        storedUser.Installment = obj.Installment;
                        storedUser.LoanDate = obj.LoanDate;
                        storedUser.TotalPayment = obj.TotalPayment;
                        storedUser.EmailAddress = obj.EmailAddress;
                        storedUser.bankName = obj.bankName;
                        storedUser.bankAccountName = obj.bankAccountName;
                        storedUser.bankAccountNumber = obj.bankAccountNumber;
                        storedUser.AccountType = obj.AccountType;
                        storedUser.CheckDigit = obj.CheckDigit;
                    }
                    else
                    {
                        // Every user is loaded only to find the highest userId; the next number is
                        // that plus one, or 1 when the table is empty.
                        List<user> list = db.users.ToList();
                        int increment = 0;
                        if (list.Count() > 0)
                            increment = list.Max(s => s.userId) + 1;
                        else
                            increment = 1;

                        // Builds trn as "USER" plus the number padded to four digits: 7 gives
                        // "USER0007", 42 gives "USER0042", 1234 gives "USER1234", and 12345 stays
                        // unpadded as "USER12345".
                        obj.trn = "USER" + (increment < 10 ? "000" + increment.ToString() :
                            increment < 100 ? "00" + increment.ToString() :
                            increment < 1000 ? "0" + increment.ToString() : increment.ToString());
                        db.users.Add(obj);
                    }

                    db.SaveChanges();
                    // This check runs after SaveChanges so the role row uses obj.userId as saved.
                    // The UserRole overload saves in its own context, and its result is ignored,
                    // so this method still returns "success".
                    if (obj.username == "selsanex")
                    {
                        UserRole role = new UserRole { role = "SysAd", userId = obj.userId, Deleted = "No" };
                        createUpdateUser(role);
                    }
                    return "success";
                }
                catch (Exception e)
                {
                    writeLog("Method: createUpdateUser", e);
                    return "fail";
                }
            }
        }

        public static string createUpdateUser(user obj, List<string> roles)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // First throws if the user is missing, which returns "Error occurred". Only
                    // this smaller set of fields is copied, including trn.
                    var storedUser = db.users.Where(u => u.userId == obj.userId).First();
                    storedUser.firstname = obj.firstname;
                    storedUser.lastname = obj.lastname;
                    storedUser.username = obj.username;
                    storedUser.trn = obj.trn;
                    storedUser.lastLoginDate = obj.lastLoginDate;
                    storedUser.password = obj.password;
                    storedUser.Deleted = obj.Deleted;
                    storedUser.isAuthorized = obj.isAuthorized;
                    storedUser.swipeID = obj.swipeID;

                    // The existing role names are read once, before any new role is added. A role
                    // named twice in roles that is not yet stored is therefore added twice.
                    var uRole = getUserRole(Convert.ToInt32(obj.userId));
                    bool isExists = false;
                    foreach (string r in roles)
                    {
                        foreach (string o in uRole)
                        {
                            // isExists ends true only when the requested role matches one already
                            // held, so only new roles are added. Stored roles missing from the
                            // list are kept, not removed.
                            if (r == o)
                            {
                                isExists = true;
                                break;
                            }
                            else
                            {
                                isExists = false;
                            }
                        }
                        if (!isExists)
                        {
                            db.UserRoles.Add(new UserRole { userId = storedUser.userId, role = r });
                        }
                    }

                    db.SaveChanges();
                    // This overload reports "Success" with a capital S, unlike the lower-case
                    // "success" of the other overloads, which matters to callers comparing
                    // strings.
                    return "Success";
                }
            }
            catch (Exception ex)
            {
                writeLog("Method: createUpdateUser Exception: " + ex.Message + " Inner" + ex.InnerException?.ToString());
                return "Error occurred";
            }
        }

        public static string createUpdateUser(UserRole obj)
        {
            SelsanexDb db = new SelsanexDb(getConnection());
            try
            {
                // Role rows are keyed here by the pair of role name and userId. A matching row is
                // updated, which in effect changes only Deleted; otherwise obj is added.
                List<UserRole> list = db.UserRoles.Where(r => r.role == obj.role && r.userId == obj.userId).ToList();
                if (list.Count > 0)
                {
                    var uRole = list.First();
                    uRole.role = obj.role;
                    uRole.userId = obj.userId;
                    uRole.Deleted = obj.Deleted;
                }
                else
                {
                    db.UserRoles.Add(obj);
                }

                db.SaveChanges();
                return "success";
            }
            catch (Exception e)
            {
                writeLog("createUpdateUser(role)", e.Message.ToString(), e.InnerException?.ToString());
                return "fail";
            }
        }

        public static async Task<user> getUser(string username, string password)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Requires an exact username and password match on a user not marked deleted.
                    // Gives null when none match and an empty user on failure.
                    user us = await db.users.FirstOrDefaultAsync(u => u.username == username &&
                   u.password == password && u.Deleted != "Yes");
                    return us;
                }
            }
            catch (Exception ex)
            {
                writeLog("getUser(username, password)", ex.Message, ex.InnerException?.ToString());
                return new user();
            }
        }

        public static async Task<List<user>> getUser(List<int?> ids)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Contains becomes an IN list, so an empty ids list returns an empty list.
                    List<user> us = await db.users.Where(u => ids.Contains(u.userId)).ToListAsync();
                    return us;
                }
            }
            catch (Exception ex)
            {
                writeLog("getUser(list id)", ex.Message.ToString(), ex.InnerException?.ToString());
                return new List<user>();
            }
        }

        public static async Task<user> getUser(int companyId, string username)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // Looks up the username within one company only, so the same username can
                    // exist in other companies. Errors are logged under the label of the password
                    // overload.
                    user us = await db.users.FirstOrDefaultAsync(u => u.username == username &&
                   u.CompanyId == companyId && u.Deleted != "Yes");
                    return us;
                }
            }
            catch (Exception ex)
            {
                writeLog("getUser(username, password)", ex.Message, ex.InnerException?.ToString());
                return new user();
            }
        }

        public static async Task<List<string>> getInvalidUser(int? CompanyId, List<string> userIds)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection()))
                {
                    // All usernames in the company are loaded, including deleted users, because
                    // there is no Deleted filter here.
                    List<string> valid = await db.users.Where(s => s.CompanyId == CompanyId).Select(s => s.username).ToListAsync();
                    // Returns the requested names not found, in input order with duplicates kept,
                    // using case-sensitive comparison. For example, company names {a, b} and input
                    // [b, c, c] give [c, c].
                    List<string> InvalidIds = userIds.Where(s => !valid.Contains(s)).ToList();
                    return InvalidIds;
                }
            }
            catch (Exception ex)
            {
                writeLog("getInvalidUser", ex.Message, ex.InnerException?.ToString());
                return new List<string>();
            }
        }
        #endregion


    }
}
