using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayrollDeductionsView")]
    public class PayrollDeductionsView
    {
        public int? balance { get; set; }
        public int? companyId { get; set; }
        public int? periodEnd { get; set; }
        public int? periodStart { get; set; }
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
    }
}
