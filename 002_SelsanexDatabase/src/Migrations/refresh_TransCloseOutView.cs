/*
 * Drops and recreates two reporting views, TransCloseOutView and TransactionView, so that they are
 * rebuilt against the current Transaction table, which now includes the wallet and gift-card
 * tender columns. Each script removes the old view if it exists and then runs CREATE VIEW through
 * EXEC on a dynamic string, so the drop and the create can sit in one batch. Both views read
 * Transaction together with ClientTransaction, and UserTransaction is a required match.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class refresh_TransCloseOutView : DbMigration
    {
        public override void Up()
        {
            // Three nested selects build TransCloseOutView. The inner sale query left-joins
            // ClientTransaction, so a transaction with no client row is kept, and it comma-joins
            // UserTransaction, so a transaction with no user row is dropped. The middle query
            // derives cash. When cashTenderred is above zero, cash is cashTenderred minus change,
            // so 100 tendered with 20 change gives 80. Otherwise cash is grandTotal for refunds,
            // pay outs, drops, negative bills and paid credit notes, and null in every other case.
            // The outer query adds hour, day, week, month, quarter and year breakdowns of
            // orderDate. It also adds totalCashDraw, which is 0 when cancelled is 'Yes' and
            // otherwise cash plus card plus cheque with nulls counted as 0, so 80, null and null
            // give 80. Wallet, gift card and loyalty appear as their own columns but are not part
            // of totalCashDraw. Quotes are doubled because the view text is itself a string
            // literal.
            string v = @"IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('TransCloseOutView')) DROP VIEW TransCloseOutView 
DECLARE @SQL NVARCHAR(MAX)
SET @SQL ='
CREATE VIEW TransCloseOutView
AS
select datename(hour, orderdate)tranHour,datename(weekday, orderdate) tranDayOfWeek, datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, orderDate), 0)), 0), orderDate - 1) + 1 tranWeekOfMonth, day(orderdate) tranDay, datename(month,orderdate) tranMonth, 
datepart(week, orderdate)tranWeekOfYear, DATEPART(quarter, orderdate) tranQuarter,datename(dayofyear, orderdate)tranDayOfYear, year(orderdate) tranYear,
onhand.*, 
case when cancelled = ''Yes'' then 0 else coalesce(cash,0)+coalesce(card,0)+coalesce(cheque,0) end totalCashDraw, 
case when cancelled = ''Yes'' then 0 else coalesce(cashFX,0)+coalesce(cardFX,0)+coalesce(chequeFX,0) end totalCashDrawFX 
from (
	select transactionid, invoiceId, transactionDate,orderdate, cashier,cashierUnit,clerkName,clerkUnit,DelClerkName, clientId, clientName,DineType, clientType, tableAmount, transactiontype, transactionStatus,billReason,
	FXCurrency, FXRate, PaymentType, subtotal, serviceCharge,coalesce(serviceChargeTax,0) serviceChargeTax,coalesce(totalServiceCharge,0)totalServiceCharge,tipAmount, totaldiscount discount, totaltax tax, (grandtotal)total,
	subTotalFX  ,serviceChargeFX,serviceChargeTaxFX,totalServiceChargeFX,tipAmountFX, totalDiscountFX, totalTaxFX, grandTotalFX,
	case when transactionType = ''Charged Bill'' and transactionStatus = ''Refund'' then (grandtotal) else(chargeamount) end charge, 
	(creditdebittenderred)card, (chequetenderred) cheque, loyaltyUsed loyalty,WalletTenderred wallet, GiftCardTenderred giftCard, otherTendered,otherTenderType,
	case when cashTenderred > 0  then (cashTenderred-change)
	when transactiontype = ''Bill'' and transactionStatus = ''Refund'' then (grandtotal) 
	when transactiontype = ''Pay Out'' and transactionStatus = ''Pay Out'' then (grandtotal)
	when transactiontype = ''Drop'' and transactionStatus = ''Drop'' then (grandtotal)
	when transactionType = ''Bill'' and grandTotal < 0 then grandTotal
	when transactiontype = ''Credit Note'' and transactionstatus = ''Paid'' then grandTotal
	end cash,
	case when transactionType = ''Charged Bill'' and transactionStatus = ''Refund'' then (grandtotalFX) else
	(chargeamountFX) end chargeFX, (creditdebittenderredFX) cardFX, (chequetenderredFX) chequeFX, 
	case when cashTenderredFX > 0 or creditDebitTenderred > grandTotal then (cashTenderredFX-changeFX)
	when 
	transactiontype = ''Bill'' and transactionStatus = ''Refund'' then (grandtotalFX) 
	when transactiontype = ''Bill'' and grandTotalFX < 0 then (grandtotalFX) 
	end cashFX,
	cancelled , sessionId
	from (
		select t.transactionid,t.invoiceId, username cashier,cashierUnit, DelClerkName, clerkName,clerkUnit,cl.clientId, cl.clientName,DineType, cl.clientType,cl.tableAmount, orderDate,transactionDate, transactiontype, transactionStatus,billReason,
		FXCurrency, FXRate, PaymentType,subTotal,serviceCharge,serviceChargeTax,totalServiceCharge,tipAmount, totalDiscount,totaltax,grandtotal,subTotalFX  ,serviceChargeFX,serviceChargeTaxFX,totalServiceChargeFX,tipAmountFX, totalDiscountFX, totalTaxFX, grandTotalFX,
		cashtenderred,change,creditdebittenderred,chargeamount,chequetenderred,loyaltyUsed,walletTenderred, giftCardTenderred, otherTendered,otherTenderType,cashTenderredFX, changeFX ,creditDebitTenderredFX , chargeAmountFX , chequeTenderredFX , cancelled  , sessionId
		from [Transaction] t left outer join ClientTransaction cl  on t.transactionId = cl.transactionId,  UserTransaction u  where t.transactionId = u.transactionId 
		) sale 
) onhand' EXEC(@SQL)";

            // TransCloseOutView is sent as its own Sql call. TransactionView then follows in a
            // separate call. It yields one row per product sale line, joined to the branch's
            // Company row through branchId.
            Sql(v);

            //TransactionView
            Sql(@"IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('TransactionView')) DROP VIEW TransactionView
DECLARE @SQL NVARCHAR(MAX)
SET @SQL ='
CREATE VIEW TransactionView AS  
SELECT C.*, TLV.*,
CT.accountNum, ct.availableCredit, ct.billingAddress, ct.clientName, ct.clientTransactionId, ct.clientType,
ct.outstandingBalance, ct.shippingAddress, ct.tableAmount, ct.terms, ct.loyaltyEarned,
ut.userTransactionId, ut.clerkName, ut.username, UT.clerkId, UT.userId, UT.DelClerkName, UT.DelClerkId,
productTransactionId, productId ,barcode ,referenceNum ,description ,quantityTendered , 
quantityBefore , unitPrice , systemPrice , lineDiscount ,percDiscount , discount , taxable ,gct , sellingPrice , sellingTax , sellingPriceTax , sellingUnit ,department ,
category ,model ,size ,location ,buyDown ,buyDownPrice  ,buyDownBefore  ,buyDownAfter  ,authQuantity  ,qtyAuthorized ,qtyAuthBy ,qtyAuthDate ,authDiscount  ,
discAuthorized ,supplierName ,productCostPrice , wholesale ,whLevelUsed ,whLevelQty  ,whLevelPrice  ,allowDiscount  ,	
saleOut ,saleOutStartDate ,saleOutEndDate ,saleOutPrice  ,sentToKitchen  ,amountSentToKitchen ,lineNote  ,hasCharge  ,saleIndex ,Kitchen,
sellingPriceFX , sellingTaxFX , sellingPriceTaxFX, isReturn, pst.deliveryAmount, pst.deliveryStatus prodDeliverStatus, pst.totalDelivered, pst.deliveryAmountLeft
FROM [TRANSACTION] TLV 
LEFT OUTER JOIN  CLIENTTRANSACTION CT ON TLV.TRANSACTIONID = CT.TRANSACTIONID, Company C,
USERTRANSACTION UT, PRODUCTSALETRANSACTION PST
WHERE TLV.TRANSACTIONID = UT.TRANSACTIONID
AND TLV.TRANSACTIONID = PST.TRANSACTIONID
and c.CompanyId = tlv.branchId' EXEC(@SQL)");

        }

        /// <summary>
        /// Down makes no changes, so reverting this migration leaves both views as Up left them.
        /// </summary>
        public override void Down()
        {
        }
    }
}
