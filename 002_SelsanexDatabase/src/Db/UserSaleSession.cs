/*
 * Describes one user's sale session as a database row mapped to the UserSaleSession table, holding
 * close-out totals, variances, void counts and session times. The PropertyChanged library adds
 * change notification to every property, so bound views update when a value is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PropertyChanged;

namespace Selsanex.Database.Db
{
    [Table("UserSaleSession")]
    [AddINotifyPropertyChangedInterface]
    public class UserSaleSession
    {

        public UserSaleSession()
        {
            // Starting with empty sets lets a new session take cash draws and transactions before
            // it is saved, with no null checks.
            CashDraws = new HashSet<CashDraw>();
            Transactions = new HashSet<Transaction>();
        }

        [Key]
        public int sessionId { get; set; }

        public int? userId { get; set; }

        public DateTime? sessionDate { get; set; }

        public decimal? closeOutCash { get; set; }

        public decimal? closeOutCheque { get; set; }

        public decimal? closeOutDebCred { get; set; }

        public decimal? varCash { get; set; }

        public decimal? varCheque { get; set; }

        public decimal? varDebCred { get; set; }

        public DateTime? SessionDay { get; set; }

        public DateTime? SessionStart { get; set; }

        public DateTime? SessionEnd { get; set; }

        public int? SessionFirstTransaction { get; set; }

        public int? SessionLastTransaction { get; set; }

        /// <summary>
        /// The closed flag is stored as text of at most three characters, not as a boolean.
        /// </summary>
        [StringLength(3)]
        public string isClosed { get; set; }

        public int? OpenDrawerCount { get; set; }

        public decimal? VoidValue { get; set; }

        public int? VoidCount { get; set; }

        public decimal? AllVoidValue { get; set; }

        public int? AllVoidCount { get; set; }

        public virtual ICollection<CashDraw> CashDraws { get; set; }

        public virtual ICollection<Transaction> Transactions { get; set; }

        /// <summary>
        /// Cashier has no column, so it lives only in memory and is never saved or loaded.
        /// </summary>
        [NotMapped]
        public string Cashier { get; set; }
    }
}
