/*
 * Calls a gift card and loyalty merchant API whose address and bearer credential come from
 * settings. The DTO classes mirror its JSON: ConfigResponse for the merchant config,
 * LookupResponse wrapping GiftCardData for a card lookup, and GiftCardRedeemPost and
 * GiftCardRedeemResponse for a redemption. GiftCardLoyaltyService holds one HttpClient built in
 * the constructor and sets its Accept and Authorization defaults before each call. Each method
 * parses the response body whether or not the status succeeded, and exceptions are logged and
 * rethrown.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Selsanex.Logic;
using Newtonsoft.Json.Serialization;

namespace Selsanex.Shared.API
{ 
    public class GiftLoyaltyConfig
    {
  

        public bool loyalty { get; set; }
        public bool gift_card { get; set; }

    }

    public class ConfigResponse
    {
        public bool success { get; set; }
        public GiftLoyaltyConfig config { get; set; }
        public string error { get; set; }
    }
    public class GiftCardData
    {
        public string item { get; set; }
        public bool active { get; set; }
        public DateTime expires { get; set; }
        public int value { get; set; }
        /// <summary>
        /// balance is what RedeemGiftCard sends as the redeem amount.
        /// </summary>
        public int balance { get; set; }
    }
    public class LookupResponse
    {
        public GiftCardData data { get; set; }
    }
    public class GiftCardRedeemPost
    {
        public decimal amount { get; set; }
        public string type { get; set; }
        public string reference_number { get; set; }
        public string cashier_pin { get; set; }
    }

    public class GiftCardRedeemResponse
    {
        public bool success { get; set; }
        public string error { get; set; }
        public bool has_reference_number { get; set; }
        public int activity_id { get; set; }
    }

    public class GiftCardLoyaltyService
    {

        /// <summary>
        /// Shared by all calls of one service. Its base address is fixed at construction, so
        /// changing APIUrl afterwards does not redirect requests.
        /// </summary>
        readonly HttpClient client ;
      
        public GiftCardLoyaltyService()
        {
            APIUrl = Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyURL;
            Credentials = Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyCredential;
            client = new HttpClient
            {
                BaseAddress = new Uri(APIUrl)
            };
        }

        public string APIUrl { get; set; }
        public string Credentials { get; set; }

        async public Task< ConfigResponse >MerchantStatus()
        {
             
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // Reassigned on every call, so the Credentials property is read each time and a
                // changed value takes effect on the next request.
                client.DefaultRequestHeaders.Authorization =
               new AuthenticationHeaderValue("Bearer", Credentials);

                // The leading slash makes the path resolve from the host root, so any path segment
                // in GiftCardLoyaltyURL is ignored and only its scheme, host and port are used.
                HttpResponseMessage response = await client.GetAsync($"/api/merchant/v1/config");
                string config = await response.Content.ReadAsStringAsync();
                var merchantConfig = JsonConvert.DeserializeObject<ConfigResponse>(config);
                return merchantConfig;
            }
            catch (Exception ex)
            { Core.logging.writeLog("MerchantStatus", ex); throw ex; }
        }
        /// <summary>
        /// Returns the data object of the lookup reply, which is null when the body has no data
        /// field. An empty body makes res null, and the resulting exception is logged and rethrown.
        /// </summary>
        async public Task<GiftCardData> FindGiftCard(string giftCardCode)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization =
                 new AuthenticationHeaderValue("Bearer", Credentials);

                HttpResponseMessage response = await client.GetAsync($"/api/merchant/v1/giftcards/lookup/" + giftCardCode);
                string config = await response.Content.ReadAsStringAsync();
                try
                {
                    // A non-success status is caught and ignored, so the body is still parsed
                    // below.
                    response.EnsureSuccessStatusCode();

                }
                catch (Exception ex)
                {

                }
                var res = JsonConvert.DeserializeObject<LookupResponse>(config);
                 
                  return res.data;
            }
            catch (Exception ex)
            { Core.logging.writeLog("FindGiftCard", ex); throw ex; }
        }

        async public Task<GiftCardRedeemResponse> RedeemGiftCard(string giftCardCode, GiftCardData giftCardData)
        {
            try
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Authorization =
                 new AuthenticationHeaderValue("Bearer", Credentials);
                // Redeems the full balance held in giftCardData; for example, balance 25 sends
                // amount 25 with type "full" and the cashier pin from settings.
                GiftCardRedeemPost redeem = new GiftCardRedeemPost() { amount = giftCardData.balance, type = "full", reference_number = "SelsanexPOS",cashier_pin= Selsanex.Database.Properties.Settings.Default.GiftCardLoyaltyCashierId } ;
                string json = JsonConvert.SerializeObject(redeem);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync($"/api/merchant/v1/giftcards/redeem/"+ giftCardCode,content);
                string merchantConfig = await response.Content.ReadAsStringAsync();
                try
                {
                    response.EnsureSuccessStatusCode();

                }
                catch (Exception ex)
                {

                }
                
                // Parsed regardless of status, so the caller reads success and error from the body
                // to learn whether the redeem went through.
                var redeemResponse = JsonConvert.DeserializeObject<GiftCardRedeemResponse>(merchantConfig);
                return redeemResponse;
            }
            catch (Exception ex)
            { Core.logging.writeLog("RedeemGiftCard", ex); throw ex; }

        }
    }
}
