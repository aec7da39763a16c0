using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// The key comes from the source, not the database. Every measure is a nullable decimal read as
    /// stored. Nothing here computes totals, pay or adjusted hours from hours and rates, so those
    /// values are whatever the source provides.
    /// </summary>
    [Table("DepartmentTaskAttendanceView")]
    public class DepartmentTaskAttendanceView
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userpayrollid { get; set; }
        public string DepartmentCode { get; set; }
        public string Department { get; set; }
        public decimal? DepartmentRate { get; set; }
        public string LocationCode { get; set; }
        public string LocationDescription { get; set; }
        public decimal? LocationRate { get; set; }
        public string TaskCode { get; set; }
        public string Task { get; set; }
        public decimal? TaskRate { get; set; }
        public int? userid { get; set; }
        public DateTime? dateid { get; set; }
        public DateTime? clockintime { get; set; }
        public DateTime? clockouttime { get; set; }
        public decimal? hoursworked { get; set; }
        public decimal? overtimeworked { get; set; }
        public decimal? totalworked { get; set; }
        public decimal? paymentamount { get; set; }
        public decimal? overtimeAmount { get; set; }
        public decimal? bonusAmount { get; set; }
        public decimal? totalAmount { get; set; }
        public string approved { get; set; }
        public string modified { get; set; }
        public string modifiedBy { get; set; }
        public DateTime? OrigClockInTime { get; set; }
        public DateTime? OrigClockOutTime { get; set; }
        public decimal? HoursAdjusted { get; set; }
        public decimal? LunchHourAdjusted { get; set; }
        public decimal? TotalHours { get; set; }
        public decimal? GrossPayout { get; set; }
        public decimal? TaskGrossPayout { get; set; }
    }
}
