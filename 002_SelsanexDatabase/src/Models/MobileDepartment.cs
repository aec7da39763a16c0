/*
 * Describes a department that groups categories, with sale, default, deleted and printer settings
 * held as strings.
 */
using System.Collections.Generic;

namespace Selsanex.Database.Models
{
    public class MobileDepartment
    {
        public MobileDepartment()
        {
            // An empty set lets callers add categories to a new department at once.
            this.Categories = new HashSet<MobileCategory>();
        }

        public int departmentId { get; set; }
        public string department1 { get; set; }
        public string onSale { get; set; }
        public string isDefault { get; set; }
        public string Deleted { get; set; }
        public string Printer { get; set; }

        public virtual ICollection<MobileCategory> Categories { get; set; }
    }
}
