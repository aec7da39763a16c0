/*
 * Describes one tender on a sale: its type, note and amount, plus an FX amount with its currency
 * code; NotMapped keeps every property out of the database.
 */
namespace Selsanex.Database.Db
{
    public class PaymentMethod
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public decimal TenderAmount { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string TenderType { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string TenderNote { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public decimal TenderAmountFX { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string FXCurrency { get; set; }
    }
}
