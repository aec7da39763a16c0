using System.Data.Entity;

namespace Selsanex.Database.Context
{
    public partial class SelsanexDb : DbContext
    {
	    public SelsanexDb() : base("name=SelsanexDb") { }
	    /// <summary>
	    /// Connection-string overload; CommandTimeout 0 lets commands run without limit.
	    /// </summary>
	    public SelsanexDb(string con) : base(con) { Database.CommandTimeout = 0; }
    }
}
