using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("AccountChart")]
    public class AccountChart
    {
        public string Description { get; set; }
        public int Id { get; set; }
    }
}
