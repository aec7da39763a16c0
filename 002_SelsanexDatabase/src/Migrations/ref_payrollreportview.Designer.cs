namespace Selsanex.Database.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ref_payrollreportview : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ref_payrollreportview));
        
        string IMigrationMetadata.Id
        {
            get { return "202401261525276_ref_payrollreportview"; }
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
