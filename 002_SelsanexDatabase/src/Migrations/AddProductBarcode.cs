/*
 * Creates, through raw SQL, a ProductBarcode table whose rows reference products.
 */
namespace Selsanex.Database.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddProductBarcode : DbMigration
    {
        public override void Up()
        {
            Sql("CREATE TABLE ProductBarcode(Id int primary key identity(1,1),ProductId int,Barcode nvarchar(250),BarcodeDescription nvarchar(250))");
            // Must follow the CREATE, since the key needs the table to exist.
            Sql("ALTER TABLE PRODUCTBARCODE ADD CONSTRAINT FK_PRODUCTBARCODE_PRODUCT FOREIGN KEY (PRODUCTID) REFERENCES PRODUCT(PRODUCTID)");
        }
    }
}
