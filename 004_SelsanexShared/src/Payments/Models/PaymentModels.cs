using Selsanex.Logic.Payments;

namespace Selsanex.Shared.Payments.Models
{
    /// <summary>
    /// Property bags only: nothing is validated, and a part left unset stays null.
    /// </summary>
    public class PaymentResponse
    {
        public Response Response { get; set; }
        public PaymentResult PaymentResult { get; set; }
        public PaymentReceipt PaymentReceipt { get; set; }
        public POIData POIData { get; set; }
    }

    public class SaleData
    {
        public int OperatorID { get; set; }
        public SaleTransactionID SaleTransactionID { get; set; }
    }

    public class OutputText
    {
        public string Text { get; set; }
    }

    public class PaymentAcquirerData
    {
        public AcquirerTransactionID AcquirerTransactionID { get; set; }
    }

    public class SensitiveCardData
    {
    }
}
