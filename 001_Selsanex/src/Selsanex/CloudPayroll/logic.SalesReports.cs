/*
 * Static helpers in a partial class that read and update sales, stock, purchase-order, commission
 * and payroll data. Each method opens its own SelsanexDb from getConnection() and runs either one
 * LINQ query or a hand-built SQL command read by column position. Most methods catch every
 * exception, log it through writeLog and return an empty list, zero or a blank object, so a caller
 * cannot tell a failure apart from "no data". The methods share no state with each other apart
 * from the connection settings.
 */
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {

        #region Returns

        /// <summary>
        /// Returns the delivery rows whose transactionId equals p. It returns an empty list when
        /// nothing matches and also when the query throws, and only the second case is logged.
        /// </summary>
        public static List<ProductSaleDelivery> getProductDelivery(int p)
        {
            try
            {
                List<ProductSaleDelivery> itemsList = new List<ProductSaleDelivery>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    itemsList = db.ProductSaleDeliveries.Where(s => s.transactionId == p).ToList();
                  
                }

                return itemsList;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getProductDelivery Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<ProductSaleDelivery>();
            }
        }

        /// <summary>
        /// Filters on orderdate between minDate and maxDate inclusive and on cashier membership,
        /// which becomes an SQL IN over the list. Unlike the two-date overload, maxDate is not
        /// pushed forward a day, so rows later in the day than maxDate's own time are left out. A
        /// null bound or an empty cashier list matches no rows.
        /// </summary>
        public static List<TransCloseOutView> getCloseOutReport(DateTime? minDate, DateTime? maxDate, List<string> cashier)
        {
            try
            {
                List<TransCloseOutView> records = new List<TransCloseOutView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    records = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate <= maxDate && cashier.Contains(s.cashier)).ToList();
                   
                }

                return records;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCloseOutReport Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<TransCloseOutView>();
            }
        }

        /// <summary>
        /// Uses exact equality on transactionDate, so a date carrying a time part only matches rows
        /// stored with that identical value.
        /// </summary>
        public static List<TransCloseOutView> getCloseOutReport(DateTime? date)
        {
            try
            {
                List<TransCloseOutView> records = new List<TransCloseOutView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    records = db.TransCloseOutViews.Where(s => s.transactionDate==date).ToList();
                   
                }

                return records;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCloseOutReport Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<TransCloseOutView>();
            }
        }
        public static List<TransCloseOutView> getCloseOutReport(DateTime? minDate, DateTime? maxDate)
        {
            try
            {
                List<TransCloseOutView> records = new List<TransCloseOutView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // Moves the upper bound forward one day so that rows timed during the final
                    // day still pass the <= test. For example, an end of day D at midnight becomes
                    // D+1 at midnight. A null maxDate makes .Value throw, and the catch then logs
                    // and returns an empty list.
                    maxDate = maxDate.Value.AddDays(1);
                    records = db.TransCloseOutViews.Where(s => s.orderdate >= minDate && s.orderdate <= maxDate).ToList();
                   
                }

                return records;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCloseOutReport Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<TransCloseOutView>();
            }
        }

        /// <summary>
        /// The Contains call is translated to SQL IN over the ids. An empty list returns no rows.
        /// </summary>
        public static List<TransCloseOutView> getCloseOutReport(List<int> ids)
        {
            try
            {
                List<TransCloseOutView> records = new List<TransCloseOutView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    records = db.TransCloseOutViews.Where(s =>ids.Contains( s.transactionid)).ToList();
                   
                }

                return records;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCloseOutReport(list int) Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<TransCloseOutView>();
            }
        }


        /// <summary>
        /// Joins the ids with commas into an IN list inside raw SQL, so [4,9] gives "in (4,9)". An
        /// empty list produces "in ()", and the result then depends on how runScript reports the
        /// failed statement.
        /// </summary>
        public static bool ZeroItemQuantity(List<int> ids) {

            string query=$"Update product set quantity = 0 where productid in ({string.Join(",",ids)})";
            return runScript(query, false);
        }

        #endregion

        #region Method 
        /// <summary>
        /// Copies the login-state fields from the given user onto the stored row with the same
        /// userId. If no row matches, nothing is saved. A null lastLoginDate is replaced with the
        /// current local time. Any exception is swallowed without logging.
        /// </summary>
        public static void logInOutUser(user user)
        {

            try
            {
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    user us = db.users.Where(s => s.userId == user.userId).FirstOrDefault();
                    if (us == null) return;
                    us.lastLoginDate = user.lastLoginDate == null ? DateTime.Now : user.lastLoginDate;
                    us.isLoggedIn = user.isLoggedIn;
                    us.lastLoggedInPC = user.lastLoggedInPC;
                    us.isLocked = user.isLocked;
                    db.SaveChanges();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Replaces a supplier's whole template. The supplier is taken from the first item, and all
        /// stored rows for it are removed before every given item is added. Removals and inserts
        /// are committed together by the single SaveChanges call. An empty list yields a null
        /// supplierId, so no row is removed.
        /// </summary>
        public static bool createUpdatePurchaseOrderTemplate(List<PurchaseOrderTemplate> poTemplate)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                {
                    int? supplierId = poTemplate.Select(p => p.supplierId).FirstOrDefault();
                    //get row for the supplier
                    var po = db.PurchaseOrderTemplates.Where(s => s.supplierId == supplierId);
                    // po is a query object rather than a result, so this test always passes. The
                    // Count query is what decides whether removal runs.
                    if (po != null)
                    {
                        if (db.PurchaseOrderTemplates.Count(s => s.supplierId == supplierId) > 0)
                        {
                            po.ToList().ForEach(o => db.PurchaseOrderTemplates.Remove(o));
                        }
                    }

                    //Add new record
                    poTemplate.ForEach(n => db.PurchaseOrderTemplates.Add(n));

                }

                //Save Changes 
                db.SaveChanges();
                // True is returned only after SaveChanges has committed both the deletions and the
                // insertions.
                return true;
            }
            catch (Exception ex)
            {
                writeLog($"Method: createUpdatePurchaseOrderTemplate Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return false;
            }

        }

        public static List<PurchaseOrderTemplate> getPOTemplate(int supplierId)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Returns the rows stored for the supplier, which are the same rows
                // createUpdatePurchaseOrderTemplate replaces.
                var po = db.PurchaseOrderTemplates.Where(s => s.supplierId == supplierId).ToList();
                return po;
            }
            catch (Exception)
            {

                return new List<PurchaseOrderTemplate>();
            }

        }

        public static List<Product> getUnsoldProducts()
        {
            try
            {
                List<ProductSaleView> sales = new List<ProductSaleView>();
                List<ProductSaleView> result = new List<ProductSaleView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                {
                    // The cutoff is 60 days before the current local time.
                    DateTime date = DateTime.Now.AddDays(-60); 
                    // Keeps products that have no sale transaction dated on or after the cutoff.
                    // Products that have never been sold are included as well.
                    var records = db.Products.Where(s => s.ProductSaleTransactions.Any(ps => ps.Transaction.orderDate >= date) == false).ToList();
                    return records;
                }
            }
            catch (Exception ex)
            {
                writeLog($"Method: getUnsoldProducts Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<Product>();
            }
        }

        public static void deleteProductIngredient(ProductIngredient item)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // If no row has this Id, record is null and Remove throws. That exception lands in
                // the catch and is only logged.
                var record = db.ProductIngredients.Where(s => s.Id == item.Id).FirstOrDefault();
                db.ProductIngredients.Remove(record);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                writeLog($"Method: deleteProductIngredient Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
            }

        }

        public static List<ProductActivityView> getProductActivity(int productId, DateTime? start = null, DateTime? end = null)
        {
            try
            {
                List<ProductActivityView> activities = new List<ProductActivityView>();
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                using (var command = db.Database.Connection.CreateCommand())
                {

                    // Unions four sources into one set of nine columns: stock counts, transfers,
                    // purchases and sales, with sales limited to the Bill and Charged Bill types.
                    // Sale quantities are negated so that stock leaving shows as negative.
                    // otherInfo holds the shelf quantity for purchases and the quantity-before for
                    // sales. Because the appended WHERE filters the outer select before ROW_NUMBER
                    // is evaluated, rownumber counts only the rows that survive the date filter,
                    // in date order.
                    string query = $"select ROW_NUMBER () OVER (ORDER BY activitydate) AS rownumber, ac.productId, ac.activityId, ac.activity, ac.activityDate, ac.itemDescription, ac.[user], ac.[value], ac.otherInfo  from ( select 'Stock Count' activity,sc.stockCountId activityId, sc.dateCompleted activityDate, productId, description itemDescription, [counter] [user], cast(shelfUserCount +ISNULL(warehouseUserCount, 0) + ISNULL(backroomUserCount,0) as nvarchar(max)) value, null otherInfo from UserStockCount sc where  productid = {productId} union all select 'Transfer' activity, ut.transferId, dateTransferred, productId,description, transferredBy[user], cast(quantityTransferred as nvarchar(max)), null from UserTransferView ut where  productid = {productId} union all select 'Purchase '+po.ItemStatus activity, po.purchaseOrderId, po.poDateNow activityDate, po.productId, po.description, supplierName, cast(po.receivedQty as nvarchar(max)), cast(po.shelfQty as nvarchar(max)) from ProductPurchaseView po where  productid = {productId} union all select 'Sale '+transactionType+' '+transactionStatus activity, sa.transactionId activityid, sa.orderDate activitydate, sa.productid, sa.description itemdescription, sa.username[user], cast(sa.quantityTendered*-1 as nvarchar(max)) value, cast(quantityBefore as nvarchar(max)) otherInfo from ProductSaleView sa where  productid = {productId} and sa.transactionType in ('Bill', 'Charged Bill'))ac";
                    // With only start, rows from that day onward are kept. With both, BETWEEN runs
                    // from start to the day after end, so the whole end day is included. With only
                    // end, or neither, no date filter is applied. Dates are written as day, short
                    // month name and year.
                    if (start != null && end == null) {
                        query += $" where activitydate >= '{start?.ToString("dd-MMM-yyyy")}'";
                    }
                    else if (start != null && end != null)
                    {
                        query += $" where activitydate between '{start?.ToString("dd-MMM-yyyy")}' and '{end?.AddDays(1).ToString("dd-MMM-yyyy")}'";
                    }

                    command.CommandText = query;
                    db.Database.Connection.Open();
                    using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        // Reads columns by position, so the order here must match the select list
                        // above. Nulls fall back to defaults: productId to the argument, activity
                        // to "No Activity", date to now, and text to empty.
                        activities.Add(new ProductActivityView
                        {
                            rownumber = reader.IsDBNull(0) ? 0 : Convert.ToInt32(reader[0]),
                            productId = reader.IsDBNull(1) ? productId : Convert.ToInt32(reader[1]),
                            activityId = reader.IsDBNull(2) ? 0 : Convert.ToInt32(reader[2]),
                            activity = reader.IsDBNull(3) ? "No Activity" : reader[3].ToString(),
                            activityDate = reader.IsDBNull(4) ? DateTime.Now : Convert.ToDateTime(reader[4]),
                            itemDescription = reader.IsDBNull(5) ? string.Empty : reader[5].ToString(),
                            user = reader.IsDBNull(6) ? string.Empty : reader[6].ToString(),
                            value = reader.IsDBNull(7) ? string.Empty :reader[7].ToString(),
                            otherInfo = reader.IsDBNull(8) ? string.Empty :reader[8].ToString()

                        });
                    }

                }
                return activities;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getProductActivity Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<ProductActivityView>();
            }
        }

        public static List<SaleRepCommission> getCommission(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Matches only commissions whose period starts and ends exactly on the given
                // values.
                var comm = db.SaleRepCommissions.Where(s => s.startDate == start && s.endDate == end).ToList();
                return comm;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCommission Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<SaleRepCommission>();
            }
        }

        public static List<SaleRepCommission> getCommissionReport(DateTime start, DateTime end)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Keeps commissions whose whole period lies within the given range. A period that
                // only overlaps the range is left out.
                var comm = db.SaleRepCommissions.Where(s => s.startDate >= start && s.endDate <= end).ToList();
                return comm;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCommission Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<SaleRepCommission>();
            }
        }

        public static List<SaleRepCommission> getCommission(string month)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                int year = DateTime.Now.Year;
                // The year always comes from the current clock, so a month name only finds
                // commissions for the current year.
                var comm = db.SaleRepCommissions.Where(s => s.Month == month && s.Year == year).ToList();
                return comm;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCommission Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<SaleRepCommission>();
            }
        }

        public static List<commissionRate> getCommissionRate() {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // Returns a list of at most one item, the rate with the latest dateChanged. It is
                // empty when no rate exists.
                var c = db.commissionRates.OrderByDescending(s => s.dateChanged).Take(1).ToList();
                return c;
            }
            catch (Exception ex)
            {
                writeLog($"Method: getCommissionRate Exception: {ex.Message.ToString()} Inner: {ex.InnerException?.ToString()}");
                return new List<commissionRate>();
            }
        }


        public static List<ProductSaleView> getTopProducts(DateTime? start = null, DateTime ? end = null) {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                // When start is missing, the window becomes the last three months up to now, and
                // any end passed in is replaced.
                if (start == null)
                {
                    start = DateTime.Now.AddMonths(-3);
                    end = DateTime.Now;
                }
                // A given start with a null end leaves the upper bound open.
                var records = db.ProductSaleViews.Where(s => s.orderDate >= start && (end == null || s.orderDate <= end)).ToList();
                return records;
            }
            catch (Exception)
            {
                return new List<ProductSaleView>();
            }
        }

        /// <summary>
        /// Forwards to the method of the same name in Selsanex.Logic.logic.
        /// </summary>
        public static decimal? getWeeklyOvertime(int? userid, DateTime start, DateTime end, int weekStart) => Selsanex.Logic.logic.getWeeklyOvertime(userid, start, end, weekStart);

        /// <summary>
        /// Returns the user's overtime, meaning hours above 40 per week summed over weeks, for the
        /// payroll rows whose dateid appears in dateList. It returns zero when no row matches or
        /// the query fails.
        /// </summary>
        public static decimal? getWeeklyOvertime(int? userid, string dateList, int weekStart)
        {
            decimal? result; //user, overtime
            try
            {
                decimal dec = new decimal();
                result = dec;
                using (SelsanexDb db = new SelsanexDb(getConnection()))
                using (var command = db.Database.Connection.CreateCommand())
                {
                    //Set first week start
                    weekStart--;
                    // Maps the caller's week start onto SQL Server's SET DATEFIRST range of 1 to
                    // 7. An input of 0 becomes 7, 1 stays 1, and values of 2 and above come back
                    // unchanged (3 goes to 2 and back to 3).
                    weekStart = (weekStart < 0 ? 7 : weekStart == 0 ? 1 : weekStart+1);
                    //dateList holds the dates separated by quoted commas; bind each date as a parameter
                    string[] dateParts = (dateList ?? string.Empty).Split('\'');
                    List<string> dateParameterNames = new List<string>();
                    for (int i = 0; i < dateParts.Length; i += 2)
                    {
                        var dateParameter = command.CreateParameter();
                        dateParameter.ParameterName = "@date" + dateParameterNames.Count;
                        dateParameter.Value = dateParts[i];
                        command.Parameters.Add(dateParameter);
                        dateParameterNames.Add(dateParameter.ParameterName);
                    }
                    // Week buckets come from datepart(week), which depends on the DATEFIRST set
                    // just before. Each week contributes its hours above 40, or 0 if under, so 46
                    // hours gives 6 and 38 gives 0. The outer query sums those weekly figures. A
                    // null userid leaves nothing after the equals sign, the command fails, and the
                    // catch returns zero.
                    string st = "set datefirst " + weekStart + " select userid, sum(coalesce(week_overtime,0)) overtime from " +
                                "(select userid, datepart(week, clockintime) work_week, sum(TotalHours) week_hours, " +
                                "case when sum(TotalHours)-40 < 0 then 0 else sum(TotalHours) - 40 end week_overtime " +
                                "from userpayroll where dateid in (" +
                                string.Join(",", dateParameterNames) + ")and userid =" + userid + " group by userid, datepart(week, clockintime)) d group by userid";
                    command.CommandText = st;
                    db.Database.Connection.Open();
                    using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        // Grouping by a single userid gives at most one row. If there is none,
                        // result keeps its initial zero.
                        result = (decimal)reader[1];
                    }
                    return result;

                }
            }
            catch (Exception ex)
            {
                // Logs through the writeLog overload that takes the method name and the exception.
                writeLog("getWeeklyOvertime", ex);
                decimal dec = new decimal();
                return dec;
            }
        }

        public static List<SalaryDeductionsView> getSalaryDeductions(int? periodStart, int? periodEnd)
        {
            try
            {

                SelsanexDb db = new SelsanexDb(getConnection());
                // Matches periods exactly on both ends. A null bound matches no rows.
                var deductions = db.SalaryDeductionsViews.Where(s => s.periodStart == periodStart && s.periodEnd == periodEnd).ToList();
                return deductions;

            }
            catch (Exception ex) {
                writeLog("getSalaryDeductions", ex);
                return new List<SalaryDeductionsView>();
            }
        }
        public static TimeOff getTimeOffTaken(int? userid, int year, string timeOff)
        {
            try
            {
                SelsanexDb db = new SelsanexDb(getConnection());
                var timeOffTaken = new TimeOff();
               
                using (db)
                using (var command = db.Database.Connection.CreateCommand())
                {
                    //Get all for a specific type and user
                    string st = "select companyid, off_year, userid, description, sum(Days_Off)TotalDays, sum(amount) TotalPaid from( select u.companyid, upp.*, case when pt.calculatedby = 'Hours' then hoursdays / 8 else hoursdays end Days_Off, substring(convert(nvarchar, periodstart), 1, 4) off_year from userpayrollpayment upp, [user] u, [userdepartment] ud, payrolldepartment pd, payrollthreshold pt where upp.userid = u.userid and u.userid = ud.userid and ud.departmentid = pd.payrollid and pd.thresholdid = pt.id and description in ('Sick Leave', 'Vacation') ) t where userid = " + userid + "and off_year =" + year + "and description = @timeOff group by companyid, off_year, userid, description";

                    command.CommandText = st;
                    var timeOffParameter = command.CreateParameter();
                    timeOffParameter.ParameterName = "@timeOff";
                    timeOffParameter.Value = (object)timeOff ?? DBNull.Value;
                    command.Parameters.Add(timeOffParameter);

                    db.Database.Connection.Open();
                    using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        // Grouping includes companyid, so a user with rows under more than one
                        // company yields several rows, and only the last one read is kept. If no
                        // row is read, the blank TimeOff created above is returned.
                        timeOffTaken =
                            new TimeOff
                            {
                                CompanyId = Convert.ToInt32(reader[0]),
                                YearOff = Convert.ToInt32(reader[1]),
                                userId = Convert.ToInt32(reader[2]),
                                description = reader[3].ToString(),
                                TotalDays = Convert.ToDecimal(reader[4]),
                                TotalPaid = Convert.ToDecimal(reader[5])
                            };
                    }
                    return timeOffTaken;

                }
            }
            catch (Exception ex)
            {
                writeLog("getTimeOffTaken", ex);
                return new TimeOff();
            }
        }
        #endregion


        }
}
