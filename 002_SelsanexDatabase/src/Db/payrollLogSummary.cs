using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("payrollLogSummary")]
    public class payrollLogSummary
    {
        [Key]
        public int summaryId { get; set; }
        public int? CompanyId { get; set; }
        /// <summary>
        /// Held in memory only. It is never read from or written to the table, and it is false on
        /// every freshly loaded row.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }
        public bool OvertimeApproved { get; set; }
        public int? PayrollId { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string modified { get; set; }
        public DateTime? modifiedDate { get; set; }
        public string nisNumber { get; set; }
        public int? payrollEnd { get; set; }
        public int? payrollStart { get; set; }
        public string processed { get; set; }
        public decimal? totalHours { get; set; }
        public string trn { get; set; }
        public string trnActual { get; set; }
        public int? userid { get; set; }
        /// <summary>
        /// Maps a null userid to 0. Because it is unmapped, it cannot appear in a LINQ to Entities
        /// query.
        /// </summary>
        [NotMapped]
        public int UserId { get { return userid ?? 0; } }
        public string username { get; set; }
    }
}
