namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class add_SalesTaxView : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_SalesTaxView));
        
        string IMigrationMetadata.Id
        {
            get { return "202402191641018_add_SalesTaxView"; }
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
            Sql(@"CREATE VIEW SalesTaxView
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
 and sales.TaxRate = purchases.TaxRate");
        }
        
        public override void Down()
        {
            Sql("Drop View SalesTaxView");
        }
    }
}
