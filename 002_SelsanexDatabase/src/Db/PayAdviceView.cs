using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayAdviceView")]
    public class PayAdviceView
    {
        /// <summary>
        /// The three key parts together must be unique per row. EF hands back one tracked instance
        /// for rows sharing payrollId, paymentId and dedDescription, so a duplicate row would read
        /// as a copy of the first. Column Order fixes the sequence of key values.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int payrollId { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int paymentId { get; set; }
        /// <summary>
        /// This is a string key part, so it is never treated as identity.
        /// </summary>
        [Key, Column(Order = 2)]
        public string dedDescription { get; set; }
        public int? companyId { get; set; }
        public int? periodEnd { get; set; }
        public int? periodStart { get; set; }
        public string CompanyName { get; set; }
        public int? userid { get; set; }
        public string username { get; set; }
        public string name { get; set; }
        public string trnActual { get; set; }
        public string nisNumber { get; set; }
        public decimal? totalAdjustment { get; set; }
        public decimal? grossPay { get; set; }
        public decimal? grossYTD { get; set; }
        public decimal? netPay { get; set; }
        public DateTime? generatedDate { get; set; }
        public DateTime? dateStart { get; set; }
        public DateTime? dateEnd { get; set; }
        public string Description { get; set; }
        public decimal? Amount { get; set; }
        public int? payrollYear { get; set; }
        public decimal? dedAmount { get; set; }
        public decimal? amountYTD { get; set; }
    }
}
