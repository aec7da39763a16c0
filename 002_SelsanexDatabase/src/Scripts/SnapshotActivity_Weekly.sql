/* Stock activity per item and weekly period between inventory snapshots; the caller appends its WHERE on the outer columns. */
SELECT * FROM (
SELECT a.Detail, a.DateOf, a.YearOf, a.StartingOn, a.FirstSnapshot, a.LastSnapshot, a.Item, a.StartStock, a.AmountSold, a.Purchased, a.TransferredIn,
coalesce(a.StartStock, 0) - a.AmountSold + a.Purchased + a.TransferredIn EndStock, coalesce(p.quantity, 0) CurrentStock
FROM (
SELECT 'Weekly' Detail, s.DateOf, s.YearOf, s.StartingOn, MIN(s.SnapShotDate) FirstSnapshot, MAX(s.SnapShotDate) LastSnapshot, s.Item, s.ProductId,
(SELECT SUM(f.Quantity) FROM InventorySnapshot f WHERE f.ProductId = s.ProductId AND f.SnapShotDate = MIN(s.SnapShotDate)) StartStock,
coalesce((SELECT SUM(v.quantityTendered) FROM ProductSaleView v WHERE v.productId = s.ProductId AND v.transactionType <> 'Quote'
 AND v.transactionDate >= s.StartingOn AND v.transactionDate < s.EndingOn), 0) AmountSold,
coalesce((SELECT SUM(pp.receivedQty) FROM ProductPurchaseView pp WHERE pp.productId = s.ProductId
 AND pp.actualDeliveryDate >= s.StartingOn AND pp.actualDeliveryDate < s.EndingOn), 0) Purchased,
coalesce((SELECT SUM(tv.quantityTransferred) FROM UserTransferView tv WHERE tv.productId = s.ProductId
 AND tv.dateTransferred >= s.StartingOn AND tv.dateTransferred < s.EndingOn), 0) TransferredIn
FROM (SELECT i.SnapShotDate, i.ProductId, coalesce(i.Description, '') Item, DATEPART(week, i.SnapShotDate) DateOf, YEAR(i.SnapShotDate) YearOf,
 DATEADD(day, 1 - DATEPART(weekday, i.SnapShotDate), CONVERT(date, i.SnapShotDate)) StartingOn, DATEADD(day, 8 - DATEPART(weekday, i.SnapShotDate), CONVERT(date, i.SnapShotDate)) EndingOn FROM InventorySnapshot i) s
GROUP BY s.DateOf, s.YearOf, s.StartingOn, s.EndingOn, s.Item, s.ProductId
) a LEFT OUTER JOIN Product p ON a.ProductId = p.productId
) snapshot
