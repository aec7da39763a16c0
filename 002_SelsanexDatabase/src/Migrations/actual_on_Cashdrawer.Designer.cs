namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class actual_on_Cashdrawer : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(actual_on_Cashdrawer));
        
        string IMigrationMetadata.Id
        {
            get { return "202310271609125_actual_on_Cashdrawer"; }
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
