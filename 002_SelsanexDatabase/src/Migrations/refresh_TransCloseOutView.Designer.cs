namespace Selsanex.Database.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class refresh_TransCloseOutView : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(refresh_TransCloseOutView));
        
        string IMigrationMetadata.Id {
            get { return "202310311907371_refresh_TransCloseOutView"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
