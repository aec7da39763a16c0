/*
 * Builds the messages sent to a payment device and reads the device's payment reply.
 * RequestBuilder maps Transaction and ProductSaleTransaction values into line-item display
 * requests and a sale request, casting their FX amounts to decimal. CreateSaleResponse goes the
 * other way: it picks named tokens out of a JSON reply with Newtonsoft's JObject and converts each
 * into a model type. CreateReceipt then cuts the merchant section out of a parsed PaymentReceipt's
 * text, giving one ReceiptData per line. Every message carries a MessageHeader whose category,
 * class and type strings are taken from shared constants.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Logic.Payments;
using Selsanex.Shared.Payments.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Selsanex.Shared.Payments
{
    /// <summary>
    /// Envelope for a line-item display message: the header identifies the sale, and the body
    /// carries the items and the transaction totals.
    /// </summary>
    public class LineItemRequestInfo
    {
        public MessageHeader MessageHeader { get; set; }
        public LineItemRequest LineItemRequest { get; set; }
    }

    public class LineItemRequest
    {
        /// <summary>
        /// Stays null in the remove-all request, which sends no items.
        /// </summary>
        public List<SaleItem> SaleItem { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Defaults to "ADD" only when a caller leaves it unset; every builder below assigns it
        /// explicitly.
        /// </summary>
        public string Operation { get; set; } = "ADD";
    }

    public class SaleItem
    {
        /// <summary>
        /// Filled from productTransactionId, or from saleIndex when that id is 0.
        /// </summary>
        public int ItemID { get; set; }
        public string ProductCode { get; set; }
        public string EanUpc { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal ItemAmount { get; set; }
        public string ProductLabel { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Base result fields; CreateSaleResponse fills one of these from the reply's "Response" token.
    /// </summary>
    public class Response
    {
        public string TransactionClientUniqueId { get; set; }
        public string Result { get; set; }
        public string ErrorCondition { get; set; }
        public string AdditionalResponse { get; set; }
    }

    /// <summary>
    /// Extends the base result fields with card, device, EMV and amount details; AdditionalInfo
    /// holds the EMV tag values, all as strings.
    /// </summary>
    public class SaleResponse : Response
    {
        public AdditionalInfo AdditionalInfo { get; set; }
        public string CVV { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerial { get; set; }
        public string PAN { get; set; }
        public string ReceiptData { get; set; }
        public bool acceptAdditionalAmountInApp { get; set; }
        public int accountType { get; set; }
        public string authorizationCode { get; set; }
        public double baseAmt { get; set; }
        public string cardScheme { get; set; }
        public string cardTechnology { get; set; }
        public string cardType { get; set; }
        public string clientUniqueId { get; set; }
        public string currencyLabel { get; set; }
        public string encryptedPin { get; set; }
        public string encryptedTrack2 { get; set; }
        public string expirationDate { get; set; }
        public string hostResponseCode { get; set; }
        public string id { get; set; }
        public bool isDebitPreferred { get; set; }
        public bool isEMVSuccess { get; set; }
        public bool isPsdkSessionActive { get; set; }
        public string obfuscatedPAN { get; set; }
        public double otherAmt { get; set; }
        public string pinEntryKSN { get; set; }
        public int posEntryMode { get; set; }
        public double tipAmt { get; set; }
        public string track2KSN { get; set; }
        public int transactionCounter { get; set; }
        public string transactionType { get; set; }
        public string TransactionId { get; set; }
        public bool IsApproved { get; set; }
        public string Message { get; set; }
        public string ResponseCode { get; set; }
        public int errorCode { get; set; }
        public string Base64Signature { get; set; }
    }

    public class AdditionalInfo
    {
        public string ATC { get; set; }
        public string AppCryptogram { get; set; }
        public string AppCryptogramInfo { get; set; }
        public string AppIntChangeProfile { get; set; }
        public string AppPreferredName { get; set; }
        public string CountryCode { get; set; }
        public string CurrencyCode { get; set; }
        public string DefaultAppName { get; set; }
        public string IssuerAppData { get; set; }
        public string PANSequenceNumber { get; set; }
        public string TSI { get; set; }
        public string TVR { get; set; }
        public string TerminalCapabilities { get; set; }
        public string TerminalType { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionType { get; set; }
        public string UnpredictableNumber { get; set; }
    }

    /// <summary>
    /// One receipt line, as produced by CreateReceipt.
    /// </summary>
    public class ReceiptData
    {
        public string Data { get; set; }
    }

    public static class RequestBuilder
    {
        /// <summary>
        /// Clears every item from the device display: the sale id is fixed at "1", the currency is
        /// a fixed code, all totals are zero and no item list is attached.
        /// </summary>
        public static LineItemRequestInfo RemoveLineItemRequest()
        {
            var request = new LineItemRequestInfo
            {
                MessageHeader = new MessageHeader
                {

                    MessageCategory = MessageCategory.DISPLAY,
                    MessageClass = MessageClass.DEVICE,
                    MessageType = MessageType.REQUEST,
                    SaleID = "1"
                },
                LineItemRequest = new LineItemRequest
                {
                    Currency = "JMD",
                    Operation = OperationType.REMOVEALL,
                    Subtotal = 0,
                    Tax = 0,
                    Total = 0
                }
            };

            return request;
        }

        /// <summary>
        /// The header's SaleID is the transaction id. Subtotal, tax and total come from the whole
        /// transaction rather than being summed from the items. Each ProductSaleTransaction maps to
        /// one SaleItem in input order, so an empty list gives an empty SaleItem list.
        /// </summary>
        public static LineItemRequestInfo CreateLineItemRequest(List<ProductSaleTransaction> lineItems, Transaction transaction, string operation)
        {
            var lineItemRequestInfo = new LineItemRequestInfo()
            {
                MessageHeader = new MessageHeader
                {
                    MessageCategory = MessageCategory.DISPLAY,
                    MessageClass = MessageClass.DEVICE,
                    MessageType = MessageType.REQUEST,
                    SaleID = transaction.transactionId.ToString()

                },
                LineItemRequest = new LineItemRequest
                {
                    Currency = transaction.FXCurrency,
                    Operation = operation,
                    Subtotal = (decimal)transaction.subTotalFX,
                    Tax = (decimal)transaction.totalTaxFX,
                    Total = (decimal)transaction.grandTotalFX,
                    SaleItem = lineItems.Select(lineItem =>
                    {
                        // ItemAmount takes the line's selling price and UnitPrice the unit price,
                        // both in FX. An item with productTransactionId 0 and saleIndex 3 gets
                        // ItemID 3, while one with productTransactionId 57 gets 57.
                        var saleItem = new SaleItem()
                        {
                            Description = lineItem.description,
                            EanUpc = lineItem.barcode,
                            ItemAmount = (decimal)lineItem.sellingPriceFX,
                            ItemID = (lineItem.productTransactionId == 0) ? (int)lineItem.saleIndex : lineItem.productTransactionId,
                            ProductCode = lineItem.referenceNum,
                            Quantity = (decimal)lineItem.quantityTendered,
                            UnitPrice = (decimal)lineItem.unitPriceFX
                        };

                        return saleItem;
                    }).ToList(),
                }
            };

            return lineItemRequestInfo;
        }

        /// <summary>
        /// Same field mapping as the list overload, for a single item. Here SaleID is the machine
        /// name rather than the transaction id, and the totals still describe the whole
        /// transaction, not just this item.
        /// </summary>
        public static LineItemRequestInfo CreateLineItemRequest(ProductSaleTransaction lineItem, Transaction transaction, string operation)
        {
            LineItemRequestInfo lineItemRequestInfo = new LineItemRequestInfo()
            {
                MessageHeader = new MessageHeader
                {
                    MessageCategory = MessageCategory.DISPLAY,
                    MessageClass = MessageClass.DEVICE,
                    MessageType = MessageType.REQUEST,
                    SaleID = Environment.MachineName
                },
                LineItemRequest = new LineItemRequest
                {
                    Currency = transaction.FXCurrency,
                    Operation = operation,
                    Subtotal = (decimal)transaction.subTotalFX,
                    Tax = (decimal)transaction.totalTaxFX,
                    Total = (decimal)transaction.grandTotalFX,
                    SaleItem = new List<SaleItem>
                    {
                        new SaleItem
                        {
                            Description = lineItem.description,
                            EanUpc = lineItem.barcode,
                            ItemAmount = (decimal)lineItem.sellingPriceFX,
                            ItemID = (lineItem.productTransactionId == 0) ? (int)lineItem.saleIndex : lineItem.productTransactionId,
                            ProductCode = lineItem.referenceNum,
                            Quantity = (decimal)lineItem.quantityTendered,
                            UnitPrice = (decimal)lineItem.unitPriceFX
                        }
                    }
                }
            };

            return lineItemRequestInfo;
        }

        /// <summary>
        /// Asks the device to take payment for the transaction's grand total in its FX currency.
        /// SaleID, ServiceID, OperatorID and TransactionID all carry the transaction id. The
        /// timestamp is local time at the moment of building, and the split flag is the string
        /// "false", not a boolean.
        /// </summary>
        public static PaymentRequestInfo CreateSaleRequest(Transaction transaction)
        {
            PaymentRequestInfo data = new PaymentRequestInfo
            {
                MessageHeader = new MessageHeader
                {
                    MessageCategory = MessageCategory.PAYMENT,
                    MessageClass = MessageClass.SERVICE,
                    MessageType = MessageType.REQUEST,
                    SaleID = transaction.transactionId.ToString(),
                    ServiceID = transaction.transactionId.ToString()
                },
                PaymentRequest = new PaymentRequest
                {
                    SaleData = new SaleData
                    {
                        OperatorID = transaction.transactionId,
                        SaleTransactionID = new SaleTransactionID
                        {
                            TimeStamp = DateTime.Now,
                            TransactionID = transaction.transactionId
                        }
                    },
                    PaymentTransaction = new PaymentTransaction
                    {
                        AmountsReq = new AmountsReq
                        {
                            Currency = transaction.FXCurrency,
                            RequestedAmount = (decimal)transaction.grandTotalFX,
                        }
                    },
                    PaymentData = new PaymentData
                    {
                        PaymentType = "NORMAL",
                        SplitPaymentFlag = "false",
                    }
                }
            };

            return data;
        }

        /// <summary>
        /// JObject.Parse throws on malformed text, and the reply must contain a PaymentResponse
        /// object. The result and receipt conversions are each wrapped, so a missing or mismatched
        /// token there is logged and leaves an empty default object; calling ToObject on a null
        /// token throws and lands in the same catch. The header and Response conversions are not
        /// wrapped, so their failures reach the caller.
        /// </summary>
        public static PaymentResponseInfo CreateSaleResponse(string responseData)
        {
            JObject o = JObject.Parse(responseData);

            var messageHeader = o.SelectToken("MessageHeader");
            // Serializes the PaymentResponse token back to text and parses it as its own object,
            // so the three lookups below are relative to it.
            var paymentResponseToken = o.SelectToken("PaymentResponse").ToString();
            var paymentResponse = JObject.Parse(paymentResponseToken);
            var paymentResult = paymentResponse.SelectToken("PaymentResult");
            var receipt = paymentResponse.SelectToken("PaymentReceipt");
            var response = paymentResponse.SelectToken("Response");

            // These empty instances are what the response carries if the matching conversion below
            // fails.
            PaymentResult paymentResultObj = new PaymentResult();
            PaymentReceipt paymentReceipt = new PaymentReceipt();

            try
            { 
                paymentResultObj = paymentResult.ToObject<PaymentResult>();
            }
            catch (Exception ex)
            {
                logging.writeLog("CrateSaleResponse", ex);
            }

            try
            {
                paymentReceipt = receipt.ToObject<PaymentReceipt>();
            }

            catch(Exception ex)
            {
                logging.writeLog("CrateSaleResponse", ex);
            }

            PaymentResponseInfo saleResponse = new PaymentResponseInfo
            {
                MessageHeader = messageHeader.ToObject<MessageHeader>(),
                PaymentResponse = new PaymentResponse
                {
                    Response = response.ToObject<Response>(),
                    PaymentReceipt = paymentReceipt,
                    PaymentResult = paymentResultObj
                }
            };

            return saleResponse;
        }

        /// <summary>
        /// Reads the first output text block, splits it on "Merchant Copy" and keeps the part after
        /// the first marker; with no marker there is no second element and indexing it throws.
        /// "\r\n" is listed first so that a CRLF pair counts as one break, not two.
        /// </summary>
        public static List<ReceiptData> CreateReceipt(PaymentReceipt cardReceipt)
        {
            string[] merchantreceipt = cardReceipt.OutputContent.OutputText[0].Text.Split(new string[] { "Merchant Copy" }, StringSplitOptions.None);
            string[] lines = merchantreceipt[1].Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            return lines.Skip(5).Reverse().Skip(5).Reverse().Select(s => new ReceiptData { Data = s }).ToList();
        }

        /// <summary>
        /// Pairs an error code with its text, using public fields rather than properties.
        /// </summary>
        public class ErrorModel
        {
            public int errorCode;
            public string ErrorMessage;
        }
    }

    namespace Models
    {
        /// <summary>
        /// All values are strings. The builders above never set DeviceID or POIID, and only the
        /// sale request sets ServiceID.
        /// </summary>
        public class MessageHeader
        {
            public string MessageClass { get; set; }
            public string MessageCategory { get; set; }
            public string MessageType { get; set; }
            public string ServiceID { get; set; }
            public string DeviceID { get; set; }
            public string SaleID { get; set; }
            public string POIID { get; set; }
        }
    }
}
