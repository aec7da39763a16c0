/*
 * Maps a row of the userPayrollYTD table, which holds a described year-to-date amount for a user
 * and payroll year, linked to a userPayrollSummary.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("userPayrollYTD")]
    public class userPayrollYTD
    {
        public int ID { get; set; }
        public Nullable<int> userID { get; set; }

        public Nullable<int> payrollYear { get; set; }

        [StringLength(250)]
        public string description { get; set; }

        /// <summary>
        /// Nullable, so a row can hold no amount at all, which is distinct from zero.
        /// </summary>
        public Nullable<decimal> amountYTD { get; set; }

        public Nullable<int> PayrollId { get; set; }

        public virtual userPayrollSummary userPayrollSummary { get; set; }
    }
}
