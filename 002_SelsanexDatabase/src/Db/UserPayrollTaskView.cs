using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Keyed by userpayrollid with DepartmentId. Each pair must be unique in the view, or EF hands
    /// back the first row for every duplicate.
    /// </summary>
    [Table("UserPayrollTaskView")]
    public class UserPayrollTaskView
    {
        /// <summary>
        /// Orders 0 and 1 set the argument order that Find expects for this composite key.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userpayrollid { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int DepartmentId { get; set; }
        public int? userId { get; set; }
        public string username { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string trn { get; set; }
        public string Department { get; set; }
        public string trnActual { get; set; }
        public string nisNumber { get; set; }
        public string EmailAddress { get; set; }
        public int? ThresholdId { get; set; }
        public DateTime? dateid { get; set; }
        /// <summary>
        /// clockintime and OrigClockInTime are separate columns, as are hoursworked, HoursAdjusted
        /// and TotalHours. None is computed from another here.
        /// </summary>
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
        public string TaskDepartment { get; set; }
        public decimal? TaskWorked { get; set; }
        public decimal? rate { get; set; }
        public decimal? overtimerate { get; set; }
        public DateTime? OrigClockInTime { get; set; }
        public DateTime? OrigClockOutTime { get; set; }
        public decimal? HoursAdjusted { get; set; }
        public decimal? LunchHourAdjusted { get; set; }
        public decimal? TotalHours { get; set; }
        public int? CompanyId { get; set; }
        public string DepartmentCode { get; set; }
        public string TaskCode { get; set; }
    }
}
