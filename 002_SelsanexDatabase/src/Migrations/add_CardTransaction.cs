namespace Selsanex.Database.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class add_CardTransaction : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_CardTransaction));
        
        string IMigrationMetadata.Id
        {
            get { return "202403140419294_add_CardTransaction"; }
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
            CreateTable(
                "dbo.CardTransaction",
                c => new
                    {
                        TransactionID = c.Int(nullable: false, identity: true),
                        TransactionDate = c.String(),
                        Timestamp = c.String(),
                        TransactionType = c.String(),
                        MobileNumber = c.String(),
                        ProcessorID = c.String(),
                        Amount = c.String(),
                        Vendor = c.String(),
                        BusinessID = c.String(),
                        CashierID = c.String(),
                        TransactionStatus = c.Int(nullable: false),
                        Message = c.String(),
                        TranID = c.String(),
                        ResultCode = c.String(),
                        ResultMessage = c.String(),
                        Reference = c.String(),
                    })
                .PrimaryKey(t => t.TransactionID);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.CardTransaction");
        }
    }
}
