/*
 * Turns orders that arrive from outside the point of sale into Transaction rows in the sale
 * database, with their UserTransaction, ClientTransaction, ProductSaleTransaction and
 * InvoiceTracker rows. Each entry point opens its own SelsanexDb on the Sale connection and
 * resolves the sales rep by name, and most create the rep when it is missing. An order whose
 * TransactionId is null or 0 becomes a new transaction. The transaction is saved first so that its
 * generated id can be copied onto the child rows and back onto the incoming order. Some entry
 * points also take an order that already has an id: they update the stored quote or bill, and a
 * paid result gets an invoice tracker.
 */
using Selsanex.Core;
using Selsanex.Core.Extensions;
using Selsanex.Database.Context;
using Selsanex.Database.Db;
using Selsanex.Database.Properties;
using Selsanex.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace Selsanex.Shared.Logic
{
    /// <summary>
    /// Stateless: no fields, and each method creates its own context, so calls share only what the
    /// database and the helper classes hold.
    /// </summary>
    public static class MobileSales
    {
        /// <summary>
        /// Returns true when the order was recorded or deliberately left alone, and false after
        /// logging any exception. Rows saved before the failure stay saved. A new order becomes a
        /// pending quote. An order that already has an id is re-priced and re-tendered, then
        /// promoted to a paid bill once the amounts tendered cover the grand total.
        /// </summary>
        public static async Task<bool> addOnlineSales(Order trans)
        {
            try
            {
                var db = new SelsanexDb(Selsanex.Logic.logic.getConnection(DatabaseConnectionType.Sale, true));

                // tr and trans are the same object, so the id written to trans further down is
                // also visible through tr.
                var tr = trans;

                var prods = trans.OrderItems;


                //find rep in database
                var rep = getOrAddRep(tr.SaleRep);

                //begin of new transaction
                if (tr.TransactionId == null || tr.TransactionId == 0)
                {

                    // A new online order is stored as a pending quote with no balance. Here the
                    // whole AmountTendered goes to otherTendered, and cash and card tendered are
                    // not set.
                    var newTrans = new Transaction();

                    //input from parameters
                    newTrans.billBalance = 0;
                    newTrans.billBalanceFX = 0;
                    newTrans.billNote = tr.InvoiceNote + " " + tr.OtherNote;
                    newTrans.otherTendered = tr.AmountTendered;
                    newTrans.otherTenderType = tr.TenderType;
                    newTrans.change = tr.Change;
                    newTrans.totalTax = tr.TotalTax;
                    newTrans.subTotal = tr.SubTotal;
                    newTrans.grandTotal = tr.GrandTotal;
                    newTrans.deliveryDate = tr.InvoiceDate;
                    newTrans.serviceCharge = tr.ServiceCharge;
                    // Only an explicit true gives "Delivered"; false and null both give "Pending".
                    newTrans.deliveryStatus = tr.DeliveryStatus == true ? "Delivered" : "Pending";
                    // A blank currency or a null rate on the order falls back to the defaults in
                    // Settings.
                    newTrans.FXCurrency = string.IsNullOrWhiteSpace(tr.FXCurrency) ? Settings.Default.FXCurrency : tr.FXCurrency;
                    newTrans.FXRate = tr.FXRate == null ? Settings.Default.FXRate : tr.FXRate;
                    newTrans.orderDate = tr.InvoiceDate;
                    newTrans.orderStart = tr.InvoiceDate;
                    // The null-conditional leaves PaymentType null when the order has no tender
                    // type, instead of throwing.
                    newTrans.PaymentType = tr.TenderType?.ToUpper();
                    // InvoiceDate.Value throws when the order has no date, and the catch then
                    // turns that into a false result before anything is saved.
                    newTrans.transactionDate = tr.InvoiceDate.Value.Date;
                    newTrans.transactionStatus = TransactionStatus.Pending;
                    newTrans.transactionType = TransactionType.Quote;
                    newTrans.branchId = 1;

                    var gTrans = newTrans;

                    //if the currency is different then record the foreign amounts
                    if (!string.IsNullOrWhiteSpace(gTrans.FXCurrency) && gTrans.FXCurrency != Settings.Default.FXCurrency)
                    {
                        // The FX totals are filled only when the currency differs from the
                        // default, and they are copied unchanged from the order totals with no
                        // rate applied. For example, a foreign order with GrandTotal 200 gets
                        // grandTotalFX 200.
                        gTrans.totalTaxFX = tr.TotalTax;
                        gTrans.subTotalFX = tr.SubTotal;
                        gTrans.grandTotalFX = tr.GrandTotal;
                    }

                    //commit transaction
                    db.Transactions.Add(gTrans);

                    // This first save makes the database assign transactionId, which every row
                    // below and the id written back onto the order depend on.
                    db.SaveChanges();

                    // Writing the id back means a later call with the same order takes the update
                    // branch instead of creating a second quote.
                    trans.TransactionId = gTrans.transactionId;

                    // The online order record is updated before the user, client and line rows are
                    // saved by the second SaveChanges below.
                    Selsanex.Logic.logic.addUpdateOnlineOrder(trans);

                    //invloved user
                    db.UserTransactions.Add(new UserTransaction
                    {
                        userId = rep.userId,
                        username = tr.SaleRep,
                        clerkId = rep.userId,
                        clerkName = tr.SaleRep,
                        transactionId = gTrans.transactionId
                    });

                    //client associated with transaction
                    db.ClientTransactions.Add(new ClientTransaction
                    {
                        transactionId = gTrans.transactionId,
                        clientName = tr.ClientName,
                        shippingAddress = tr.BillingAddress,
                        accountNum = tr.AccountNum
                    });


                    // Each item becomes one sale line. sellingPrice is the line subtotal and
                    // sellingPriceTax adds the tax, so SubTotal 100 with TotalTax 15 gives 115.
                    // The currency, rate and OrderNumber are taken from the saved transaction.
                    prods.ForEachIn(pr =>
                                    {
                                        var newSale = new ProductSaleTransaction
                                        {
                                            transactionId = gTrans.transactionId,
                                            barcode = pr.Barcode,
                                            deliveryDate = tr.InvoiceDate,
                                            description = pr.ItemDescription,
                                            FXCurrency = gTrans.FXCurrency,
                                            FXRate = gTrans.FXRate,
                                            gct = pr.TaxRate,
                                            OrderNumber = gTrans.OrderNumber,
                                            productId = pr.ProductId,
                                            quantityTendered = pr.AmountSold,
                                            sellingPrice = pr.SubTotal,
                                            sellingPriceTax = pr.SubTotal + pr.TotalTax,
                                            sellingTax = pr.TotalTax,
                                            unitPrice = pr.UnitPrice,
                                            systemPrice = pr.UnitPrice,
                                            lineNote = pr.LineNote
                                        };

                                        // CSLogic.updateQuantityCosts receives each line before it
                                        // is queued on the context.
                                        CSLogic.updateQuantityCosts(newSale);

                                        db.ProductSaleTransactions.Add(newSale);
                                    });

                    //finished product sales
                    db.SaveChanges();

                    //begin of modification of transaction
                }
                else
                {
                    // FirstOrDefault yields null for an unknown id. The dereference on the next
                    // line then throws, and the catch returns false.
                    var gTrans = db.Transactions.FirstOrDefault(d => d.transactionId == tr.TransactionId);

                    // Only quotes are changed. An order that is already billed returns true
                    // untouched, so resubmitting it has no effect.
                    if (gTrans.transactionType != TransactionType.Quote) return true;

                    gTrans.deliveryStatus = tr.DeliveryStatus == true ? "Delivered" : "Pending";
                    gTrans.transactionType = TransactionType.Bill;
                    // Unlike the create branch, OtherNote is not appended here.
                    gTrans.billNote = tr.InvoiceNote;
                    // The tender type decides which bucket gets AmountTendered. "Cash" or a blank
                    // type fills cashTenderred, "Card" fills creditDebitTenderred, and any other
                    // type such as "Cheque" leaves both at 0 and goes to otherTendered below.
                    gTrans.cashTenderred = !string.IsNullOrWhiteSpace(tr.TenderType) && tr.TenderType != "Cash" ? 0 : tr.AmountTendered;
                    gTrans.creditDebitTenderred = string.IsNullOrWhiteSpace(tr.TenderType) || tr.TenderType != "Card" ? 0 : tr.AmountTendered;

                    if (!string.IsNullOrWhiteSpace(tr.TenderType) && tr.TenderType != "Cash" && tr.TenderType != "Card")
                    {
                        gTrans.otherTendered = tr.AmountTendered;
                        gTrans.otherTenderType = tr.TenderType;
                    }
                    else
                    {
                        // Cash, card and blank types clear otherTendered, so an amount stored on
                        // creation does not count twice.
                        gTrans.otherTendered = 0;
                    }

                    // A missing change amount is stored as 0.
                    gTrans.change = tr.Change ?? 0;
                    gTrans.totalTax = tr.TotalTax;
                    gTrans.subTotal = tr.SubTotal;
                    gTrans.grandTotal = tr.GrandTotal;

                    var cTend = gTrans.cashTenderred;

                    var dTend = gTrans.creditDebitTenderred;

                    var tot = cTend + dTend;

                    // otherTendered may be null, so it counts as 0 in the sum.
                    tot += (gTrans.otherTendered ?? 0);

                    //if payment is complete then commit it
                    if (tot >= gTrans.grandTotal)
                    {
                        gTrans.transactionStatus = TransactionStatus.Paid;
                        gTrans.transactionType = TransactionType.Bill;
                    }
                    else
                    {
                        // Underpayment reverts the type to Quote, overriding the Bill set a few
                        // lines up.
                        gTrans.transactionStatus = TransactionStatus.Pending;
                        gTrans.transactionType = TransactionType.Quote;
                    }

                    //create an invoice tracker
                    if (gTrans.transactionStatus == TransactionStatus.Paid)
                    {
                        // The tracker is saved on its own so that its generated invoiceId exists
                        // before it is copied onto the transaction.
                        var gInv = new InvoiceTracker { transactionId = gTrans.transactionId };

                        db.InvoiceTrackers.Add(gInv);

                        db.SaveChanges();

                        gTrans.invoiceId = gInv.invoiceId;


                    }

                    //invloved user
                    var userTrans = gTrans.UserTransactions.FirstOrDefault();
                    // This assumes the transaction already has a user row, which the create branch
                    // adds. The name comes from the user record, so a rep created under "Online"
                    // shows that name here.
                    userTrans.userId = rep.userId;
                    userTrans.username = rep.username;

                    // Changes are saved before CommitSale, so that call sees the paid bill and its
                    // invoice id.
                    db.SaveChanges();

                    // Only a bill that became Paid in this call is passed to
                    // SharedLogic.CommitSale.
                    if (gTrans.transactionStatus == TransactionStatus.Paid)
                        await SharedLogic.CommitSale(gTrans.transactionId, "No", false);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The log label names the method; the false result tells the caller that the order
                // was not fully processed.
                Selsanex.Core.logging.writeLog("addOnlineSales", ex);

                return false;
            }
        }

        /// <summary>
        /// The user named as an order's sales rep. A rep not found is added as an "Online Orders"
        /// user under that name, or under "Online" when the order names none.
        /// </summary>
        private static user getOrAddRep(string saleRep)
        {
            // The lookup is by the rep name exactly as it appears on the order.
            var rep = PayrollLogic.getUser(saleRep);

            if (rep == null)
            {
                var name = string.IsNullOrWhiteSpace(saleRep) ? "Online" : saleRep;

                rep = new user { username = name, firstname = "Online", lastname = "Orders" };

                // The object given to createUpdateUser is the one returned, so callers read userId
                // from whatever state that call leaves it in.
                PayrollLogic.createUpdateUser(rep);
            }

            return rep;
        }

        /// <summary>
        /// Handles new food orders only: an order that already has an id is skipped and is not in
        /// the result. Persistence goes through the CSLogic and logic helpers, not the local
        /// context. The returned transactions have their user, client and line collections filled
        /// in memory. If an exception occurs, it is logged and the list built so far is returned;
        /// those orders are already committed, and the remaining orders are not processed.
        /// </summary>
        public static List<Transaction> addGlobalFoodSales(List<Order> orders)
        {
            var transList = new List<Transaction>();

            try
            {
                var db = new SelsanexDb(Selsanex.Logic.logic.getConnection(DatabaseConnectionType.Sale, true));

                orders.ForEach(tr =>
                {
                    // Every food order is recorded in JMD at rate 1, whatever currency the order
                    // carries.
                    var exchRate = 1;

                    var prods = tr.OrderItems;

                    //find rep in database
                    var rep = getOrAddRep(tr.SaleRep);

                    //begin of new transaction
                    if (tr.TransactionId == null || tr.TransactionId == 0)
                    {

                        var newTrans = new Transaction();

                        //input from parameters
                        newTrans.billBalance = 0;
                        newTrans.billBalanceFX = 0;
                        newTrans.billNote = tr.InvoiceNote + " " + tr.OtherNote;
                        // Same split as the update path of addOnlineSales, except that no
                        // otherTendered is set. A tender type other than Cash or Card therefore
                        // stores no tendered amount.
                        newTrans.cashTenderred = (!string.IsNullOrWhiteSpace(tr.TenderType) && tr.TenderType != "Cash") ? 0 : tr.AmountTendered;
                        newTrans.creditDebitTenderred = (string.IsNullOrWhiteSpace(tr.TenderType) || tr.TenderType != "Card") ? 0 : tr.AmountTendered;
                        newTrans.change = tr.Change;
                        newTrans.totalTax = tr.TotalTax;
                        newTrans.subTotal = tr.SubTotal;
                        newTrans.grandTotal = tr.GrandTotal;
                        newTrans.deliveryDate = tr.InvoiceDate;
                        // A missing service charge is stored as 0 here, where addOnlineSales
                        // stores it as given.
                        newTrans.serviceCharge = tr.ServiceCharge ?? 0;
                        newTrans.deliveryStatus = tr.DeliveryStatus == true ? "Delivered" : "Pending";
                        newTrans.FXCurrency = "JMD";
                        newTrans.FXRate = exchRate;
                        newTrans.orderDate = tr.InvoiceDate;
                        newTrans.orderStart = tr.InvoiceDate;
                        newTrans.PaymentType = tr.TenderType?.ToUpper();
                        // A null InvoiceDate throws here and ends the whole batch through the
                        // catch.
                        newTrans.transactionDate = tr.InvoiceDate.Value.Date;
                        newTrans.transactionStatus = TransactionStatus.Pending;
                        newTrans.transactionType = TransactionType.Quote;
                        newTrans.branchId = 1;

                        var gTrans = newTrans;

                        if (gTrans.transactionStatus == "Paid")
                        {
                            var gInv = new InvoiceTracker { transactionId = gTrans.transactionId };

                            db.InvoiceTrackers.Add(gInv);

                            db.SaveChanges();

                            gTrans.invoiceId = gInv.invoiceId;


                        }

                        // Built without a transaction id; the id is assigned once the transaction
                        // has been committed.
                        var userTrans = new UserTransaction
                        {
                            userId = rep.userId,
                            username = tr.SaleRep,
                            clerkId = rep.userId,
                            clerkName = tr.SaleRep
                        };

                        // Food orders also carry DineType on the client row, and no account
                        // number.
                        var cTrans = new ClientTransaction
                        {
                            clientName = tr.ClientName,
                            shippingAddress = tr.BillingAddress,
                            DineType = tr.DineType
                        };


                        // Lines are collected in memory rather than added to the context, because
                        // the CSLogic helpers below take the list.
                        var prodList = new ObservableCollection<ProductSaleTransaction>();
                        prods.ForEachIn(pr =>
                                        {
                                            // Lines are flagged as not yet sent to the kitchen,
                                            // with the full quantity pending. The item's Options
                                            // text becomes the line note.
                                            var newSale = new ProductSaleTransaction
                                            {
                                                transactionId = gTrans.transactionId,
                                                barcode = pr.Barcode,
                                                deliveryDate = tr.InvoiceDate,
                                                description = pr.ItemDescription,
                                                FXCurrency = gTrans.FXCurrency,
                                                FXRate = gTrans.FXRate,
                                                gct = pr.TaxRate,
                                                OrderNumber = gTrans.OrderNumber,
                                                productId = pr.ProductId,
                                                quantityTendered = pr.AmountSold,
                                                sellingPrice = pr.SubTotal,
                                                sellingPriceTax = pr.SubTotal + pr.TotalTax,
                                                sellingTax = pr.TotalTax,
                                                unitPrice = pr.UnitPrice,
                                                systemPrice = pr.UnitPrice,
                                                amountSentToKitchen = pr.AmountSold,
                                                sentToKitchen = "No",
                                                Kitchen = pr.Kitchen,
                                                lineNote = pr.Options
                                            };

                                            // Each line passes through CSLogic.updateQuantityCosts
                                            // before it is collected.
                                            CSLogic.updateQuantityCosts(newSale);

                                            prodList.Add(newSale);
                                        });


                        // Runs on the unsaved transaction and its lines before the transaction is
                        // committed.
                        CSLogic.calculateSubTotalHS(gTrans, prodList);


                        // The transaction id is read from gTrans only after this call.
                        CSLogic.commitSaleTransaction(gTrans);

                        tr.TransactionId = gTrans.transactionId;

                        // As in addOnlineSales, the online order record gets the new id so the
                        // order is linked to its transaction.
                        Selsanex.Logic.logic.addUpdateOnlineOrder(tr);

                        // The client row, then the user row, then the lines are committed, each
                        // only after the transaction exists.
                        CSLogic.commitClientTransaction(cTrans, gTrans);

                        userTrans.transactionId = gTrans.transactionId;

                        //user associated with transaction
                        Selsanex.Logic.logic.createUpdateUserTransaction(userTrans);

                        //products associated with transaction
                        CSLogic.commitProductTransaction(prodList, gTrans);

                        //add and populate relationships collections
                        gTrans.UserTransactions.Add(userTrans);

                        // The related collections are filled so that callers of the returned list
                        // can read the client, user and lines without another query.
                        gTrans.ClientTransactions.Add(cTrans);

                        prodList.ForEachIn(d => gTrans.ProductSaleTransactions.Add(d));

                        // The client row also points back at its transaction, completing the
                        // in-memory relationship in both directions.
                        cTrans.Transaction = gTrans;

                        // Only newly created transactions reach the result list.
                        transList.Add(gTrans);
                    }
                });

                return transList;

            }
            catch (Exception ex)
            {
                // The label ties log entries to the food-order path of the online sales code.
                logging.writeLog("addOnlineSales(GlobalFood)", ex);

                // A failure part-way returns the transactions completed before it, not an empty
                // list.
                return transList;
            }
        }

        /// <summary>
        /// Records one delivery view model. A new entry becomes a committed bill, or a pending
        /// quote when Status is Pending. An existing entry has its status, tenders and totals
        /// updated and its type set to Bill. Unlike addOnlineSales, any exception propagates to the
        /// caller.
        /// </summary>
        public static void addDeliverySales(Selsanex.Shared.ViewModels.TransactionViewModel trans)
        {
            //refactor record for local changes
            var exchRate = 1;

            try
            {
                var db = new SelsanexDb(Selsanex.Logic.logic.getConnection(DatabaseConnectionType.Sale, true));

                //20200606 extract parameters
                var tr = trans.Transaction;

                var prods = trans.ProductSaleTransactions;

                var rep = getOrAddRep(tr.SaleRep);

                // Looked up by client name; a null result just leaves the account details off the
                // client row.
                var client = ClientLogic.getClient(tr.ClientName);


                //20200606 add new transaction
                if (tr.TransactionId == null || tr.TransactionId == 0)
                {
                    // A blank Status defaults to "Paid". transactionType is not set here; the
                    // branch below chooses it.
                    var newInv = new Transaction
                    {
                        billNote = tr.InvoiceNote,
                        change = tr.Change,
                        totalTax = tr.TotalTax,
                        subTotal = tr.SubTotal,
                        grandTotal = tr.GrandTotal,
                        deliveryDate = tr.InvoiceDate,
                        deliveryStatus = tr.DeliveryStatus == true ? "Delivered" : "Pending",
                        FXCurrency = "JMD",
                        FXRate = exchRate,
                        orderDate = tr.InvoiceDate,
                        orderStart = tr.InvoiceDate,
                        orderEnd = tr.InvoiceDate,
                        transactionDate = tr.InvoiceDate.Date,
                        transactionStatus = string.IsNullOrWhiteSpace(tr.Status) ? "Paid" : tr.Status,
                        branchId = 1,
                    };

                    // Only the Pending status yields a quote, with the full grand total as the
                    // outstanding balance. A blank Status (now "Paid") or any other value gives a
                    // committed Bill with balance 0.
                    if (tr.Status == TransactionStatus.Pending)
                    {
                        newInv.transactionStatus = TransactionStatus.Pending;
                        newInv.transactionType = TransactionType.Quote;
                        newInv.billBalance = newInv.grandTotal;
                        newInv.billBalanceFX = newInv.grandTotalFX;
                    }
                    else
                    {
                        newInv.Committed = "Yes";
                        newInv.transactionType = TransactionType.Bill;
                        newInv.billBalance = 0;
                        newInv.billBalanceFX = 0;
                    }

                    // With no tender type, the cash and card fields are left unset. With any type
                    // other than Cash or Card, both are 0 and nothing goes to otherTendered.
                    if (!string.IsNullOrWhiteSpace(tr.TenderType))
                    {
                        newInv.cashTenderred = (tr.TenderType == "Cash") ? tr.AmountTendered : 0;
                        newInv.creditDebitTenderred = (tr.TenderType == "Card") ? tr.AmountTendered : 0;
                        newInv.PaymentType = tr.TenderType.ToUpper();
                    }

                    db.Transactions.Add(newInv);

                    // Saved now so the generated transactionId exists for the tracker and the
                    // child rows.
                    db.SaveChanges();

                    // The id is written back through the view model so the caller sees which
                    // transaction was created.
                    trans.Transaction.TransactionId = newInv.transactionId;

                    // Tested on the stored status, so a blank Status, defaulted to "Paid", also
                    // gets a tracker.
                    if (newInv.transactionStatus == "Paid")
                    {
                        var gInv = new InvoiceTracker { transactionId = newInv.transactionId };

                        db.InvoiceTrackers.Add(gInv);

                        db.SaveChanges();

                        newInv.invoiceId = gInv.invoiceId;


                    }

                    var userTrans = new UserTransaction
                    {
                        userId = rep.userId,
                        username = tr.SaleRep,
                        clerkId = rep.userId,
                        clerkName = tr.SaleRep,
                        transactionId = newInv.transactionId
                    };

                    db.UserTransactions.Add(userTrans);

                    //20190625 add client info

                    var cliTrans = new ClientTransaction
                    {
                        transactionId = newInv.transactionId,
                        clientName = tr.ClientName,
                        shippingAddress = tr.BillingAddress
                    };

                    // The account details come from the stored client record, not from the view
                    // model.
                    if (client != null)
                    {
                        cliTrans.clientId = client.ClientId;
                        cliTrans.clientType = client.clientType;
                        cliTrans.CLIENTCATEGORY = client.clientCategory;
                        cliTrans.accountNum = client.accountnum;
                    }

                    db.ClientTransactions.Add(cliTrans);

                    // Each line captures the product's cost price at the time of sale. Lines are
                    // queued on the context and saved by the final SaveChanges.
                    prods.ForEach(pr =>
                    {
                        var pSales = db.ProductSaleTransactions;

                        pSales.Add(new ProductSaleTransaction
                        {
                            transactionId = newInv.transactionId,
                            barcode = pr.barcode,
                            deliveryDate = tr.InvoiceDate,
                            description = pr.ItemDescription,
                            FXCurrency = newInv.FXCurrency,
                            FXRate = newInv.FXRate,
                            gct = pr.TaxRate,
                            OrderNumber = newInv.OrderNumber,
                            productId = pr.ProductId,
                            quantityTendered = pr.AmountSold,
                            sellingPrice = pr.SubTotal,
                            sellingPriceTax = pr.SubTotal + pr.TotalTax,
                            sellingTax = pr.TotalTax,
                            unitPrice = pr.UnitPrice,
                            productCostPrice = logic.getProduct(pr.ProductId).costPrice,
                        });
                    });

                }
                //20200606 found an existing transaction
                else
                {
                    // A missing transaction gives null here, and the next line throws to the
                    // caller.
                    var newInv = db.Transactions.FirstOrDefault(d => d.transactionId == tr.TransactionId);

                    newInv.deliveryStatus = (tr.DeliveryStatus == true ? "Delivered" : "Pending");
                    // The type becomes Bill whatever the status, so an update with Status Pending
                    // leaves a pending bill, not a quote.
                    newInv.transactionStatus = string.IsNullOrWhiteSpace(tr.Status) ? "Paid" : tr.Status;
                    newInv.transactionType = TransactionType.Bill;
                    newInv.billNote = tr.InvoiceNote;
                    // Same split as elsewhere: "Cash" or a blank type fills cash, "Card" fills
                    // card, and any other type stores 0 in both.
                    newInv.cashTenderred = !string.IsNullOrWhiteSpace(tr.TenderType) && tr.TenderType != "Cash" ? 0 : tr.AmountTendered;
                    newInv.creditDebitTenderred = string.IsNullOrWhiteSpace(tr.TenderType) || tr.TenderType != "Card" ? 0 : tr.AmountTendered;
                    newInv.change = tr.Change;
                    newInv.totalTax = tr.TotalTax;
                    newInv.subTotal = tr.SubTotal;
                    newInv.grandTotal = tr.GrandTotal;
                    // Any status other than Pending marks the transaction as committed.
                    if (newInv.transactionStatus != TransactionStatus.Pending)
                        newInv.Committed = "Yes";

                    // This tests the incoming Status itself. Status "Paid" adds a tracker, while a
                    // blank Status, stored as Paid above, adds none.
                    if (tr.Status == "Paid")
                    {

                        var gInv = new InvoiceTracker { transactionId = newInv.transactionId };

                        db.InvoiceTrackers.Add(gInv);

                        db.SaveChanges();

                        newInv.invoiceId = gInv.invoiceId;
                    }

                    // Assumes the transaction has a user row. The product lines are left as they
                    // are stored.
                    var userTrans = newInv.UserTransactions.FirstOrDefault();

                    userTrans.userId = rep.userId;
                    userTrans.username = rep.username;
                }

                // One save covers both branches: the user, client and line rows in the create
                // branch, and the field changes in the update branch.
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Processes a batch on one shared context. Only entries without an id are created; entries
        /// with an id only trigger a save. There is no catch, so an exception stops the batch and
        /// leaves earlier entries saved.
        /// </summary>
        public static void addDeliverySales(List<Selsanex.Shared.ViewModels.TransactionViewModel> trans)
        {
            var db = new SelsanexDb(Selsanex.Logic.logic.getConnection(DatabaseConnectionType.Sale, true));

            trans.ForEach(trv =>
            {
                // Every entry is recorded in JMD at rate 1.
                var exchRate = 1;

                {
                    //20200606 extract parameters
                    var tr = trv.Transaction;

                    var prods = trv.ProductSaleTransactions;

                    // The rep is looked up but never created, so an unknown name leaves rep null.
                    // The null-conditionals below then store null user ids.
                    var rep = PayrollLogic.getUser(tr.SaleRep);

                    //20200606 add new transaction
                    if (tr.TransactionId == null || tr.TransactionId == 0)
                    {
                        var newInv = new Transaction();
                        newInv.billBalance = 0;
                        newInv.billBalanceFX = 0;
                        newInv.billNote = tr.InvoiceNote;
                        newInv.cashTenderred = !string.IsNullOrWhiteSpace(tr.TenderType) && tr.TenderType != "Cash" ? 0 : tr.AmountTendered;
                        newInv.creditDebitTenderred = string.IsNullOrWhiteSpace(tr.TenderType) || tr.TenderType != "Card" ? 0 : tr.AmountTendered;
                        newInv.change = tr.Change;
                        newInv.totalTax = tr.TotalTax;
                        newInv.subTotal = tr.SubTotal;
                        newInv.grandTotal = tr.GrandTotal;
                        // New batch entries are always committed bills, whatever their status, and
                        // the status is copied exactly as given.
                        newInv.Committed = "Yes";
                        newInv.deliveryDate = tr.InvoiceDate;
                        // The batch path carries the invoice number over as the order number.
                        newInv.OrderNumber = tr.InvoiceNumber;
                        newInv.deliveryStatus = (tr.DeliveryStatus == true ? "Delivered" : "Pending");
                        newInv.FXCurrency = "JMD";
                        newInv.FXRate = exchRate;
                        newInv.orderDate = tr.InvoiceDate;
                        newInv.orderStart = tr.InvoiceDate;
                        newInv.orderEnd = tr.InvoiceDate;
                        newInv.PaymentType = tr.TenderType?.ToUpper();
                        newInv.transactionDate = tr.InvoiceDate.Date;
                        newInv.transactionStatus = tr.Status;
                        newInv.transactionType = "Bill";
                        newInv.branchId = 1;

                        var gTrans = newInv;

                        db.Transactions.Add(gTrans);

                        // This save assigns the id that the tracker and child rows need.
                        db.SaveChanges();

                        // Every new batch entry gets an invoice tracker, regardless of its status.
                        var gInv = new InvoiceTracker { transactionId = gTrans.transactionId };

                        db.InvoiceTrackers.Add(gInv);

                        db.SaveChanges();

                        gTrans.invoiceId = gInv.invoiceId;

                        // DelClerkId takes the sales rep's id while DelClerkName takes
                        // DeliveryRep. The clerk fields are not set.
                        var userTrans = new UserTransaction
                        {
                            userId = rep?.userId,
                            username = tr.SaleRep,
                            DelClerkId = rep?.userId,
                            DelClerkName = tr.DeliveryRep,
                            transactionId = gInv.transactionId
                        };

                        db.UserTransactions.Add(userTrans);

                        //20190625 add client info

                        var cliTrans = new ClientTransaction
                        {
                            transactionId = gInv.transactionId,
                            clientName = tr.ClientName,
                            shippingAddress = tr.BillingAddress
                        };

                        db.ClientTransactions.Add(cliTrans);

                        //20200609 find associated products
                        var tSales = prods.FindAll(p => p.TransactionId == tr.TransactionId.GetValueOrDefault());

                        // Only lines whose TransactionId equals the order's id, with null counted
                        // as 0, are copied. Because this branch runs only for a null or 0 id, that
                        // means lines tagged 0.
                        tSales.ForEach(pr =>
                        {
                            // Unlike the single-entry overload, these lines do not record a
                            // product cost price.
                            var pSales = db.ProductSaleTransactions;

                            pSales.Add(new ProductSaleTransaction
                            {
                                transactionId = gInv.transactionId,
                                barcode = pr.barcode,
                                deliveryDate = tr.InvoiceDate,
                                description = pr.ItemDescription,
                                FXCurrency = gTrans.FXCurrency,
                                FXRate = gTrans.FXRate,
                                gct = pr.TaxRate,
                                OrderNumber = gTrans.OrderNumber,
                                productId = pr.ProductId,
                                quantityTendered = pr.AmountSold,
                                sellingPrice = pr.SubTotal,
                                sellingPriceTax = pr.SubTotal + pr.TotalTax,
                                sellingTax = pr.TotalTax,
                                unitPrice = pr.UnitPrice
                            });
                        });



                    }

                }

                // Saved once per entry inside the loop, so each entry's rows are stored before the
                // next one starts.
                db.SaveChanges();
            });
        }
    }
}
