/*
 * Holds one card payment's amount, expiry month and year, billing address, postal code, CVV, card
 * number, holder name and currency as a plain in-memory object.
 */
namespace Selsanex.Database.Db
{
    public class CardInfo
    {
        /// <summary>
        /// Every property carries NotMapped, so Entity Framework gives none of them a column and
        /// never loads or saves them through a table.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public double Amount { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Month { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Year { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Address { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PostalCode { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CVV { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CardNumber { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string HolderName { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Currency { get; set; }
    }
}
