/*
 * Entity Framework maps this class onto the TransferView table, with one row per transfer holding
 * optional user ids and a date, plus status, type, note and creator text columns.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;
    
    [Table("TransferView")]
    public class TransferView
    {
        /// <summary>
        /// Because DatabaseGenerated is set to None, the application must supply transferId itself,
        /// since the database will not generate the key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transferId { get; set; }

        public Nullable<int> userId { get; set; }

        public Nullable<System.DateTime> dateTransferred { get; set; }

        [StringLength(50)]
        public string transferStatus { get; set; }

        [StringLength(120)]
        public string transferredBy { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        [StringLength(180)]
        public string TransferType { get; set; }

        [StringLength(250)]
        public string TransferNote { get; set; }

        [StringLength(100)]
        public string createdByUser { get; set; }

        public Nullable<int> createdbyUserId { get; set; }

        [StringLength(150)]
        public string createdBy { get; set; }
    }
}
