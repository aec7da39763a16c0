using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Keyed by id and dedType together, so one id appears once per deduction type. Columns that do
    /// not depend on dedType repeat on each of those rows.
    /// </summary>
    [Table("payrollview")]
    public class payrollview
    {
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int id { get; set; }
        /// <summary>
        /// String key part. It must be non-null and unique together with id on every view row.
        /// </summary>
        [Key, Column(Order = 1)]
        public string dedType { get; set; }
        public int? CompanyId { get; set; }
        public string Department { get; set; }
        /// <summary>
        /// Column supplies the real name, which has a space and a dot that a C# identifier cannot
        /// hold.
        /// </summary>
        [Column("ED. Tax")]
        public decimal? ED__Tax { get; set; }
        public decimal? GrossExTax { get; set; }
        public decimal? GrossIncTax { get; set; }
        public decimal? HEART { get; set; }
        [Column("Income Tax")]
        public decimal? Income_Tax { get; set; }
        public decimal? NHT { get; set; }
        public decimal? NIS { get; set; }
        public decimal? Pension { get; set; }
        public decimal? TotalPayroll { get; set; }
        public DateTime? dateEnd { get; set; }
        public DateTime? dateStart { get; set; }
        public decimal? empContribution { get; set; }
        public string firstname { get; set; }
        public DateTime? generatedDate { get; set; }
        public decimal? grossPay { get; set; }
        public string lastname { get; set; }
        public decimal? netPay { get; set; }
        public string nisNumber { get; set; }
        public int? payrollEnd { get; set; }
        public int? payrollStart { get; set; }
        public string prMonth { get; set; }
        public int? prYear { get; set; }
        public decimal? totalGross { get; set; }
        public decimal? totalNet { get; set; }
        public string trnActual { get; set; }
        public int? userid { get; set; }
    }
}
