using System.Collections.Generic;
using Selsanex.Database.Db;

namespace Selsanex.Core
{
    /// <summary>
    /// One department's share of a shift's worked hours, stored as JSON in userPayroll.TaskDepartment.
    /// </summary>
    public class PayrollTaskItem
    {
        public string DepartmentName { get; set; }
        public int? DepartmentId { get; set; }
        public List<UserPayrollTask> Task { get; set; }
        public decimal? Percent { get; set; }
        public decimal TaskAmount { get; set; }
    }
}
