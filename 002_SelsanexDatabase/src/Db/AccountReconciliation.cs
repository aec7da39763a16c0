using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Both AccountId and ReconDate are nullable, so a row may carry neither.
    /// </summary>
    [Table("AccountReconciliation")]
    public class AccountReconciliation
    {
        public int Id { get; set; }
        public int? AccountId { get; set; }
        public DateTime? ReconDate { get; set; }
        public virtual AccountCategory AccountCategory { get; set; }
    }
}
