using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Credit, debit and transaction amounts are stored separately, and nothing here derives one
    /// from the others. IsDeposit and isReconciled are non-nullable and default to false.
    /// </summary>
    [Table("AccountingTransaction")]
    public class AccountingTransaction
    {
        public int Id { get; set; }
        public string Account { get; set; }
        public int? AccountId { get; set; }
        public string Category { get; set; }
        public int? CategoryId { get; set; }
        public decimal? CreditAmount { get; set; }
        public decimal? DebitAmount { get; set; }
        public string Description { get; set; }
        public bool IsDeposit { get; set; }
        public string Method { get; set; }
        public string Note { get; set; }
        public decimal? TransactionAmount { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string Vendor { get; set; }
        public int? VendorId { get; set; }
        public bool isReconciled { get; set; }
        public int? referenceId { get; set; }
    }
}
