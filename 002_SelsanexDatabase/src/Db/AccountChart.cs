using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// AccountType refers to a chart through its AccountChart navigation property.
    /// </summary>
    [Table("AccountChart")]
    public class AccountChart
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
