namespace Selsanex.Database.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class Wallet_Gift_Tenderred : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Wallet_Gift_Tenderred));
        
        string IMigrationMetadata.Id {
            get { return "202310271750202_Wallet_Gift_Tenderred"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
