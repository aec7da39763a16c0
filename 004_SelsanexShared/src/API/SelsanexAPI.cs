/*
 * Wraps the Selsanex web API whose base address comes from the SelsanexAPIURL setting. License
 * lookups run on an instance whose single HttpClient is shared by its calls. The static methods
 * each build their own client to push sale and company data, record license use, register payment
 * orders, check whether the company has an authenticator and read the last data push. Results are
 * reported as booleans, default objects or the string "0", and errors are mostly logged through
 * logging.writeLog rather than thrown. GetInfo(string) differs and rethrows.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
namespace Selsanex.Shared.API
{
    public class SelsanexAPI
    {
        /// <summary>
        /// Created once per SelsanexAPI instance and reused by both GetInfo overloads.
        /// </summary>
        readonly HttpClient client;
        public SelsanexAPI()
        {
            client = new HttpClient
            {
                BaseAddress = new Uri(SelsanexUri)
            };
        }
        public static string SelsanexUri { get { return Selsanex.Database.Properties.Settings.Default.SelsanexAPIURL; } }

        /// <summary>
        /// Returns a new, empty License when the request, status check or parsing fails, so a
        /// failure shows up only as a License with default values.
        /// </summary>
        public async Task<License> GetInfo(Company comp)
        {
            License license = new License();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                HttpResponseMessage response = await client.GetAsync("api/key/"+comp.LicenseKey.ToString());
                response.EnsureSuccessStatusCode();
                string res = await response.Content.ReadAsStringAsync();
                license = JsonConvert.DeserializeObject<License>(res);
                return license;
            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("GetInfo", ex); return license; }
        }
        /// <summary>
        /// Unlike the Company overload, this one logs failures and rethrows them, so callers must
        /// handle the exception. The key is appended to the path as given.
        /// </summary>
        public async Task<License> GetInfo(string LicenseKey)
        {
            License license = new License();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                HttpResponseMessage response = await client.GetAsync("api/key/" + LicenseKey);
                response.EnsureSuccessStatusCode();
                string res = await response.Content.ReadAsStringAsync();
                license = JsonConvert.DeserializeObject<License>(res);
                return license;
            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("btnLicGenerate_Click", ex); throw ex; }
        }
        /// <summary>
        /// Returns false without calling the API when getJSonSale yields "[]", treating an empty
        /// JSON array as nothing to send. Otherwise it returns true only for a success status, and
        /// any exception gives false.
        /// </summary>
        public static async Task<bool> PushSaleSummary(int transactionId)
        {
            try
            {
                HttpClient client = new HttpClient
                {
                    BaseAddress = new Uri(SelsanexUri)
                };
                string saleDump = string.Empty;
                saleDump = logic.getJSonSale(transactionId.ToString(),true); 
                if (saleDump == "[]") return false;
                StringContent json = new StringContent(saleDump, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpResponseMessage response = await client.PostAsync("api/SelsanexData/Dump", json);
                if (response.IsSuccessStatusCode) return true;
                
                return false;
            }
            catch(Exception ex)
            { Selsanex.Core.logging.writeLog("PushSaleSummary", ex);return false;
            }
        }

        /// <summary>
        /// Posts the JSON from logic.getJSonCompany to api/Companies; any exception or non-success
        /// status gives false.
        /// </summary>
        public static async Task<bool> PushCompany()
        {
            try
            {
                HttpClient client = new HttpClient
                {
                    BaseAddress = new Uri(SelsanexUri)
                };

                string companyJson = logic.getJSonCompany();
                StringContent json = new StringContent(companyJson, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpResponseMessage response = await client.PostAsync("api/Companies", json);
                if (response.IsSuccessStatusCode) { return true; }
                                
                return false;
            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("btnImport", ex); return false; }

         }
        
        /// <summary>
        /// As async void this cannot be awaited, and the response is not inspected. Every
        /// exception, including .Value throwing on a null LicenseKey, is only logged.
        /// </summary>
        public static async void AddLicenseUse(Company company)
        {
            try
            {
                Selsanex.Core.Core.SelsanexSystemInfo ver = Selsanex.Core.Core.SelsanexParentBase.GetVersion();
                // SoftwareVersion joins the version and build date with a single space, and PCName
                // is the name of the machine making the call.
                Selsanex.Database.Models.UsedLicense log = new Selsanex.Database.Models.UsedLicense
                {
                    LastActive = DateTime.Now,
                    LicenseKey = company.LicenseKey.Value,
                    PCName = System.Environment.MachineName,
                    SoftwareVersion= ver.Version.ToString() + " " + ver.BuildDate.ToString()
                };

                HttpClient client = new HttpClient
                {
                  BaseAddress = new Uri(SelsanexUri)
                };
                
                // ReferenceLoopHandling.Ignore skips a reference that loops back to an object
                // already being written, so a cycle in the model does not make serialization
                // throw.
                string jsonResult = Newtonsoft.Json.JsonConvert.SerializeObject(log, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
                var json = new StringContent(jsonResult, Encoding.UTF8, "application/json");

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var response = await client.PostAsync("api/UsedLicenses", json);

            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("AddLicenseUse", ex); }
        }

        /// <summary>
        /// Records the order on the Selsanex API before sendLynkPaymentOrder contacts the provider.
        /// Returns false on a non-success status, but an exception from PostAsync itself is not
        /// caught and propagates.
        /// </summary>
        public static async Task<bool> sendLynkPayment(LynkPaymentOrder lynkPaymentOrder)
        {
            HttpClient client = new HttpClient {
                BaseAddress = new Uri(SelsanexUri)
            };

            string json = Newtonsoft.Json.JsonConvert.SerializeObject(lynkPaymentOrder);
            Core.logging.writeLog(json);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            var response = await client.PostAsync("api/LynkPaymentOrder/AddOrder", content);
            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch(Exception ex) { Core.logging.writeLog("sendLynkPayment", ex); return false; }
            return response.IsSuccessStatusCode;
        }

        public static async void CheckAuthenticator(Company gCompany)
        {
            try
            {
                HttpClient client = new HttpClient
                {
                   BaseAddress = new Uri(SelsanexUri)
                };
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // Only the text before the first '-' of the license key is sent; for example,
                // "AB12-CD34" gives "AB12", and a key without '-' is sent whole.
                string companyKey = gCompany.LicenseKey.ToString().Split('-')[0];
                HttpResponseMessage response = await client.GetAsync("api/CompanyAuth/Registered?CompanyKey=" + companyKey);
                var res = response.Content.ReadAsStringAsync();
                try
                {
                    response.EnsureSuccessStatusCode();
                }
                catch (Exception ex)
                {
                    logging.writeLog("CheckAuthenticator", ex);
                    Selsanex.Database.Properties.Settings.Default.HasAuthenticator = false;
                }
                // The flag ends up true only when the body is exactly the text "true"; any other
                // body, including "True" or a quoted string, makes it false. This assignment also
                // runs after a failed status check.
                Selsanex.Database.Properties.Settings.Default.HasAuthenticator = res.Result == "true" ? true : false;
            }
            catch (Exception ex)
            { Selsanex.Database.Properties.Settings.Default.HasAuthenticator = false; logging.writeLog("CheckAuthenticator", ex); }
        }

        /// <summary>
        /// Returns the response body as-is on success and "0" on a non-success status; a failure of
        /// GetAsync itself is not caught here.
        /// </summary>
        public static async Task<string> getLastDataPush()
        {
            HttpClient client = new HttpClient {
              BaseAddress = new Uri(SelsanexUri)
            };

            var gCompany = logic.getCompanyInfo();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

         HttpResponseMessage response = await client.GetAsync("api/SelsanexData/GetLast?LicenseKey=" + gCompany.LicenseKey.ToString());
            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch(Exception ex)
            { Core.logging.writeLog("getLastDataPush", ex); return "0"; }

            string res = await response.Content.ReadAsStringAsync();
            return res;
       }


    }

    
}
