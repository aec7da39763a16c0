/*
 * Read-only model of the UserTransferView view. Each row describes one product line of a transfer,
 * with the user's names, the transfer date, status and type, the product, the quantity moved,
 * where it came from and went to, and any shrinkage.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("UserTransferView")]
    public class UserTransferView
    {
        /// <summary>
        /// userid, transferId and productTrasferId together form the composite key, ordered by
        /// Column Order, because the view has no key of its own.
        /// </summary>
        [Key]
        [Column(Order=0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int userid { get; set; }
        [StringLength(150)]
        public string username { get; set; }
        [StringLength(250)]
        public string firstname { get; set; }
        [StringLength(250)]
        public string lastname { get; set; }
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transferId { get; set; }
        public Nullable<System.DateTime> dateTransferred { get; set; }
        [StringLength(50)]
        public string transferStatus { get; set; }
        public Nullable<decimal> amountInFrom { get; set; }
        [StringLength(120)]
        public string barcode { get; set; }
        [StringLength(250)]
        public string description { get; set; }
        public Nullable<int> productId { get; set; }
        /// <summary>
        /// Without a Column name, the property name must match the view's column, so the spellings
        /// of productTrasferId, trasferredFrom and trasferredTo have to stay as they are.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int productTrasferId { get; set; }
        public Nullable<decimal> quantityTransferred { get; set; }
        [StringLength(250)]
        public string trasferredFrom { get; set; }
        [StringLength(250)]
        public string trasferredTo { get; set; }
        [StringLength(120)]
        public string transferredBy { get; set; }
        public Nullable<decimal> Shrinkage { get; set; }
        [StringLength(180)]
        public string TransferType { get; set; }
    }
}
