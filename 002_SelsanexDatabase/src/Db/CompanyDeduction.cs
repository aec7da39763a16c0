using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// CompanyId is nullable and is only an id. No navigation to Company is declared.
    /// </summary>
    [Table("CompanyDeduction")]
    public class CompanyDeduction
    {
        public int Id { get; set; }
        public string AccountNumber { get; set; }
        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public int? CompanyId { get; set; }
        public string Description { get; set; }
        public string Institution { get; set; }
        public string AccountName { get; set; }
    }
}
