/*
 * Loads system settings from the LiteDb database and copies them into the application-wide
 * Settings.Default object. ModConString does the bulk load: it reads every SystemSettings row
 * once, then sets each Settings.Default property from the first row with a given name, or from a
 * hard-coded fallback when no such row exists. CheckServer, determineDays and isEvaluation each
 * fetch single rows by name through getSystemSetting(string). createUpdateSystemSetting and
 * createUpdateWholesaleSetting insert or update rows, while the remaining methods read version,
 * serial, wholesale, tax and printer records. Every database method opens its own new LiteDb
 * context, and most catch exceptions, log them, and return an empty object, an empty list or the
 * exception message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Configuration;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Selsanex.Core;
using Selsanex.Database;
using Selsanex.Database.Properties;

namespace Selsanex.Logic
{
    /// <summary>
    /// Stateless static helper. The only state it shares across calls is Settings.Default, which
    /// several methods overwrite and later code reads back.
    /// </summary>
    public static class localConfig
    {
        /// <summary>
        /// Returns the earliest moment of the transaction window, based on the "Transaction Days"
        /// description. A value with a slash takes the number before it as hours: "12/x" gives now
        /// minus 12 hours. "0" gives midnight today. Any other number N gives now minus N days,
        /// keeping the current time of day. With no row, the result is midnight five days ago.
        /// </summary>
        public static DateTime determineDays()
        {
            // The lookup returns null when no row exists. If the query throws, it returns an empty
            // SystemSettings instead, which still passes the null check below.
            var settings = getSystemSetting("Transaction Days");
            if (settings != null)
            {
                // Only the part before the first slash is used. Convert.ToInt32 throws on a
                // non-numeric part, and this method has no catch of its own.
                if (settings.settingsDescription.Contains("/"))
                    return DateTime.Now.AddHours( Convert.ToInt32(settings.settingsDescription.Split(new char[] { '/' })[0]) * -1);
                else
                {
                    // "0" is checked before the general day count so that it gives the start of
                    // today rather than the exact current instant.
                    if (settings.settingsDescription == "0")
                        return DateTime.Now.Date;
                    else
                        return DateTime.Now.AddDays(Convert.ToInt32(settings.settingsDescription) * -1);
                }
            }
            else
                return DateTime.Now.AddDays(-5).Date;
        }

        /// <summary>
        /// Copies the server role and external address into Settings.Default. It must run before
        /// any code that reads ServerOn, ServerName or ExternalIP.
        /// </summary>
        public static void CheckServer()
        {
            var setting = getSystemSetting("Server Setting");
            var IPaddress = getSystemSetting("External IP");
            // Only the exact string "Yes" counts as active. An empty object from a failed lookup
            // has no activated value, so it falls to the else branch.
            if (setting != null && setting.activated == "Yes")
            {
                Settings.Default.ServerOn = setting.activated;
                Settings.Default.ServerName = setting.settingsDescription;
                // When the server is on but "External IP" is missing or not "Yes", ExternalIP
                // keeps whatever value it already had.
                if (IPaddress != null && IPaddress.activated == "Yes")
                    Settings.Default.ExternalIP = IPaddress.settingsDescription;
            }
            else
            {
                // In standalone mode the machine's own name becomes the server name and the
                // external address is cleared.
                Settings.Default.ServerOn = "No";
                Settings.Default.ServerName = Environment.MachineName;
                Settings.Default.ExternalIP = string.Empty;
            }
        }

        /// <summary>
        /// Fills almost every Settings.Default property from one snapshot of all SystemSettings
        /// rows. Each property takes either the activated flag or the settingsDescription of the
        /// first row with the matching name, and falls back to a default when the name is absent.
        /// Everything runs inside one try, so an exception at any step skips the remaining
        /// assignments: those properties keep their earlier values, and the stage label goes to the
        /// log. isCloud controls whether central settings are loaded at the end.
        /// </summary>
        public static void ModConString(bool isCloud = false)
        {
            // Stage marker. It is reassigned before most groups of assignments, so the outer catch
            // can log roughly how far loading got before it failed.
            var st = "top";
            try
            {
                // A single query fetches every row. All later lookups filter this in-memory list,
                // not the database. If the query fails, the list is empty and every property gets
                // its fallback value.
                var allSettings = getSystemSetting();
                // Times the whole load. The elapsed seconds are logged at the end.
                var watch = new Stopwatch();
                watch.Start();
                /* Reset the Default */
                st = "defSale";
                // This is the pattern used below: count the matches, then take the first match's
                // field, otherwise use the literal default. When a name appears more than once,
                // only the first row in query order counts.
                Settings.Default.MachineType = allSettings.Where(s => s.settingsName == "Machine Type").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Machine Type").FirstOrDefault().settingsDescription : "None";
                // The fallback holds two comma-separated parts, so consumers of DefaultSale
                // presumably split on the comma. A stored description should keep the same shape.
                var saleType = allSettings.Where(s => s.settingsName == "Default Sale").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Default Sale").FirstOrDefault().settingsDescription : "No, SaleDb";
                Settings.Default.DefaultSale = saleType;
                st = "auto session";
                var autoSession = allSettings.Where(s => s.settingsName == "Auto Session").ToList();
                // Combines two columns as "activated,description", for example "Yes,10". Without a
                // row it is "No,8".
                Settings.Default.AutoSession = autoSession.Count > 0 ? autoSession.FirstOrDefault().activated + "," + autoSession.FirstOrDefault().settingsDescription : "No,8";
                st = "isbarcode";
                Settings.Default.IsBarcode = allSettings.Where(s => s.settingsName == "Use Barcode Label").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Use Barcode Label").FirstOrDefault().activated: "Yes";
                st = "showqty";
                Settings.Default.ShowQty = allSettings.Where(s => s.settingsName == "Show Quanity").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Show Quanity").FirstOrDefault().activated : "No";
                st = "flexsearch";
                Settings.Default.FlexSearch = allSettings.Where(s => s.settingsName == "Flexible Search").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Flexible Search").FirstOrDefault().activated : "No";
                
                /* central Server */
                st = "centralserver";
                Settings.Default.CentralServer = allSettings.Where(s => s.settingsName == "Central Server").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Central Server").FirstOrDefault().activated : "No";
                /* size */
                Settings.Default.DefaultSize = allSettings.Where(s => s.settingsName == "Default Size").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Default Size").First().settingsDescription : "Small";
                /* sale screen */
                st = "touchscreen";
                // SaleScreen falls back to the SaleUI.Retail constant rather than a string
                // literal.
                if (allSettings.Where(s => s.settingsName == "Sale Screen").ToList().Count > 0)
                    Settings.Default.SaleScreen = allSettings.Where(s => s.settingsName == "Sale Screen").First().settingsDescription;
                else
                    Settings.Default.SaleScreen = SaleUI.Retail;
                /* printer name */
                st = "printersetting";
                st = "system type";
                Settings.Default.SystemType = allSettings.Where(s => s.settingsName == "System Type").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "System Type").FirstOrDefault().settingsDescription : "Setup";
                /* tables settings */
                st = "tables";
                // The kitchen count is parsed as an integer. A non-numeric description throws
                // here, which skips everything after this step, including the kitchen printer
                // list.
                Settings.Default.Kitchens = allSettings.Where(s => s.settingsName == "Total Kitchens").ToList().Count > 0 ? Convert.ToInt32( allSettings.Where(s => s.settingsName == "Total Kitchens").First().settingsDescription) : 0;
                /* swipe card */
                st = "swipeaccess";
                Settings.Default.SwipeAccess = allSettings.Where(s => s.settingsName == "Swipe Login").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Swipe Login").FirstOrDefault().activated : "Yes";
                /* scroll pad */
                st = "newline";
                Settings.Default.NewLine = allSettings.Where(s => s.settingsName == "New Line").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "New Line").FirstOrDefault().activated : "No";
                /* negative qty no pass */
                st = "negativeqty";
                Settings.Default.NegativeQty = allSettings.Where(s => s.settingsName == "Negative Quantity").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Negative Quantity").FirstOrDefault().activated : "No";
                /* preview bill */
                st = "preview";
                Settings.Default.Preview = allSettings.Where(s => s.settingsName == "Preview Bill").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Preview Bill").FirstOrDefault().activated : "No";
                /* Service Charge */
                st = "servicecharge";
                // Convert.ToDecimal parses with the current culture, so the decimal separator in
                // the stored text must match the machine's culture.
                Settings.Default.ServiceCharge = allSettings.Where(s => s.settingsName == "Service Charge").ToList().Count > 0 ? Convert.ToDecimal(allSettings.Where(s => s.settingsName == "Service Charge").FirstOrDefault().settingsDescription) : decimal.Zero;
                /* local kitchen */
                st = "localkitchen";
                Settings.Default.LocalKitchen = allSettings.Where(s => s.settingsName == "Local Kitchen").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Local Kitchen").FirstOrDefault().activated : "Yes";
                /* Payroll Period Setting */
                st = "payrollperiod";
                Settings.Default.PayrollPeriod = allSettings.Where(s => s.settingsName == "Payroll Period").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Payroll Period").FirstOrDefault().settingsDescription : "Hours";
                st = "payrolldays";
                Settings.Default.PayrollDays = allSettings.Where(s => s.settingsName == "Payroll Days").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Payroll Days").FirstOrDefault().settingsDescription : "30";
                /* Contractor Setting */
                st = "contractor";
                Settings.Default.Contractor = allSettings.Where(s => s.settingsName == "Contractor").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Contractor").FirstOrDefault().activated : "No";
                /* allow overwritting the quantity on the screen */
                st = "overwriteqty";
                Settings.Default.OverwriteQty = allSettings.Where(s => s.settingsName == "Overwrite Quantity").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Overwrite Quantity").FirstOrDefault().activated : "Yes";
                /* kitchen printers */
                st = "kitchenprinter";
                // Replaces the collection on every load, so printers from an earlier load never
                // carry over.
                Settings.Default.KitchenPrinter = new StringCollection();
                // Looks up "Printer 1" to "Printer N" for N = Kitchens. When Kitchens is 0, the
                // list stays empty.
                for (int i = 0; i < Settings.Default.Kitchens; i++)
                {
                    // Missing printer rows are skipped rather than padded, so positions can shift.
                    // With Kitchens = 3 and only "Printer 1" and "Printer 3" stored, the
                    // collection holds two entries, and the third kitchen's printer sits at index
                    // 1.
                    if (allSettings.Where(s => s.settingsName == "Printer " + (i + 1).ToString()).Count() > 0)
                        Settings.Default.KitchenPrinter.Add(allSettings.Where(s => s.settingsName == "Printer " + (i + 1).ToString()).FirstOrDefault().settingsDescription);
                }
                /* auto part */
                st = "autopart";
                Settings.Default.AutoPart = allSettings.Where(s => s.settingsName == "Auto Part").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Auto Part").FirstOrDefault().activated : "No";
                /* authorize printing */
                st = "authprint";
                Settings.Default.AuthPrint = allSettings.Where(s => s.settingsName == "Auth Print").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Auth Print").FirstOrDefault().activated : "No";
                /* evaluation */
                st = "evaluation";
                Settings.Default.Evaluation = allSettings.Where(s => s.settingsName == "Evaluation").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Evaluation").FirstOrDefault().activated : "No";
                // EvalEnds is parsed only while evaluation is on. Otherwise it keeps its previous
                // value.
                if (Settings.Default.Evaluation == "Yes")
                {
                    // The count check always succeeds here, because Evaluation can only be "Yes"
                    // when the row exists. The DateTime.Now fallback is therefore never used in
                    // this branch.
                    var date = allSettings.Where(s => s.settingsName == "Evaluation").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Evaluation").FirstOrDefault().settingsDescription : DateTime.Now.ToString();
                    // The date text is parsed with the en-JM culture, so the stored description
                    // must follow that culture's date order. isEvaluation parses it the same way.
                    var culture = new CultureInfo("en-JM");
                    Settings.Default.EvalEnds = Convert.ToDateTime(date, (IFormatProvider)culture);
                }
                
                /* cash drawer */
                st = "cashdraw";
                Settings.Default.CashDraw = allSettings.Where(s => s.settingsName == "Cash Draw").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Cash Draw").FirstOrDefault().activated : "Yes";
                /* two bill */
                st = "twobill";
                Settings.Default.TwoBill = allSettings.Where(s => s.settingsName == "Two Bill").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Two Bill").FirstOrDefault().activated : "No";
                /* machine type */
                st = "machinetype";
                /* required reason */
                st = "reason";
                Settings.Default.Reason = allSettings.Where(s => s.settingsName == "Reason").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Reason").FirstOrDefault().activated : "No";
                /* category discount */
                st = "notify";
                Settings.Default.CategoryDiscount = allSettings.Where(s => s.settingsName == "Category Discount").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Category Discount").FirstOrDefault().activated : "No";
                /* no authentication */
                st = "noauthentication";
                // The fallback is an empty string rather than "No", so consumers must treat an
                // empty value as "not configured".
                Settings.Default.NoAuthentication = allSettings.Where(s => s.settingsName == "Remove Authentication").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Remove Authentication").FirstOrDefault().settingsDescription : string.Empty;
                /* render engine */
                st = "renderengine";
                Settings.Default.RenderEngine = allSettings.Where(s => s.settingsName == "Render Engine").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Render Engine").FirstOrDefault().settingsDescription : "Software";
                /* printers department */
                st = "departmentprinter";
                // Without a row, the value is three comma-separated "None" parts. A stored value
                // presumably needs the same number of parts.
                Settings.Default.DepartmentPrinter = allSettings.Where(s => s.settingsName == "Department Print").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Department Print").FirstOrDefault().settingsDescription : "None,None,None";
                /* system back up */
                st = "systembackup";
                // The fallback has four comma-separated parts, unlike the three used for
                // DepartmentPrinter.
                Settings.Default.SystemBackup = allSettings.Where(s => s.settingsName == "System Backup").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "System Backup").FirstOrDefault().settingsDescription : "None,None,None,None";
                /* order checkout */
                Settings.Default.OrderCheckout = allSettings.Where(s => s.settingsName == "Order Checkout").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Order Checkout").FirstOrDefault().activated : "No";
                /* with this a sale can be extended after a checkout. Generate sale on the next of sale of the sale record saved. */
                st = "extendsale";
                Settings.Default.ExtendSale = allSettings.Where(s => s.settingsName == "Extend Sale").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Extend Sale").FirstOrDefault().activated : "No";
                /* time logger */
                st = "timelogger";
                Settings.Default.TimeLogger = allSettings.Where(s => s.settingsName == "Time Logger").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Time Logger").FirstOrDefault().activated : "No";
                /* default customer */
                st = "defaultcustomer";
                // Joins the columns in the opposite order from AutoSession:
                // "description,activated", for example "Customer,No".
                Settings.Default.DefaultSaleCust = allSettings.Where(s => s.settingsName == "Default Customer").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Default Customer").FirstOrDefault().settingsDescription + "," + allSettings.Where(s => s.settingsName == "Default Customer").FirstOrDefault().activated : "Customer,No";
                /* authorize price */
                st = "authpricechange";
                Settings.Default.AuthPriceChange = allSettings.Where(s => s.settingsName == "Authorize Price").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Authorize Price").FirstOrDefault().activated : "No";
                /* category search */
                st = "categorysearch";
                Settings.Default.CategorySearch = allSettings.Where(s => s.settingsName == "Category Search").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Category Search").FirstOrDefault().activated : "No";
                /* enforce cost */
                st = "enforcecost";
                Settings.Default.EnforceCost = allSettings.Where(s => s.settingsName == "Enforce Cost").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Enforce Cost").FirstOrDefault().activated : "No";
                /* order reset */
                st = "orderreset";
                // The fallback marks a reset counter of 0 and stamps the current time in
                // dd/MM/yyyy hh:mm:ss tt format. The time is formatted with the current culture's
                // AM/PM designators.
                Settings.Default.OrderReset = allSettings.Where(s => s.settingsName == "Order Reset").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Order Reset").FirstOrDefault().settingsDescription : "0,"+DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                /* report email*/
                st = "reportemail";
                Settings.Default.ReportEmail = allSettings.Where(s => s.settingsName == "Report Email").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Report Email").FirstOrDefault().settingsDescription : string.Empty;
                /* quick login */
                st = "quicklogin";
                Settings.Default.QuickLogin = allSettings.Where(s => s.settingsName == "Quick Login").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Quick Login").FirstOrDefault().activated : "No";
                /* product discount*/
                st = "productdiscount";
                Settings.Default.ProductDiscount = allSettings.Where(s => s.settingsName == "Product Discount").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Product Discount").FirstOrDefault().activated : "No";
                /* product time*/
                st = "producttime";
                Settings.Default.ProductTime = allSettings.Where(s => s.settingsName == "Product Time").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Product Time").FirstOrDefault().activated : "No";
                /* branch on the laptop/pc*/
                st = "activebranch";
                // The branch id comes from the description text and defaults to 1. A non-numeric
                // value throws, and the remaining properties are left unloaded.
                var bid = Convert.ToInt32(allSettings.Where(s => s.settingsName == "Active Branch").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Active Branch").FirstOrDefault().settingsDescription : "1" );
                Settings.Default.branchId = bid;
                /* Onscreen KeyPad*/
                st = "onscreenkeypad";
                Settings.Default.OnscreenKeypad = allSettings.Where(s => s.settingsName == "Onscreen Keypad").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Onscreen Keypad").FirstOrDefault().activated : "Yes";
                /* SaleSummary*/
                st = "salesummary";
                Settings.Default.SaleSummary = allSettings.Where(s => s.settingsName == "Sale Summary").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Sale Summary").FirstOrDefault().activated : "Yes";
                /* mian image background*/
                st = "mainimage";
                Settings.Default.ImageBackground = allSettings.Where(s => s.settingsName == "Main Image").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Main Image").FirstOrDefault().settingsDescription : string.Empty;
                /* workorder*/
                st = "workorder";
                Settings.Default.WorkOrder = allSettings.Where(s => s.settingsName == "Work Order").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Work Order").FirstOrDefault().activated : "No";
                /* screen size*/
                st = "screen size";
                Settings.Default.ScreenSize = allSettings.Where(s => s.settingsName == "Screen Size").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Screen Size").FirstOrDefault().settingsDescription : "SMALL";
                /* authorise payout and drop */
                st = "auth payoutdrop";
                Settings.Default.AuthPayOutDrop = allSettings.Where(s => s.settingsName == "Auth PayoutDrop").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Auth PayoutDrop").FirstOrDefault().activated : "No";
                /* restrict cashier */
                st = "Restrict cashier";
                Settings.Default.RestrictCashier = allSettings.Where(s => s.settingsName == "Restrict Cashier").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Restrict Cashier").FirstOrDefault().activated : "No";
                /* quickDiscount */
                st = "quick discount";
                Settings.Default.QuickDiscount = allSettings.Where(s => s.settingsName == "Quick Discount").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Quick Discount").FirstOrDefault().activated : "No";
                /* orderIngredient */
                st = "order ingredient";
                Settings.Default.OrderIngredient = allSettings.Where(s => s.settingsName == "Order Ingredient").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Order Ingredient").FirstOrDefault().activated : "No";
                /* time out */
                st = "time out";
                // TimeOut is assigned only when its row exists. Otherwise it keeps its earlier
                // value, since no default is applied.
                if (allSettings.Where(s => s.settingsName == "Time Out").ToList().Count > 0)
                {
                    var tout = allSettings.Where(s => s.settingsName == "Time Out").FirstOrDefault();
                    Settings.Default.TimeOut = tout.activated + "," + tout.settingsDescription;
                }
                /* clock start */
                st = "clock start";
                Settings.Default.ClockStart = allSettings.Where(s => s.settingsName == "Clock Start").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Clock Start").FirstOrDefault().activated : "No";
                /* exchange rate */
                st = "show rate";
                Settings.Default.ShowRate = allSettings.Where(s => s.settingsName == "Show Rate").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Show Rate").FirstOrDefault().activated : "No";
                /* saveLabel */
                st = "save label";
                Settings.Default.SaveLabel = allSettings.Where(s => s.settingsName == "Save Label").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Save Label").FirstOrDefault().settingsDescription : "HOLD";
                /* AuthClerkChange */
                st = "authorize clerk change";
                Settings.Default.AuthClerkChange = allSettings.Where(s => s.settingsName == "Authorize Clerk Change").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Authorize Clerk Change").FirstOrDefault().activated : "No";
                
                // This inner try isolates the Order Print parsing. A malformed value there is
                // logged, and loading continues with the next steps instead of aborting them.
                try
                {
                    st = "printer order";
                    // The stored description is expected to look like "first,second". The
                    // activated flag goes in slot 0 and the two comma parts go in slots 1 and 2 of
                    // the existing OrderPrint collection.
                    if (allSettings.Where(s => s.settingsName == "Order Print").ToList().Count > 0)
                    {
                        var settings = allSettings.Where(s => s.settingsName == "Order Print").FirstOrDefault();
                        Settings.Default.OrderPrint[0] = settings.activated;
                        // With a description that has no comma, Split returns a single element, so
                        // index 1 throws. The exception goes to the inner catch and the rest of
                        // loading continues.
                        Settings.Default.OrderPrint[1] = settings.settingsDescription.Split(',')[0];
                        Settings.Default.OrderPrint[2] = settings.settingsDescription.Split(',')[1];
                    }
                }
                catch (Exception ex) 
                {
                    // The log call here has no stage argument, unlike the outer catch.
                    logging.writeLog("ModConString" , ex);
                }

                st = "ingredient on order";
                // OrderIngredient is assigned again with the same lookup as earlier, so the result
                // does not change.
                Settings.Default.OrderIngredient = allSettings.Where(s => s.settingsName == "Order Ingredient").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Order Ingredient").FirstOrDefault().activated : "No";

                Settings.Default.BillCancellation = allSettings.Where(s => s.settingsName == "Bill Cancellation").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Bill Cancellation").FirstOrDefault().activated : "No";
                
                Settings.Default.NoOrderButton = allSettings.Where(s => s.settingsName == "No Order Button").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "No Order Button").FirstOrDefault().activated : "Yes";

                Settings.Default.AuthQuickDiscount = allSettings.Where(s => s.settingsName == "Auth Quick Discount").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Auth Quick Discount").FirstOrDefault().activated : "Yes";

                Settings.Default.LessItems = allSettings.Where(s => s.settingsName == "Less Items").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Less Items").FirstOrDefault().activated : "Yes";

                Settings.Default.CashierCheckout = allSettings.Where(s => s.settingsName == "Cashier Checkout").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Cashier Checkout").FirstOrDefault().activated : "No";

                Settings.Default.SingleSession = allSettings.Where(s => s.settingsName == "Single Session").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Single Session").FirstOrDefault().activated : "No";
                
                Settings.Default.NegativeItem = allSettings.Where(s => s.settingsName == "Negative Item").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Negative Item").FirstOrDefault().activated : "No";

                // The default holds two parts, "No Category,No", presumably a category name and a
                // flag.
                Settings.Default.RestrictSaleCategory = allSettings.Where(s => s.settingsName == "Restrict Sale Category").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Restrict Sale Category").FirstOrDefault().settingsDescription : "No Category,No";

                Settings.Default.RestrictSaleDepartment = allSettings.Where(s => s.settingsName == "Restrict Sale Department").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Restrict Sale Department").FirstOrDefault().settingsDescription : "No Department,No";
                
                Settings.Default.BatchAudit = allSettings.Where(s => s.settingsName == "Batch Audit").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Batch Audit").FirstOrDefault().activated : "No";

                Settings.Default.InventoryDelivery = allSettings.Where(s => s.settingsName == "Inventory Delivery").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Inventory Delivery").FirstOrDefault().activated : "No";
                
                Settings.Default.ClientCompany = allSettings.Where(s => s.settingsName == "Client Company").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Client Company").FirstOrDefault().activated : "No";
                
                Settings.Default.RefundCancel = allSettings.Where(s => s.settingsName == "Refund Cancel").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Refund Cancel").FirstOrDefault().activated : "No";

                Settings.Default.ChargeDefault = allSettings.Where(s => s.settingsName == "Charge Default").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Charge Default").FirstOrDefault().activated : "Yes";

                Settings.Default.MultiPrint8  = allSettings.Where(s => s.settingsName == "MultiPrint8").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "MultiPrint8").FirstOrDefault().settingsDescription : string.Empty;

                Settings.Default.MultiPrint9 = allSettings.Where(s => s.settingsName == "MultiPrint9").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "MultiPrint9").FirstOrDefault().settingsDescription : string.Empty;

                Settings.Default.MultiPrintS = allSettings.Where(s => s.settingsName == "MultiPrintS").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "MultiPrintS").FirstOrDefault().settingsDescription : string.Empty;

                Settings.Default.EndDay = allSettings.Where(s => s.settingsName == "End Day").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "End Day").FirstOrDefault().activated : "No";

                st= "end day";

                // The database service name defaults to "MSSQLSERVER" when no row exists.
                Settings.Default.DbService = allSettings.Where(s => s.settingsName == "Db Service").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Db Service").FirstOrDefault().settingsDescription : "MSSQLSERVER";

                st = "db service";

                Settings.Default.DepartmentSearch = allSettings.Where(s => s.settingsName == "Department Search").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Department Search").FirstOrDefault().activated : "No";

                // Like TimeOut, DepartmentSearchDb changes only when its row exists. The value is
                // formed as "activated,description".
                if (allSettings.Where(s => s.settingsName == "Department Search Db").ToList().Count > 0)
                {
                    st = "search db in";
                    var data = allSettings.Where(s => s.settingsName == "Department Search Db").FirstOrDefault();
                    Settings.Default.DepartmentSearchDb = data.activated + "," + data.settingsDescription;
                }

                st = "search db out";

                Settings.Default.ShowSideSwitch = allSettings.Where(s => s.settingsName == "Show Side Switch").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Show Side Switch").FirstOrDefault().activated : "Yes";

                Settings.Default.DeliveryModule = allSettings.Where(s => s.settingsName == "Delivery Module").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Delivery Module").FirstOrDefault().activated : "Yes";

                Settings.Default.AuthChargeBill = allSettings.Where(s => s.settingsName == "Authorize Charged Bill").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Authorize Charged Bill").FirstOrDefault().activated : "No";
                
                Settings.Default.AuthMultiLogin = allSettings.Where(s => s.settingsName == "Authorize Multiple Login").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Authorize Multiple Login").FirstOrDefault().activated : "No";
                
                /* decimal place */
                Settings.Default.DecimalPlace = Convert.ToInt32(allSettings.Where(s => s.settingsName == "Decimal Place").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Decimal Place").FirstOrDefault().settingsDescription : "2");
                /*  extended receipt */
                Settings.Default.ExtendedReceipt = allSettings.Where(s => s.settingsName == "Extended Receipt").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Extended Receipt").FirstOrDefault().activated : "No";
                // maximum discount allowed
                Settings.Default.MaxDiscount = Convert.ToInt32(allSettings.Where(s => s.settingsName == "Max Discount").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Max Discount").FirstOrDefault().settingsDescription : "0");
                /* Cashier Window */
                Settings.Default.CashierWindow = allSettings.Where(s => s.settingsName == "Cashier Window").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Cashier Window").FirstOrDefault().activated : "No";
                /* print delivery */
                Settings.Default.PrintDelivery = allSettings.Where(s => s.settingsName == "Print Delivery").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Print Delivery").FirstOrDefault().activated : "No";
                /* gridColor */
                st = "delivered by";
                // The stage label set just above describes a different feature than the GridColor
                // flag read here.
                Settings.Default.GridColor = allSettings.Where(s => s.settingsName == "GridColor").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "GridColor").FirstOrDefault().activated : "No";
                /* is keeppending in sale */
                Settings.Default.KeepPendingInSale = allSettings.Where(s => s.settingsName == "KeepPendingInSale").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "KeepPendingInSale").FirstOrDefault().activated : "No";
                /* save all clients */
                Settings.Default.SaveAllClients = allSettings.Where(s => s.settingsName == "SaveAllClients").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "SaveAllClients").FirstOrDefault().activated : "No";

                st = "save all clients";

                /* print proforma */
                Settings.Default.PrintProforma = allSettings.Where(s => s.settingsName == "Print Proforma").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Print Proforma").FirstOrDefault().activated : "No";
                /* Quick Inventory */
                Settings.Default.QuickInventory = allSettings.Where(s => s.settingsName == "Quick Inventory").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Quick Inventory").FirstOrDefault().activated : "No";
                /* Admin Refund */
                Settings.Default.AdminRefund = allSettings.Where(s => s.settingsName == "Admin Refund").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Admin Refund").FirstOrDefault().activated : "No";
                /* BarTab */
                Settings.Default.BarTab = allSettings.Where(s => s.settingsName == "Bar Tab").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Bar Tab").FirstOrDefault().activated : "No";
                /* Custom Paper */
                Settings.Default.CustomPaper = allSettings.Where(s => s.settingsName == "Custom Paper").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Custom Paper").FirstOrDefault().settingsDescription : "9,7";

                st = "customer paper";

                /* Business Hours */
                Settings.Default.BusinessHours = allSettings.Where(s => s.settingsName == "Business Hours").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Business Hours").FirstOrDefault().settingsDescription : "8:00 AM,5:00 PM";
                /* Sale Subject */
                Settings.Default.AuthSaleEmail = allSettings.Where(s => s.settingsName == "Auth Sale Email").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Auth Sale Email").FirstOrDefault().settingsDescription : "Auth Sale Email";
                /* Sale Proforma */
                Settings.Default.SaleProforma = allSettings.Where(s => s.settingsName == "Sale Proforma").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Sale Proforma").FirstOrDefault().activated : "Yes";
                /* Wholesale Side */
                Settings.Default.WholesaleSide = allSettings.Where(s => s.settingsName == "Wholesale Side").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Wholesale Side").FirstOrDefault().activated : "No";
                /* InventoryQtyChange */
                Settings.Default.InventoryQtyChange = allSettings.Where(s => s.settingsName == "Qty Inventory Change").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Qty Inventory Change").FirstOrDefault().activated : "No";
                /* SaleSavePrice */
                Settings.Default.SaleSavePrice = allSettings.Where(s => s.settingsName == "Sale Save Price").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Sale Save Price").FirstOrDefault().activated : "No";
                /* Checkout Bill Prompt */
                Settings.Default.CheckoutBillPrompt = allSettings.Where(s => s.settingsName == "Checkout Bill Prompt").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Checkout Bill Prompt").FirstOrDefault().activated : "No";
                /* Authorize Save */
                Settings.Default.AuthorizeSave = allSettings.Where(s => s.settingsName == "Authorize Save").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Authorize Save").FirstOrDefault().activated : "No";
                /* Cash Drawer Plug binary name*/
                Settings.Default.CashDrawerInstalled = allSettings.Where(s => s.settingsName == "CashDrawerInstalled").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "CashDrawerInstalled").FirstOrDefault().activated : "No";
                // Reuses the "CashDrawerInstalled" row. The activated column sets the flag, and
                // the first space-separated word of the description becomes the drawer name:
                // "Drawer X" gives "Drawer". The default name is used when the row is missing.
                Settings.Default.CashDrawerName = allSettings.Where(s => s.settingsName == "CashDrawerInstalled").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "CashDrawerInstalled").FirstOrDefault().settingsDescription.Split(' ')[0] : "JLCashDrawer";
                /* take out and tax on charge */
                Settings.Default.TakeOutNoCharge = allSettings.Where(s => s.settingsName == "Take Out Charge").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Take Out Charge").FirstOrDefault().activated : "No";
                // The "Tax on Charge" match is case-sensitive in this in-memory filter, so the
                // stored name must match exactly.
                Settings.Default.TaxOnCharge = allSettings.Where(s => s.settingsName == "Tax on Charge").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "Tax on Charge").FirstOrDefault().activated : "No";
                /* Default dining options*/
                Settings.Default.DefaultDineOption = allSettings.Where(s => s.settingsName == "DefaultDineOption").ToList().Count > 0 ? allSettings.Where(s => s.settingsName == "DefaultDineOption").FirstOrDefault().settingsDescription : "Dine In";
                // From here on, the code checks existence with Any instead of counting.
                st = "multibranch";
                /* Multi-Branch access*/
                Settings.Default.MultiBranch = (allSettings.Any(s => s.settingsName == "Multi Branch") ? allSettings.Where(s => s.settingsName == "Multi Branch").FirstOrDefault().activated : "No") == "Yes";
                // AllowBranchLogon is read only when multi-branch is enabled. Otherwise it is left
                // as it was.
                if (Settings.Default.MultiBranch)
                    Settings.Default.AllowBranchLogon = allSettings.Any(s => s.settingsName == "AllowBranchLogon") ? allSettings.Where(s => s.settingsName == "AllowBranchLogon").FirstOrDefault().activated : "No";

                // Without a row, the current MessagingConfiguration value is kept rather than
                // replaced with a default.
                Settings.Default.MessagingConfiguration = allSettings.Any(s => s.settingsName == "Messaging Configuration") ? allSettings.Where(s => s.settingsName == "Messaging Configuration").FirstOrDefault().settingsDescription : Settings.Default.MessagingConfiguration;

                Settings.Default.CloudLicense = allSettings.Any(s => s.settingsName == "Cloud License") ? allSettings.Where(s => s.settingsName == "Cloud License").FirstOrDefault().settingsDescription : string.Empty;

                // The location id is parsed as an integer and defaults to 0.
                Settings.Default.InventorySaleLocation = allSettings.Any(s => s.settingsName == "InventorySaleLocation") ? Convert.ToInt32(allSettings.Where(s => s.settingsName == "InventorySaleLocation").FirstOrDefault().settingsDescription) : 0;

                // The flag is derived rather than stored. Any location id above 0 turns it on, so
                // 0 or a negative id means the feature is off.
                Settings.Default.UseInventorySaleLocation = Settings.Default.InventorySaleLocation > 0;

                // The only property here stored as a bool comparison. It is true only when the row
                // exists and activated is exactly "Yes".
                Settings.Default.AuthSessionReport = allSettings.Any(s=> s.settingsName == "AuthSessionReport") ? allSettings.Where(s => s.settingsName == "AuthSessionReport").FirstOrDefault().activated == "Yes" : false;

                // Central settings load after all local ones, so anything loadCentralSettings
                // writes to Settings.Default takes effect over the values above. Cloud callers
                // skip this step.
                if (!isCloud)
                    CentralConfig.loadCentralSettings();

                watch.Stop();

                // The elapsed time is logged only on success. A failure exits through the catch
                // below without logging the timing.
                logging.writeLog("Time to Load Settings" + watch.Elapsed.TotalSeconds.ToString());
            }
            catch (Exception ex)
            {
                // Logs the exception together with the last stage label. Properties not yet
                // reached keep their previous values.
                logging.writeLog("ModConString", ex , st);
            }
        }

        /// <summary>
        /// Returns true when evaluation mode is on and the evaluation period has ended. The first
        /// time expiry is detected, it writes "Expired" into the row's dateActivated field. After
        /// that, the flag alone keeps returning true, even if the system clock is moved back.
        /// </summary>
        public static bool isEvaluation(string Evaluation)
        {
            var culture = new CultureInfo("en-JM");
            // Any value other than the exact string "Yes" means evaluation is off, so the result
            // is false.
            if (Evaluation == "Yes")
            {
                var now = DateTime.Now;
                var date = getSystemSetting("Evaluation");
                // The same en-JM parsing as in ModConString. The row is reused below for the
                // update. Parsing happens before the expiry check, so an unparsable date throws
                // out of this method even when the row is already marked "Expired".
                var evalend = Convert.ToDateTime(date.settingsDescription, (IFormatProvider)culture);
                // Either condition alone triggers expiry. For example, with the end date still in
                // the future but dateActivated already "Expired", the method returns true.
                if (now >= evalend || date.dateActivated == "Expired")
                {
                    // Persists the mark only once, which avoids a database write on every later
                    // call.
                    if (date.dateActivated != "Expired")
                    {
                        date.dateActivated = "Expired";
                        createUpdateSystemSetting(date);
                    }
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Stores a new version number in the first SystemVersion row. A null argument makes .Value
        /// throw, and an empty table makes the row null. Both cases are caught and logged, with
        /// nothing saved.
        /// </summary>
        public static void updateToLatest(double? ver) 
        {
            try
            {
                var ctx = new LiteDb();
                var set = ctx.SystemVersion.FirstOrDefault();
                // The double is narrowed to float, because the Version column takes a float.
                set.Version = (float)ver.Value;
                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("Method: updateToLatest(double)" , ex);
            }
        }
        
        /// <summary>
        /// Returns the first SystemVersion row, or null when the table is empty. If the query
        /// throws, it returns a new empty SystemVersion.
        /// </summary>
        public static SystemVersion getVersion() {
            try
            {
                var ctx = new LiteDb();
                var set = ctx.SystemVersion.FirstOrDefault();
                return set;
            }
            catch (Exception ex)
            {
                logging.writeLog("getVersion" , ex);
                return new SystemVersion();
            }
        }

        /// <summary>
        /// Returns all stored serial rows, or an empty list after logging an error.
        /// </summary>
        public static List<SystemSerial> getSerial() {
            try
            {
                var ctx = new LiteDb();
                return ctx.SystemSerial.ToList();
            }
            catch (Exception ex)
            {
               logging.writeLog("getSerial" , ex); 
                return new List<SystemSerial>();
            }
        }

        /// <summary>
        /// Inserts a new serial row without checking for an existing equal serial, so calling it
        /// twice stores duplicates.
        /// </summary>
        public static void addSerial(string serial) { 
            try
            {
                var ctx = new LiteDb();
                SystemSerial sv = new SystemSerial { Serial = serial };
                ctx.SystemSerial.Add(sv);
                ctx.SaveChanges();
            }
            catch (Exception ex)
            {
                logging.writeLog("addSerial(serial)" , ex);
            }
        }

        /// <summary>
        /// Upserts a setting keyed by its name. An existing row has its fields overwritten from
        /// obj. Otherwise obj itself is inserted. The result is "success", the new or existing id
        /// for the setting named "wholesale", or the exception message on failure, so callers must
        /// compare the string to tell these apart.
        /// </summary>
        public static string createUpdateSystemSetting(SystemSettings obj)
        {
            try
            {
                LiteDb ctx = new LiteDb();
                // Matches on name only. If several rows share the name, only the first is updated.
                var setting = ctx.SystemSettings.Where(p => p.settingsName == obj.settingsName).FirstOrDefault();
                // A match whose id is 0 or less is treated as absent, so obj is inserted as a new
                // row.
                if (setting != null && setting.settingsId > 0) //update
                {
                    setting.settingsName = obj.settingsName;
                    setting.settingsDescription = obj.settingsDescription;
                    setting.activated = obj.activated;
                    setting.dateActivated = obj.dateActivated;
                    setting.Deleted = obj.Deleted;
                    // Copies the stored id back into obj, so the caller's object and the
                    // "wholesale" return value both carry the existing id.
                    obj.settingsId = setting.settingsId;
                }
                else
                {
                    // On insert, Entity Framework fills the generated key into obj when
                    // SaveChanges runs. That is why obj.settingsId is valid in the return below.
                    ctx.SystemSettings.Add(obj);
                }
                ctx.SaveChanges();
                // Only the exact, case-sensitive name "wholesale" returns the id. Every other name
                // gets the literal "success".
                if (obj.settingsName == "wholesale")
                    return obj.settingsId.ToString();
                else
                    return "success";
            }
            catch (Exception ex)
            {
                // The failure is logged, and its message is also returned to the caller as the
                // result string.
                logging.writeLog("createUpdateSystemSetting", ex);
                return ex.Message;
            }

        }
        
        /// <summary>
        /// Upserts a wholesale tier keyed by the pair (settingId, level). A matching row gets its
        /// quantity and discount fields replaced, and otherwise obj is inserted. Returns "success"
        /// or the exception message. Unlike the other writers, it does not log failures.
        /// </summary>
        public static string createUpdateWholesaleSetting(WholesaleSetting obj)
        {
            try
            {
                LiteDb ctx = new LiteDb();
                // This query only tests whether a match exists. The row to update is fetched again
                // below.
                var setting = ctx.WholesaleSetting.Where(p => p.settingId == obj.settingId && p.level == obj.level).ToList();
                if (setting.Count > 0) //update
                {
                    // First always finds a row here, because the count above was positive.
                    var set = ctx.WholesaleSetting.Where(p => p.settingId == obj.settingId && p.level == obj.level).First();
                    set.settingId = obj.settingId;
                    set.quantity = obj.quantity;
                    set.discount = obj.discount;
                    set.discountType = obj.discountType;

                }
                else
                {
                    ctx.WholesaleSetting.Add(obj);
                }

                ctx.SaveChanges();

                return "success";
            }
            catch (Exception ex)
            {
                // The error is not logged, so the returned message is the only record of the
                // failure.
                return ex.Message;
            }

        }

        /// <summary>
        /// Returns the first row with the given name, or null when there is none. On a query error
        /// it logs and returns a new empty SystemSettings, which a caller's null check will not
        /// catch.
        /// </summary>
        public static SystemSettings getSystemSetting(string setting)
        {
            try
            {
                LiteDb ctx = new LiteDb();
                // The name match runs in the database, so its case sensitivity follows the
                // database collation.
                return ctx.SystemSettings.Where(p => p.settingsName == setting).FirstOrDefault();
            }
            catch (Exception ex)
            {
                logging.writeLog("getSystemSetting", ex);
                // The empty object has no name or values, so callers reading its fields get
                // defaults or nulls.
                return new SystemSettings();
            }
        }

        /// <summary>
        /// Returns every settings row. ModConString builds its whole snapshot from this list. An
        /// error yields an empty list, which makes every setting fall back to its default.
        /// </summary>
        public static List<SystemSettings> getSystemSetting()
        {
            try
            {
                LiteDb ctx = new LiteDb();
                return ctx.SystemSettings.ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getSystemSetting", ex);
                return new List<SystemSettings>();
            }
        }

        /// <summary>
        /// Returns all wholesale tiers for one setting id. The using block disposes the context,
        /// but ToList has already materialised the rows before disposal.
        /// </summary>
        public static List<WholesaleSetting> getWholesaleSetting(int? settingId)
        {
            try
            {
                using (LiteDb ctx = new LiteDb())
                {
                    return ctx.WholesaleSetting.Where(p => p.settingId == settingId).ToList();
                }

            }
            catch (Exception ex)
            {
                logging.writeLog("getWholesaleSetting", ex);
                return new List<WholesaleSetting>();
            }
        }

        /// <summary>
        /// Returns the newest GCT row, the one with the highest id, but only while
        /// Settings.Default.Version is below the threshold. At or above it, the method returns an
        /// empty gctSetting without touching the database.
        /// </summary>
        public static gctSetting getGCTSetting()
        {
            // Settings.Default.Version must already be loaded before this comparison is
            // meaningful.
            if (Settings.Default.Version < 66.11546)
            {
                LiteDb ctx = new LiteDb();
                try
                {
                    // First throws on an empty table. The catch below turns that into a logged
                    // error and an empty object.
                    return ctx.gctSetting.OrderByDescending(p => p.gctSettingId).First();
                }
                catch (Exception ex)
                {
                    logging.writeLog("getGCTSetting", ex);
                    return new gctSetting();
                }
            }
            else
            {
                // A new empty gctSetting is returned, so callers get default field values rather
                // than null.
                return new gctSetting();
            }
        }

        /// <summary>
        /// Returns every settings row whose name contains "Printer", which includes the "Printer 1"
        /// to "Printer N" kitchen entries read by ModConString.
        /// </summary>
        public static List<SystemSettings> getPrinterSettings() {
            try
            {
                var ctx = new LiteDb();
                // The substring test runs in the database, so it also matches names that contain
                // "Printer" anywhere, subject to the database's collation.
                return ctx.SystemSettings.Where(d => d.settingsName.Contains("Printer")).ToList();
            }
            catch (Exception ex)
            {
                logging.writeLog("getPrinterSettings" , ex);
                return new List<SystemSettings>();
            }
        }
    }

}
