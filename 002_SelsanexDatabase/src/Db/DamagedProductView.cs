/*
 * Read model of a damage report with the same columns as DamagedProduct plus createdBy. It has no
 * Product navigation, so product details must be fetched separately by productId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Table("DamagedProductView")]
    public partial class DamagedProductView
    {
        /// <summary>
        /// The key values are supplied by the source rows and are not generated on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int damageId { get; set; }

        public int? productId { get; set; }

        public int? userId { get; set; }

        [StringLength(500)]
        public string reportedBy { get; set; }

        public DateTime? dateReported { get; set; }

        public int? dateCode { get; set; }

        public int? timeCode { get; set; }

        /// <summary>
        /// Held as an int here, while the matching amount on DamagedProduct is a decimal.
        /// </summary>
        public int? amount { get; set; }

        [StringLength(50)]
        public string EntryType { get; set; }

        [StringLength(50)]
        public string EntryLocation { get; set; }

        [StringLength(120)]
        public string ItemDescription { get; set; }

        [StringLength(150)]
        public string createdBy { get; set; }
    }
}
