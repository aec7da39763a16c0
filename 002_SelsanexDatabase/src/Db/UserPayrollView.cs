/*
 * An entity class mapped to the UserPayrollView table through data annotations, with one object
 * per row. Each row is identified by the pair userId and userpayrollid. Beside the mapped columns,
 * three unmapped properties hold in-memory state only.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("UserPayrollView")]
    public class UserPayrollView : INotifyPropertyChanged
    {
        /// <summary>
        /// Column Order 0 and 1 fix the order of the composite key, so userId comes first.
        /// DatabaseGeneratedOption.None means both key values come from the source and are not
        /// generated on insert.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userId { get; set; }

        /// <summary>
        /// StringLength sets the maximum length that validation accepts and the length of the
        /// column the model describes; a value of 151 characters here fails validation.
        /// </summary>
        [StringLength(150)]
        public string username { get; set; }
        [StringLength(250)]
        public string firstname { get; set; }
        [StringLength(250)]
        public string lastname { get; set; }
        [StringLength(10)]
        public string trn { get; set; }
        [StringLength(250)]
        public string Department { get; set; }
        [StringLength(10)]
        public string trnActual { get; set; }
        [StringLength(10)]
        public string nisNumber { get; set; }
        [StringLength(250)]
        public string EmailAddress { get; set; }
        public int? DepartmentId { get; set; }
        public int? ThresholdId { get; set; }
        /// <summary>
        /// The second half of the key: many rows can share one userId and are told apart by this
        /// value.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userpayrollid { get; set; }
        public DateTime? dateid { get; set; }
        public DateTime? clockintime { get; set; }
        public DateTime? clockouttime { get; set; }
        /// <summary>Not a column of the view: the time sheet keeps rows whose flag is false, so every row loaded starts kept.</summary>
        [NotMapped]
        public bool isDeleted { get; set; }
        /// <summary>
        /// Every amount is nullable, so a null column stays null and is distinct from a recorded
        /// zero.
        /// </summary>
        public decimal? hoursworked { get; set; }
        public decimal? overtimeworked { get; set; }
        public decimal? totalworked { get; set; }
        public decimal? paymentamount { get; set; }
        public decimal? overtimeAmount { get; set; }
        public decimal? bonusAmount { get; set; }
        public decimal? totalAmount { get; set; }
        [StringLength(3)]
        public string approved { get; set; }
        [StringLength(3)]
        public string modified { get; set; }
        [StringLength(120)]
        public string modifiedBy { get; set; }
        [StringLength(500)]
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
        /// <summary>
        /// NotMapped keeps these values out of every read and write, so IsSelected starts false and
        /// WeekOfYear starts 0 on each loaded row until code sets them.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }
        [NotMapped]
        public int WeekOfYear { get; set; }

        /// <summary>
        /// The event is declared to meet INotifyPropertyChanged; no code in this class raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
