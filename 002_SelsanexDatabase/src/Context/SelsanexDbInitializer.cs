using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace Selsanex.Database.Context
{
    /// <summary>
    /// Creates a missing database straight from the model. The migrations in this assembly lack
    /// their model snapshots, so the default initializer, which would replay them, cannot be used.
    /// </summary>
    public class SelsanexDbInitializer : IDatabaseInitializer<SelsanexDb>
    {
        public void InitializeDatabase(SelsanexDb context)
        {
            ObjectContext objectContext = ((IObjectContextAdapter)context).ObjectContext;
            if (objectContext.DatabaseExists())
                return;

            objectContext.CreateDatabase();
        }
    }
}
