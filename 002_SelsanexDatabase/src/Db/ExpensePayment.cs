using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ExpensePayment")]
    public class ExpensePayment
    {
        public int? amountPaid { get; set; }
        public int expenseId { get; set; }
        [Key]
        public int id { get; set; }
    }
}
