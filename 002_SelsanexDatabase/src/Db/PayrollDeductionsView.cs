using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayrollDeductionsView")]
    public class PayrollDeductionsView
    {
        /// <summary>
        /// This is a single key supplied by the view. Each Id must appear once, or EF returns the
        /// repeated rows as one instance.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int? balance { get; set; }
        public int? companyId { get; set; }
        public int? periodEnd { get; set; }
        public int? periodStart { get; set; }
    }
}
