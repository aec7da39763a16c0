/*
 * Static helpers read application settings and local resources. Role checks, licence matching and
 * connectivity or feedback calls are turned into simple yes/no answers, and feedback text passes
 * through jsonEscape before it is posted to a help API. The class keeps no state of its own;
 * several methods read Settings.Default each time they run. hasAccess, HasInternet and
 * sendFeedback catch their own exceptions and return false.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace NorraZo.Db
{
    public static class common
    {
        /// <summary>
        /// Decides whether the configured roles may open the screen named by control. The checks
        /// run in a fixed order and the first match wins, so moving a check changes who gets in.
        /// </summary>
        public static bool hasAccess(string control)
        {
            try
            {
                var Roles = Settings.Default.Role;
                var sType = Settings.Default.SystemType.ToUpper();
                // SysAd opens every control, including unknown names.
                if (Roles.Contains("SysAd")) return true;
                // ToUpper makes the system type match "PREMIUM" in any case. Payroll and dashboard
                // are settled here and never reach the later checks: they need a premium system or
                // the time logger, plus Admin, Supervisor or Payroll.
                if ((control == "payroll" || control == "dashboard") && (sType == "PREMIUM" || Settings.Default.TimeLogger == "Yes"))
                {
                    if (Roles.Contains("Admin") || Roles.Contains("Supervisor") || Roles.Contains("Payroll"))
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (control == "payroll" || control == "dashboard") return false;
                }

                //reports

                if (control == "reports" && Roles.Contains("Reporting")) return true;

                // Regular comes after the reports check, so a Regular user who also has Reporting
                // still opens reports but is refused everything else.
                if (Roles.Contains("Regular")) return false;

                // Any non-Regular role opens sales, and trans too unless it also holds Clerk.
                if (control == "sales") return true;

                if (control == "trans" && !Roles.Contains("Clerk")) return true;

                // Admin reaches this line for any control that was not settled above and is let
                // through.
                if (Roles.Contains("Admin")) return true;

                if (control == "users" || control == "settings" || control == "reports" ||
                    control == "depCats" || control == "compInfo" || control == "systemInfo")
                {
                    if (Roles.Contains("Admin")) return true;
                    if (control == "depCats")
                        if (Roles.Contains("Supervisor")) return true;
                    return false;
                }
                // Example: a Supervisor asking for "PO" passes every earlier check without a
                // match, misses this block and is accepted by the PO block below.
                if (control == "inventory" || control == "supplier")
                {
                    if (Roles.Contains("Admin")) return true;
                    if (Roles.Contains("Supervisor")) return true;
                    if (Roles.Contains("Inventory")) return true;
                    return false;
                }
                if (control == "PO")
                {
                    if (Roles.Contains("Admin")) return true;
                    if (Roles.Contains("Supervisor")) return true;
                    if (Roles.Contains("Purchase Order")) return true;
                    if (Roles.Contains("Inventory")) return true;
                    return false;
                }
                if (control == "clients")
                {
                    if (Roles.Contains("Admin")) return true;
                    if (Roles.Contains("Supervisor")) return true;
                    if (Roles.Contains("Client Management")) return true;
                    return false;
                }

                if (control == "accounts")
                {
                    if (Roles.Contains("Admin")) return true;
                    return false;
                }

                return false;
            }
            catch (Exception er)
            {
                // Any exception while reading settings is logged and treated as no access.
                logging.writeLog("hasAccess", er);
                return false;
            }
        }

        /// <summary>
        /// name must be the full manifest resource name. If no resource has that name, the stream
        /// is null and constructing the StreamReader throws.
        /// </summary>
        public static string getEmbeddedScript(string name)
        {
            string result;
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(name))
            using (StreamReader reader = new StreamReader(stream))
            {
                result = reader.ReadToEnd();
            }
            // Only CRLF pairs become spaces, so the text becomes one line. Bare LF line breaks are
            // kept.
            result = result.Replace("\r\n", " ");
            return result;
        }

        /// <summary>
        /// This computer is licensed for the company when its local store (localConfig.getSerial)
        /// holds a serial equal to the company's licence key. No licence key, no match or a failed
        /// read gives false.
        /// </summary>
        public static bool checkSerial(Company company)
        {
            if (company?.LicenseKey == null) return false;
            // Stored serials that do not parse as GUIDs are skipped. The rest are compared as Guid
            // values, so letter case and braces in the stored text do not matter.
            return localConfig.getSerial().Any(s => Guid.TryParse(s.Serial, out Guid serial) && serial == company.LicenseKey.Value);
        }

        public static bool HasInternet()
        {
            try
            {
                // Opening the stream is enough to count as online. DNS failures, timeouts and HTTP
                // error statuses all throw and end up as false.
                using (var client = new System.Net.WebClient())
                using (client.OpenRead(Selsanex.Database.Properties.Settings.Default.InternetCheckURL))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static async Task<bool> sendFeedback(string email, string name, string subject, string message)
        {
            // The JSON body is built by hand, so every caller value goes through jsonEscape. A
            // null argument becomes an empty string.
            var json = new StringContent("{\"status\": 2, \"priority\": 1, \"email\":\"" + jsonEscape(email) +
                "\",\"subject\":\"" + jsonEscape(subject) +
                "\",\"description\":\"" + jsonEscape(message) + "\",\"name\":\"" + jsonEscape(name) + "\"}", Encoding.UTF8, "application/json");

            // The address and headers are set up before the try block, so an exception here, such
            // as an unusable URI, reaches the caller instead of returning false.
            var client = new HttpClient
            {
                BaseAddress = new Uri(Settings.Default.HelpAPIScheme + Settings.Default.HelpAPIDomain + Settings.Default.HelpAPIPath),
            };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // Basic authentication sends the API key as the user name with "X" as the password,
            // base64-encoded.
            var authInfo = Settings.Default.HelpAPIKey + ":X";
            authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authInfo);

            try
            {
                // These ServicePointManager settings are process-wide and stay in force for other
                // connections made after this call.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.DefaultConnectionLimit = 9999;
                HttpResponseMessage response = await client.PostAsync(client.BaseAddress, json);
                // A non-success status throws here and is logged in the catch block, so the caller
                // only sees false.
                response.EnsureSuccessStatusCode();
                return true;
            }
            catch (Exception ex)
            {
                logging.writeLog("sendFeedback", null, "Message: " + ex.Message + Environment.NewLine + "Inner: " + (ex.InnerException?.ToString() ?? ""));
                return false;
            }
        }

        private static string jsonEscape(string value)
        {
            if (value == null) return "";
            var sb = new StringBuilder();
            foreach (var c in value)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
