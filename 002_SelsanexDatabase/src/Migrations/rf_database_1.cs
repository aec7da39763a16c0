namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class rf_database_1 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(rf_database_1));
        
        string IMigrationMetadata.Id
        {
            get { return "202404031518426_rf_database_1"; }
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
            Sql("DROP VIEW [dbo].[ProductDeliveryView]");
            Sql("CREATE VIEW ProductDeliveryView\r\nas\r\nselect d.Id, pd.ProductId,p.barcode, p.description,p.isPackage,coalesce(p.packageId,0) packageId, p.taxable,p.GCT, p.sellingPrice, sum(pd.quantity) Quantity,0 AmountInPackage, AsignedTo, DeliveryStatus\r\nfrom ProductDelivery pd, Delivery d, Product p\r\nwhere pd.ProductId = p.productId\r\nand pd.DeliveryId = d.Id\r\ngroup by pd.ProductId,p.barcode, p.description,p.isPackage,coalesce(p.packageId,0), p.taxable,p.GCT, p.sellingPrice,AsignedTo,DeliveryStatus, d.Id\r\nunion all\r\nselect d.Id, pp.productId, barcode, description,'No' isPackage,pp.packageId,'No',0,0, pd.Quantity * pp.quantity,pp.quantity AmountInPackage, AsignedTo, DeliveryStatus  from\r\n(select pp.productId, pp.barcode, pp.description,pa.packageId, pa.quantity from Product pp, ProductPackage pa where pp.productId = pa.productId)pp, productdelivery pd, Delivery d\r\nwhere pd.productid = pp.packageId\r\nand pd.DeliveryId = d.Id");
        }
    }
}
