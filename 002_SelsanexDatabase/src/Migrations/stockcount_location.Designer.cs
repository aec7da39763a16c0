namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class stockcount_location : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(stockcount_location));
        
        string IMigrationMetadata.Id
        {
            get { return "202401230417104_stockcount_location"; }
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
