/*
 * Maps one sale within a user session: the session's start and end, the user, the transaction's
 * type and date, and its totals, tenders, change and foreign-currency figures. sessionId and
 * transactionId together form the key, so one session holds many transactions and a transaction id
 * may repeat under different sessions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    using System;

public class UserSaleDetail
{
        /// <summary>
        /// With two Key attributes, Column Order fixes the composite key order as sessionId then
        /// transactionId; Entity Framework needs this order to build the key, and Find must receive
        /// values in it.
        /// </summary>
        [Key, Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int sessionId { get; set; }
        public Nullable<System.DateTime> SessionStart { get; set; }
        public Nullable<System.DateTime> SessionEnd { get; set; }
        [StringLength(150)]
        public string username { get; set; }
        public Nullable<int> userId { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int transactionId { get; set; }
        [StringLength(25)]
        public string transactionType { get; set; }
        public Nullable<System.DateTime> orderDate { get; set; }
        /// <summary>
        /// Each base amount from subTotal to change has an FX-suffixed counterpart below, while
        /// tipAmountFX, totalDiscountFX, chargeAmountFX and billBalanceFX exist only in the FX set
        /// with no base-currency field.
        /// </summary>
        public Nullable<decimal> subTotal { get; set; }
        public Nullable<decimal> totalTax { get; set; }
        public Nullable<decimal> serviceCharge { get; set; }
        public Nullable<decimal> serviceChargeTax { get; set; }
        public Nullable<decimal> totalServiceCharge { get; set; }
        public Nullable<decimal> grandTotal { get; set; }
        public Nullable<decimal> cashTenderred { get; set; }
        public Nullable<decimal> creditDebitTenderred { get; set; }
        public Nullable<decimal> chequeTenderred { get; set; }
        public Nullable<decimal> change { get; set; }
        [StringLength(3)]
        public string FXCurrency { get; set; }
        public Nullable<decimal> FXAmount { get; set; }
        public Nullable<decimal> FXRate { get; set; }
        public Nullable<decimal> subTotalFX { get; set; }
        public Nullable<decimal> cashTenderredFX { get; set; }
        public Nullable<decimal> creditDebitTenderredFX { get; set; }
        public Nullable<decimal> chequeTenderredFX { get; set; }
        public Nullable<decimal> changeFX { get; set; }
        public Nullable<decimal> totalTaxFX { get; set; }
        public Nullable<decimal> billBalanceFX { get; set; }
        public Nullable<decimal> grandTotalFX { get; set; }
        public Nullable<decimal> chargeAmountFX { get; set; }
        public Nullable<decimal> tipAmountFX { get; set; }
        public Nullable<decimal> serviceChargeFX { get; set; }
        public Nullable<decimal> serviceChargeTaxFX { get; set; }
        public Nullable<decimal> totalServiceChargeFX { get; set; }
        public Nullable<decimal> totalDiscountFX { get; set; }
    }
}
