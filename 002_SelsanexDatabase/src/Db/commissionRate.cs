using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("commissionRate")]
    public class commissionRate
    {
        public int Id { get; set; }
        public DateTime? dateChanged { get; set; }
    }
}
