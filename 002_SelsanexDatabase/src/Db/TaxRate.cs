/*
 * Maps the TaxRate table to a change-notifying class holding a named rate and a default flag.
 */
namespace Selsanex.Database.Db
{
    using PropertyChanged;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("TaxRate")]
    [AddINotifyPropertyChangedInterface]
    public class TaxRate
    {
        public int Id { get; set; }

        public DateTime? DateAdded { get; set; }

        [StringLength(50)]
        public string TaxName { get; set; }

        /// <summary>
        /// A member can't share its class's name, so this renamed property maps the TaxRate column.
        /// </summary>
        [Column("TaxRate")]
        public decimal? TaxRate1 { get; set; }

        public bool? IsDefault { get; set; }
    }
}
