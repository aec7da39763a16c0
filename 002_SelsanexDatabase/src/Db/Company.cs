using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("Company")]
    public class Company
    {
        /// <summary>
        /// users starts as an empty set so users can be added before the company is saved or
        /// loaded.
        /// </summary>
        public Company()
        {
            this.users = new HashSet<user>();
        }

        public int CompanyId { get; set; }
        public string AccountNumber { get; set; }
        public string AccountType { get; set; }
        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public string CompanyEmail { get; set; }
        public string CompanyFax { get; set; }
        public string CompanyGctNo { get; set; }
        public string CompanyName { get; set; }
        public string CompanyParish { get; set; }
        public string CompanyPassword1 { get; set; }
        public string CompanyPassword2 { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyServerPort { get; set; }
        public string CompanySmpt { get; set; }
        public string CompanyStreet1 { get; set; }
        public string CompanyStreet2 { get; set; }
        public int? GracePeriod { get; set; }
        public Guid? LicenseKey { get; set; }
        /// <summary>
        /// MaxUnits and UnitsUsed are non-nullable and read 0 when unset. Nothing here checks
        /// UnitsUsed against MaxUnits.
        /// </summary>
        public int MaxUnits { get; set; }
        public string OtherNumber { get; set; }
        public DateTime? RenewalDate { get; set; }
        public int UnitsUsed { get; set; }
        public string generalNote { get; set; }
        /// <summary>"Yes" on the company logic.getCompany reads (iscurrent = 'Yes').</summary>
        public string isCurrent { get; set; }
        public string layawayNote { get; set; }
        public string quoteNote { get; set; }
        public virtual ICollection<user> users { get; set; }
    }
}
