/*
 * Copies a stored Transaction into display-ready objects: one Invoice header and a list of
 * ProductSale lines. The constructor creates empty holders, and getDeliveryOrder fills them from
 * the transaction, its first user and client link rows, a client lookup and its product sale rows.
 * A second call to getDeliveryOrder overwrites the Invoice fields but appends another copy of the
 * product lines.
 */
using Selsanex.Core.Extensions;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selsanex.Shared.ViewModels
{
    public class TransactionViewModel
    {
        public TransactionViewModel()
        {
            Transaction = new Invoice();
            ProductSaleTransactions = new List<ProductSale>();
        }

        public Invoice Transaction { get; set; }
        public List<ProductSale> ProductSaleTransactions { get; set; }

        public void getDeliveryOrder(Transaction tr)
        {
            // Only the first user and client links are used. A transaction with no user link fails
            // at the SaleRep line below with a NullReferenceException.
            var user = tr.UserTransactions.FirstOrDefault();
            var client = tr.ClientTransactions.FirstOrDefault();
            Transaction.TransactionId = tr.transactionId;
            // orderStart must have a value; otherwise .Value throws InvalidOperationException.
            Transaction.InvoiceDate = tr.orderStart.Value;
            Transaction.OrderNumber = tr.OrderNumber;
            Transaction.Status = tr.transactionStatus;
            // A missing invoice id gives an empty string rather than null.
            Transaction.InvoiceNumber = tr.invoiceId.HasValue ? tr.invoiceId.ToString() : String.Empty;
            Transaction.SubTotal = tr.subTotal;
            Transaction.TotalTax = tr.totalTax;
            Transaction.ServiceCharge = tr.serviceCharge ?? 0;
            Transaction.GrandTotal = tr.grandTotal;
            Transaction.InvoiceNote = tr.billNote;
            // Cash tendered wins when present; otherwise the card amount is used, and null from
            // both gives 0. Example: cash null and card 50 gives 50, while cash 20 gives 20
            // whatever the card amount is.
            Transaction.AmountTendered = (tr.cashTenderred == null ? tr.creditDebitTenderred + 0 : tr.cashTenderred) ?? 0;
            Transaction.TenderType = tr.PaymentType;
            Transaction.Change = tr.change ?? 0;
            // The tax rate comes from the application settings, not from the transaction.
            Transaction.TaxRate = Settings.Default.gct;

            if (client != null)
            {
                // The extra client lookup supplies only the email and phone; the name and address
                // come from the link row.
                Client clientData = logic.getClient(client.clientId);
                // A null client id becomes 0.
                Transaction.ClientId = client.clientId.GetValueOrDefault();
                Transaction.ClientName = client.clientName;
                // The billing address is filled from the link row's shipping address.
                Transaction.BillingAddress = client.shippingAddress;

                if (clientData != null)
                {
                    Transaction.EmailAddress = clientData.email;
                    Transaction.PhoneNumber = clientData.contact1;
                }
            }

            Transaction.SaleRep = user.username;
            Transaction.DeliveryRep = user.DelClerkName;
            Transaction.DeliveryStatus = false;

            // Each product sale row becomes one line with its selling price, tax and taxed price.
            // ID and TransactionId are left at 0.
            tr.ProductSaleTransactions.ForEachIn(p =>
            {
                ProductSaleTransactions.Add(new ProductSale()
                {
                    ProductId = p.productId,
                    barcode = p.barcode,
                    ItemDescription = p.description,
                    UnitPrice = p.unitPrice,
                    AmountSold = p.quantityTendered,
                    TaxRate = p.gct,
                    SubTotal = p.sellingPrice,
                    TotalTax = p.sellingTax,
                    GrandTotal = p.sellingPriceTax
                });
            });
        }

    }

    public class ProductSale
    {
        public int ID { get; set; }

        public int TransactionId { get; set; }

        public int? ProductId { get; set; }

        public string barcode { get; set; }

        public string ItemDescription { get; set; }

        public decimal? UnitPrice { get; set; }

        public decimal? AmountSold { get; set; }

        public decimal? TaxRate { get; set; }

        public decimal? SubTotal { get; set; }

        public decimal? TotalTax { get; set; }

        public decimal? GrandTotal { get; set; }
    }

    public class Invoice
    {
        public int? TransactionId { get; set; }

        public DateTime InvoiceDate { get; set; }

        public string InvoiceNumber { get; set; }

        public string OrderNumber { get; set; }

        public string OnlineReferenceNumber { get; set; }

        public string Status { get; set; }

        public decimal? ServiceCharge { get; set; }

        public decimal? SubTotal { get; set; }

        public decimal? TaxRate { get; set; }

        public decimal? TotalTax { get; set; }

        public decimal? GrandTotal { get; set; }

        public string InvoiceNote { get; set; }

        public string OtherNote { get; set; }

        public decimal? AmountTendered { get; set; }

        public string TenderType { get; set; }

        public decimal? Change { get; set; }

        public int? ClientId { get; set; }

        public string ClientName { get; set; }

        public string BillingAddress { get; set; }

        public string EmailAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string SaleRep { get; set; }

        public string DeliveryRep { get; set; }

        public bool DeliveryStatus { get; set; }
        

    }


}
