/*
 * Talks to the cloud endpoint at the VerifoneCloudURL setting, sending line items, payments and
 * status queries. Each request gets the site entity id, Basic authorization and keep-alive headers
 * from AddRequestHeaders, and message headers receive the terminal ids from AddDeviceInfo before
 * serialization. LineItem and Payment share sendRequest, which returns the raw body whatever the
 * status code, while GetStatus requires a success status. Failures become empty strings, and
 * Payment hands the body to RequestBuilder.CreateSaleResponse.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Shared.Payments;
using Selsanex.Shared.Payments.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Selsanex.Shared.API
{
    public class VerifoneClient
    {
        public string VerifoneCloudURI { get { return Selsanex.Database.Properties.Settings.Default.VerifoneCloudURL; } }

        public string OrganizationID { get { return Selsanex.Database.Properties.Settings.Default.VerifoneOrganizationId; } }
        public string Authorization { get { return Selsanex.Database.Properties.Settings.Default.VerifoneAuthorization; } }
        public string DeviceID { get { return Selsanex.Database.Properties.Settings.Default.VerifoneDevice; } }
        /// <summary>
        /// POIID and DeviceID both read the VerifoneDevice setting, so the two header fields carry
        /// the same value.
        /// </summary>
        public string POIID { get { return Selsanex.Database.Properties.Settings.Default.VerifoneDevice; } }


        /// <summary>
        /// Must run before the request is serialized. Payment headers get only POIID, leaving
        /// DeviceID as whatever the caller set.
        /// </summary>
        void AddDeviceInfo(MessageHeader messageHeader, bool isPayment = false)
        {
            messageHeader.POIID = POIID;
            if (!isPayment) messageHeader.DeviceID = DeviceID;
        }

        void AddRequestHeaders(HttpRequestHeaders Headers)
        {
            Headers.Add("x-site-entity-id", OrganizationID);

            // The Authorization setting is sent Base64-encoded as Basic credentials.
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core, so non-ASCII characters encode differently between them.
            Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(Authorization)));
            Headers.Add("Connection", "keep-alive");

        }

        /// <summary>
        /// Returns the status body only for a success status; any exception or failed status is
        /// logged and gives an empty string.
        /// </summary>
        public async Task<string> GetStatus()
        {
            try
            {
                HttpClient client = getClient();

                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, VerifoneCloudURI + "/oidc/poscloud/nexo/status");
                AddRequestHeaders(request.Headers);

                var content = new StringContent(string.Empty);

                request.Content = content;
                HttpResponseMessage response = await client.SendAsync(request);

                response.EnsureSuccessStatusCode();

                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            { Core.logging.writeLog("Verifone:GetStatus", ex);; return string.Empty; }
        }
        /// <summary>
        /// Creates a new client per request that accepts plain text or JSON; the per-request
        /// headers are added by AddRequestHeaders instead of here.
        /// </summary>
        HttpClient getClient()

        {

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }

        public async Task<string> LineItem(LineItemRequestInfo lineItemRequest)
        {
            try
            {
                AddDeviceInfo(lineItemRequest.MessageHeader);
                string json = JsonConvert.SerializeObject(lineItemRequest);
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, VerifoneCloudURI + "/oidc/poscloud/nexo/lineitem");

                string responseData = await sendRequest(json, request);

                logging.writeLog("LineItem: " + responseData);
                return responseData;
            }
            catch (Exception ex)
            { logging.writeLog("AddLineItem", ex); return string.Empty; }
       }

        /// <summary>
        /// Has no try block, so an exception from CreateSaleResponse reaches the caller. When
        /// sendRequest fails, CreateSaleResponse receives an empty string.
        /// </summary>
        public async Task<Selsanex.Logic.Payments.PaymentResponseInfo> Payment(Selsanex.Logic.Payments.PaymentRequestInfo paymentRequest)
        {
            AddDeviceInfo(paymentRequest.MessageHeader, true);

            string json = JsonConvert.SerializeObject(paymentRequest);

            json = json.Replace("\"DeviceID\": null,\r\n", string.Empty);


            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, VerifoneCloudURI + "/oidc/poscloud/nexo/payment");
            string responseData = await sendRequest(json, request);

            logging.writeLog("Payment: " + responseData);
            Selsanex.Logic.Payments.PaymentResponseInfo Data = RequestBuilder.CreateSaleResponse(responseData);
            return Data;
        }

        /// <summary>
        /// Adds the shared headers, attaches the JSON as UTF-8 content and returns the response
        /// body without checking the status code, so error bodies reach LineItem and Payment like
        /// successes. Only an exception gives an empty string.
        /// </summary>
        async Task<string> sendRequest(string jsonData, HttpRequestMessage request)
        {
            try
            {
                AddRequestHeaders(request.Headers);

                HttpClient client = getClient();
                var content = new StringContent(jsonData, Encoding.UTF8, "application/json");

                request.Content = content;

                JsonConvert.SerializeObject(request);
                HttpResponseMessage response = await client.SendAsync(request);

                var responseData = await response.Content.ReadAsStringAsync();

                logging.writeLog("sendRequest: " + responseData);
                return responseData;

            }
            catch (Exception ex)
            { logging.writeLog("sendRequest", ex);; return string.Empty; }
        }
    }
}
