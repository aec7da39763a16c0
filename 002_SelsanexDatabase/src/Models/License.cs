/*
 * Maps the License table, one row per license keyed by a Guid. Each row records the licensed
 * company's contact details, fee, status, term dates and grace period, plus optional user and
 * cycle limits.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Models
{
    [Table("License")]
    public class License
    {
        [Key]
        public Guid LicenseKey { get; set; }
        public string CompanyName { get; set; }
        public string CompanyAddress { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public bool LicenseStatus { get; set; }
        public decimal LicenseFee { get; set; }
        public int LicensedFor { get; set; }
        public DateTime LicensedOn { get; set; }
        public DateTime RenewalDate { get; set; }
        public int GracePeriod { get; set; }
        public string CompanyKey { get; set; }
        public string SubscriptionId { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no user or cycle limit.
        /// </summary>
        public int? UserLimit { get; set; }
        public int? CycleLimit { get; set; }
        public string PayrollPlan { get; set; }
    }
}
