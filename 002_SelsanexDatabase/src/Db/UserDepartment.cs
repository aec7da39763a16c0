/*
 * Entity Framework entity mapped to the UserDepartment table that holds one user's payroll
 * settings: department link, regular hours, hourly, overtime and bonus rates, bank details and
 * payroll options. Each row is keyed by the user's own id. The PropertyChanged weaver adds change
 * notification to every settable property. The virtual navigations link the row to its
 * PayrollDepartment and user, and the read-only Department value is taken from the loaded
 * PayrollDepartment.
 */
namespace Selsanex.Database.Db
{
    using PropertyChanged;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Diagnostics.CodeAnalysis;
    
    [Table("UserDepartment")]
    [AddINotifyPropertyChangedInterface]
    public class UserDepartment
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public UserDepartment()
        {
        }

        /// <summary>
        /// The key is not generated by the database, so the caller must set UserId to an existing
        /// user's id before insert, and a second row for the same user conflicts with the key.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public int UserId { get; set; }

        public Nullable<int> DepartmentId { get; set; }

        public Nullable<int> regularhours { get; set; }

        public Nullable<decimal> hourlyrate { get; set; }

        public Nullable<decimal> overtimerate { get; set; }

        public Nullable<decimal> bonusrate { get; set; }

        [StringLength(250)]
        public string bankName { get; set; }

        [StringLength(250)]
        public string bankAccountName { get; set; }

        [StringLength(50)]
        public string bankAccountNumber { get; set; }

        [StringLength(500)]
        public string Exemptions { get; set; }

        [StringLength(40)]
        public string SalaryOption { get; set; }

        /// <summary>
        /// This flag is stored as text of at most 4 characters rather than as a boolean.
        /// </summary>
        [StringLength(4)]
        public string DeductLunchHour { get; set; }

        [StringLength(10)]
        public string AccountType { get; set; }

        [StringLength(50)]
        public string checkDigit { get; set; }
    
        public virtual PayrollDepartment PayrollDepartment { get; set; }

        public virtual user user { get; set; }

        /// <summary>
        /// NotMapped keeps this out of the table, and the null-conditional returns null when
        /// PayrollDepartment is not loaded or not set.
        /// </summary>
        [NotMapped]
        public string Department { get { return PayrollDepartment?.Department; } }
    }
}
