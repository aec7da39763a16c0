using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("AccountTransImport")]
    public class AccountTransImport
    {
        public DateTime DateImported { get; set; }
        public int Id { get; set; }
        public bool IsLoaded { get; set; }
    }
}
