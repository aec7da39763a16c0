using Selsanex.Core;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.Logic
{
    /// <summary>
    /// Members 004 calls on logic: moved here from 001's CloudPayroll logic (which forwards to them),
    /// and the payment log writes.
    /// </summary>
    public static partial class logic
    {
        public static List<ExchangeRate> getRate()
        {
            try
            {
                var ctx = new SelsanexDb(getConnection(DatabaseConnectionType.Sale));
                var fx = ctx.ExchangeRates.Where(d => d.dateChanged.Value.Year >= DateTime.Now.Year - 1).OrderByDescending(s => s.dateCode).OrderByDescending(s=>s.dateChanged).ToList();

                var curr = fx.Select(s => s.currency).Distinct().ToList();

                var res = fx.Where(s => curr.Contains(s.currency)).ToList();

                return res;

            }
            catch (Exception ex)
            {
                logging.writeLog("getRate", ex);
                return new List<ExchangeRate>();
            }
        }

        public static Category getCategory(string category)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                // Matches on the category1 column, and the first match wins if names repeat.
                var gCategory = gDB.Categories.Where(c => c.category1 == category).FirstOrDefault();
                return gCategory;


            }
            catch (Exception e)
            {

                logging.writeLog("Method: getCategory Exception: " + e.Message + " Inner " + e.InnerException);
                return new Category();
            }
        }

        public static List<ClientTransactionView> getClientTransactionView(DateTime? start, DateTime? end, int clientId)
        {
            try
            {
                using (var db = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    var transactions = (from c in db.ClientTransactionViews
                                        where c.transactionType == "Charged Bill" && c.ClientId == clientId &&
                                        (c.transactionDate >= start && c.transactionDate <= end)
                                        select c).ToList();
                    return transactions;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("Method: getClientTransaction Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new List<ClientTransactionView>();
            }
        }

        public static ProductModifierView getProductModifierView(int modifierId, int productId)
        {
            try
            {
                var db = new SelsanexDb(getConnection(DatabaseConnectionType.Inventory));
                {
                    // No match returns null, but a failure returns a new empty view.
                    var modifierProds = (from p in db.ProductModifierViews
                                         where p.modifierId == modifierId && p.productId == productId
                                         select p).FirstOrDefault();
                    return modifierProds;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("Method: getProductModifierView Exception: " + ex.Message + " Inner " + ex.InnerException);
                return new ProductModifierView();
            }
        }

        /// <summary>
        /// Adds the payment log row, or updates the stored row with the same Id.
        /// </summary>
        public static string createUpdatePaymentLog(PaymentLog obj)
        {
            return createUpdatePaymentLog(new List<PaymentLog> { obj });
        }

        public static string createUpdatePaymentLog(List<PaymentLog> list)
        {
            try
            {
                using (SelsanexDb _context = new SelsanexDb(getConnection(DatabaseConnectionType.Sale)))
                {
                    foreach (PaymentLog obj in list)
                    {
                        PaymentLog pl = _context.PaymentLogs.Where(p => p.Id == obj.Id).FirstOrDefault();

                        if (pl != null)
                            _context.Entry(pl).CurrentValues.SetValues(obj);
                        else
                            _context.PaymentLogs.Add(obj);
                    }
                    _context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception e)
            {
                logging.writeLog("createUpdatePaymentLog", e);
                return "fail";
            }
        }

        public static List<payrollPayment> getPayrollPayment(int? companyId)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll));
                var result = gDB.payrollPayments.Where(d => d.CompanyId == companyId).ToList();
                return result;
                
            }
            catch (Exception e)
            {

                logging.writeLog("Method: getPayrollPayment Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<payrollPayment>();
            }
        }

        public static void createUpdateThreshold(payrollThreshold obj, Company gCompany)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll)))
                {
                    // The company is assigned only on insert. Existing thresholds keep their
                    // CompanyId, and gCompany is not read on that path.
                    if (obj.ID > 0)
                    {
                        var c = gDB.payrollThresholds.Where(s => s.ID == obj.ID).FirstOrDefault();
                        c.Year = obj.Year;
                        c.Period = obj.Period;
                        c.Amount = obj.Amount;
                        c.DaysInPayroll = obj.DaysInPayroll;
                        c.CalculatedBy = obj.CalculatedBy;
                        c.excludeWeekends = obj.excludeWeekends;

                    }
                    else
                    {
                        obj.CompanyId = gCompany.CompanyId;
                        gDB.payrollThresholds.Add(obj);

                    }
                    gDB.SaveChanges();
                }
            }
            catch (Exception e)
            {

                logging.writeLog("Method: createUpdateThreshold Exception: " + e.Message + " Inner " + e.InnerException);
            }
        }

        public static List<payrollThreshold> getPayrollThreshold(Company gCompany, int year)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection(DatabaseConnectionType.Payroll));
                var c = gDB.payrollThresholds.Where(s => s.Year == year && s.CompanyId == gCompany.CompanyId).ToList();
                // PeriodPaidBy is filled in memory for display and this context is never saved.
                // Period "A" with CalculatedBy "B" gives "A(B)".
                c.ForEach(p => p.PeriodPaidBy = p.Period + "(" + p.CalculatedBy + ")");
                return c;

            }
            catch (Exception e)
            {

                logging.writeLog("Method: getPayrollThreshold Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<payrollThreshold>();
            }
        }

        public static decimal? getWeeklyOvertime(int? userid, DateTime start, DateTime end, int weekStart)
        {
            decimal? result; //user, overtime
            try
            {
                decimal dec = new decimal();
                result = dec;
                SelsanexDb db = new SelsanexDb(getConnection(DatabaseConnectionType.Database));
                using (var command = db.Database.Connection.CreateCommand())
                {

                    //Set first week start
                    string st = "SET DATEFIRST " + weekStart + " select userid, sum(coalesce(week_overtime,0)) overtime from (select userid, datepart(week, clockintime) work_week, sum(TotalHours) week_hours, case when sum(TotalHours)-40 < 0 then 0 else sum(TotalHours) - 40 end week_overtime from userpayroll where dateid between '" + start.ToString("d-MMM-yyyy") + "' and '" + end.ToString("d-MMM-yyyy") + "'and userid =" + userid + " group by userid, datepart(week, clockintime)) d group by userid";

                    command.CommandText = st;
                    db.Database.Connection.Open();

                    var reader = command.ExecuteReader();
                    // Grouping by userid for a single user yields at most one row. With no payroll
                    // rows the result stays 0, not null.
                    while (reader.Read())
                    {
                        result = (decimal)reader[1];
                    }
                    return result;

                }
            }
            catch (Exception ex)
            {
                logging.writeLog("getWeeklyOvertime", ex);
                decimal dec = new decimal();
                return dec;
            }
        }
    }
}
