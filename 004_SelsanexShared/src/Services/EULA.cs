/*
 * Decides whether a company's license lets the program run, and builds the message to show the
 * user. On a machine configured as Server with internet access, the first overload refreshes the
 * renewal date, grace period and unit count from the licensing API and saves them. Both overloads
 * then test the current time against a window running from the renewal date to that date plus the
 * grace days: inside the window the result stays valid with a days-left warning, and past it the
 * result is invalid; each case sends a notice email. The first overload also rejects a machine
 * whose serial check fails, unless a debugger is attached or the call is for cloud use.
 */
using NorraZo.Db;
using Selsanex.Database.Db;
using Selsanex.Database.Implementations;
using Selsanex.Database.Models;
using Selsanex.Shared.API;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using Selsanex.Core;

namespace Selsanex.Shared.Services
{
    /// <summary>
    /// The parameterless constructor starts valid with an empty message, so the checks only change
    /// the result when they warn or fail.
    /// </summary>
    public class EULAResponse
    {
        public EULAResponse(bool _valid, string _message)
        {
            Valid = _valid;
            Message = _message;
        }

        public EULAResponse()
        {
            Valid = true;
            Message = string.Empty;
        }

        public bool Valid { get; set; }
        public string Message { get; set; }
    }

    public static class EULA
    {
        /// <summary>
        /// The result is valid unless a 404 from the API, a failed serial check or a lapsed grace
        /// window turns it invalid. A null company or license key fails at once.
        /// </summary>
        public static async Task<EULAResponse> validateLicense(Company gCompany, bool cloud = false)
        {
            bool inGrace = false;
            bool isExpired = false;
            EULAResponse res = new EULAResponse();

            if (gCompany != null && gCompany.LicenseKey != null)
            {
                // The refresh runs only here; on any other machine type, or without internet, the
                // company's stored dates are used as they are.
                if (Selsanex.Database.Properties.Settings.Default.MachineType == "Server")
                {
                    SelsanexAPI api = new SelsanexAPI();

                    License license = new License();

                    var isInternet = common.HasInternet();

                    if (isInternet == true)
                    {
                        try
                        {
                            license = await api.GetInfo(gCompany.LicenseKey.ToString());
                        }
                        catch (Exception ex)
                        {
                            logging.writeLog("validateLicense(hasInternet)", ex);
                            // A failure whose message contains "404" ends the check as invalid
                            // straight away. Other failures are logged and treated as if no
                            // license came back.
                            if (ex.Message.Contains("404"))
                            {
                                res.Message = "Missing License info, please contact Selsanex";
                                res.Valid = false;
                                return res;
                            }

                            license = null;
                        }

                        // With no usable license, the result stays valid and the stored dates
                        // decide the outcome; the date checks below can replace this message.
                        if (license == null || license.LicenseKey == Guid.Empty)
                        {
                            res.Message = "Unable to get license information";
                            res.Valid = true;
                        }
                        else
                        {
                            // The fresh values are written back and saved before the date checks,
                            // so those checks use them.
                            gCompany.RenewalDate = license.RenewalDate;
                            gCompany.GracePeriod = license.GracePeriod;
                            gCompany.MaxUnits = license.LicensedFor;
                            await PayrollLogic.createUpdateCompanyInfo(gCompany);
                        }
                    }
                }

                // A null grace period counts as 0 days, which makes the grace window empty. For
                // example, with 10 grace days the window runs from midnight of the renewal date to
                // midnight ten days later; .Date drops the stored time of day.
                int days = gCompany.GracePeriod.GetValueOrDefault();

                if (gCompany.RenewalDate == null || (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days)))
                    inGrace = true;

                else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                    res.Valid = false;

                // Handles the in-grace case and returns before the serial check. For example, at 3
                // days 6 hours into a 10-day window, the remaining span is 6 days 18 hours, so the
                // message shows 6.
                if (inGrace == true || isExpired == true)
                {
                    if (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days))
                    {
                        TimeSpan daysBetween = gCompany.RenewalDate.Value.Date.AddDays((double)days) - DateTime.Now;

                        res.Message = "Your License expires in " + daysBetween.Days + @"Days" + Environment.NewLine + @"Please contact support";

                        await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now in grace period");

                        res.Valid = true;

                        return res;
                    }
                    else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                    {
                        res.Message = "Your License has expired" + Environment.NewLine + @"Please contact support";
                        res.Valid = false;

                        await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now expired");
                    }

                    return res;
                }
                else if (common.checkSerial(gCompany) == false && Debugger.IsAttached == false && cloud == false)
                {
                    // Runs only when the company is not in grace; the serial check is skipped
                    // under a debugger or for cloud calls.
                    res.Message = @"This computer has not been licensed.";
                    res.Valid = false;
                    return res;
                }

                // Reached after the serial check passes. Before the renewal date, neither branch
                // matches, so the company passes with no message; once the window has passed, the
                // expired message and email go out.
                if (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days))
                {
                    TimeSpan daysBetween = gCompany.RenewalDate.Value.Date.AddDays((double)days) - DateTime.Now;

                    res.Message = "Your License expires in " + daysBetween.Days + @"Days" + Environment.NewLine + @"Please contact support";

                    await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now in grace period");

                    res.Valid = true;

                    return res;
                }
                else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                {
                    res.Message = "Your License has expired" + Environment.NewLine + @"Please contact support";
                    await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now expired");

                    res.Valid = false;
                    return res;
                }

                return res;
            }
            else
            {
                // A missing company or license key gives an invalid result with an empty message.
                res.Valid = false;
                return res;
            }
        }

        /// <summary>
        /// Makes no API call and no serial check, so only the dates decide the outcome. The date
        /// logic and messages match the first overload.
        /// </summary>
        public static async Task<EULAResponse> validateLicense(Company gCompany, License license)
        {
            bool inGrace = false;
            bool isExpired = false;
            EULAResponse res = new EULAResponse();

            if (gCompany != null && gCompany.LicenseKey != null)
            {
                // A company with no renewal date is given a 30-day grace window starting now. This
                // changes the caller's object but is not saved here. For example, the message then
                // shows 29 unless the check runs exactly at midnight.
                if (gCompany.RenewalDate == null)
                {
                    gCompany.GracePeriod = 30;
                    gCompany.RenewalDate = DateTime.Now;
                }

                // A null grace period counts as 30 days here, not 0 as in the first overload.
                int days = gCompany.GracePeriod ?? 30;

                if (gCompany.RenewalDate == null || (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days)))
                    inGrace = true;

                else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                    res.Valid = false;

                if (inGrace == true || isExpired == true)
                {
                    if (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days))
                    {
                        TimeSpan daysBetween = gCompany.RenewalDate.Value.Date.AddDays((double)days) - DateTime.Now;

                        res.Message = "Your License expires in " + daysBetween.Days + @"Days" + Environment.NewLine + @"Please contact support";

                        await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now in grace period");

                        res.Valid = true;

                        return res;
                    }
                    else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                    {
                        res.Message = "Your License has expired" + Environment.NewLine + @"Please contact support";
                        res.Valid = false;

                        await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now expired");
                    }

                    return res;
                }

                // Reached only when not in grace. Before the renewal date, the company passes with
                // no message; after the window, it is marked expired and the notice email is sent.
                if (gCompany.RenewalDate.Value.Date <= DateTime.Now && DateTime.Now < gCompany.RenewalDate.Value.Date.AddDays((double)days))
                {
                    TimeSpan daysBetween = gCompany.RenewalDate.Value.Date.AddDays((double)days) - DateTime.Now;

                    res.Message = "Your License expires in " + daysBetween.Days + @"Days" + Environment.NewLine + @"Please contact support";

                    await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now in grace period");

                    res.Valid = true;

                    return res;
                }
                else if (gCompany.RenewalDate.Value.Date.AddDays((double)days) < DateTime.Now)
                {
                    res.Message = "Your License has expired" + Environment.NewLine + @"Please contact support";
                    await EmailService.sendMail("licensing@posvendor.example", string.Empty, "Client License Expiration", gCompany.CompanyName + " with license key " + gCompany.LicenseKey.ToString() + " is now expired");

                    res.Valid = false;

                    return res;
                }

                return res;
            }
            else
            {
                // A missing company or license key gives an invalid result with an empty message.
                res.Valid = false;
                return res;
            }
        }
    }
}
