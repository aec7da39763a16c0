namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class depTaskAttView : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(depTaskAttView));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261510206_depTaskAttView"; }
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
