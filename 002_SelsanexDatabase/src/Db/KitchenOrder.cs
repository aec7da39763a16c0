using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("KitchenOrder")]
    public class KitchenOrder
    {
        /// <summary>
        /// KitchenOrderItems starts as an empty set so items can be added before the order is
        /// saved. transactionId is nullable, so an order may have no transaction.
        /// </summary>
        public KitchenOrder()
        {
            this.KitchenOrderItems = new HashSet<KitchenOrderItem>();
        }

        public int Id { get; set; }
        public string Kitchen { get; set; }
        public string OrderNumber { get; set; }
        public DateTime? TimeSent { get; set; }
        public DateTime? TimeServed { get; set; }
        public string clerkName { get; set; }
        public string clientName { get; set; }
        public string status { get; set; }
        public int? transactionId { get; set; }
        public string username { get; set; }
        public virtual ICollection<KitchenOrderItem> KitchenOrderItems { get; set; }
    }
}
