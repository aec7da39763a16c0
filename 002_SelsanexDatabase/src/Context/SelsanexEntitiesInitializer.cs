using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using Selsanex.Database.Db;

namespace Selsanex.Database.Context
{
    /// <summary>
    /// Creates a missing licence database straight from the model. Its one migration
    /// (Migrations\License\rf_license) lacks its model snapshot, so the default initializer cannot replay it.
    /// </summary>
    public class SelsanexEntitiesInitializer : IDatabaseInitializer<SelsanexEntities>
    {
        public void InitializeDatabase(SelsanexEntities context)
        {
            ObjectContext objectContext = ((IObjectContextAdapter)context).ObjectContext;
            if (!objectContext.DatabaseExists())
                objectContext.CreateDatabase();
        }
    }
}
