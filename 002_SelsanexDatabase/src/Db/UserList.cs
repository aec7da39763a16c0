/*
 * Pairs a user id with a name; both properties are NotMapped.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class UserList
    {
        [NotMapped]
        public int UserId { get; set; }

        [NotMapped]
        public string Name { get; set; }
    }
}
