/*
 * Maps the SaleRepCommission table to an Entity Framework 6 entity holding sales totals and a
 * commission for one rep over a period. Id is the key by EF convention. As an int, it is
 * database-generated by default.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    [Table("SaleRepCommission")]
    public partial class SaleRepCommission
    {
        public int Id { get; set; }

        public DateTime? generatedDate { get; set; }

        public int? Year { get; set; }

        public int? Quarter { get; set; }

        [StringLength(25)]
        public string Month { get; set; }

        /// <summary>
        /// The SQL date type drops the time part when saved, so a startDate set at 14:30 is stored
        /// as midnight of that day.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? startDate { get; set; }

        [Column(TypeName = "date")]
        public DateTime? endDate { get; set; }

        public int? userId { get; set; }

        [StringLength(25)]
        public string repType { get; set; }

        /// <summary>
        /// repUsername allows only 25 characters, fewer than the 120 or 250 used for user names in
        /// the other classes here. A longer name fails EF validation on save.
        /// </summary>
        [StringLength(25)]
        public string repUsername { get; set; }

        public decimal? subtotal { get; set; }

        public decimal? totalTax { get; set; }

        public decimal? grandTotal { get; set; }

        public decimal? commission { get; set; }
    }
}
