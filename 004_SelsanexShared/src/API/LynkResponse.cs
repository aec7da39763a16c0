/*
 * Builds a payment order for a sale transaction and records it through
 * SelsanexAPI.sendLynkPayment. Only when that call succeeds does it post the same order to the
 * LynkURL endpoint, returning a LynkResponse with a pass flag and a message. The order request
 * carries the stored LynkToken setting as its bearer token. LynkAuthenticate separately exchanges
 * the client id and secret from settings for a LynkBearer at the LynkAuthURL token endpoint.
 * Endpoints, credentials and the merchant id come from Settings.Default, and each method creates
 * its own HttpClient.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Logic;
using Selsanex.Database.Models;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Selsanex.Shared.API
{
 /// <summary>
 /// Result of sendLynkPaymentOrder: status is true only for a successful provider reply, and
 /// message holds either that reply's body, a short text chosen by getMessage, or the "Connect
 /// Failed" fallback.
 /// </summary>
 public class LynkResponse
    {
        public bool status { get; set; }
        public string message { get; set; }
    }
    /// <summary>
    /// Token request body; its read-only properties serialize under their own names, so the JSON
    /// keys match these snake_case names, and grant_type fixes the OAuth 2.0 client-credentials
    /// flow.
    /// </summary>
    public class LynkAuthRequest
    {
        public string client_id { get => Selsanex.Database.Properties.Settings.Default.LynkClientId; }
        public string client_secret { get => Selsanex.Database.Properties.Settings.Default.LynkClientSecret; }
        public string audience { get => "https://api.core-nautilus.net/payment_orders"; }
        public string grant_type { get => "client_credentials"; }

    }

    /// <summary>
    /// Access token plus the moment its lifetime is counted from; IsValid compares StartDate plus
    /// expires_in, read as milliseconds, against the current time.
    /// </summary>
    public class LynkBearer
    {
        /// <summary>
        /// A fresh instance has expires_in 0, so IsValid is false at once. When Json.NET
        /// deserializes the token response this constructor also runs, so StartDate becomes the
        /// time of deserialization unless the JSON supplies it.
        /// </summary>
        public LynkBearer()
        {
            StartDate = DateTime.Now;
            expires_in = 0;
            access_token = string.Empty;
            
        }
        public string access_token { get; set; }
        public double expires_in { get; set; }

        public DateTime StartDate { get; set; }   

        public bool IsValid { get =>  StartDate.AddMilliseconds(expires_in) > DateTime.Now   ; }

    }
    public static class LynkPaymentService
    {
        public static string LynkUri { get { return Selsanex.Database.Properties.Settings.Default.LynkURL; } }
        public static string LynkAuthUri { get { return  Selsanex.Database.Properties.Settings.Default.LynkAuthURL; } }


        public static string SelsanexLynkUri { get { return SelsanexAPI.SelsanexUri + "api/LynkPaymentOrder/AddPayment";  } }

        

        /// <summary>
        /// When the Selsanex API rejects the order, this returns a failed LynkResponse with
        /// "Connect Failed" and sends nothing to LynkURL. uniquer only changes the tail of
        /// external_order_id, so a different value for the same transaction yields a distinct id.
        /// </summary>
        public static async Task<LynkResponse> sendLynkPaymentOrder(Transaction tr, string CustomerLynkId, decimal requestAmount,decimal uniquer  = 0)
        {
            var Company = PayrollLogic.getCompanyInfo();
            HttpClient client = new HttpClient();

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, LynkUri);

            // The bearer here is the stored LynkToken setting, not a LynkBearer obtained by
            // LynkAuthenticate.
            request.Headers.Add("Authorization", "Bearer " + Selsanex.Database.Properties.Settings.Default.LynkToken);
            
            // external_order_id joins license key, transaction id and uniquer with '|', so with
            // the default uniquer of 0 it ends in "|0". datetime needs tr.orderDate to have a
            // value, otherwise .Value throws before any request is made.
            var lynkPaymentOrder = new LynkPaymentOrder
            {
                m_order_id=0,
                account_id = Selsanex.Database.Properties.Settings.Default.LynkMerchantId,
                amount_to_pay = requestAmount,
                currency = tr.FXCurrency,
                datetime = tr.orderDate.Value,
                description = Company.CompanyName,
                external_order_id = Company.LicenseKey.ToString()+"|"+ tr.transactionId.ToString()+ "|"+ uniquer.ToString(),
                lynk_id = CustomerLynkId,
                notification_url = LynkPaymentService.SelsanexLynkUri
                
            };

            string json = JsonConvert.SerializeObject(lynkPaymentOrder,  Formatting.Indented);
            Core.logging.writeLog(json);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            
            request.Content = content;
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            // The order is first posted to the Selsanex API's AddOrder route, and notification_url
            // points back to its AddPayment route. Exceptions thrown while sending, in either
            // call, are not caught in this method and reach the caller.
            if (await SelsanexAPI.sendLynkPayment(lynkPaymentOrder))
            {
                HttpResponseMessage response = await client.SendAsync(request);
                try
                {
                    // A non-success status becomes a failed response whose message comes from
                    // getMessage; for example, 404 gives "User not Found".
                    response.EnsureSuccessStatusCode();
                }
                catch (Exception ex)
                { Core.logging.writeLog("sendLynkPaymentOrder", ex); return new LynkResponse { status = false, message = getMessage(((int)response.StatusCode).ToString()) }; }
                // On success the message is the response body returned by Lynk.
                return new LynkResponse { status = response.IsSuccessStatusCode, message = await response.Content.ReadAsStringAsync() };
            }
             return new LynkResponse { status = false, message = "Connect Failed"  }; 
        }

        /// <summary>
        /// Any failure, whether in HTTP, the status check or parsing, returns the bearer that was
        /// passed in. Only a parsed success response replaces it with a new LynkBearer object, so
        /// callers must use the return value.
        /// </summary>
        public static async Task<LynkBearer> LynkAuthenticate(LynkBearer bearer)
        {
            try
            { 
                HttpClient client = new HttpClient
                {
                    BaseAddress = new Uri(LynkAuthUri)
                };

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                string json = JsonConvert.SerializeObject(new LynkAuthRequest(), Formatting.Indented);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // The relative "token" path is resolved against LynkAuthURL, so the base address
                // needs a trailing slash or its last segment is replaced.
                HttpResponseMessage response = await client.PostAsync("token", content);

                
                try
                {
                    response.EnsureSuccessStatusCode();
                }
                catch (Exception ex) {  return bearer; }

                try
                {
                    if (response.IsSuccessStatusCode)
                    {
                        string res = response.Content.ReadAsStringAsync().Result;
                        bearer = JsonConvert.DeserializeObject<LynkBearer>(res);
                        return bearer;
                    }
                    else
                        return bearer;
                }
                catch (Exception ex)
                { logging.writeLog("LynkAuthenticate", ex); return bearer; }
            }
            catch (Exception ex)
            { logging.writeLog("LynkAuthenticate", ex); return bearer; }
        }
        /// <summary>
        /// Maps a status code text to a user message by substring: "404" gives "User not Found",
        /// "500" gives "Duplicate Transaction", and anything else, such as "401", gives "Request
        /// Failed!".
        /// </summary>
        static  string getMessage(string v)
        {
            if (v.Contains("404")) return "User not Found";
            else if (v.Contains("500")) return "Duplicate Transaction";
            return "Request Failed!";
        }
    }
}
