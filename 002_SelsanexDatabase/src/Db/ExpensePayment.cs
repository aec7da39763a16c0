using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// expenseId is required, while amountPaid may be null.
    /// </summary>
    [Table("ExpensePayment")]
    public class ExpensePayment
    {
        [Key]
        public int id { get; set; }
        public decimal? amountPaid { get; set; }
        public int expenseId { get; set; }
    }
}
