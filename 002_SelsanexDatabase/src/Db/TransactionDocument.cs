using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("TransactionDocument")]
    public class TransactionDocument
    {
        /// <summary>
        /// The key comes from the Id convention. transactionId is nullable, so a document need not
        /// belong to a transaction.
        /// </summary>
        public int Id { get; set; }
        public int? transactionId { get; set; }
    }
}
