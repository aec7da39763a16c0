/*
 * Reads and writes payroll, product, category, delivery and system-log records through the
 * SelsanexDb context, with each method body here opening its own context from getConnection().
 * Several members only forward to Selsanex.Logic.logic. Deletes take three forms: a soft delete
 * that sets Deleted to "Yes", an Entity Framework Remove on a row loaded by ID, and raw
 * parameterised DELETE statements built with addCommandParameter on the context's own connection.
 * Most failures are caught, passed to writeLog, and turned into an empty list, a blank object,
 * "fail" or false, so callers rarely see an exception. CreateUpdateDeliveryProduct rethrows
 * instead, and deletePayrollDed discards errors without logging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Windows;

using System.Windows.Forms;
using System.Data.Entity;

using Selsanex.Database.Db;
using Selsanex.Database.Context;

namespace Selsanex.CloudPayroll
{
    public static partial class logic
    {

        /// <summary>
        /// Returns log entries from midnight of start's day onward, because the time of day is
        /// dropped. For example, a start of 14:30 still returns entries from 00:00 that day.
        /// </summary>
        public static IEnumerable<systemLog> getSystemLogView(DateTime start)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    var c = from k in gDB.systemLogs
                            where k.dateLogged >= start.Date
                            select k;
                    // ToList runs the query while the context is still open. A deferred query
                    // returned from inside the using block would fail when enumerated after
                    // disposal.
                    return c.ToList();
                }

            }
            catch (Exception e)
            {

                writeLog("Method: getSystemLog Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<systemLog>();
            }
        }

        public static IEnumerable<systemLog> getSystemLogView(DateTime start, DateTime end)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    // Both bounds are cut to midnight. A start later in the day still includes
                    // that whole day, and the end day is included up to its last moment.
                    DateTime endExclusive = end.Date.AddDays(1);
                    var c = from k in gDB.systemLogs
                            where k.dateLogged >= start.Date && k.dateLogged < endExclusive
                            select k;
                    return c.ToList();
                }

            }
            catch (Exception e)
            {

                writeLog("Method: getSystemLog Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<systemLog>();
            }
        }
        /// <summary>
        /// Marks each matching product as deleted by setting Deleted to "Yes", so the rows stay in
        /// the table. items.Contains becomes an SQL IN list. Ids with no matching product are
        /// ignored, and an empty list changes nothing but still returns "success".
        /// </summary>
        public static string deleteProduct(IEnumerable<int> items)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                List<Product> gProduct = gDB.Products.Where(p => items.Contains(p.productId)).ToList();
                gProduct.ForEach(p => p.Deleted = "Yes");
                gDB.SaveChanges();
                return "success";
               
            }
            catch (Exception e)
            {

                writeLog("Method: getSystemLog Exception: " + e.Message + " Inner " + e.InnerException);
                return "fail";
            }
        
        }

        /// <summary>
        /// Soft-deletes one product the same way. A productId that matches no row saves no change
        /// and still returns "success".
        /// </summary>
        public static string deleteProduct(int? productId)
        {

            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                List<Product> gProduct = gDB.Products.Where(p => p.productId == productId).ToList();
                gProduct.ForEach(p => p.Deleted = "Yes");
                gDB.SaveChanges();
                return "success";

            }
            catch (Exception e)
            {

                writeLog("Method: getSystemLog Exception: " + e.Message + " Inner " + e.InnerException);
                return "fail";
            }
        }

        /// <summary>
        /// Returns null when no category has the id, because of FirstOrDefault. On an exception it
        /// returns a new blank Category instead, so callers can get either result for a failed
        /// lookup.
        /// </summary>
        public static Category getCategory(int? categoryId)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                var gCategory = gDB.Categories.Where(c => c.categoryId == categoryId).FirstOrDefault();
                return gCategory;
                

            }
            catch (Exception e)
            {

                writeLog("Method: getCategory Exception: " + e.Message + " Inner " + e.InnerException);
                return new Category();
            }
        }

        /// <summary>
        /// Loads every category with no filter. The list is empty on failure.
        /// </summary>
        public static List<Category> getCategory()
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                var gCategory = gDB.Categories.ToList();
                return gCategory;
            }
            catch (Exception e)
            {

                writeLog("Method: getCategory Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<Category>();
            }
        }
        public static Category getCategory(string category) => Selsanex.Logic.logic.getCategory(category);

        /// <summary>
        /// Deletes one deduction row by id with raw SQL, with no result to report. The connection
        /// is opened by hand because a command made from the context's connection runs outside
        /// Entity Framework, which does not open it. A null selected throws inside the try and is
        /// only logged.
        /// </summary>
        public static void removeUserDeduction(userDeduction selected)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                using (var command = gDB.Database.Connection.CreateCommand())
                {
                    gDB.Database.Connection.Open();
                    command.CommandText = "DELETE FROM userdeduction where userdeductionid = @userdeductionid";
                    addCommandParameter(command, "@userdeductionid", selected.userdeductionid);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {

                writeLog("Method: removeUserDeduction Exception: " + e.Message + " Inner " + e.InnerException);
            }
        }
        /// <summary>
        /// Removes every deduction for the user in the exact period. A null argument is sent as SQL
        /// NULL, and the = comparison then matches no rows. Any error is swallowed without a log
        /// entry.
        /// </summary>
        public static void deletePayrollDed(int? userid, int? periodStart, int? periodEnd)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                using (var command = gDB.Database.Connection.CreateCommand())
                {
                    gDB.Database.Connection.Open();
                    command.CommandText = "DELETE FROM userdeduction where userid = @userid and periodStart = @periodStart and periodEnd = @periodEnd";
                    addCommandParameter(command, "@userid", userid);
                    addCommandParameter(command, "@periodStart", periodStart);
                    addCommandParameter(command, "@periodEnd", periodEnd);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }

        }

        public static List<userPayrollYTD> getPayrollYTD(string Year, int? userId)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null string and throws FormatException for
                // non-numeric text. That exception is logged and gives an empty list.
                int y = Convert.ToInt32(Year);
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {

                    var c = (from k in gDB.userPayrollYTDs
                             where k.userID == userId && k.payrollYear == y
                             select k).ToList();
                    return c;
                }
            }
            catch (Exception e)
            {

                writeLog("Method: getPayrollYTD(string, int?) Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<userPayrollYTD>();
            }

        }

        /// <summary>
        /// Same query as the string overload, with the year already an int.
        /// </summary>
        public static List<userPayrollYTD> getPayrollYTD(int Year, int? userId)
        {
            try
            {

                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {

                    var c = (from k in gDB.userPayrollYTDs
                             where k.userID == userId && k.payrollYear == Year
                             select k).ToList();
                    return c;
                }
            }
            catch (Exception e)
            {

                writeLog("Method: getPayrollYTD(string, int?) Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<userPayrollYTD>();
            }

        }

        public static List<payrollPayment> getPayrollPayment(int? companyId) => Selsanex.Logic.logic.getPayrollPayment(companyId);

        /// <summary>
        /// An ID above zero updates the stored row. Only Amount, Rate, thresholdId, CompanyId and
        /// Description are copied, so any other field on obj is ignored. An ID of zero or less
        /// inserts obj as a new row. Errors are logged and not reported.
        /// </summary>
        public static void createUpdatePaymentType(payrollPayment obj)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    if (obj.ID > 0)
                    {
                        var c = gDB.payrollPayments.Where(d => d.ID == obj.ID).FirstOrDefault();
                        c.Amount = obj.Amount;
                        c.Rate = obj.Rate;
                        c.thresholdId = obj.thresholdId;
                        c.CompanyId = obj.CompanyId;
                        c.Description = obj.Description;
                    }
                    else
                        gDB.payrollPayments.Add(obj);
                    gDB.SaveChanges();

                }
            }
            catch (Exception e)
            {

                writeLog("Method: createUpdatePaymentType Exception: " + e.Message + " Inner " + e.InnerException);
            }
        }

        /// <summary>
        /// Loads the row by ID and removes it. When no row matches, c is null and Remove throws, so
        /// the method returns false. It also returns false on any other failure.
        /// </summary>
        public static bool deletePayrollPayment(payrollPayment obj)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    var c = gDB.payrollPayments.Where(s => s.ID == obj.ID).FirstOrDefault();
                    gDB.payrollPayments.Remove(c);
                    gDB.SaveChanges();
                    return true;
                }
            }
            catch (Exception e)
            {

                writeLog("Method: deletePayrollPayment(payrollPayment) Exception: " + e.Message + " Inner " + e.InnerException);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the payrollPayment overload, applied to userPayrollPayments.
        /// </summary>
        public static bool deletePayrollPayment(userPayrollPayment obj)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    var c = gDB.userPayrollPayments.Where(s => s.ID == obj.ID).FirstOrDefault();
                    gDB.userPayrollPayments.Remove(c);
                    gDB.SaveChanges();
                    return true;
                }
            }
            catch (Exception e)
            {

                writeLog("Method: deletePayrollPayment(userPayrollPayment) Exception: " + e.Message + " Inner " + e.InnerException);
                return false;
            }
        }

        /// <summary>
        /// Returns a user's payment lines whose periodStart and periodEnd both equal the given
        /// values exactly.
        /// </summary>
        public static List<userPayrollPayment> getUserPayment(int? start, int? end, int? userId)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    var c = (from k in gDB.userPayrollPayments
                             where k.userId == userId && k.periodStart == start && k.periodEnd == end
                             select k).ToList();
                    return c;
                }
            }
            catch (Exception e)
            {

                writeLog("Method: getUserPayment Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<userPayrollPayment>();
            }

        }

        /// <summary>
        /// Upserts a batch and stamps every line with PayrollId. One SaveChanges at the end writes
        /// all changes together. For example, lines with ID 5 and ID 0 update row 5 and insert one
        /// new row, both carrying PayrollId.
        /// </summary>
        public static void createUpdateUserPayment(List<userPayrollPayment> gUserPayment, int PayrollId)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    foreach (var c in gUserPayment)
                    {
                        if (c.ID > 0)
                        {
                            var d = gDB.userPayrollPayments.Where(u => u.ID == c.ID).FirstOrDefault();

                            // Only these fields are copied onto the existing row. PayrollId comes
                            // from the argument, not from the incoming line.
                            d.HoursDays = c.HoursDays;
                            d.periodEnd = c.periodEnd;
                            d.periodStart = c.periodStart;
                            d.Rate = c.Rate;
                            d.Amount = c.Amount;
                            d.PayrollId = PayrollId;
                        }
                        else
                        {
                            c.PayrollId = PayrollId;
                            gDB.userPayrollPayments.Add(c);
                        }
                    }
                    gDB.SaveChanges();
                }
            }
            catch (Exception e)
            {

                writeLog("Method: createUpdateUserPayment Exception: " + e.Message + " Inner " + e.InnerException);
            }
        }

        /// <summary>
        /// Removes the threshold found by ID. Failures, including a missing row, are only logged.
        /// </summary>
        public static void deletePayrollThreshold(payrollThreshold obj)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                {
                    var c = gDB.payrollThresholds.Where(i => i.ID == obj.ID).FirstOrDefault();
                    gDB.payrollThresholds.Remove(c);
                    gDB.SaveChanges();
                }
            }
            catch (Exception e)
            {

                writeLog("Method: deletePayrollThreshold Exception: " + e.Message + " Inner " + e.InnerException);
            }

        }

        public static void createUpdateThreshold(payrollThreshold obj, Company gCompany) => Selsanex.Logic.logic.createUpdateThreshold(obj, gCompany);

        public static List<payrollThreshold> getPayrollThreshold(Company gCompany, int year) => Selsanex.Logic.logic.getPayrollThreshold(gCompany, year);

        /// <summary>
        /// Raw-SQL counterpart of deletePayrollDed for the userpayrollpayment table, except that
        /// errors are logged.
        /// </summary>
        public static void deletePayrollPayment(int? userId, int? start, int? end)
        {
            try
            {
                using (SelsanexDb gDB = new SelsanexDb(getConnection()))
                using (var command = gDB.Database.Connection.CreateCommand())
                {
                   
                    gDB.Database.Connection.Open();
                    command.CommandText = "DELETE FROM userpayrollpayment where userid = @userid and periodStart = @periodStart and periodEnd = @periodEnd";
                    addCommandParameter(command, "@userid", userId);
                    addCommandParameter(command, "@periodStart", start);
                    addCommandParameter(command, "@periodEnd", end);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                writeLog("Method: deletePayrollPayment(userid, start, end) Exception: " + e.Message + " Inner " + e.InnerException);
            }
        }

        /// <summary>
        /// Builds a provider-neutral DbParameter so the same helper works with any connection the
        /// context uses. A C# null would leave the parameter without a value, so null is sent as
        /// DBNull.Value to mean SQL NULL.
        /// </summary>
        private static void addCommandParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Returns every delivery, or an empty list after logging on failure.
        /// </summary>
        public static List<Delivery> getDelivery()
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());

                return gDB.Deliveries.ToList();

            }
            catch (Exception e)
            {

                writeLog("Method: getDelivery() Exception: " + e.Message + " Inner " + e.InnerException);
                return new List<Delivery>();
            }
        }

        /// <summary>
        /// Returns the view rows whose Id is in ids, sent as an SQL IN list. Ids with no matching
        /// row add nothing.
        /// </summary>
        public static IEnumerable<ProductDeliveryView> getDeliveryProduct(IEnumerable<int> ids)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                return gDB.ProductDeliveryViews.Where(d => ids.Contains(d.Id)).ToList();
            }
            catch (Exception e)
            {
                writeLog("Method: getDeliveryProduct(ids) Exception: " + e.Message.ToString() + " Inner: " + e.InnerException);
                return new List<ProductDeliveryView>();
            }
        }



        /// <summary>
        /// An existing delivery gets only its DeliveryStatus updated, while an Id of zero or less
        /// inserts the delivery. The result is true only when SaveChanges reports exactly one
        /// written entity. For example, setting a status equal to the stored one changes no row, so
        /// SaveChanges returns 0 and the method returns false.
        /// </summary>
        public static bool CreateUpdateDelivery(Delivery delivery)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());

                if (delivery.Id > 0)
                {
                    var c =  gDB.Deliveries.FirstOrDefault(d => d.Id == delivery.Id);
                    c.DeliveryStatus = delivery.DeliveryStatus;
                }
                else
                {
                    gDB.Deliveries.Add(delivery);
                }
                return gDB.SaveChanges() == 1;
            }
            catch (Exception e)
            {

                writeLog("Method: CreateUpdateDelivery() Exception: " + e.Message + " Inner " + e.InnerException);
                return false;
            }
        }

        /// <summary>
        /// Records each delivered line and lowers the product's stock by its Quantity, saving
        /// everything in one SaveChanges. Unlike the other methods here, errors reach the caller.
        /// </summary>
        public static void CreateUpdateDeliveryProduct(List<ProductDelivery> gProductDelivery)
        {
            try
            {

                SelsanexDb db = new SelsanexDb(getConnection());
                gProductDelivery.ForEach(d =>
                {
                    // Add marks the whole object graph as new, so a filled Product would be
                    // inserted as a duplicate product row. Clearing the reference keeps only
                    // ProductId.
                    d.Product = null;
                    db.ProductDeliveries.Add(d);
                    // The product lookup returns the instance the context already tracks, so
                    // repeated lines for one product reduce its stock cumulatively. For example, a
                    // stock of 10 with lines of 3 and 2 ends at 5. A missing product makes this
                    // line throw a NullReferenceException.
                    var c = db.Products.FirstOrDefault(p => p.productId == d.ProductId).quantity -= d.Quantity;
                });
                db.SaveChanges();


            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the payments of users whose CompanyId matches the company, filtered through the
        /// user navigation. A null gCompany throws inside the query, which is logged and gives an
        /// empty list.
        /// </summary>
        public static List<userPayment> getUserLoan(Company gCompany)
        {
            try
            {
                SelsanexDb gDB = new SelsanexDb(getConnection());
                return gDB.userPayments.Where(u => u.user.CompanyId == gCompany.CompanyId).ToList();

            }
            catch (Exception e)
            {

                logic.writeLog("getUserLoan()", e);
                return new List<userPayment>();
            }
        }


    }
}
