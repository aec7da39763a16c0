using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Text.RegularExpressions;
using Selsanex.Database.Properties;
using Selsanex.Database.Scripts;

namespace Selsanex.Database.Context
{
    /// <summary>
    /// Creates a missing database straight from the model. The migrations in this assembly lack
    /// their model snapshots, so the default initializer, which would replay them, cannot be used.
    /// </summary>
    public class ModelInitializer<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        public void InitializeDatabase(TContext context)
        {
            ObjectContext objectContext = ((IObjectContextAdapter)context).ObjectContext;
            if (objectContext.DatabaseExists())
                return;

            objectContext.CreateDatabase();
            Seed(context);
        }

        protected virtual void Seed(TContext context)
        {
        }
    }

    public class SelsanexDbInitializer : ModelInitializer<SelsanexDb>
    {
        /// <summary>
        /// Runs the scripts of DatabaseScript.OtherScripts on the new database: they replace the
        /// tables EF made for the views with the views, and add the procedures. GO ends a batch.
        /// </summary>
        protected override void Seed(SelsanexDb context)
        {
            foreach (string script in ScriptHelper.DatabaseScript.OtherScripts)
                foreach (string batch in Regex.Split(ScriptHelper.getEmbeddedScript(script), @"\bGO\b"))
                    if (batch.Trim().Length > 0)
                        context.Database.ExecuteSqlCommand(batch);
        }
    }

    /// <summary>
    /// A new local database holds its one SystemVersion row, as an installed one does: the
    /// Version setting's default.
    /// </summary>
    public class LiteDbInitializer : ModelInitializer<LiteDb>
    {
        protected override void Seed(LiteDb context)
        {
            context.SystemVersion.Add(new SystemVersion { Version = Convert.ToSingle(Settings.Default.Properties["Version"].DefaultValue, CultureInfo.InvariantCulture) });
            context.SaveChanges();
        }
    }
}
