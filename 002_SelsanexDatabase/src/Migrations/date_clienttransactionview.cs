namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed class date_clienttransactionview : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(date_clienttransactionview));
        
        string IMigrationMetadata.Id
        {
            get { return "202310181545071_date_clienttransactionview"; }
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
            string sql = @"DECLARE @SQL NVARCHAR(MAX)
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
where tr.deleted <> ''Yes''' EXEC(@SQL)";

            Sql(sql);
        }
        
        public override void Down()
        {
        }
    }
}
