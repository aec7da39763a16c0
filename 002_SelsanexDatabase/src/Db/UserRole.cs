/*
 * Maps a row of the UserRole table: a role name of at most 50 characters, an optional link to a
 * user, and a Deleted value of at most three characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("UserRole")]
    public class UserRole
    {
        public int userroleid { get; set; }
        
        [StringLength(50)]
        public string role { get; set; }
        public Nullable<int> userId { get; set; }

        [StringLength(3)]
        public string Deleted { get; set; }

        public virtual user user { get; set; }
    }
}
