using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// One row per changed field; changedFrom and changedTo hold text, so values of any type are
    /// saved as strings.
    /// </summary>
    [Table("TableAudit")]
    public class TableAudit
    {
        [Key]
        public int id { get; set; }
        public string changedBy { get; set; }
        public DateTime? changedDate { get; set; }
        public string changedFeild { get; set; }
        public string changedFrom { get; set; }
        public string changedTo { get; set; }
        public int? itemId { get; set; }
        public string itemType { get; set; }
    }
}
