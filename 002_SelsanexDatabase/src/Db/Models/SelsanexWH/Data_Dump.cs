/*
 * Describes one row of the warehouse dump table for Entity Framework: a flat record mixing
 * license, location, transaction, payment, client and item fields. Text columns are capped by
 * StringLength, and money values are nullable decimals whose precision is set in the SelsanexWH
 * context.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Selsanex.Database.Db.Models.SelsanexWH
{
    public class Data_Dump
    {
        public DateTime? DateReceived { get; set; }

        public DateTime? DateLoaded { get; set; }

        /// <summary>
        /// License and TransactionId together form a composite key. Column Order fixes their
        /// sequence, with License first, which EF6 needs for composite keys and which Find
        /// arguments must follow.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(250)]
        public string License { get; set; }

        [StringLength(250)]
        public string Name { get; set; }

        [StringLength(250)]
        public string AddressLine1 { get; set; }

        [StringLength(250)]
        public string AddressLine2 { get; set; }

        [StringLength(250)]
        public string Parish { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int TransactionId { get; set; }

        /// <summary>
        /// Mapped to a SQL date column, so any time of day is dropped when saved.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? TransactionDate { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        [StringLength(25)]
        public string Status { get; set; }

        [StringLength(3)]
        public string Currency { get; set; }

        public decimal? CurrencyRate { get; set; }

        [StringLength(250)]
        public string PaymentMethod { get; set; }

        public decimal? TaxFX { get; set; }

        public decimal? TotalFx { get; set; }

        public decimal? TotalTax { get; set; }

        public decimal? BillTotal { get; set; }

        [StringLength(250)]
        public string AccountNumber { get; set; }

        [StringLength(250)]
        public string ClientName { get; set; }

        [StringLength(250)]
        public string ClientAddress { get; set; }

        [StringLength(250)]
        public string SaleRepName { get; set; }

        [StringLength(250)]
        public string SaleUnit { get; set; }

        [StringLength(250)]
        public string Barcode { get; set; }

        [StringLength(250)]
        public string ItemDescripton { get; set; }

        public decimal? AmountSold { get; set; }
    }
}
