/*
 * Applies one client payment, gSaleTransaction, to charges the user selects from that client's
 * recent transactions. The constructor sets the client and payment, then init loads non-payment,
 * non-bill, non-credit-note, non-cancelled transactions from the last three months into
 * ClientCharges. The apply command spends the payment's remaining balance across the selected
 * Outstanding or Partial charges in list order. Each charge is either paid in full or partly paid.
 * The command then saves the payment, every selected charge and one PaymentLog per charge that
 * received money.
 */
using Selsanex.Core;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selsanex.Shared.ViewModels
{
    public class ClientPaymentViewModel
    {
        public ObservableCollection<ClientTransactionView> _ClientCharges = new ObservableCollection<ClientTransactionView>();
        /// <summary>
        /// Property initializers run before the constructor body, so init sees these defaults.
        /// Changing the dates later does not reload ClientCharges.
        /// </summary>
        public DateTime StartDate { get; set; } = DateTime.Now.AddMonths(-3);
        public DateTime EndDate { get; set; } = DateTime.Now;
        public ClientPaymentViewModel(Client client, Transaction transaction)
        {
            this.gSaleClient = client;
            this.gSaleTransaction = transaction;
            ApplyPaymentCommand = new RelayCommand(o => ApplyPaymentCommand_Click());
            // init reads gSaleClient.ClientId, so it must follow the assignments above.
            init();
        }

        public System.Windows.Input.ICommand ApplyPaymentCommand { get; set; }

        public System.Windows.Input.ICommand SelectChargeCommand { get; set; }

        public Transaction gSaleTransaction { get; set; }



        public Client gSaleClient { get; set; }


        public ObservableCollection<ClientTransactionView> ClientCharges
        {
            get
            {
                return _ClientCharges;
            }
        }

        public decimal? _TotalChargeSelected { get; set; }
        public decimal? TotalChargeSelected
        {
            get { return _TotalChargeSelected; }
            set
            {
                _TotalChargeSelected = value;
            }
        }

        public decimal? _PaymentBalance { get; set; }
        public decimal? PaymentBalance
        {
            get { return _PaymentBalance; }
            set
            {
                _PaymentBalance = value;
            }
        }

        public void init()
        {
            var items = logic.getClientTransactionView(StartDate, EndDate, gSaleClient.ClientId)
                      .Where(s => s.transactionType != TransactionType.AccountPayment && s.cancelled != "Yes" && s.transactionType != TransactionType.Bill && s.transactionType != TransactionType.CreditNote)
                      .ToList();
            items.ForEach(s => _ClientCharges.Add(s));
        }

        private void ApplyPaymentCommand_Click()
        {
            ClientTransaction transaction = logic.getClientTransaction(gSaleTransaction.transactionId);
            // A payment with no stored balance has its whole grandTotal available.
            transaction.transactionBalance = transaction.transactionBalance == null ? gSaleTransaction.grandTotal : transaction.transactionBalance;
            var listIncoiceSelected = ClientCharges.Where(s => s.IsSelected).ToList();


            // With nothing selected, the method returns before anything is saved.
            if (listIncoiceSelected.Count == 0)
                return;

            List<PaymentLog> listPaymentLog = new List<PaymentLog>();
            string[] validCharge = new string[] { "Outstanding", "Partial" };
            decimal amount = 0;
            decimal? paidAmount = amount;
            // Charges with other statuses, such as Paid, are skipped here, yet they are still
            // saved below because they remain in listIncoiceSelected.
            var chargesSelected = listIncoiceSelected.Where(c => validCharge.Contains(c.paymentStatus));
            foreach (var invoice in chargesSelected)
            {
                // Once the payment balance reaches zero, the remaining charges get no change and
                // no log.
                if (transaction.transactionBalance > 0)
                {

                    invoice.transactionBalance = invoice.transactionBalance == null ? invoice.grandTotal : invoice.transactionBalance;
                    if (invoice.transactionBalance != null)
                    {
                        // Example: with a payment balance of 100 and charges of 60 then 70, the
                        // first is Paid, logs 60 and leaves 40. The second becomes Partial with 30
                        // still owed and logs 40, leaving the payment at 0.
                        if (transaction.transactionBalance >= invoice.transactionBalance && (transaction.transactionBalance != null && invoice.transactionBalance != null))
                        {
                            //apply whole
                            invoice.paymentStatus = "Paid";
                            transaction.transactionBalance = transaction.transactionBalance - invoice.transactionBalance;
                            // The paid amount is captured before the charge balance is zeroed on
                            // the next line.
                            paidAmount = invoice.transactionBalance;
                            invoice.transactionBalance = invoice.grandTotal - invoice.grandTotal;
                        }
                        else
                        {
                            //apply part
                            invoice.paymentStatus = "Partial";
                            invoice.transactionBalance = invoice.transactionBalance - transaction.transactionBalance;
                            // The paid amount is taken before the payment balance is zeroed below.
                            paidAmount = transaction.transactionBalance;
                            transaction.transactionBalance = transaction.transactionBalance - transaction.transactionBalance;

                        }
                    }

                    //log payment logs
                    listPaymentLog.Add(new PaymentLog()
                    {
                        ChargeId = invoice.transactionId,
                        PaymentId = transaction.transactionId,
                        UserId = Settings.Default.UserId,
                        ClientId = invoice.ClientId,
                        Amount = paidAmount,
                        DateApplied = DateTime.Now
                    });

                }
            }

           


            //update the transaction balanc here

            if (Convert.ToDecimal(transaction.transactionBalance) == 0)
            {
                // Convert.ToDecimal turns a null balance into 0, so a payment with no balance is
                // also marked Used.
                transaction.paymentStatus = "Used";
            }
            else
            {
                transaction.paymentStatus = "Unused";
            }

            
            // The payment is saved first, then the charges, then the payment logs.
            logic.createUpdateClientTransaction(transaction);
            logic.createUpdateClientTransaction(listIncoiceSelected);
            logic.createUpdatePaymentLog(listPaymentLog);



        }


    }

}
