/*
 * Static helpers for the point-of-sale front end: opening the cash drawer through POS for .NET,
 * filling ReportViewer controls with the data sets their RDLC layouts expect, choosing which
 * layout file to load, and mailing rendered reports as PDF. Configuration is read from
 * Database.Properties.Settings.Default throughout, so the drawer name, printer, layout variants
 * and mail targets follow settings rather than arguments. Layout files are found through
 * getReceiptLocation, whose fallback folder is set by SetDataDirectory, so that call has to come
 * before any report is loaded. The drawer, data-loading and mailing methods catch exceptions and
 * pass them to logging.writeLog instead of throwing, so callers see failure only as a false
 * return, an empty report or nothing at all.
 */
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Db;
using Selsanex.Logic;
using Microsoft.PointOfService;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Net.Mail;

namespace Selsanex.Shared.Helpers
{
    public static class Helpers
    {
        /// <summary>
        /// Looks up the drawer whose logical name is the CashDrawerName setting and creates its
        /// control object; ejectDraw opens and claims it on each use. Nothing is caught here, so a
        /// lookup or creation failure reaches the caller.
        /// </summary>
        public static CashDrawer InstantiateCashDrawer()
        {
            PosExplorer posExplorer = new Microsoft.PointOfService.PosExplorer();
            CashDrawer cashDrawer;
            Microsoft.PointOfService.DeviceInfo deviceInfo = posExplorer.GetDevice(Microsoft.PointOfService.DeviceType.CashDrawer, Database.Properties.Settings.Default.CashDrawerName);
            cashDrawer = (CashDrawer)posExplorer.CreateInstance(deviceInfo);
            return cashDrawer;
        }
        /// <summary>
        /// Opens the drawer once, blocks until it is shut again, then releases and closes the
        /// device so that the next call starts from the same state. A null drawer returns at once
        /// without effect.
        /// </summary>
        public static void ejectDraw(CashDrawer gCashDrawer)
        {
            try
            {
                if (gCashDrawer == null) return;
                // Open is called only from the Closed state, because the same control object is
                // reused across calls and may already be open.
                if (gCashDrawer.State == ControlState.Closed)
                    gCashDrawer.Open();
                // Claim waits up to 1000 ms for exclusive access; if another holder keeps the
                // device longer, the exception goes to the catch below.
                gCashDrawer.Claim(1000);

                // The drawer is exclusive-use, so it is enabled only once claimed, so that
                // OpenDrawer has a working device behind it.
                gCashDrawer.DeviceEnabled = true;

                gCashDrawer.OpenDrawer();

                // Blocks the calling thread until the drawer is shut: if it is still open after
                // 5000 ms it beeps at 1000 Hz for 1000 ms with 1000 ms pauses, repeating until it
                // is closed.
                gCashDrawer.WaitForDrawerClose(5000, 1000, 1000, 1000);
                // Release comes before Close, the reverse of the Open then Claim order above.
                gCashDrawer.Release();
                gCashDrawer.Close();
            }
            catch (Exception ex)
            {
                logging.writeLog("ejectDraw", ex);
                // Release and Close run here as well so that a failed open does not leave the
                // device claimed by this process; only what was claimed or opened is let go.
                if (gCashDrawer.Claimed) gCashDrawer.Release();
                if (gCashDrawer.State != ControlState.Closed) gCashDrawer.Close();

            }
        }
        /// <summary>
        /// Loads one session's data sets into the viewer. Only data sources are set and ReportPath
        /// is left as it is, so the viewer must already hold, or later get, a layout whose data set
        /// names match. The ExtSessionRep setting picks between three sets for the extended layout
        /// and four for the standard one.
        /// </summary>
        public static void generateSessionReport(UserSaleSession sess, ReportViewer transactionReport)
        {
            try
            {
                var myPrintDocument = new PrintDocument();
                // Cleared first because the viewer may be reused; if a later query throws, the
                // viewer keeps whichever sets were added before the failure.
                transactionReport.LocalReport.DataSources.Clear();
                myPrintDocument.PrinterSettings.PrinterName = Database.Properties.Settings.Default.DefaultPrinter;
                if (Database.Properties.Settings.Default.ExtSessionRep)
                {
                    DateTime? start = sess.SessionStart;
                    DateTime? end = sess.SessionEnd;

                    // Both queries receive the session's start, end and id, so the close-out and
                    // product totals are limited to this one session.
                    var transCloseses = logic.getCloseOutSession(start, end, sess.sessionId);
                    var productSales = logic.getProductSaleSession(start, end, sess.sessionId);
                    // The single session is wrapped in a list because a report data source is
                    // bound as a collection of rows.
                    List<UserSaleSession> sessions = new List<UserSaleSession>() { sess };
                    ReportDataSource dataSource = new ReportDataSource()
                    {
                        Name = "DataSetSession",
                        Value = sessions
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                    dataSource = new ReportDataSource()
                    {
                        Name = "DataSetTransCloseOut",
                        Value = transCloseses
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                    dataSource = new ReportDataSource()
                    {
                        Name = "DataSetProductSale",
                        Value = productSales
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                }
                else
                {
                    ReportDataSource dataSource = new ReportDataSource()
                    {
                        Name = "DataSetRate",
                        Value = logic.getRate()
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                    List<TransactionLogView> transactions = new List<TransactionLogView>();
                    // Transactions run from the session's first to its last transaction for the
                    // configured branch. userId.Value throws when the session has no user, which
                    // ends in the catch with only DataSetRate added.
                    transactions = logic.getUserTransaction(sess.userId.Value, sess.SessionFirstTransaction, sess.SessionLastTransaction, Database.Properties.Settings.Default.branchId, false);
                    // This second log covers the calendar day of the call, by the machine clock,
                    // rather than the session's own start and end.
                    var transactions2 = logic.getTransactionLog(DateTime.Now.Date, Database.Properties.Settings.Default.branchId, true);
                    dataSource = new ReportDataSource()
                    {
                        Name = "DataSetTransLog",
                        Value = transactions
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                    List<UserSaleSession> sessions = new List<UserSaleSession>() { sess };
                    dataSource = new ReportDataSource()
                    {
                        Name = "DataSetSession",
                        Value = sessions
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                    dataSource = new ReportDataSource()
                    {
                        Name = "DataSetTransLog2",
                        Value = transactions2
                    };
                    transactionReport.LocalReport.DataSources.Add(dataSource);
                }
            }
            catch (Exception ex)
            {

                logging.writeLog("generateSessionReport", ex);
            }
        }
        /// <summary>
        /// Date-range form: it uses the same three data set names as the extended branch above, but
        /// sessions, close-outs and product sales are queried by the start and end window alone,
        /// with no session id.
        /// </summary>
        public static void generateSessionReport(DateTime? start, DateTime? end, ReportViewer transactionReport)
        {
            try
            {
                var myPrintDocument = new PrintDocument();
                transactionReport.LocalReport.DataSources.Clear();
                myPrintDocument.PrinterSettings.PrinterName = Database.Properties.Settings.Default.DefaultPrinter;
                var transCloseses = logic.getCloseOutSession(start, end);
                var productSales = logic.getProductSaleSession(start, end);
                var sessions = logic.getUserSaleSession(start, end);
                ReportDataSource dataSource = new ReportDataSource()
                {
                    Name = "DataSetSession",
                    Value = sessions
                };
                transactionReport.LocalReport.DataSources.Add(dataSource);
                dataSource = new ReportDataSource()
                {
                    Name = "DataSetTransCloseOut",
                    Value = transCloseses
                };
                transactionReport.LocalReport.DataSources.Add(dataSource);
                dataSource = new ReportDataSource()
                {
                    Name = "DataSetProductSale",
                    Value = productSales
                };
                transactionReport.LocalReport.DataSources.Add(dataSource);
            }
            catch (Exception ex)
            {

                logging.writeLog("generateSessionReport", ex);
            }
        }
        /// <summary>
        /// Binds the supplied data source and sets a receipt layout, either for the current
        /// session's cash-draw summary (type "userSale") or for the given sale transaction. The
        /// passed data source is renamed, filled and added on top of whatever the viewer already
        /// holds. Returns true once a layout is set and false when no session id is available or
        /// any step throws.
        /// </summary>
        public static bool getReceipt(string type, string loc, ReportDataSource dataSourc, ReportViewer transactionReport, Company gCompany, Transaction gSaleTransaction, ObservableCollection<ProductSaleTransaction> gProductSale, UserTransaction gUserTransaction, ClientTransaction gClientTransaction)
        {
            try
            {
                if (type == "userSale")
                {
                    dataSourc.Name = "DataSetCashDraw";
                    // The session id comes from settings, not from the arguments; a value of zero
                    // or below returns false without touching the viewer.
                    int sessionID = Database.Properties.Settings.Default.SessionId;
                    if (sessionID > 0)
                    {
                        var session = logic.getUserSaleSession(sessionID);
                        var cash = logic.getCashDraw(sessionID);
                        // An anonymous object merges the session times with the cash totals into
                        // one row, and a List<dynamic> holds it so the report sees a one-row
                        // collection with these property names.
                        var cashDrawSummary = new
                        {
                            sessionId = session.sessionId,
                            SessionStart = session.SessionStart,
                            SessionEnd = session.SessionEnd,
                            CashDrawUser = cash.CashDrawUser,
                            TotalCash = cash.TotalCash,
                            TotalCheque = cash.TotalCheque,
                            TotalDebitCredit = cash.TotalDebitCredit,
                            ActualAmount = cash.ActualAmount,
                            TotalChargeAmount = cash.TotalChargeAmount
                        };
                        var res = new List<dynamic>() { cashDrawSummary };

                        dataSourc.Value = res;
                        transactionReport.LocalReport.DataSources.Add(dataSourc);
                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\SessionCashDrawRep.rdlc");
                    }
                    else
                        return false;
                }
                else
                {
                    // Account payments and pay-outs or drops get fixed layouts with their own data
                    // set; every other type goes through the general transaction view and the
                    // layout choice below.
                    if (gSaleTransaction.transactionType == TransactionType.AccountPayment)
                    {
                        dataSourc.Name = "DataSetPayment";
                        dataSourc.Value = logic.getTransactionPaymentView(gSaleTransaction.transactionId);
                        transactionReport.LocalReport.DataSources.Add(dataSourc);
                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRepSmallPAYMENT.rdlc");
                    }
                    else if (gSaleTransaction.transactionType == TransactionType.PayOut || gSaleTransaction.transactionType == TransactionType.Drop)
                    {
                        dataSourc.Name = "DataSetPayDrop";
                        dataSourc.Value = logic.getTransactionPayDropView(gSaleTransaction.transactionId);
                        transactionReport.LocalReport.DataSources.Add(dataSourc);
                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\MoneyOutRepSmall.rdlc");
                    }
                    else
                    {
                        dataSourc.Name = "DataSetTransaction";
                        var transViews = CSLogic.getTransactionView(gCompany, gSaleTransaction, gProductSale, gUserTransaction, gClientTransaction);
                        dataSourc.Value = transViews;
                        transactionReport.LocalReport.DataSources.Add(dataSourc);
                        // Appends "print" except for quotes and consignments, whose type is left
                        // as passed. Example: a caller passing "re" for a sale gets "reprint" and
                        // a REPRINT layout, while "re" for a quote stays "re" and falls through to
                        // a QUOTE layout.
                        type += (gSaleTransaction.transactionType == TransactionType.Quote || gSaleTransaction.transactionType == TransactionType.Consignment) ? string.Empty : "print";
                        if (type == "reprint")
                        {
                            // Each of the three branches makes the same choice: ShowRate "Yes"
                            // wins and picks the rate layout; otherwise DefaultSize "8" picks the
                            // 8 layout, and any other size picks the small one.
                            if (Database.Properties.Settings.Default.ShowRate == "Yes")
                            {
                                transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransRepRateSmallREPRINT.rdlc");
                            }
                            else
                            {
                                if (Database.Properties.Settings.Default.DefaultSize == "8")
                                    transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRep8REPRINT.rdlc");
                                else
                                    transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRepSmallREPRINT.rdlc");
                            }
                        }
                        else
                        {
                            if (gSaleTransaction.transactionType == TransactionType.Quote || gSaleTransaction.transactionType == TransactionType.Consignment)
                            {
                                if (Database.Properties.Settings.Default.ShowRate == "Yes")
                                {
                                    transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransRepRateSmallQUOTE.rdlc");
                                }
                                else
                                {
                                    if (Database.Properties.Settings.Default.DefaultSize == "8")
                                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRep8QUOTE.rdlc");
                                    else
                                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRepSmallQUOTE.rdlc");
                                }

                            }
                            else
                            {
                                if (Database.Properties.Settings.Default.ShowRate == "Yes")
                                {
                                    transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransRepRateSmall.rdlc");
                                }
                                else
                                {
                                    if (Database.Properties.Settings.Default.DefaultSize == "8")
                                    {
                                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRep8.rdlc");

                                    }
                                    else
                                    {

                                        transactionReport.LocalReport.ReportPath = getReceiptLocation("\\TransactionRepSmall.rdlc");
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                logging.writeLog("getReceipt", e);
                return false;
            }
        }
        /// <summary>
        /// Returns a viewer with only a layout loaded: the pickup layout when AutoPart is "Yes",
        /// otherwise the kitchen layout. The caller adds the data sources before rendering.
        /// </summary>
        public static ReportViewer getOrderReceipt()
        {
            ReportViewer transactionReport = new ReportViewer();
            if (Database.Properties.Settings.Default.AutoPart == "Yes")
                transactionReport.LocalReport.ReportPath = getReceiptLocation("\\AutoPickupRep.rdlc");
            else
                transactionReport.LocalReport.ReportPath = getReceiptLocation("\\KitchenProductRep.rdlc");
            return transactionReport;
        }
        public static ReportViewer getCustomerSlip()
        {
            ReportViewer transactionReport = new ReportViewer();
            transactionReport.LocalReport.ReportPath = getReceiptLocation("\\CustomerSlip.rdlc");
            return transactionReport;
        }
        /// <summary>
        /// Chooses its layout from the AutoPart setting exactly as getOrderReceipt does.
        /// </summary>
        public static ReportViewer getReport(string Report)
        {
            ReportViewer transactionReport = new ReportViewer();
            if (Database.Properties.Settings.Default.AutoPart == "Yes")
                transactionReport.LocalReport.ReportPath = getReceiptLocation("\\AutoPickupRep.rdlc");
            else
                transactionReport.LocalReport.ReportPath = getReceiptLocation("\\KitchenProductRep.rdlc");
            return transactionReport;
        }
        /// <summary>
        /// Renders the previous day's audit log to PDF and mails it to the first address in the
        /// comma-separated NotifyEmail setting. The body is dated with the sending day. Failures
        /// are logged rather than thrown.
        /// </summary>
        public static async void sendAudit()
        {
            try
            {
                DateTime dateNow = DateTime.Now;
                // The audit key is the previous day written as year, month and day digits with no
                // separators, the form passed to getAuditLog.
                dateNow = dateNow.AddDays(-1);
                string date = dateNow.ToString("yyyyMMdd");
                List<TableAudit> audits = ConfigLogic.getAuditLog(date);
                ReportViewer rv = new ReportViewer();
                var ds = new ReportDataSource()
                {
                    Name = "DSAudit",
                    Value = audits
                };
                rv.LocalReport.DataSources.Add(ds);
                rv.LocalReport.ReportPath = getReceiptLocation("\\AuditRep.rdlc");
                rv.RefreshReport();
                // Render("PDF") returns the whole report as PDF bytes, which are sent as the
                // attachment.
                var attach = rv.LocalReport.Render("PDF");
                var add = Database.Properties.Settings.Default.NotifyEmail.Split(',')[0];
                // Being async void, the method returns to its caller at this await and cannot be
                // awaited; the surrounding try/catch is what stops mail failures from escaping.
                await EmailService.sendMail(add, attach, "Audit Report", "Report", "See attached Audit information for " + DateTime.Now.ToString("dd MMM yyyy"));
            }
            catch (Exception ex)
            {
                logging.writeLog("sendAudit", ex);
            }
        }
        /// <summary>
        /// Renders the given viewer to PDF and mails it to the ReportEmail setting, passing Title
        /// for both text arguments. When that setting is blank nothing is sent, though the report
        /// is still refreshed. As an async void method it returns to the caller at the await, and
        /// failures are only logged.
        /// </summary>
        public static async void EmailReport(ReportViewer report, string Title)
        {
            try
            {
                report.RefreshReport();
                if (!String.IsNullOrWhiteSpace(Database.Properties.Settings.Default.ReportEmail))
                {
                    var attach = report.LocalReport.Render("PDF");
                    // MailAddress throws FormatException for a malformed setting, which ends in
                    // the catch; ToString gives the parsed address back as a string.
                    MailAddress add = new MailAddress(Database.Properties.Settings.Default.ReportEmail);
                    await EmailService.sendMail(add.ToString(), attach, Title, Title, "Please see attached report.");
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("EmailReport", ex);
            }
        }
        /// <summary>
        /// Returns the layout path for a file name that starts with a backslash: the copy under
        /// CustomReceiptPath if that file exists, otherwise the one in the Reports folder under
        /// DefaultString. Replace collapses the doubled backslash left when the base already ends
        /// in one; for example a base of C:\Pos\ with \CustomerSlip.rdlc gives
        /// C:\Pos\CustomerSlip.rdlc.
        /// </summary>
        public static string getReceiptLocation(string report)
        {
            if (System.IO.File.Exists(Database.Properties.Settings.Default.CustomReceiptPath + report))
                return (Database.Properties.Settings.Default.CustomReceiptPath + report).Replace("\\\\", "\\");
            else
                return (Database.Properties.Settings.Default.DefaultString + "\\Reports" + report).Replace("\\\\", "\\");
        }
        /// <summary>
        /// Stores the executing assembly's folder in the DefaultString setting for this process,
        /// with no Save call here; getReceiptLocation builds its fallback path from it.
        /// </summary>
        public static void SetDataDirectory()
        {
            var assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            Database.Properties.Settings.Default.DefaultString = System.IO.Path.GetDirectoryName(assemblyLocation);
        }
    }
}
