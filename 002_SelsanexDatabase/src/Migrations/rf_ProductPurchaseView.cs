/*
 * Recreates ProductPurchaseView with one row for each purchase order line that matches its
 * supplier order, product, category and department. Lines that miss any of these matches are left
 * out, because all the joins are inner joins in the WHERE clause.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class rf_ProductPurchaseView : DbMigration
    {
        /// <summary>
        /// When orderDate is null or empty, poDateNow is used in its place. ItemStatus is
        /// 'Received' when the received quantity equals a positive ordered quantity, so 10 received
        /// of 10 ordered is 'Received'. It is 'Partially Received' when some units have arrived,
        /// such as 4 of 10. In every other case it is 'Pending'. ExpenseAccount comes from the
        /// category and falls back to the department. The date breakdown columns use poDateNow.
        /// </summary>
        public override void Up()
        {
            //ProductPurchaseView
            string q = @"DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ProductPurchaseView')) DROP VIEW ProductPurchaseView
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
and pop.productId = p.productId and p.categoryId = c.categoryId and d.departmentId = c.departmentId' EXEC(@SQL)";
            Sql(q);
        }
        
        /// <summary>
        /// Down makes no changes, so the view stays in place on rollback.
        /// </summary>
        public override void Down()
        {
        }
    }
}
