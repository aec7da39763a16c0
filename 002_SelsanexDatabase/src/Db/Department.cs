/*
 * Maps a Department table row for Entity Framework, with property change notification woven in;
 * each department owns a set of Category rows.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;

    [Serializable]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    [Table("Department")]
    public partial class Department
    {
        public Department()
        {
            // Starts as an empty set so a new department can take categories at once; virtual lets
            // proxies lazy-load it.
            Categories = new HashSet<Category>();
        }

        public int departmentId { get; set; }

        [StringLength(250)]
        [Column("department")]
        public string department1 { get; set; }

        [StringLength(3)]
        public string onSale { get; set; }

        [StringLength(3)]
        public string isDefault { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        [StringLength(50)]
        public string Printer { get; set; }

        public int ExpenseAccountId { get; set; }

        public string ExpenseAccount { get; set; }

        public int IncomeAccountId { get; set; }

        public string IncomeAccount { get; set; }
        public virtual ICollection<Category> Categories { get; set; }
    }
}
