using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// TotalCash and TotalCCash are the only non-nullable totals, so they read 0 when unset while
    /// the other totals read null. Sums need null handling. Each Total and TotalC pair is stored
    /// independently.
    /// </summary>
    [Table("CashDraw")]
    public class CashDraw
    {
        public int CashDrawId { get; set; }
        public decimal? ActualAmount { get; set; }
        public decimal? ActualCard { get; set; }
        public decimal? ActualCash { get; set; }
        public decimal? ActualCheque { get; set; }
        public DateTime? CashDrawDate { get; set; }
        public string CashDrawUser { get; set; }
        public decimal? DropAmount { get; set; }
        public decimal? PaidOutAmount { get; set; }
        public int? SessionId { get; set; }
        public decimal TotalCCash { get; set; }
        public decimal? TotalCChargeAmount { get; set; }
        public decimal? TotalCCheque { get; set; }
        public decimal? TotalCDebitCredit { get; set; }
        public decimal? TotalCGiftCard { get; set; }
        public decimal? TotalCWallet { get; set; }
        public decimal TotalCash { get; set; }
        public decimal? TotalChargeAmount { get; set; }
        public decimal? TotalCheque { get; set; }
        public decimal? TotalDebitCredit { get; set; }
        public decimal? TotalGiftCard { get; set; }
        public decimal? TotalWallet { get; set; }
        public int? userId { get; set; }
        public decimal? TotalLoyalty { get; set; }
        public decimal? TotalCLoyalty { get; set; }
    }
}
