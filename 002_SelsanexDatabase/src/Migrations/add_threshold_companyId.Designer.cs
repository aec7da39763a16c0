namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class add_threshold_companyId : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_threshold_companyId));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261519567_add_threshold_companyId"; }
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
