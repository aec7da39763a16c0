/* Views and procedures the code reads. EF first makes a table for every ...View entity, so each
   table is dropped before its view is made. The database initializer runs each batch on its own.
   The views of the migrations keep their SQL as written there. */

IF OBJECT_ID('ProductSaleView', 'U') IS NOT NULL DROP TABLE ProductSaleView
GO
CREATE VIEW ProductSaleView
AS
SELECT t.transactionType, t.transactionStatus, t.transactionDate, t.orderDate, t.branchId,
ut.username, ut.clerkName, ut.DelClerkName, ut.clerkUnit, ut.cashierUnit, ut.userId, ut.clerkId, ut.DelClerkId,
ct.clientName, ct.tableAmount, ct.clientType, ct.clientCategory,
pst.*, p.SerialNo, p.DeliveryItem, pst.productCostPrice * pst.quantityTendered costOfGoods,
pst.sellingPrice - pst.productCostPrice * pst.quantityTendered CostProfit,
datename(hour, orderdate) tranHour, datename(weekday, orderdate) tranDayOfWeek,
datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, orderDate), 0)), 0), orderDate - 1) + 1 tranWeekOfMonth,
day(orderdate) tranDay, datename(month, orderdate) tranMonth, datepart(week, orderdate) tranWeekOfYear,
DATEPART(quarter, orderdate) tranQuarter, datename(dayofyear, orderdate) tranDayOfYear, year(orderdate) tranYear
FROM ProductSaleTransaction pst
INNER JOIN [Transaction] t ON pst.transactionId = t.transactionId
INNER JOIN UserTransaction ut ON t.transactionId = ut.transactionId
LEFT OUTER JOIN ClientTransaction ct ON t.transactionId = ct.transactionId
LEFT OUTER JOIN Product p ON pst.productId = p.productId
WHERE t.Deleted IS NULL OR t.Deleted <> 'Yes'
GO

IF OBJECT_ID('TransactionLogView', 'U') IS NOT NULL DROP TABLE TransactionLogView
GO
CREATE VIEW TransactionLogView
AS
SELECT t.transactionId, t.Committed, t.branchId, t.cancelled, t.cancelledBy, ut.clerkId, ct.clientId, ct.clientName,
t.invoiceId, t.orderDate, t.sessionId, ct.transactionBalance, t.transactionDate, t.transactionStatus, t.transactionType,
ut.userId, ut.username
FROM [Transaction] t
LEFT OUTER JOIN UserTransaction ut ON t.transactionId = ut.transactionId
LEFT OUTER JOIN ClientTransaction ct ON t.transactionId = ct.transactionId
GO

IF OBJECT_ID('PurchaseOrderView', 'U') IS NOT NULL DROP TABLE PurchaseOrderView
GO
CREATE VIEW PurchaseOrderView
AS
SELECT spo.purchaseOrderId, spo.Deleted, spo.poDateNow, spo.supplierId, spo.supplierName, spo.poNumber, spo.status,
spo.orderDate, spo.subTotal, spo.gct, spo.total, spo.balance, spo.paymentStatus
FROM SupplierPurchaseOrder spo
GO

IF OBJECT_ID('systemLogView', 'U') IS NOT NULL DROP TABLE systemLogView
GO
CREATE VIEW systemLogView
AS
SELECT sl.*, CONVERT(int, CONVERT(varchar(8), sl.dateLogged, 112)) datecode
FROM systemLog sl
GO

IF OBJECT_ID('InventoryView', 'U') IS NOT NULL DROP TABLE InventoryView
GO
CREATE VIEW InventoryView
AS
SELECT p.productId, p.barcode, p.referenceCode, p.description, p.mainUnit, p.sellingPrice, s.supplierName, p.costPrice,
p.markup, p.ShelfNumber1, p.ShelfNumber2, p.ShelfNumber3, p.damageQuantity, p.damageQuantity * p.costPrice damagedCostValue,
p.orderQuantity, p.orderQuantity * p.costPrice OrderedCostValue, p.lastRecieved, p.lastOrdered, p.MinQuantity, p.MaxQuantity,
c.category, d.department, p.quantity Quantity, CAST(NULL AS nvarchar(128)) LocationName,
p.quantity * p.sellingPrice LocationSellingValue, p.quantity * p.costPrice LocationCostValue
FROM Product p
LEFT OUTER JOIN Category c ON p.categoryId = c.categoryId
LEFT OUTER JOIN Department d ON c.departmentId = d.departmentId
LEFT OUTER JOIN Supplier s ON p.supplierId = s.supplierId
GO

IF OBJECT_ID('ProductExport', 'U') IS NOT NULL DROP TABLE ProductExport
GO
CREATE VIEW ProductExport
AS
SELECT p.productId, d.department, c.category, p.barcode, p.referenceCode, p.description, p.mainUnit Unit,
p.caseQuantity UnitAmount, p.quantity Quantity, p.sellingPrice, s.supplierName, p.costPrice cost, p.markup, p.markupType,
p.quantity * p.costPrice TotalCost,
p.lvl1Quantity, p.lvl1DiscType, p.lvl1Disc, p.lvl1Price, p.lvl2Quantity, p.lvl2DiscType, p.lvl2Disc, p.lvl2Price,
p.lvl3Quantity, p.lvl3DiscType, p.lvl3Disc, p.lvl3Price, p.lvl4Quantity, p.lvl4DiscType, p.lvl4Disc, p.lvl4Price,
p.lvl5Quantity, p.lvl5DiscType, p.lvl5Disc, p.lvl5Price, p.lvl6Quantity, p.lvl6DiscType, p.lvl6Disc, p.lvl6Price
FROM Product p
LEFT OUTER JOIN Category c ON p.categoryId = c.categoryId
LEFT OUTER JOIN Department d ON c.departmentId = d.departmentId
LEFT OUTER JOIN Supplier s ON p.supplierId = s.supplierId
GO

IF OBJECT_ID('PayrollDeductionsView', 'U') IS NOT NULL DROP TABLE PayrollDeductionsView
GO
CREATE VIEW PayrollDeductionsView
AS
SELECT ud.userDeductionId Id, CONVERT(int, up.balance) balance, u.companyId, ud.periodEnd, ud.periodStart,
ud.userId, ud.PayrollId, ud.deductionDesc, ud.dedType, ud.amount
FROM userDeduction ud
INNER JOIN [user] u ON ud.userId = u.userId
LEFT OUTER JOIN userPayment up ON ud.SalaryDeductionId = up.paymentId
GO

IF OBJECT_ID('UserStockCountView', 'U') IS NOT NULL DROP TABLE UserStockCountView
GO
CREATE VIEW UserStockCountView
AS
SELECT usc.userStockCountId, sc.stockCountId, sc.productId, sc.productBarcode, sc.description, p.referenceCode itemId,
p.costPrice, sc.LocationName, sc.totalQuantity, sc.totalUserCount, usc.stockCountName, usc.countStatus,
usc.username counter, usc.dateAssigned, usc.dateCompleted, usc.assignedBy
FROM UserStockCount usc
INNER JOIN StockCount sc ON usc.userStockCountId = sc.userStockCountId
LEFT OUTER JOIN Product p ON sc.productId = p.productId
GO

IF OBJECT_ID('SalaryDeductionsView', 'U') IS NOT NULL DROP TABLE SalaryDeductionsView
GO
CREATE VIEW SalaryDeductionsView
AS
SELECT cd.Id, cd.AccountNumber, cd.AccountName AccountType, cd.BankCode, cd.BranchCode, cd.Institution,
sum(ud.amount) amount, ud.periodEnd, ud.periodStart
FROM userDeduction ud
INNER JOIN userPayment up ON ud.SalaryDeductionId = up.paymentId
INNER JOIN CompanyDeduction cd ON up.companyDeductionId = cd.Id
GROUP BY cd.Id, cd.AccountNumber, cd.AccountName, cd.BankCode, cd.BranchCode, cd.Institution, ud.periodEnd, ud.periodStart
GO

IF OBJECT_ID('ReceivablesAgingView', 'U') IS NOT NULL DROP TABLE ReceivablesAgingView
GO
CREATE VIEW ReceivablesAgingView
AS
SELECT r.*, CASE WHEN DaysPast <= 30 THEN '0-30 Days' WHEN DaysPast <= 60 THEN '31-60 Days'
WHEN DaysPast <= 90 THEN '61-90 Days' ELSE '90+ Days' END ageBucket
FROM (
SELECT t.transactionId, t.invoiceId, t.transactionType, t.transactionStatus, ct.paymentStatus, t.grandTotal,
ct.transactionBalance, cl.firstname + ' ' + cl.lastname customerName, cl.clientType, cl.clientcategory,
DATEDIFF(day, coalesce(t.dueDate, t.transactionDate), GETDATE()) DaysPast, t.transactionDate,
coalesce(t.dueDate, t.transactionDate) DueDateCalc
FROM [Transaction] t
INNER JOIN ClientTransaction ct ON t.transactionId = ct.transactionId
INNER JOIN Client cl ON ct.clientId = cl.clientId
WHERE ct.transactionBalance > 0
) r
GO

IF OBJECT_ID('PayablesAgingView', 'U') IS NOT NULL DROP TABLE PayablesAgingView
GO
CREATE VIEW PayablesAgingView
AS
SELECT p.*, CASE WHEN DaysPast <= 30 THEN '0-30 Days' WHEN DaysPast <= 60 THEN '31-60 Days'
WHEN DaysPast <= 90 THEN '61-90 Days' ELSE '90+ Days' END ageBucket
FROM (
SELECT e.id Id, e.vendorId, e.vendor, e.referenceNumber, e.dateReceived, e.dateDue, e.balance amount,
DATEDIFF(day, coalesce(e.dateDue, e.dateReceived), GETDATE()) DaysPast
FROM Expense e
WHERE e.balance > 0
) p
GO

IF OBJECT_ID('UserTransferView', 'U') IS NOT NULL DROP TABLE UserTransferView
GO
CREATE VIEW UserTransferView
AS
SELECT u.userid, u.username, u.firstname, u.lastname, upt.transferId, upt.dateTransferred, upt.transferStatus,
pt.amountInFrom, pt.barcode, pt.description, pt.productId, pt.productTrasferId, pt.quantityTransferred,
pt.trasferredFrom, pt.trasferredTo, upt.transferredBy, pt.Shrinkage, upt.TransferType
FROM UserProductTransfer upt
INNER JOIN ProductTransfer pt ON upt.transferId = pt.transferId
INNER JOIN [user] u ON upt.userId = u.userId
GO

IF OBJECT_ID('TransferView', 'U') IS NOT NULL DROP TABLE TransferView
GO
CREATE VIEW TransferView
AS
SELECT upt.transferId, upt.userId, upt.dateTransferred, upt.transferStatus, upt.transferredBy, upt.Deleted, upt.TransferType,
upt.TransferNote, upt.createdByUser, upt.createdbyUserId, u.username createdBy
FROM UserProductTransfer upt
LEFT OUTER JOIN [user] u ON upt.createdbyUserId = u.userId
GO

IF OBJECT_ID('TransactionPaymentView', 'U') IS NOT NULL DROP TABLE TransactionPaymentView
GO
CREATE VIEW TransactionPaymentView
AS
SELECT t.*, ct.clientTransactionId, ct.clientName, ct.outstandingBalance, cl.outstandingAmt, ct.availableCredit,
ct.billingAddress, ct.shippingAddress, ct.accountNum, ct.clientType, ct.tableAmount,
ut.clerkName, ut.username, ut.userTransactionId, ut.clerkId, ut.userId
FROM [Transaction] t
INNER JOIN UserTransaction ut ON t.transactionId = ut.transactionId
LEFT OUTER JOIN ClientTransaction ct ON t.transactionId = ct.transactionId
LEFT OUTER JOIN Client cl ON ct.clientId = cl.clientId
GO

IF OBJECT_ID('TransactionPayDropView', 'U') IS NOT NULL DROP TABLE TransactionPayDropView
GO
CREATE VIEW TransactionPayDropView
AS
SELECT c.*, t.*
FROM [Transaction] t
INNER JOIN Company c ON t.branchId = c.CompanyId
WHERE t.transactionType IN ('Pay Out', 'Drop')
GO

IF OBJECT_ID('PurchaseOrderNoteView', 'U') IS NOT NULL DROP TABLE PurchaseOrderNoteView
GO
CREATE VIEW PurchaseOrderNoteView
AS
SELECT pon.purchaseOrderNoteId, pon.noteType, pon.purchaseOrderId, pon.supplierId
FROM PurchaseOrderNote pon
GO

IF OBJECT_ID('ProductTransactionView', 'U') IS NOT NULL DROP TABLE ProductTransactionView
GO
CREATE VIEW ProductTransactionView
AS
SELECT pst.*, p.SerialNo, p.DeliveryItem, p.isKitchen, ct.clientName, ut.username, ut.clerkName, ut.clerkId, ut.userId
FROM ProductSaleTransaction pst
INNER JOIN UserTransaction ut ON pst.transactionId = ut.transactionId
LEFT OUTER JOIN ClientTransaction ct ON pst.transactionId = ct.transactionId
LEFT OUTER JOIN Product p ON pst.productId = p.productId
GO

IF OBJECT_ID('ClientHistoryView', 'U') IS NOT NULL DROP TABLE ClientHistoryView
GO
CREATE VIEW ClientHistoryView
AS
SELECT cl.accountnum, cl.firstname, cl.lastname, cl.company, cl.clientCategory, ch.creditHistoryId, ch.clientId,
CONVERT(nvarchar(30), ch.adjustedDate, 120) adjustedDate, ch.description, ch.ajustedBy, ch.adjustedAmount, ch.availableCredit,
ch.TransactionId, t.orderDate, t.transactionType, t.transactionStatus, t.grandTotal, t.PaymentType, t.chargeAmount,
t.cashTenderred cash, t.creditDebitTenderred card, t.change
FROM CreditHistory ch
INNER JOIN Client cl ON ch.clientId = cl.clientId
LEFT OUTER JOIN [Transaction] t ON ch.TransactionId = t.transactionId
GO

IF OBJECT_ID('ReportingPeriodsView', 'U') IS NOT NULL DROP TABLE ReportingPeriodsView
GO
CREATE VIEW ReportingPeriodsView
AS
SELECT year(m) Report_Year, month(m) Report_MonthNumber, CONVERT(nvarchar, year(m)) + '_' + CONVERT(nvarchar, month(m)) Report_Month,
DATEPART(quarter, m) Report_Quarter, datename(month, m) Report_MonthName, 'Q' + datename(quarter, m) Report_QuarterName,
m Month_Start, dateadd(day, -1, dateadd(month, 1, m)) Month_End,
dateadd(quarter, datediff(quarter, 0, m), 0) Quarter_Start, dateadd(day, -1, dateadd(quarter, datediff(quarter, 0, m) + 1, 0)) Quarter_End,
dateadd(year, datediff(year, 0, m), 0) Year_Start, dateadd(day, -1, dateadd(year, datediff(year, 0, m) + 1, 0)) Year_End
FROM (SELECT DISTINCT dateadd(month, datediff(month, 0, transactionDate), 0) m FROM [Transaction] WHERE transactionDate IS NOT NULL) periods
GO

IF OBJECT_ID('DamagedProductView', 'U') IS NOT NULL DROP TABLE DamagedProductView
GO
CREATE VIEW DamagedProductView
AS
SELECT dp.damageId, dp.productId, dp.userId, dp.reportedBy, dp.dateReported, dp.dateCode, dp.timeCode, CONVERT(int, dp.amount) amount,
dp.EntryType, dp.EntryLocation, dp.ItemDescription, u.username createdBy
FROM DamagedProduct dp
LEFT OUTER JOIN [user] u ON dp.userId = u.userId
GO

IF OBJECT_ID('UserPayrollView', 'U') IS NOT NULL DROP TABLE UserPayrollView
GO
CREATE VIEW [dbo].[UserPayrollView] AS 
SELECT U.userId, username, firstname, lastname, trn,pd.Department,trnActual, nisNumber,EmailAddress,ud.DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, up.TaskDepartment, up.TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime, 
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U,UserDepartment UD, PayrollDepartment pd, userPayroll UP WHERE U.USERID = UP.USERID
and ud.userid = u.userId and ud.DepartmentId = pd.payrollid
and up.TaskDepartmentId is null
union all /*Task Department*/
SELECT U.userId, username, firstname, lastname, trn,pd2.Department,trnActual, nisNumber,EmailAddress,ud.DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.TaskWorked * pd.overtimerate overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, up.TaskDepartment, up.TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime,
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd2.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U , PayrollDepartment pd, userPayroll UP ,UserDepartment UD, PayrollDepartment pd2
WHERE U.USERID = UP.USERID
and up.userid = u.userId and up.TaskDepartmentId = pd.payrollid
and up.TaskDepartmentId is not null
and ud.UserId= u.userId
and ud.DepartmentId = pd2.payrollid
GO

IF OBJECT_ID('UserPayrollTaskView', 'U') IS NOT NULL DROP TABLE UserPayrollTaskView
GO
CREATE VIEW [dbo].[UserPayrollTaskView] AS 
SELECT U.userId, username, firstname, lastname, trn,pd.Department,trnActual, nisNumber,EmailAddress,upt.TaskDepartmentId DepartmentId, pd.ThresholdId,
up.userpayrollid,UP.dateid, up.clockintime, up.clockouttime, up.hoursworked, up.overtimeworked,up.totalworked, up.paymentamount, up.overtimeAmount,
up.bonusAmount, up.totalAmount, up.approved, up.modified, up.modifiedBy, UPT.TaskDepartment, upT.TaskAmount TaskWorked, pd.hourlyrate rate,pd.overtimerate, OrigClockInTime, OrigClockOutTime, 
coalesce(HoursAdjusted,0) HoursAdjusted, coalesce(LunchHourAdjusted,0)LunchHourAdjusted, TotalHours, pd.CompanyId, up.DepartmentCode, up.TaskCode
FROM [user]U, PayrollDepartment pd, userPayroll UP, UserPayrollTask UPT 
WHERE U.USERID = UP.USERID
and UP.userpayrollid = UPT.UserPayrollId
and pd.payrollid = upt.TaskDepartmentId
GO

IF OBJECT_ID('DepartmentTaskAttendanceView', 'U') IS NOT NULL DROP TABLE DepartmentTaskAttendanceView
GO
CREATE VIEW [dbo].[DepartmentTaskAttendanceView]
as
select [userpayrollid], cp.DepartmentCode, cp.Department, cp.hourlyrate DepartmentRate,lp.DepartmentCode LocationCode, lp.Department LocationDescription,lp.hourlyrate LocationRate,
tp.DepartmentCode TaskCode, tp.Department Task, tp.hourlyrate TaskRate
,[userid],[dateid],[clockintime],[clockouttime],[hoursworked],[overtimeworked],[totalworked],[paymentamount]
,[overtimeAmount]      ,[bonusAmount],[totalAmount],[approved],[modified],[modifiedBy],[OrigClockInTime]
,[OrigClockOutTime],[HoursAdjusted],[LunchHourAdjusted],[TotalHours],
coalesce(TotalHours*cp.hourlyrate + TotalHours * lp.hourlyrate,0) GrossPayout,
coalesce(TotalHours*tp.hourlyrate,0) TaskGrossPayout
from userPayroll up 
left outer join PayrollDepartment lp on up.DepartmentCode = lp.DepartmentCode
left outer join TaskType tt on lp.TaskTypeId = tt.Id
left outer join PayrollDepartment cp on substring(lp.DepartmentCode,1,nullif(CHARINDEX('-',lp.departmentcode),0)-1) = cp.DepartmentCode
and cp.IsTaskDepartment is null
left outer join PayrollDepartment tp on up.TaskCode = tp.DepartmentCode
GO

IF OBJECT_ID('PayAdviceView', 'U') IS NOT NULL DROP TABLE PayAdviceView
GO
CREATE VIEW [dbo].[PayAdviceView] 
as
select U.id payrollId,up.id paymentId,c.companyId, CompanyName, u.userid, username, firstname +' '+lastname [name], trnActual, nisNumber, 
totalAdjustment,grossPay,gyt.amountYTD grossYTD,netPay, 
generatedDate, dateStart, dateEnd,up.periodStart, up.periodEnd, up.Description, up.Amount
, ytd.payrollYear,ytd.[description] dedDescription, ytd.amount dedAmount, ytd.amountYTD
from Company c, USERPAYROLLSUMMARY u, userPayrollPayment up, companypayroll cp,
(
select
yt.payrollid, yt.userid, payrollyear,
case when upper(description) like '%PENSION%' THEN 'Pension' else description end [description],ud.amount,  amountYTD from  userPayrollYTD yt, userDeduction ud
where ud.PayrollId = yt.PayrollId
and ud.deductionDesc = yt.description
and ud.userid = yt.userID
and ud.dedType = 'Deduction'
and ud.deductionDesc != ''
and yt.amountYTD > 0 
) ytd, (select * from userPayrollYTD where [description] = 'Gross') gyt
where u.id = ytd.PayrollId
and up.PayrollId = u.id
and u.id = gyt.PayrollId
and u.companypayrollid = cp.id
and cp.companyid = c.companyid
GO

IF OBJECT_ID('userPayAdviceView', 'U') IS NOT NULL DROP TABLE userPayAdviceView
GO
CREATE VIEW [dbo].[userPayAdviceView] as 
SELECT  UP.*, UD.deductionDesc, UD.amount, UPY.payrollYear, UPY.description, UPY.amountYTD, 
c.companyId, C.CompanyName, CompanyStreet1, CompanyStreet2, CompanyPhone, CompanyEmail
FROM USERPAYROLLSUMMARY UP LEFT OUTER JOIN  USERDEDUCTION UD ON UP.id = UD.PayrollId LEFT OUTER JOIN  
userPayrollYTD upy  ON UP.id = UPY.PayrollId, COMPANY C, companyPayroll cp
where c.CompanyId = cp.CompanyId
and cp.ID = up.companyPayrollId
GO

IF OBJECT_ID('PayrollReportView', 'U') IS NOT NULL DROP TABLE PayrollReportView
GO
CREATE VIEW PayrollReportView as
select coalesce(ud.userdeductionid,-1) userdeductionid, pr.*, pv1.GrossIncTax, pv1.GrossExTax,coalesce(deductionid,-1) deductionid,amount,deductionDesc, 
 coalesce(periodStart, payrollStart) periodStart,coalesce(periodEnd, payrollEnd) periodEnd 
from (
select ps.id, ps.userid, ps.username, ps.firstname, ps.lastname, ps.trn, payrollStart, payrollEnd, totalhours,overtimeworked,paymentamount,
coalesce(bonusamount,0) bonusamount, coalesce(totalamount,0) totalamount, totaladjustment,grosspay,
pd.department, COALESCE(usd.SalaryOption,'Cash') SalaryOption,
sum(grosspay) over (partition by pd.department, payrollend, payrollstart,u.CompanyId order by pd.department) DepartmentGross,
sum(netpay) over (partition by pd.department, payrollend, payrollstart,u.CompanyId order by pd.department) DepartmentNet,
sum(grossPay) over (partition by payrollend,u.CompanyId order by payrollend) periodGross,
sum(netPay) over (partition by payrollend,u.CompanyId order by payrollend) periodNet,
netpay,generateddate, overtimeamount, companypayrollid, dateStart, dateEnd, 
ps.hourlyrate, ps.trnactual, ps.nisnumber,ps.statincome,ps.taxincome, 
 ps.Id PayrollId, u.CompanyId ,DATEPART(YEAR, DATESTART) prYear, datename(month,dateStart) prMonth, datename(quarter, datestart) prQuarter 
from userPayrollSummary ps 
inner join [user] u on ps.userid = u.userId 
inner join userdepartment usd on u.userid = usd.userid 
inner join payrolldepartment pd on usd.departmentId = pd.payrollid
) pr left outer join userDeduction ud on pr.id = ud.PayrollId and dedType != 'Contribution' and ud.amount > 0
inner join (
select * from (
select payrollid, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end TaxExempt, Sum(Amount) Gross from userPayrollPayment
group by payrollid, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end) tx
pivot
(
sum(gross) for TaxExempt in (GrossExTax, GrossIncTax)
) pv) pv1 on pr.id = pv1.PayrollId

GO

IF OBJECT_ID('payrollview', 'U') IS NOT NULL DROP TABLE payrollview
GO
CREATE VIEW payrollview
as
select al.*,u.companyId, case when dedType = 'Contribution' then grossPay + empContribution 
WHEN empContribution IS NULL THEN GROSSPAY else 0 end TotalPayroll,s.Department,s.ExpenseAccountId, s.Category ExpenseAccount, DATEPART(YEAR, DATESTART) prYear, datename(month,dateStart) prMonth,
CASE WHEN dedType = 'Contribution' then PV2.GrossExTax else 0 end GrossExTax, 
CASE WHEN dedType = 'Contribution' then PV2.GrossIncTax else 0 end GrossIncTax
from (
	select distinct ro.*, coalesce(dedType,'Deduction') dedType,[ED. Tax],[HEART],[Income Tax],[NHT],[NIS],[Pension], 
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then grossPay else 0 end totalGross,
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then netpay else 0 end totalNet, 
	case when dedType = 'Contribution' OR DEDTYPE IS NULL then empContribution else 0 
	end empContribution
	FROM
	(SELECT id, userid, firstname, lastname,nisNumber, trnActual, payrollStart, payrollEnd,
	generatedDate, dateStart, dateEnd, grossPay, netPay
	FROM userPayrollSummary ) ro 
	left outer join 
	(select  distinct payrollid, periodstart, userId, sum(amount) over (partition by userid, periodstart) empContribution 
	from userDeduction where dedType = 'Contribution') mplr 
	on ro.id = mplr.payrollid 
	LEFT OUTER JOIN
	(select distinct UD.PAYROLLID, userId, periodStart, periodEnd, pd.dedType, pd.description deductiondesc, amount
	FROM PAYROLLDEDUCTIONS pd 
	left outer join userDeduction ud on pd.description = ud.deductiondesc and pd.dedType = ud.dedType
	) data PIVOT
	(
	Sum(amount)
	FOR deductionDesc in ([ED. Tax],[HEART],[Income Tax],[NHT],[NIS],[Pension])
	) as pvt ON PVT.PAYROLLID = RO.ID	
)AL,[user] u, 
(select * from payrolldepartment left outer join accountcategory c on ExpenseAccountId = c.Id) s, userdepartment ud,
( 
select * from ( select payrollid, userid, periodStart, periodEnd, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end TaxExempt, Sum(Amount) Gross 
from userPayrollPayment group by payrollid, userid, periodStart, periodEnd, case when coalesce(TaxExempt,0) = 1 then 'GrossExTax' else 'GrossIncTax' end) tx 
pivot ( sum(gross) for TaxExempt in (GrossExTax, GrossIncTax) ) pv
) pv2 
WHERE al.userid = u.userid and u.userid = ud.userid and ud.departmentid = S.PAYROLLID and AL.id = PV2.PayrollId
GO

IF OBJECT_ID('ProductModifierView', 'U') IS NOT NULL DROP TABLE ProductModifierView
GO
CREATE  VIEW ProductModifierView
AS
SELECT PM.productModifierId, pm.productId, pm.modifierId, pm.saleUnitId,P.description, MP.description modifier, PS.saleUnit modifierUnit, PS.UnitPrice modifierPrice 
FROM PRODUCTMODIFIER PM, PRODUCT MP, Product p, ProductSaleUnit PS
WHERE PM.MODIFIERID = MP.productId
and pm.productid = p.productId
AND PM.SALEUNITID = PS.saleUnitId
GO

IF OBJECT_ID('ProductDeliveryView', 'U') IS NOT NULL DROP TABLE ProductDeliveryView
GO
EXEC('CREATE VIEW ProductDeliveryView
as
select d.Id, pd.ProductId,p.barcode, p.description,p.isPackage,coalesce(p.packageId,0) packageId, p.taxable,p.GCT, p.sellingPrice, sum(pd.quantity) Quantity,0 AmountInPackage, AsignedTo, DeliveryStatus
from ProductDelivery pd, Delivery d, Product p
where pd.ProductId = p.productId
and pd.DeliveryId = d.Id
group by pd.ProductId,p.barcode, p.description,p.isPackage,coalesce(p.packageId,0), p.taxable,p.GCT, p.sellingPrice,AsignedTo,DeliveryStatus, d.Id
union all
select d.Id, pp.productId, barcode, description,''No'' isPackage,pp.packageId,''No'',0,0, pd.Quantity * pp.quantity,pp.quantity AmountInPackage, AsignedTo, DeliveryStatus  from
(select pp.productId, pp.barcode, pp.description,pa.packageId, pa.quantity from Product pp, ProductPackage pa where pp.productId = pa.productId)pp, productdelivery pd, Delivery d
where pd.productid = pp.packageId
and pd.DeliveryId = d.Id')
GO

IF OBJECT_ID('ClientTransactionView', 'U') IS NOT NULL DROP TABLE ClientTransactionView
GO
DECLARE @SQL NVARCHAR(MAX)
IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ClientTransactionView')) DROP VIEW ClientTransactionView
SET @SQL ='
CREATE VIEW ClientTransactionView
AS
SELECT cl.ClientId,cl.firstname,cl.lastname,cl.gender,cl.trn,cl.accountnum,cl.company
      ,cl.contact1,cl.contact2,cl.fax,cl.email,cl.gctExempt,cl.active,cl.checksAccepted,cl.dateRegistered
      ,coalesce(cl.terms,0)terms,cl.clientCategory,cl.clientNotes,cl.creditlimit,cl.outstandingAmt,cl.availableCredit
      ,cl.consignmentAmount,cl.imageId,cl.contactName1,cl.contactNumber1,cl.contactName2,cl.contactNumber2
      ,cl.prepaidAmount,cl.clientType,cl.overrideLimit,cl.EnforcePO,cl.isCardEnabled, cl.BroughtForward
, clTr.clientTransactionId, clTr.paymentStatus, clTr.transactionBalance, tr.*, 
datename(hour, orderdate)tranHour,datename(weekday, orderdate) tranDayOfWeek, datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, orderDate), 0)), 0), orderDate - 1) + 1 tranWeekOfMonth, day(orderdate) tranDay, datename(month,orderdate) tranMonth, 
datepart(week, orderdate)tranWeekOfYear, DATEPART(quarter, orderdate) tranQuarter,datename(dayofyear, orderdate)tranDayOfYear, year(orderdate) tranYear FROM client cl inner join 
clienttransaction clTr on cl.ClientId = clTr.clientId inner join
[Transaction] tr on clTr.transactionId = tr.transactionId
where tr.deleted <> ''Yes''' EXEC(@SQL)
GO

IF OBJECT_ID('TransCloseOutView', 'U') IS NOT NULL DROP TABLE TransCloseOutView
GO
IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('TransCloseOutView')) DROP VIEW TransCloseOutView 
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
) onhand' EXEC(@SQL)
GO

IF OBJECT_ID('TransactionView', 'U') IS NOT NULL DROP TABLE TransactionView
GO
IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('TransactionView')) DROP VIEW TransactionView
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
and c.CompanyId = tlv.branchId' EXEC(@SQL)
GO

IF OBJECT_ID('ProductPurchaseView', 'U') IS NOT NULL DROP TABLE ProductPurchaseView
GO
DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ProductPurchaseView')) DROP VIEW ProductPurchaseView
SET @SQL = '
CREATE  VIEW ProductPurchaseView
AS
SELECT spo.poNumber, spo.supplierId, SPO.purchaseOrderDescription, SPO.supplierName, SPO.poDateNow,
case when spo.orderDate is null or spo.orderdate = '''' then spo.podatenow else spo.orderdate end orderDate, spo.actualDeliveryDate,
 spo.lastAccessedDate, SPO.invoiceNumber, SPO.status poStatus,updatedLocation,
CASE WHEN POP.receivedQty = POP.orderQty AND pop.orderQty > 0 THEN ''Received''
WHEN POP.orderQty > POP.receivedQty AND POP.receivedQty > 0 THEN ''Partially Received''
ELSE ''Pending'' end ItemStatus, coalesce(c.ExpenseAccount, d.ExpenseAccount) ExpenseAccount,
datename(hour, poDateNow)tranHour,datename(weekday, poDateNow) tranDayOfWeek, datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, poDateNow), 0)), 0), poDateNow - 1) + 1 tranWeekOfMonth, day(poDateNow) tranDay, datename(month,poDateNow) tranMonth, 
datepart(week, poDateNow)tranWeekOfYear, DATEPART(quarter, poDateNow) tranQuarter,datename(dayofyear, poDateNow)tranDayOfYear, year(poDateNow) tranYear,
 POP.*, c.category,c.categoryId, d.department, d.departmentId FROM PurchaseOrderProducts POP, SupplierPurchaseOrder SPO, Product p, Category c, Department d
WHERE SPO.purchaseOrderId = POP.purchaseOrderId
and pop.productId = p.productId and p.categoryId = c.categoryId and d.departmentId = c.departmentId' EXEC(@SQL)
GO

IF OBJECT_ID('ExpenseView', 'U') IS NOT NULL DROP TABLE ExpenseView
GO
DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ExpenseView')) DROP VIEW ExpenseView
SET @SQL = '
CREATE VIEW ExpenseView as
select e.id, e.vendorId, e.referenceNumber, e.dateAdded, e.dateReceived, e.dateDue, e.paymentStatus, e.amount expenseAmount, e.balance, 
e.billTerms, e.vendor, e.vendorAddress, e.note expenseNote, et.id expenseItemId, et.expAccount,et.Tax, et.amount, et.note,
ch.Category,ch.AccountType, ch.Chart,
datename(hour, dateReceived)tranHour,datename(weekday, dateReceived) tranDayOfWeek, datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, dateReceived), 0)), 0), dateReceived - 1) + 1 tranWeekOfMonth, 
day(dateReceived) tranDay, datename(month,dateReceived) tranMonth, datepart(week, dateReceived)tranWeekOfYear, DATEPART(quarter, dateReceived) tranQuarter,datename(dayofyear, dateReceived)tranDayOfYear, year(dateReceived) tranYear
 from Expense e, ExpenseItems et, (select ac.Id CategoryId, Category, TypeId, Type AccountType, ChartId, Description Chart from AccountCategory ac, AccountType at, AccountChart ch
where ac.TypeId = at.Id
and at.ChartId = ch.Id) ch
where e.id = et.expenseId
and et.accountId = ch.CategoryId' EXEC(@SQL)
GO

IF OBJECT_ID('SalesTaxView', 'U') IS NOT NULL DROP TABLE SalesTaxView
GO
CREATE VIEW SalesTaxView
as
select MONTH(SALES.TRANMONTH+ '1 '+CONVERT(NVARCHAR,SALES.TRANYEAR)) Month, sales.*, Purchases, PurchaseTax  from (
select TranYear, TranMonth, gct TaxRate, sum(sellingprice) Sales, sum(sellingtax) SalesTax from productsaleview
where case when transactiontype = 'Charged Bill' or transactiontype = 'Bill' then 'Invoice' else 'Quote' end = 'Invoice'
group by tranyear, tranMonth, gct
) sales,
(select 
tranyear, tranMonth, gct TaxRate, sum(subtotal) Purchases, sum(totaltax) PurchaseTax
 from productpurchaseview
 where postatus != 'Pending'
 group by tranyear, tranMonth, gct) purchases
 where sales.tranyear = purchases.tranyear
 and sales.tranmonth = purchases.tranmonth
 and sales.TaxRate = purchases.TaxRate
GO

IF OBJECT_ID('ProfitLossView', 'U') IS NOT NULL DROP TABLE ProfitLossView
GO
DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ProfitLossView')) DROP VIEW ProfitLossView
SET @SQL = '
CREATE VIEW ProfitLossView
AS
SELECT ROW_NUMBER() over(order by (SELECT NULL)) rowKey, * from (
SELECT 1 ID,''Income'' pnlGroup, ''Income'' pnlType, tranyear, tranQuarter, tranMonth,month(transactiondate)monthCode, transactiontype, sum(total) total FROM TransCloseOutView
WHERE  cancelled != ''Yes''
and transactiontype not in (''Quote'',''Account Payment'',''Credit Note'')
group by tranyear, tranQuarter, tranMonth, transactiontype, month(transactiondate)
union all
select 3,Chart, ''Operating Expense'' pnlType, tranYear, tranQuarter,tranMonth,  month(dateReceived), expAccount, sum(expenseamount)*-1 from ExpenseView
where Chart = ''Expenses'' and accounttype != ''Cost of Goods Sold''
group by tranYear, tranQuarter, month(dateReceived), expAccount,tranMonth, Chart
union all
SELECT 3,''Expenses'' pnlGroup, ''Operating Expense'' pnlType, prYear, datepart(QUARTER, dateStart), prMonth, month(dateStart), ''Payroll'', sum(totalGross)*-1 FROM payrollview
group by prYear, datepart(QUARTER, dateStart), prMonth, month(dateStart)
union all
select 2,''Expenses'' pnlGroup, ''Cost of Goods Sold'', tranYear, tranQuarter, tranMonth, month(poDateNow), coalesce(ExpenseAccount,''Purchases''), sum(GrandTotal)*-1 from ProductPurchaseView
group by tranYear, tranQuarter, tranMonth, month(poDateNow),coalesce(ExpenseAccount,''Purchases'')
union all 
select 2,Chart, Accounttype, tranYear, tranQuarter,tranMonth,  month(dateReceived), expAccount, sum(expenseamount)*-1 from ExpenseView
where Chart = ''Expenses'' and accounttype = ''Cost of Goods Sold''
group by tranYear, tranQuarter, month(dateReceived), expAccount,tranMonth, Chart, Accounttype
) pnl' EXEC(@SQL)
GO

/* logic.generateCommission: one SaleRepCommission row for each sales rep with sales in the period, replacing the
   period's earlier rows. A sale's rep is its clerk (the till makes the cashier the clerk when no clerk took the
   sale); the rep's type is the rep's first role, and the commission is the latest commissionRate of that type,
   as a percentage of the rep's subtotal. */
CREATE PROCEDURE generateCommission @start date, @end date
AS
BEGIN
DELETE FROM SaleRepCommission WHERE startDate = @start AND endDate = @end
INSERT INTO SaleRepCommission (generatedDate, [Year], Quarter, [Month], startDate, endDate, userId, repType, repUsername,
subtotal, totalTax, grandTotal, commission)
SELECT GETDATE(), YEAR(@end), DATEPART(quarter, @end), DATENAME(month, @end), @start, @end, s.userId, s.repType, s.username,
s.subtotal, s.totalTax, s.grandTotal,
ISNULL(s.subtotal * (SELECT TOP 1 cr.rate FROM commissionRate cr WHERE cr.repType = s.repType ORDER BY cr.dateChanged DESC) / 100, 0)
FROM (SELECT ut.clerkId userId, MAX(ut.clerkName) username,
(SELECT TOP 1 ur.role FROM UserRole ur WHERE ur.userId = ut.clerkId AND (ur.Deleted IS NULL OR ur.Deleted <> 'Yes') ORDER BY ur.userroleid) repType,
SUM(t.subTotal) subtotal, SUM(t.totalTax) totalTax, SUM(t.grandTotal) grandTotal
FROM [Transaction] t
INNER JOIN UserTransaction ut ON t.transactionId = ut.transactionId
WHERE t.transactionStatus IN ('Charged', 'Paid', 'Refund') AND t.transactionDate BETWEEN @start AND @end AND ut.clerkId IS NOT NULL
GROUP BY ut.clerkId) s
END
GO
