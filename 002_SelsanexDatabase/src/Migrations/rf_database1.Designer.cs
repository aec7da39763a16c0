namespace Selsanex.Database.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class rf_database1 : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(rf_database1));
        
        string IMigrationMetadata.Id {
            get { return "202311142036053_rf_database1"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
