/*
 * Defines the message shapes for a payment exchange. A request or a response pairs a MessageHeader
 * with a body, and the request body nests sale, transaction-amount and payment-type data. Further
 * classes carry result, receipt, card, amount, token, terminal (POI) and signature details. The
 * four static classes give named string values for header fields such as operation, class,
 * category and type. The classes only hold data: a caller fills a PaymentRequestInfo, relying on
 * the defaults set in SaleTransactionID and PaymentData, and reads values back from the response
 * objects.
 */
using Selsanex.Shared.Payments.Models;
using System;
using System.Collections.Generic;

namespace Selsanex.Logic.Payments
{
    /// <summary>
    /// Each value equals its field name; for example, REMOVEALL holds "REMOVEALL".
    /// </summary>
    public static class OperationType
    {
        public static string ADD = "ADD";
        public static string MODIFY = "MODIFY";
        public static string REMOVEALL = "REMOVEALL";
        public static string REMOVE = "REMOVE";
    }
    public static class MessageClass
    {
        public static string DEVICE = "DEVICE";
        public static string SERVICE = "SERVICE";
    }
    public static class MessageCategory
    {
        public static string DISPLAY = "DISPLAY";
        public static string PAYMENT = "PAYMENT";
    }
    public static class MessageType
    {
        public static string REQUEST = "REQUEST";
        public static string RESPONSE = "RESPONSE";
    }
    /// <summary>
    /// Neither property is set by a constructor, so both stay null until a caller assigns them.
    /// </summary>
    public class PaymentResponseInfo
    {
        public MessageHeader MessageHeader { get; set; }
        public PaymentResponse PaymentResponse { get; set; }
    }

    /// <summary>
    /// As with the response, header and body start null and must both be assigned before the object
    /// is of use.
    /// </summary>
    public class PaymentRequestInfo
    {
        public MessageHeader MessageHeader { get; set; }
        public PaymentRequest PaymentRequest { get; set; }
    }
    /// <summary>
    /// All three parts start null and must each be created by the caller. A new PaymentData does
    /// already carry default values.
    /// </summary>
    public class PaymentRequest
    {
        public SaleData SaleData { get; set; }
        public PaymentTransaction PaymentTransaction { get; set; }
        public PaymentData PaymentData { get; set; }
    }
    /// <summary>
    /// TimeStamp takes the local clock when the object is constructed, not when it is sent. An
    /// instance built early and used later keeps the earlier time unless it is set explicitly.
    /// </summary>
    public class SaleTransactionID
    {
        public int TransactionID { get; set; }
        public DateTime TimeStamp { get; set; } = DateTime.Now;
    }
    /// <summary>
    /// RequestedAmount is a decimal with no currency-based rounding here. In contrast, AmountsResp
    /// holds its amounts as strings.
    /// </summary>
    public class AmountsReq
    {
        public string Currency { get; set; }
        public decimal RequestedAmount { get; set; }
    }
    public class PaymentTransaction
    {
        public AmountsReq AmountsReq { get; set; }
    }
    /// <summary>
    /// New instances default to PaymentType "NORMAL" and SplitPaymentFlag "false". The flag is the
    /// text "false", not a bool.
    /// </summary>
    public class PaymentData
    {
        public string PaymentType { get; set; } = "NORMAL";
        public string SplitPaymentFlag { get; set; } = "false";
    }
    /// <summary>
    /// Flag types differ within this class: OnlineFlag is a bool, while MerchantOverrideFlag is
    /// text.
    /// </summary>
    public class PaymentResult
    {
        public string PaymentType { get; set; }
        public PaymentInstrumentData PaymentInstrumentData { get; set; }
        public AmountsResp AmountsResp { get; set; }
        public string MerchantOverrideFlag { get; set; }
        public CapturedSignature CapturedSignature { get; set; }
        public string ProtectedSignature { get; set; }
        public bool OnlineFlag { get; set; }
        public List<string> AuthenticationMethod { get; set; }
        public string ValidityDate { get; set; }
        public PaymentAcquirerData PaymentAcquirerData { get; set; }
    }
    /// <summary>
    /// These flags are strings rather than bools, and OutputContent starts null.
    /// </summary>
    public class PaymentReceipt
    {
        public string DocumentQualifier { get; set; }
        public string IntegratedPrintFlag { get; set; }
        public string RequiredSignatureFlag { get; set; }
        public OutputContent OutputContent { get; set; }
    }
    public class OutputContent
    {
        public string OutputFormat { get; set; }
        public string PredefinedContent { get; set; }
        public List<OutputText> OutputText { get; set; }
        public string OutputXHTML { get; set; }
        public string OutputBarcode { get; set; }
    }
    /// <summary>
    /// TimeStamp has no default here, unlike SaleTransactionID, so an unset value stays
    /// DateTime.MinValue.
    /// </summary>
    public class AcquirerTransactionID
    {
        public string TransactionID { get; set; }
        public DateTime TimeStamp { get; set; }
    }
    public class CardData
    {
        public string BankUserData { get; set; }
        public string PaymentBrand { get; set; }
        public string MaskedPAN { get; set; }
        public string PaymentAccountRef { get; set; }
        public string EntryMode { get; set; }
        public string CardCountryCode { get; set; }
        public string ProtectedCardData { get; set; }
        public SensitiveCardData SensitiveCardData { get; set; }
        public string AllowedProductCode { get; set; }
        public PaymentToken PaymentToken { get; set; }
        public string VF_CardholderName { get; set; }
        public string VF_EmvTags { get; set; }
    }
    /// <summary>
    /// Every amount here is text, AuthorizedAmount included. Arithmetic needs parsing first, and
    /// decimal.Parse throws on a null or empty value.
    /// </summary>
    public class AmountsResp
    {
        public string Currency { get; set; }
        public string AuthorizedAmount { get; set; }
        public string TotalRebatesAmount { get; set; }
        public string TotalFeesAmount { get; set; }
        public string CashBackAmount { get; set; }
        public string TipAmount { get; set; }
        public string VF_FsaAuthorizedAmount { get; set; }
        public string VF_DiffAmountDue { get; set; }
    }
    public class PaymentInstrumentData
    {
        public string PaymentInstrumentType { get; set; }
        public string ProtectedCardData { get; set; }
        public CardData CardData { get; set; }
        public string VF_AccountType { get; set; }
        public string CustomerToken { get; set; }
        public string _vf_AlternativePaymentData { get; set; }
    }
    public class PaymentToken
    {
        public string TokenRequestedType { get; set; }
        public string TokenValue { get; set; }
        public string ExpiryDateTime { get; set; }
    }
    public class POIData
    {
        public POITransactionID POITransactionID { get; set; }
        public string POIReconciliationID { get; set; }
    }
    /// <summary>
    /// As in AcquirerTransactionID, TimeStamp has no default and stays DateTime.MinValue if never
    /// set.
    /// </summary>
    public class POITransactionID
    {
        public string TransactionID { get; set; }
        public DateTime TimeStamp { get; set; }
    }
    public class SignatureImage
    {
        public string ImageFormat { get; set; }
        public string ImageData { get; set; }
        public string ImageReference { get; set; }
    }
    public class CapturedSignature
    {
        public string RawSignature { get; set; }
        public SignatureImage SignatureImage { get; set; }
    }
}
