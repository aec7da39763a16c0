namespace Selsanex.Database.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class rf_expenseview : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(rf_expenseview));
        
        string IMigrationMetadata.Id
        {
            get { return "202311050114483_rf_expenseview"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            string SQL = "DECLARE @SQL NVARCHAR(MAX)IF EXISTS (SELECT * FROM SYSOBJECTS WHERE ID = OBJECT_ID('ExpenseView')) DROP VIEW ExpenseView\r\nSET @SQL = '\r\nCREATE VIEW ExpenseView as\r\nselect e.id, e.vendorId, e.referenceNumber, e.dateAdded, e.dateReceived, e.dateDue, e.paymentStatus, e.amount expenseAmount, e.balance, \r\ne.billTerms, e.vendor, e.vendorAddress, e.note expenseNote, et.id expenseItemId, et.expAccount,et.Tax, et.amount, et.note,\r\nch.Category,ch.AccountType, ch.Chart,\r\ndatename(hour, dateReceived)tranHour,datename(weekday, dateReceived) tranDayOfWeek, datediff(week, dateadd(week, datediff(week, 0, dateadd(month, datediff(month, 0, dateReceived), 0)), 0), dateReceived - 1) + 1 tranWeekOfMonth, \r\nday(dateReceived) tranDay, datename(month,dateReceived) tranMonth, datepart(week, dateReceived)tranWeekOfYear, DATEPART(quarter, dateReceived) tranQuarter,datename(dayofyear, dateReceived)tranDayOfYear, year(dateReceived) tranYear\r\n from Expense e, ExpenseItems et, (select ac.Id CategoryId, Category, TypeId, Type AccountType, ChartId, Description Chart from AccountCategory ac, AccountType at, AccountChart ch\r\nwhere ac.TypeId = at.Id\r\nand at.ChartId = ch.Id) ch\r\nwhere e.id = et.expenseId\r\nand et.accountId = ch.CategoryId' EXEC(@SQL)";
            Sql(SQL);
        }
        
        public override void Down()
        {
        }
    }
}
