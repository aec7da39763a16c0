/*
 * Entity Framework context exposing licenses. It installs a model initializer once per type before
 * any instance opens the database.
 */
using System.Data.Entity;
using Selsanex.Database.Models;

namespace Selsanex.Database.Db
{
    public partial class SelsanexEntities : DbContext
    {
        /// <summary>
        /// A static constructor runs once, before the first instance is created, so every context
        /// shares the same initializer.
        /// </summary>
        static SelsanexEntities() { System.Data.Entity.Database.SetInitializer(new Context.ModelInitializer<SelsanexEntities>()); }

        /// <summary>
        /// Accepts a connection string or a config entry name.
        /// </summary>
        public SelsanexEntities(string con) : base(con)
        {

        }
        /// <summary>
        /// Uses the config entry or database named SelsanexDbCon.
        /// </summary>
        public SelsanexEntities() : base("SelsanexDbCon")
        {

        }

        public virtual DbSet<License> Licenses { get; set; }

    }
}
