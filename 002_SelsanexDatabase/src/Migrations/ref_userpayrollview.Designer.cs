namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ref_userpayrollview : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ref_userpayrollview));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261503596_ref_userpayrollview"; }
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
