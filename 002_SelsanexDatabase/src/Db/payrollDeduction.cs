using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The attribute, not the class name, picks the table, so renaming the class keeps it mapped to
    /// payrollDeductions.
    /// </summary>
    [Table("payrollDeductions")]
    public class payrollDeduction
    {
        [Key]
        public int deductionid { get; set; }
        public string dedType { get; set; }
        public string description { get; set; }
        public decimal? dollar { get; set; }
        public int? payrollId { get; set; }
        public decimal? percentage { get; set; }
    }
}
