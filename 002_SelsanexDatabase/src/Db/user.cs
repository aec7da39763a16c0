/*
 * Maps one row of the user table to an Entity Framework entity holding login, identity, payroll,
 * loan and bank details, with links to the user's company, department and related attendance,
 * payroll, payment, sales, stock count and transfer records. The Fody PropertyChanged attribute
 * weaves change notification into the property setters, so bound views refresh when a value is
 * assigned. The constructor gives each collection an empty set before EF or callers fill it.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("user")]
    [AddINotifyPropertyChangedInterface]
    public class user
    {
        /// <summary>
        /// Starting with empty HashSets lets code add related records to a new user, or loop over
        /// its collections, without null checks.
        /// </summary>
        public user()
        {
            this.AttendanceDeviceLogs = new HashSet<AttendanceDeviceLog>();
            this.payrollLogSummaries = new HashSet<payrollLogSummary>();
            this.userPayments = new HashSet<userPayment>();
            this.userPayrolls = new HashSet<userPayroll>();
            this.userPayrollSummaries = new HashSet<userPayrollSummary>();
            this.UserRoles = new HashSet<UserRole>();
            this.UserSaleSessions = new HashSet<UserSaleSession>();
            this.UserStockCounts = new HashSet<UserStockCount>();
            this.UserProductTransfers = new HashSet<UserProductTransfer>();
        }
    
        public int userId { get; set; }
        
        /// <summary>
        /// StringLength sets the maximum length that data annotation validation checks and that
        /// code-first mapping uses for the column size.
        /// </summary>
        [StringLength(150)]
        public string username { get; set; }
        
        [StringLength(250)]
        public string firstname { get; set; }
        
        [StringLength(250)]
        public string lastname { get; set; }
        
        [StringLength(10)]
        public string trn { get; set; }
        
        [StringLength(256)]
        public string password { get; set; }
        /// <summary>
        /// These columns are nullable, so a null means nothing was stored and reading code must
        /// handle it rather than assume a default.
        /// </summary>
        public Nullable<int> imageId { get; set; }
        public Nullable<System.DateTime> dateHired { get; set; }
        public Nullable<System.DateTime> lastLoginDate { get; set; }
        
        [StringLength(3)]
        public string Deleted { get; set; }
        
        [StringLength(3)]
        public string isAuthorized { get; set; }
        
        [StringLength(250)]
        public string swipeID { get; set; }
        
        [StringLength(250)]
        public string Department { get; set; }
        
        [StringLength(10)]
        public string trnActual { get; set; }
        
        [StringLength(10)]
        public string nisNumber { get; set; }
        /// <summary>
        /// The loan figures are stored as separate columns; nothing in this class keeps Balance in
        /// step with LoanTotal and TotalPayment.
        /// </summary>
        public Nullable<decimal> LoanTotal { get; set; }
        public Nullable<decimal> TotalPayment { get; set; }
        public Nullable<decimal> Balance { get; set; }
        public Nullable<decimal> Installment { get; set; }
        public Nullable<System.DateTime> LoanDate { get; set; }
        
        [StringLength(500)]
        public string loanDescription { get; set; }
        public string userImage { get; set; }
        public string lastLoggedInPC { get; set; }
        public Nullable<bool> isLoggedIn { get; set; }
        public Nullable<bool> isLocked { get; set; }
        
        [StringLength(250)]
        public string EmailAddress { get; set; }
        public Nullable<int> DepartmentId { get; set; }
        /// <summary>
        /// By EF naming convention CompanyId pairs with the Company navigation property as its
        /// foreign key.
        /// </summary>
        public Nullable<int> CompanyId { get; set; }
        public Nullable<System.DateTime> DateCreated { get; set; }
        public Nullable<System.DateTime> DateModified { get; set; }
        public string bankName { get; set; }
        public string bankAccountName { get; set; }
        public string bankAccountNumber { get; set; }
        public string AccountType { get; set; }
        public string CheckDigit { get; set; }
    
        /// <summary>
        /// Only Company, UserDepartment and UserRoles are virtual, so with proxy lazy loading only
        /// these load on first access; the other collections hold only what a query loaded or
        /// included.
        /// </summary>
        public virtual Company Company { get; set; }
        public ICollection<AttendanceDeviceLog> AttendanceDeviceLogs { get; set; }
        public ICollection<payrollLogSummary> payrollLogSummaries { get; set; }
        public virtual UserDepartment UserDepartment { get; set; }
        public ICollection<userPayment> userPayments { get; set; }
        public ICollection<userPayroll> userPayrolls { get; set; }
        public ICollection<userPayrollSummary> userPayrollSummaries { get; set; }
        public virtual ICollection<UserRole> UserRoles { get; set; }
        public ICollection<UserSaleSession> UserSaleSessions { get; set; }
        public ICollection<UserProductTransfer> UserProductTransfers { get; set; }
        public ICollection<UserStockCount> UserStockCounts { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the table, so it is never saved and is false on every
        /// freshly loaded user.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }

    }
}
