/*
 * Entity Framework entity mapped to the AccountCategoryBalance table, where each row links a
 * category to one transaction's date and amount and an account balance, with all values nullable
 * except Id.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("AccountCategoryBalance")]
    public class AccountCategoryBalance
    {
        public int Id { get; set; }

        public int? CategoryId { get; set; }

        public int? TransactionId { get; set; }

        /// <summary>
        /// Stored as a SQL date column, so any time of day on the value is dropped when saved.
        /// </summary>
        [Column(TypeName = "date")]
        public DateTime? TransactionDate { get; set; }

        public decimal? TransactionAmount { get; set; }

        public decimal? AccountBalance { get; set; }

        public virtual AccountCategory AccountCategory { get; set; }
    }
}
