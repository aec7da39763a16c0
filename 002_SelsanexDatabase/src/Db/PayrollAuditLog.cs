using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayrollAuditLog")]
    public class PayrollAuditLog
    {
        public int Id { get; set; }
        public string Action { get; set; }
        public string ActionResult { get; set; }
        public string ActionedBy { get; set; }
        public DateTime? DateChanged { get; set; }
        /// <summary>
        /// The period is stored as text here, not as the integer periodStart and periodEnd used by
        /// the payroll views.
        /// </summary>
        public string PayrollPeriod { get; set; }
    }
}
