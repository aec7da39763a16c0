using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PaymentLog")]
    public class PaymentLog
    {
        /// <summary>
        /// Every link column is nullable, so a log row can be saved without a charge, client,
        /// payment or user.
        /// </summary>
        public int Id { get; set; }
        public decimal? Amount { get; set; }
        public int? ChargeId { get; set; }
        public int? ClientId { get; set; }
        public DateTime? DateApplied { get; set; }
        public int? PaymentId { get; set; }
        public int? UserId { get; set; }
    }
}
