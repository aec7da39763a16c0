using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("UserPayrollTask")]
    public class UserPayrollTask
    {
        /// <summary>
        /// The key comes from the Id convention.
        /// </summary>
        public int Id { get; set; }
        public int? DepartmentId { get; set; }
        /// <summary>
        /// Non-nullable, so new rows default to 0, and a NULL in the column fails materialization.
        /// </summary>
        public decimal TaskAmount { get; set; }
        public DateTime? TaskDate { get; set; }
        public string TaskDepartment { get; set; }
        public int? TaskDepartmentId { get; set; }
        public int? UserId { get; set; }
        public int? UserPayrollId { get; set; }
    }
}
