/*
 * Holds one row of product activity as plain properties, and the PropertyChanged weaver makes each
 * setter raise PropertyChanged when it assigns a new value.
 */
using PropertyChanged;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [AddINotifyPropertyChangedInterface]
    public class ProductActivityView
    {
        /// <summary>
        /// Every property here carries NotMapped, so Entity Framework maps none of them to a
        /// database column.
        /// </summary>
        [NotMapped]
        public int rownumber { get; set; }
        [NotMapped]
        public int productId { get; set; }
        [NotMapped]
        public int activityId { get; set; }
        [NotMapped]
        public string activity { get; set; }
        [NotMapped]
        public DateTime activityDate { get; set; }
        [NotMapped]
        public string itemDescription { get; set; }
        [NotMapped]
        public string user { get; set; }
        [NotMapped]
        public string value { get; set; }
        [NotMapped]
        public string otherInfo { get; set; }
    }
}
