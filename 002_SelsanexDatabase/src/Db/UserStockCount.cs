/*
 * Entity Framework entity for a stock count assignment. It holds a named count with its status and
 * location, the user it is assigned to, who assigned it, and when it was assigned and completed.
 * Each assignment owns a collection of StockCount rows and links back to one user.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("UserStockCount")]
    public class UserStockCount
    {
        public UserStockCount()
        {
            // Starting with an empty HashSet lets code add StockCount items to a new assignment
            // without first checking the collection for null.
            this.StockCounts = new HashSet<StockCount>();
        }
    
        public int userStockCountId { get; set; }
        [StringLength(250)]
        public string stockCountName { get; set; }
        [StringLength(15)]
        public string countStatus { get; set; }
        public string Location { get; set; }
        public Nullable<int> userId { get; set; }
        [StringLength(250)]
        public string username { get; set; }
        public Nullable<System.DateTime> dateAssigned { get; set; }
        public Nullable<System.DateTime> dateCompleted { get; set; }
        [StringLength(120)]
        public string assignedBy { get; set; }
        [StringLength(3)]
        public string Deleted { get; set; }
    
        /// <summary>
        /// Both navigation properties are virtual, so Entity Framework can load the related rows
        /// lazily through proxies when lazy loading is enabled.
        /// </summary>
        public virtual ICollection<StockCount> StockCounts { get; set; }
        public virtual user user { get; set; }
    }
}
