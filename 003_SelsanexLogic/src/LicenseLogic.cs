/*
 * Creates, reads and updates license records in the database reached through the license
 * connection string from getConnection. Each method opens its own SelsanexEntities context with
 * that string and disposes it when done. createLicense builds a record from a Company and saves
 * it, updateLicense copies selected fields onto the stored record with the same LicenseKey, and
 * getLicense finds a record by the company's LicenseKey.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Models;
using Selsanex.Logic.Connections;

namespace Selsanex.Logic
{
    public static class LicenseLogic
    {
        public static string getConnection()
        {
            var lgcConnection = new SelsanexConnection();
            return lgcConnection.getConnection(DatabaseConnectionType.License, false);
        }

        public static License createLicense(Company obj)
        {
            try
            {
                // A new license starts inactive, with a fee of 45 and a renewal date equal to its
                // creation time. The address joins the street and parish fields, so "1 Main St",
                // "Unit 2" and "Kingston" become "1 Main St,Unit 2 Kingston".
                var license = new License
                {
                    CompanyAddress = obj.CompanyStreet1 + "," + obj.CompanyStreet2 + " " + obj.CompanyParish,
                    CompanyName = obj.CompanyName,
                    EmailAddress = obj.CompanyEmail,
                    GracePeriod = 30,
                    LicensedFor = 1,
                    LicensedOn = System.DateTime.Now,
                    LicenseFee = 45,
                    LicenseStatus = false,
                    PhoneNumber = obj.CompanyPhone,
                    RenewalDate = System.DateTime.Now
                };

                license.LicenseKey = Guid.NewGuid();
                // CompanyKey is the first seven characters of the GUID's hyphenated string, which
                // all come before its first hyphen.
                license.CompanyKey = license.LicenseKey.ToString().Substring(0, 7);

                using (var dbCtx = new SelsanexEntities(getConnection()))
                {
                    dbCtx.Licenses.Add(license);
                    dbCtx.SaveChanges();
                    return license;
                }
            }
            catch (Exception ex)
            {
                logging.writeLog("createLicense", ex, null);
                // On any failure, the error is logged and the caller gets a new, unsaved License
                // instead of an exception.
                return new License();
            }
        }

        public static async void updateLicense(License license)
        {
            using (var dbCtx = new SelsanexEntities(getConnection()))
            {
                var lic = await dbCtx.Licenses.Where(s => s.LicenseKey == license.LicenseKey).FirstOrDefaultAsync();

                lic.LicenseFee = license.LicenseFee;
                lic.SubscriptionId = license.SubscriptionId;
                lic.LicenseStatus = license.LicenseStatus;
                lic.UserLimit = license.UserLimit;
                lic.CycleLimit = license.CycleLimit;
                lic.PayrollPlan = license.PayrollPlan;

                // The context tracks lic, so SaveChanges writes only the six copied fields.
                dbCtx.SaveChanges();
            }
        }

        public static async Task<License> getLicense(Company gCompany)
        {
            using (var dbCtx = new SelsanexEntities(getConnection()))
            {
                // The result is null when no license has the company's key.
                var lic = await dbCtx.Licenses.Where(s => s.LicenseKey == gCompany.LicenseKey).FirstOrDefaultAsync();
                return lic;
            }
        }
    }
}
