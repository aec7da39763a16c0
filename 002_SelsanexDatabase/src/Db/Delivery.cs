/*
 * Delivery header holding its creator, assignee and status. Through ProductDeliveries it links to
 * the product delivery lines that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("Delivery")]
    public partial class Delivery
    {
        public Delivery()
        {
            // The empty set lets lines be added to a new delivery without a null check.
            this.ProductDeliveries = new HashSet<ProductDelivery>();
        }

        public int Id { get; set; }

        public DateTime? DateCreated { get; set; }

        [StringLength(50)]
        public string CreatedBy { get; set; }

        /// <summary>
        /// Free text limited to 50 characters rather than a user key.
        /// </summary>
        [StringLength(50)]
        public string AsignedTo { get; set; }

        [StringLength(250)]
        public string DeliveryStatus { get; set; }

        public virtual ICollection<ProductDelivery> ProductDeliveries { get; set; }
    }
}
