/*
 * Entity Framework context whose connection is resolved from the MasterDb entry by default.
 */
namespace Selsanex.Database.Db
{
   public partial class MasterContext : System.Data.Entity.DbContext
    {
        public MasterContext() : base("name=MasterDb") {

        }
        /// <summary>
        /// Accepts a connection string or a name=Entry reference.
        /// </summary>
        public MasterContext(string con) : base(con)
        {

        }
    }
}
