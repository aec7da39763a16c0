using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PurchaseOrderNoteView")]
    public class PurchaseOrderNoteView
    {
        /// <summary>
        /// The view supplies the key, not the database. Each note must appear once, or EF merges
        /// repeated rows into one instance.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int purchaseOrderNoteId { get; set; }
        public string noteType { get; set; }
        public int? purchaseOrderId { get; set; }
    }
}
