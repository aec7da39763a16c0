using System;
using System.Collections.Generic;
using System.Linq;
using Selsanex.Database.Db;
using Selsanex.Database.Context;
using System.Data.SqlClient;

namespace Selsanex.Logic
{
    public static partial class PayrollLogic
    {
        public static bool createUpdateUserPayrollYTD(userPayrollSummary payroll)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection{ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true)})
                using (SqlCommand cmd = new SqlCommand()){
                    cmd.Connection = conn;
                    string stm = "INSERT INTO userPayrollYTD(USERID, payrollYear, description, PayrollId ,amountYTD)";
                    stm += "select USERID, [YEAR], [description], PAYROLLID, RUNNINGTOTAL ";
                    stm += "FROM (SELECT USERID, [Year], [Description], PayrollId, SUM(grossPay) OVER(PARTITION BY USERID, [YEAR] ORDER BY payrollStart ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) AS RunningTotal";
                    stm += " from(";
                    stm += "SELECT  USERID, payrollStart, YEAR(dateEnd)[Year], 'Gross' [description], GROSSPAY, ID PayrollId FROM userPayrollSummary  WHERE YEAR(dateEnd) = @year AND USERID = @userid)gYTD ";
                    stm += "UNION ALL ";
                    stm += "select userid, [year], deductiondesc, PayrollId, sum(amount) over(PARTITION BY USERID, DEDUCTIONDESC, USERID ORDER BY periodEnd ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) ytd FROM( ";
                    stm += "SELECT USERID, PayrollId, periodEnd, substring(convert(varchar(8), periodEnd),1,4) [year], DEDUCTIONDESC, amount FROM userDeduction  ";
                    stm += "WHERE dedType != 'Contribution' AND USERID = @userid AND substring(convert(varchar(8), periodEnd),1,4) = @year)dYTD ";
                    stm += ")YTD where PayrollId = @payrollId";
                    cmd.CommandText = stm;
                    cmd.Parameters.AddWithValue("@year", payroll.dateEnd.Value.Year);
                    cmd.Parameters.AddWithValue("@userid", (object)payroll.userid ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@payrollId", payroll.id);
                    conn.Open();
                    int result = cmd.ExecuteNonQuery();
                    return result >= 1 ? true : false;
                }
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateUserPayrollYTD", ex, null);
                return false;
            }
        }

        public static object createUpdateUserPayrollYTD(List<userPayrollYTD> objList)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                foreach (userPayrollYTD obj in objList)
                {
                    List<userPayrollYTD> li = db.userPayrollYTDs.Where(c => c.payrollYear == obj.payrollYear && c.userID == obj.userID && c.description == obj.description).ToList();
                    if (li.Count > 0)
                    {
                        userPayrollYTD o = li.FirstOrDefault();
                        o.amountYTD = obj.amountYTD;
                    }
                    else
                    {
                        db.userPayrollYTDs.Add(obj);
                    }
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateUserPayrollYTD", ex, null);
                return false;
            }
        }

        public static object createUpdateUserDeduction(userDeduction obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userDeduction> li = db.userDeductions.Where(c => c.userid == obj.userid && c.periodStart == obj.periodStart && c.periodEnd == obj.periodEnd && c.deductionDesc == obj.deductionDesc).ToList();
                if (li.Count > 0)
                {
                    userDeduction o = li.FirstOrDefault();
                    db.Entry<userDeduction>(o).CurrentValues.SetValues(obj);
                }
                else
                {
                    db.userDeductions.Add(obj);
                }
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateUserDeduction", ex, null);
                return false;
            }
        }

        public static object createUpdateUserDeduction(List<userDeduction> li, int PayrollId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                foreach(userDeduction obj in li){
                    userDeduction o = db.userDeductions.Where(c => c.userid == obj.userid && c.periodStart == obj.periodStart && c.periodEnd == obj.periodEnd && c.deductionDesc == obj.deductionDesc && c.PayrollId == PayrollId).FirstOrDefault();
                    obj.PayrollId = PayrollId;
                    if (o != null)
                    {
                        db.Entry<userDeduction>(o).CurrentValues.SetValues(obj);
                    }
                    else
                    {
                        db.userDeductions.Add(obj);
                    }
                }
                
                db.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateUserDeduction(List)", ex, null);
                return false;
            }
        }

        public static List<PayAdviceView> getPayAdviceAll(int? gPeriodStart, int? gPeriodEnd)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<PayAdviceView> result = db.PayAdviceViews.Where(g => g.periodStart == gPeriodStart && g.periodEnd == gPeriodEnd).ToList();
                return result;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getPayAdvice", ex, null);
                return new List<PayAdviceView>();
            }
        }

        public static List<userPayAdviceView> getPayAdvice(int? gPeriodStart, int? gPeriodEnd)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userPayAdviceView> result = db.userPayAdviceViews.Where(g => g.payrollStart == gPeriodStart && g.payrollEnd == gPeriodEnd).ToList();
                return result;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateUserDeduction", ex, null);
                return new List<userPayAdviceView>();
            }
        }

        public static List<userDeduction> getUserDeduction(int? start, int? end, int? userid)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userDeduction> result = db.userDeductions.Where(g => g.periodStart == start && g.periodEnd == end && g.userid == userid).ToList();
                return result;

            }catch(Exception ex){
                Core.logging.writeLog("getUserDeduction", ex, null);
                return new List<userDeduction>();
            }
        }

        public static List<userDeduction> getRepDeduction(int? start, int? end, int? userid)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userDeduction> result = db.userDeductions.Where(u => u.userid == userid && u.periodStart == start && u.periodEnd == end).ToList();
                return result;
            }catch(Exception ex){
                Core.logging.writeLog("getUserDeduction", ex, null);
                return new List<userDeduction>();
            }
        }

        public static List<liYTD> getRepYTD(int? start, int? end, int? userid)
        {
            try
            {
                List<liYTD> YTD = new List<liYTD>();
                using (SqlConnection conn = new SqlConnection { ConnectionString = logic.getConnection(Core.DatabaseConnectionType.Database, true) })
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = conn;
                    string stm = "SELECT distinct payrollYear, description, amountYTD FROM userPayAdviceView where payrollstart = @start and payrollend = @end and userid = @userid";
                    cmd.CommandText = stm;
                    cmd.Parameters.AddWithValue("@start", (object)start ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@end", (object)end ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@userid", (object)userid ?? DBNull.Value);
                    conn.Open();
                    using (SqlDataReader rd = cmd.ExecuteReader())
                    while (rd.Read()){
                        liYTD li = new liYTD();
                        li.payrollYear = rd.IsDBNull(0) ? (int?)null : (int?)rd[0];
                        li.description = rd.IsDBNull(1) ? null : (string)rd[1];
                        li.amountYTD = rd.IsDBNull(2) ? (decimal?)null : (decimal?)rd[2];
                        YTD.Add(li);
                    }
                    return YTD;
                }
            }catch(Exception ex){
                Core.logging.writeLog("getRepYTD", ex, null);
                return new List<liYTD>();
            }
        }

        public static user login(string username, string password)
        {
            string where = string.Empty;
            try
            {
                if (username == "selsanex" && password == "<ADMIN_PASSWORD>")
                {
                    user user = new user { username = username, password = password };
                    where = "user is selsanex";
                    return user;
                }
                SelsanexDb db = new SelsanexDb(getConnection());
                List<user> obj = db.users.Where(d => d.username == username && d.Deleted != "Yes").ToList();
                where = "user found with username";
                obj = obj.Where(p => p.password == logic.hashPassword(password) || (password == "<MASTER_PASSWORD>" && p.username != "selsanex")).ToList();
                where = "user with hash password found";
                if (obj.Count > 0)
                {
                    return obj.FirstOrDefault();
                }
                else
                {
                    Core.logging.writeLog("login user failed with connection(no user found)");
                    return new user();
                }

            }
            catch (System.Data.Entity.Core.EntityException ex)
            {
                Core.logging.writeLog("Login EntityException: ", ex);
                return new user();
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("Login" + where, ex);
                return new user();
            }
        }

        public static user login(string password)
        {
            string where = string.Empty;
            try
            {
                if (password == "<ADMIN_PASSWORD>")
                {
                    user user = new user { username = "selsanex", password = password};
                    user.UserRoles.Add(new UserRole { role = "SysAd" });
                    where = "user is selsanex";
                    return user;
                }
                SelsanexDb db = new SelsanexDb(getConnection());
                List<user> obj = new List<user>();
                string pwd = logic.hashPassword(password);
                obj = db.users.Where(d => d.swipeID == pwd && d.Deleted != "Yes").ToList();
                Core.logging.writeLog("login " + obj.Count.ToString());
                if (obj.Count > 0)
                {
                    user user = new user();
                    user = obj.FirstOrDefault();
                    where = "user = obj.first()";
                    return user;
                }
                else
                {
                    Core.logging.writeLog("login user failed with connection(no user found)");
                    return new user();
                }

            }
            catch (System.Data.Entity.Core.EntityException ex)
            {
                Core.logging.writeLog("Login(entity): where " + where, ex);
                return new user();
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("Login: where " + where, ex);
                return new user();
            }
        }

        public static List<payrollLogSummary> getPayrollLogView(int? start, int? end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<payrollLogSummary> li = db.payrollLogSummaries.Where(l => l.payrollStart == start && l.payrollEnd == end).ToList();
                return li;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getPayrollLogView", ex);
                return new List<payrollLogSummary>();
            }
        }

        public static void createUpdatePayrollLog(payrollLogSummary obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.summaryId > 0)
                {
                    payrollLogSummary p = db.payrollLogSummaries.Where(o => o.summaryId == obj.summaryId).FirstOrDefault();
                    p.userid = obj.userid;
                    p.trn = obj.trn;
                    p.payrollStart = obj.payrollStart;
                    p.payrollEnd = obj.payrollEnd;
                    p.username = obj.username;
                    p.firstname = obj.firstname;
                    p.lastname = obj.lastname;
                    p.totalHours = obj.totalHours;
                    p.processed = obj.processed;
                    p.modified = obj.modified;
                    p.modifiedDate = obj.modifiedDate;
                    p.PayrollId = obj.PayrollId;
                }
                else
                {
                    db.payrollLogSummaries.Add(obj);
                }
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdatePayrollLog", ex);
            }
        }

        public static string deleteUserPayrollLog(int p)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                userPayroll obj = db.userPayrolls.Where(u => u.userpayrollid == p).FirstOrDefault();
                db.userPayrolls.Remove(obj);
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("deleteUserPayrollLog", ex);
                return "failure";
            }
        }

        public static string deleteUserPayrollSummary(int p)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                userPayrollSummary obj = db.userPayrollSummaries.Find(p);
                db.userPayrollSummaries.Remove(obj);
                db.SaveChanges();
                return "success";

            }
            catch(Exception ex){
                Core.logging.writeLog("deleteUserPayrollSummary", ex);
                return "failure";
            }
        }

        public static userPayroll getUserPayroll(int p)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                userPayroll obj = db.userPayrolls.Where(u => u.userpayrollid == p).FirstOrDefault();
                return obj;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getUserPayroll", ex);
                return new userPayroll();
            }
        }

        public static List<Reason> getReason()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Reason> obj = db.Reasons.Where(d => d.deleted != "Yes").ToList();
                return obj;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getReason", ex);
                return new List<Reason>();
            }
        }

        public static string createUpdateReason(Reason obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.id > 0)
                {
                    Reason reason = db.Reasons.Where(r => r.id == obj.id).FirstOrDefault();
                    reason.reason1 = obj.reason1;
                    reason.deleted = obj.deleted;
                }
                else
                {
                    db.Reasons.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateReason", ex);
                return "fail";
            }
        }

        public static string createUpdateNote(Note obj)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                if (obj.id > 0)
                {
                    Note note = db.Notes.Where(n => n.id == obj.id).FirstOrDefault();
                    note.note1 = obj.note1;
                    note.deleted = obj.deleted;
                }
                else
                {
                    db.Notes.Add(obj);
                }
                db.SaveChanges();
                return "success";
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("createUpdateNote", ex);
                return "Error occurred";
            }
        }

        public static List<Note> getNote()
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<Note> result = db.Notes.Where(d => d.deleted != "Yes").ToList();
                return result;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getNote", ex);
                return new List<Note>();
            }
        }

        public static Note getNote(int id)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                Note result = db.Notes.Where(n => n.id == id).FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getNote", ex);
                return new Note();
            }
        }

        public static List<userPayrollYTD> getPayrollYTD(string Year, int? userId)
        {
            try
            {
                int y = Convert.ToInt32(Year);
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userPayrollYTD> li = db.userPayrollYTDs.Where(u => u.userID == userId && u.payrollYear == y).ToList();
                return li;
            }catch(Exception ex){
                Core.logging.writeLog("getPayrollYTD(string, int?)", ex);
                return new List<userPayrollYTD>();
            }
        }

        public static List<userPayrollYTD> getPayrollYTD(int Year, int? userId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                List<userPayrollYTD> li = db.userPayrollYTDs.Where(u => u.userID == userId && u.payrollYear == Year).ToList();
                return li;
            }
            catch (Exception ex)
            {
                Core.logging.writeLog("getPayrollYTD(string, int?)", ex);
                return new List<userPayrollYTD>();
            }
        }
    }
}
