/*
 * Loads store-wide configuration into the application's Settings.Default object, so the rest of
 * the program reads plain properties instead of querying the database. loadCentralSettings first
 * sets the tax rate from the default tax-rate row. It then fetches the central settings list and
 * maps each named row onto a setting, using the row's Active flag or its Description text, or a
 * fixed default when no row has that Name. Some rows pack several values into a comma-separated
 * Description that is read by position. It ends by calling getCustomEmail, which depends on the
 * AlertEmailCustom flag set earlier in the same pass.
 */
using Selsanex.Database.Db;
using System.Collections.Specialized;
using Selsanex.Core;
using Selsanex.Database.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.Logic
{
    public static class CentralConfig
    {
        /// <summary>
        /// Replaces the whole AlertEmail collection with a fresh five-entry list on every call, so
        /// entries from an earlier call never survive. Callers read the entries by position, so the
        /// order must stay the same in both branches.
        /// </summary>
        public static void getCustomEmail()
        {
            var emailSettings = new StringCollection();
            // AlertEmailCustom is set by loadCentralSettings. Calling this method before that load
            // uses whatever value Settings.Default already holds.
            if (Selsanex.Database.Properties.Settings.Default.AlertEmailCustom)
            {
                // The custom sender comes from the company record, not from the central settings
                // rows.
                var company = PayrollLogic.getCompanyInfo();
                // Builds five entries in a fixed order: address, password, SMTP host, port, SSL
                // flag. The SSL flag is the string "true" only when CompanyPassword2 equals "Yes",
                // else "false".
                string[] sender = { company.CompanyEmail, company.CompanyPassword1, company.CompanySmpt, company.CompanyServerPort, (company.CompanyPassword2=="Yes")?"true":"false"};
                emailSettings.AddRange(sender);
            }
            else
            {
                // The fallback sender fills the same five slots in the same order as the custom
                // branch: address, password, host, port, SSL flag.
                string[] sender = { "messages@posvendor.example", "SMTP_PASSWORD_PLACEHOLDER", "smtp.gmail.com", "587", "true" };
                emailSettings.AddRange(sender);
            }
            // This assignment only changes the in-memory setting. The method makes no Save call.
            Selsanex.Database.Properties.Settings.Default.AlertEmail = emailSettings;            
        }
        /// <summary>
        /// Reads the configuration source and writes each mapped value onto Settings.Default. Most
        /// flags default to false when their row is missing, but AuthWithSwipe, AuthWholesaleEvent,
        /// GuestInfo and FlexyTimeOT default to true. Any row that is found must have a non-null
        /// Active, because the flags are read through .Value.
        /// </summary>
        public static void loadCentralSettings()
        {
            // Only a tax-rate row marked IsDefault counts. If none is marked, gct falls back to
            // 15. If several are marked, the first one returned wins.
            var taxRate = ConfigLogic.getTaxRate().Where(d => d.IsDefault == true).FirstOrDefault();
            if (taxRate != null)
                Selsanex.Database.Properties.Settings.Default.gct = taxRate.TaxRate1.Value;
            else
                Selsanex.Database.Properties.Settings.Default.gct = 15;
            // Each lookup below matches on the exact Name string, case included. A misspelled or
            // renamed row silently falls through to the default value.
            var config = ConfigLogic.GetCentralSettings();
            logging.writeLog("Central Settings Load");
            // db is a short alias for Settings.Default. Lines that spell out the full
            // Selsanex.Database.Properties.Settings.Default path write to the same object.
            var db = Selsanex.Database.Properties.Settings.Default;
            // Each line below follows the same pattern. Any checks that a row with the Name
            // exists, then First or FirstOrDefault takes the first match. Duplicate names
            // therefore resolve to the first match, and a missing name yields the literal on the
            // right of the colon.
            db.TaxAfterSubtotal = (config.Any(s => s.Name == "Tax After Subtotal")) ? config.First(s => s.Name == "Tax After Subtotal").Active.Value : false;            
            db.DirectUnits = (config.Any(s => s.Name == "Direct Units")) ? config.First(s => s.Name == "Direct Units").Active.Value : false;
            db.PickupModule = (config.Any(s => s.Name == "Pickup Module")) ? config.First(s => s.Name == "Pickup Module").Active.Value : false;
            db.PickupPrinter = (config.Any(s => s.Name == "Pickup Printer")) ? config.First(s => s.Name == "Pickup Printer").Active.Value : false;
            db.EmailReceiptPrompt = (config.Any(s => s.Name == "Email Receipt Prompt")) ? config.First(s => s.Name == "Email Receipt Prompt").Active.Value : false;
            db.OnlineTracker = (config.Any(s => s.Name == "Online Tracker")) ? config.First(s => s.Name == "Online Tracker").Active.Value : false;
            db.InventoryImport = (config.Any(s => s.Name == "Inventory Import")) ? config.First(s => s.Name == "Inventory Import").Active.Value : false;
            // This setting takes the row's Description text rather than its Active flag, and falls
            // back to "G. Card" when the row is missing.
            db.ChequeTender = (config.Any(s => s.Name == "Cheque Tender")) ? config.First(s => s.Name == "Cheque Tender").Description : "G. Card";
            db.PaymentsOnReceipt = (config.Any(s => s.Name == "Payments On Receipt")) ? config.First(s => s.Name == "Payments On Receipt").Active.Value : false;
            // The threshold is kept as raw comma-separated text, defaulting to "1,1,1". Splitting
            // it is left to whoever reads it.
            db.LoyaltyThreshold = (config.Any(s => s.Name == "Loyalty Threshold")) ? config.Where(s => s.Name == "Loyalty Threshold").FirstOrDefault().Description : "1,1,1";
            db.OnlineAttendance = (config.Any(s => s.Name == "Online Attendance")) ? config.First(s => s.Name == "Online Attendance").Active.Value : false;
            db.LimitPayslip = (config.Any(s => s.Name == "Limit Payslip")) ? config.Where(s => s.Name == "Limit Payslip").FirstOrDefault().Active.Value : false;
            db.PrioritizeChange = (config.Any(s => s.Name == "Prioritize Change")) ? config.Where(s => s.Name == "Prioritize Change").FirstOrDefault().Active.Value : false;
            db.ChargeCheckout = (config.Any(s => s.Name == "ChargeCheckout")) ? config.Where(s => s.Name == "ChargeCheckout").FirstOrDefault().Active.Value : false;
            db.MinusLunch = (config.Any(s => s.Name == "MinusLunch")) ? config.Where(s => s.Name == "MinusLunch").FirstOrDefault().Active.Value : false;
            db.VoidReason = (config.Any(s => s.Name == "VoidReason")) ? config.Where(s => s.Name == "VoidReason").FirstOrDefault().Active.Value : false;
            db.KitchenModule = (config.Any(s => s.Name == "KitchenModule")) ? config.Where(s => s.Name == "KitchenModule").FirstOrDefault().Active.Value : false;
            // The KitchenModule row supplies two settings. Active becomes the flag, and the
            // Description with its first 15 characters dropped becomes the level. For example,
            // "abcdefghijklmno25,35" yields "25,35". A Description shorter than 15 characters
            // makes Substring throw.
            db.KitchenModuleLevel = (config.Any(s => s.Name == "KitchenModule")) ? config.Where(s => s.Name == "KitchenModule").FirstOrDefault().Description.Substring(15) : "25,35";
            db.IntegratedPayment = (config.Any(s => s.Name == "IntegratedPayment")) ? config.Where(s => s.Name == "IntegratedPayment").FirstOrDefault().Active.Value : false;
            db.WhseQtyOnSale = (config.Any(s => s.Name == "WhseQtyOnSale")) ? config.Where(s => s.Name == "WhseQtyOnSale").FirstOrDefault().Active.Value : false;
            db.ExtSessionRep = (config.Any(s => s.Name == "ExtSessionRep")) ? config.Where(s => s.Name == "ExtSessionRep").FirstOrDefault().Active.Value : false;
            db.AuthWithSwipe = (config.Any(s => s.Name == "AuthWithSwipe")) ? config.Where(s => s.Name == "AuthWithSwipe").FirstOrDefault().Active.Value : true;
            db.SingleOTRate = (config.Any(s => s.Name == "SingleOTRate")) ? config.Where(s => s.Name == "SingleOTRate").FirstOrDefault().Active.Value : false;
            db.AdminSaleSession = (config.Any(s => s.Name == "AdminSaleSession")) ? config.Where(s => s.Name == "AdminSaleSession").FirstOrDefault().Active.Value : false;
            db.AdminSaleTransaction = (config.Any(s => s.Name == "AdminSaleTransaction")) ? config.Where(s => s.Name == "AdminSaleTransaction").FirstOrDefault().Active.Value : false;
            db.HoldNoPrint = (config.Any(s => s.Name == "HoldNoPrint")) ? config.Where(s => s.Name == "HoldNoPrint").FirstOrDefault().Active.Value : false;
            db.UpdateQuantityOnUnitChange = (config.Any(s => s.Name == "Change Unit Quantity")) ? config.Where(s => s.Name == "Change Unit Quantity").FirstOrDefault().Active.Value : false;
            db.UpdateUnitOnQuantityChange = (config.Any(s => s.Name == "Change Unit Name")) ? config.Where(s => s.Name == "Change Unit Name").FirstOrDefault().Active.Value : false;
            db.Notify = (config.Any(s => s.Name == "Notify Email")) ? config.Where(s => s.Name == "Notify Email").FirstOrDefault().Active.Value : false;
            // The same "Notify Email" row drives both Notify, from Active, and the notification
            // address, from Description. A missing row leaves the address empty.
            db.NotifyEmail = (config.Any(s => s.Name == "Notify Email")) ? config.Where(s => s.Name == "Notify Email").FirstOrDefault().Description : "";
            db.AuthNewClient = (config.Any(s => s.Name == "AuthNewClient")) ? config.Where(s => s.Name == "AuthNewClient").FirstOrDefault().Active.Value : false;
            // This integration is configured from a three-part Description split on commas. For
            // example, "a,b,c" gives URL a, credential b and cashier id c. It is read whenever the
            // row exists, even when Active is false.
            var giftCard = config.Where(s => s.Name == "GiftCardLoyaltyIntegration").FirstOrDefault();
            if (giftCard!=null)
            {
                // Each of these lines splits the Description again. A Description with fewer than
                // three parts throws IndexOutOfRangeException at the first missing index.
                Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyURL = giftCard.Description.Split(',')[0];
                Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyCredential = giftCard.Description.Split(',')[1];
                Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyCashierId = giftCard.Description.Split(',')[2];
                // This is an explicit cast of a nullable bool, so a null Active throws here.
                Selsanex.Database.Properties.Settings.Default.GiftCardLoyalty = (bool)giftCard.Active;
            }

            // When this row is missing, both BOGO settings keep their previous values; no default
            // is applied.
            var bogo = config.Where(s => s.Name == "BOGO Discount").FirstOrDefault();
            if (bogo != null)
            {
                Selsanex.Database.Properties.Settings.Default.BOGODiscount = bogo.Active.Value;
                // Convert.ToDecimal parses with the current culture, so the decimal separator in
                // Description has to match the machine's culture.
                Selsanex.Database.Properties.Settings.Default.BOGODiscPerc = Convert.ToDecimal(bogo.Description); 
            }

            db.EcommerceConnect = (config.Any(s => s.Name == "EcommerceConnect")) ? config.Where(s => s.Name == "EcommerceConnect").FirstOrDefault().Active.Value : false;
            
            

            // The Description holds four comma-separated parts: address, port, username and
            // password. The port must parse as an integer, and a Description with fewer parts
            // throws.
            var POSIntegration = config.Where(s => s.Name == "POSPaymentIntegration").FirstOrDefault();
            if(POSIntegration!=null)
            {
                Selsanex.Database.Properties.Settings.Default.POSIPAddress = POSIntegration.Description.Split(',')[0];
                Selsanex.Database.Properties.Settings.Default.POSPort = Convert.ToInt32(POSIntegration.Description.Split(',')[1]);
                Selsanex.Database.Properties.Settings.Default.POSUsername = POSIntegration.Description.Split(',')[2];
                Selsanex.Database.Properties.Settings.Default.POSPassword = POSIntegration.Description.Split(',')[3];
            }
           
            // The values are split once, and five positional parts are required. For example,
            // "h,5672,u,p,uri" sets AMQPIPAddress h, AMQPPort 5672, AMQPUsername u, AMQPPassword p
            // and AMQPUri uri.
            var amqpIntegration = config.Where(s => s.Name == "AMQPMessagingIntegration").FirstOrDefault();
            if(amqpIntegration!=null)
            {
                var values = amqpIntegration.Description.Split(',');
                Selsanex.Database.Properties.Settings.Default.AMQPIPAddress = values[0];
                Selsanex.Database.Properties.Settings.Default.AMQPPort = Convert.ToInt32(values[1]);
                Selsanex.Database.Properties.Settings.Default.AMQPUsername = values[2];
                Selsanex.Database.Properties.Settings.Default.AMQPPassword = values[3];
                Selsanex.Database.Properties.Settings.Default.AMQPUri = values[4];
                Selsanex.Database.Properties.Settings.Default.AMQPMessaging = (bool)amqpIntegration.Active;
            }            
            // This row needs two comma-separated parts, URL then key. The GloriaFood flag uses an
            // explicit cast, so Active must not be null.
            var gloriaIntegration = config.Where(s => s.Name == "GloriaFoodIntegration").FirstOrDefault();
            if(gloriaIntegration!=null)
            {
                var values = gloriaIntegration.Description.Split(',');
                Selsanex.Database.Properties.Settings.Default.GloriaFoodUrl = values[0];
                Selsanex.Database.Properties.Settings.Default.GloriaFoodKey = values[1];
                Selsanex.Database.Properties.Settings.Default.GloriaFood = (bool)gloriaIntegration.Active;
            }
            db.IncludePackageItemPrice = (config.Any(s => s.Name == "IncludePackageItemPrice")) ? config.Where(s => s.Name == "IncludePackageItemPrice").FirstOrDefault().Active.Value : false;
            // The attachment name comes from Description and defaults to "Payslip".
            Selsanex.Database.Properties.Settings.Default.PayslipAttachName = (config.Any(s => s.Name == "PayslipAttachName")) ? config.Where(s => s.Name == "PayslipAttachName").FirstOrDefault().Description : "Payslip";
            db.DirectEnterTender = (config.Any(s => s.Name == "DirectEnterTender")) ? config.Where(s => s.Name == "DirectEnterTender").FirstOrDefault().Active.Value : false;
            // getCustomEmail reads this flag at the end of this method, so this assignment has to
            // stay ahead of that call.
            db.AlertEmailCustom = (config.Any(s => s.Name == "AlertEmailCustom")) ? config.Where(s => s.Name == "AlertEmailCustom").FirstOrDefault().Active.Value : false;
            db.RemoveInventoryOnHold = (config.Any(s => s.Name == "RemoveInventoryOnHold")) ? config.Where(s => s.Name == "RemoveInventoryOnHold").FirstOrDefault().Active.Value : false;
            db.DedicatedCashier = (config.Any(s => s.Name == "DedicatedCashier")) ? config.Where(s => s.Name == "DedicatedCashier").FirstOrDefault().Active.Value : false;
            db.DailyInvSnapshot = (config.Any(s => s.Name == "DailyInvSnapshot")) ? config.Where(s => s.Name == "DailyInvSnapshot").FirstOrDefault().Active.Value : false;
            db.CashierSessionProduct = (config.Any(s => s.Name == "CashierSessionProduct")) ? config.Where(s => s.Name == "CashierSessionProduct").FirstOrDefault().Active.Value : false;
            db.AuthWholesaleEvent = (config.Any(s => s.Name == "AuthWholesaleEvent")) ? config.Where(s => s.Name == "AuthWholesaleEvent").FirstOrDefault().Active.Value : true;
            db.AuthSplitBill = (config.Any(s => s.Name == "AuthSplitBill")) ? config.Where(s => s.Name == "AuthSplitBill").FirstOrDefault().Active.Value : false;
            // An empty string here is the value used when no custom receipt path is configured.
            db.CustomReceiptPath = (config.Any(s => s.Name == "CustomReceiptPath")) ? config.Where(s => s.Name == "CustomReceiptPath").FirstOrDefault().Description : string.Empty;
            db.GuestInfo = (config.Any(s => s.Name == "GuestInfo")) ? config.Where(s => s.Name == "GuestInfo").FirstOrDefault().Active.Value : true;
            db.AutoUpdate = (config.Any(s => s.Name == "AutoUpdate")) ? config.Where(s => s.Name == "AutoUpdate").FirstOrDefault().Active.Value : false;
            db.CashierOpenTabs = (config.Any(s => s.Name == "CashierOpenTabs")) ? config.Where(s => s.Name == "CashierOpenTabs").FirstOrDefault().Active.Value : false;
            db.HeartApplied = (config.Any(s => s.Name == "HeartApplied")) ? config.Where(s => s.Name == "HeartApplied").FirstOrDefault().Active.Value : false;
            db.LynkPayments = (config.Any(s => s.Name == "LynkPayments")) ? config.Where(s => s.Name == "LynkPayments").FirstOrDefault().Active.Value : false;
            // Unlike the gift-card and POS rows, Lynk credentials are only parsed when the flag is
            // true. When it is false, the three Lynk settings keep their previous values.
            if (db.LynkPayments)
            {
                // The Description needs three comma-separated parts: merchant id, client id and
                // client secret.
                var value = config.Where(s => s.Name == "LynkPayments").FirstOrDefault().Description.Split(',');
                Selsanex.Database.Properties.Settings.Default.LynkMerchantId = value[0];
                Selsanex.Database.Properties.Settings.Default.LynkClientId = value[1];
                Selsanex.Database.Properties.Settings.Default.LynkClientSecret = value[2];
            }
            db.CashierSessionStock = (config.Any(s => s.Name == "CashierSessionStock")) ? config.Where(s => s.Name == "CashierSessionStock").FirstOrDefault().Active.Value : false;
            db.SyncBranches = (config.Any(s => s.Name == "SyncBranches")) ? config.Where(s => s.Name == "SyncBranches").FirstOrDefault().Active.Value : false;
            db.CustomerSlip = (config.Any(s => s.Name == "CustomerSlip")) ? config.Where(s => s.Name == "CustomerSlip").FirstOrDefault().Active.Value : false;
            db.FlexyTimeOT = (config.Any(s => s.Name == "FlexyTimeOT")) ? config.Where(s => s.Name == "FlexyTimeOT").FirstOrDefault().Active.Value : true;
            db.AllowOfflineMode = (config.Any(s => s.Name == "AllowOfflineMode")) ? config.Where(s => s.Name == "AllowOfflineMode").FirstOrDefault().Active.Value : false;
            // This row is also optional. When it is present, a null Active is treated as false
            // through the ?? operator, so this flag never throws the way the .Value reads do.
            var plu = config.Where(s => s.Name == "UseProduceBarcode").FirstOrDefault();
            if (plu != null)
            {
                Selsanex.Database.Properties.Settings.Default.UseProduceBarcode = (plu.Active ?? false) == true;
                Selsanex.Database.Properties.Settings.Default.ProduceBarcodeFormat = plu.Description;
            }

            // This call runs last, so AlertEmail is rebuilt from the AlertEmailCustom value loaded
            // in this same pass.
            getCustomEmail(); 
        }
    }
}
