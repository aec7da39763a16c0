namespace Selsanex.Database.Migrations.License
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class rf_license : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(rf_license));
        
        string IMigrationMetadata.Id
        {
            get { return "202401280744342_rf_license"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
