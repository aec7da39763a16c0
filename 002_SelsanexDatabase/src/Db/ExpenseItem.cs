using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// expenseId is non-nullable, so every item points at an expense. accountId is nullable.
    /// </summary>
    [Table("ExpenseItems")]
    public class ExpenseItem
    {
        [Key]
        public int id { get; set; }
        public decimal? Tax { get; set; }
        public int? accountId { get; set; }
        public decimal? amount { get; set; }
        public string expAccount { get; set; }
        public int expenseId { get; set; }
        public string note { get; set; }
    }
}
