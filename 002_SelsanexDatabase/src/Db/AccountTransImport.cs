using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// IsLoaded is non-nullable, so a new row reads false until it is set.
    /// </summary>
    [Table("AccountTransImport")]
    public class AccountTransImport
    {
        public int Id { get; set; }
        public DateTime? DateImported { get; set; }
        public bool IsLoaded { get; set; }
    }
}
