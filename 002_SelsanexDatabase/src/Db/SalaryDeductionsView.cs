using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("SalaryDeductionsView")]
    public class SalaryDeductionsView
    {
        /// <summary>
        /// This is a single key supplied by the view. Each Id must be unique, or EF returns the
        /// repeated rows as one instance.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string AccountNumber { get; set; }
        public string AccountType { get; set; }
        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public string Institution { get; set; }
        public decimal? amount { get; set; }
        /// <summary>
        /// Periods are integers, as in the other payroll views.
        /// </summary>
        public int? periodEnd { get; set; }
        public int? periodStart { get; set; }
    }
}
