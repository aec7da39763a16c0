using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("TaskType")]
    public class TaskType
    {
        public TaskType()
        {
            this.PayrollDepartments = new HashSet<PayrollDepartment>();
        }

        /// <summary>
        /// There is no [Key] here: EF finds the key by the Id naming convention, so a rename needs
        /// the attribute added.
        /// </summary>
        public int Id { get; set; }
        public string Description { get; set; }
        public virtual ICollection<PayrollDepartment> PayrollDepartments { get; set; }
    }
}
