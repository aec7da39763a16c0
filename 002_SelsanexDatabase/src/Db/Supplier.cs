using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("Supplier")]
    public class Supplier
    {
        [Key]
        public int supplierId { get; set; }
        /// <summary>
        /// Bank and branch codes and the check digit are strings, so leading zeros survive; as
        /// numbers, 0042 would become 42.
        /// </summary>
        public string BankAccountNumber { get; set; }
        public string BankAccountType { get; set; }
        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public string Deleted { get; set; }
        public string checkDigit { get; set; }
        public string supplierName { get; set; }
    }
}
