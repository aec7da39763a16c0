/*
 * Fetches time-clock logs for the current company, keyed by its license key. The first two
 * overloads call the TimeClockAPIURL service over HTTP: the first stores every returned log
 * through PayrollLogic.AddTimeLog, and the second returns one day's logs. The third reads through
 * CloudLogic instead. The date overloads log failures and return an empty list, while the
 * parameterless one logs and rethrows.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Selsanex.Logic;
using Selsanex.Database.Db;

namespace Selsanex.Shared.API
{
    public class PayrollAPI
    {

        /// <summary>
        /// Being async void, this method cannot be awaited, so callers cannot know when the logs
        /// are stored. The rethrown exception surfaces on the captured synchronization context
        /// rather than at the call site.
        /// </summary>
        public async static void GetTimeLog()
        {
            Company company = PayrollLogic.getCompanyInfo();
            List<TimeLogView> timeLogs = new List<TimeLogView>();
            HttpClient client = new HttpClient
            {
                BaseAddress = new Uri(Selsanex.Database.Properties.Settings.Default.TimeClockAPIURL)
            };

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                string uri = "api/timelogs/" + company.LicenseKey.ToString();
                HttpResponseMessage response = client.GetAsync(uri).Result;
                response.EnsureSuccessStatusCode();
                string jsonLogs = await response.Content.ReadAsStringAsync();
                timeLogs = JsonConvert.DeserializeObject<List<TimeLogView>>(jsonLogs);

                PayrollLogic.AddTimeLog(timeLogs);

            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("GetTimeLog", ex); throw ex; }





        }
        /// <summary>
        /// A call with a single DateTime binds here rather than to the overload with an optional
        /// endDate, because C# prefers the candidate that needs no default argument.
        /// </summary>
        public async static Task<List<TimeLogView>> GetTimeLog(DateTime date)
        {
            Company company = PayrollLogic.getCompanyInfo();
            List<TimeLogView> timeLogs = new List<TimeLogView>();
            HttpClient client = new HttpClient
            {
                BaseAddress = new Uri(Selsanex.Database.Properties.Settings.Default.TimeClockAPIURL)
            };

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                // The date is formatted as a two-digit day, an abbreviated month name and a
                // four-digit year joined by hyphens; the month name follows the current culture.
                string uri = "api/timelogs/" + company.LicenseKey.ToString() + "/" + date.Date.ToString("dd-MMM-yyyy");
                HttpResponseMessage response = client.GetAsync(uri).Result;
                response.EnsureSuccessStatusCode();
                string jsonLogs = await response.Content.ReadAsStringAsync();
                timeLogs = JsonConvert.DeserializeObject<List<TimeLogView>>(jsonLogs);
                return timeLogs;

            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("GetTimeLog", ex); return timeLogs; }
        }
        /// <summary>
        /// Reached only when endDate is passed explicitly. The start is truncated to midnight, and
        /// an exception yields a new empty list.
        /// </summary>
        public static List<TimeLogView> GetTimeLog(DateTime date, DateTime? endDate = null)
        {
            Company company = logic.getCompanyInfo();
            List<TimeLogView> timeLogs = new List<TimeLogView>();
            try
            {
                timeLogs = CloudLogic.getTimeLog(company, date.Date, endDate);
                return timeLogs;

            }
            catch (Exception ex)
            { Selsanex.Core.logging.writeLog("GetTimeLog", ex); return new List<TimeLogView>(); }
        }
    }
}
