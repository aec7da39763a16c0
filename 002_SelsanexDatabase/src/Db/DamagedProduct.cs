/*
 * Serializable entity recording a damaged product report. It holds who reported it, when, the
 * amount and where it was entered, and links to the affected Product through a nullable productId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Serializable]
    [Table("DamagedProduct")]
    public partial class DamagedProduct
    {
        [Key]
        public int damageId { get; set; }

        public int? productId { get; set; }

        public int? userId { get; set; }

        [StringLength(500)]
        public string reportedBy { get; set; }

        public DateTime? dateReported { get; set; }

        /// <summary>
        /// These integer codes are kept next to dateReported, so the date is held both as a
        /// DateTime and in coded form.
        /// </summary>
        public int? dateCode { get; set; }

        public int? timeCode { get; set; }

        public decimal? amount { get; set; }

        [StringLength(50)]
        public string EntryType { get; set; }

        [StringLength(50)]
        public string EntryLocation { get; set; }

        [StringLength(120)]
        public string ItemDescription { get; set; }

        /// <summary>
        /// Product stays null when productId is null or when the product has not been loaded.
        /// </summary>
        public virtual Product Product { get; set; }
    }
}
