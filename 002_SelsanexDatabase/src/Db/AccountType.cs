using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// ChartId is nullable, so a type may belong to no chart.
    /// </summary>
    [Table("AccountType")]
    public class AccountType
    {
        public int Id { get; set; }
        public int? ChartId { get; set; }
        public string Type { get; set; }
        public virtual AccountChart AccountChart { get; set; }
    }
}
