using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// accountFull is stored separately from account and subAccount, and nothing keeps them in
    /// step.
    /// </summary>
    [Table("ExpAccount")]
    public class ExpAccount
    {
        public int Id { get; set; }
        public string account { get; set; }
        public string accountFull { get; set; }
        public string subAccount { get; set; }
    }
}
