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
    }
}
