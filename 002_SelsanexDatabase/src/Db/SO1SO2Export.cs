/*
 * Declares an empty class with no members or mapping attributes.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class SO1SO2Export
    {
    }
}
