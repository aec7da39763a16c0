namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class userpayroll_department : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(userpayroll_department));
        
        string IMigrationMetadata.Id
        {
            get { return "202401260629446_userpayroll_department"; }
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
