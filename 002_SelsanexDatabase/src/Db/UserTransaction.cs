/*
 * Maps a row of the UserTransaction table that records the user, clerk and DelClerk tied to a
 * transaction, with their ids, names and units, and links it through a navigation property to the
 * related Transaction entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
  using System;

[Table("UserTransaction")]
public class UserTransaction
{
    /// <summary>
    /// No Key attribute is present, so Entity Framework must find this entity's key through its
    /// naming convention.
    /// </summary>
    public int userTransactionId { get; set; }
    /// <summary>
    /// Nullable, so a row may hold no transaction id.
    /// </summary>
    public Nullable<int> transactionId { get; set; }
    [StringLength(120)]
    public string username { get; set; }
    [StringLength(120)]
    public string clerkName { get; set; }
    public Nullable<int> userId { get; set; }
    public Nullable<int> clerkId { get; set; }
    [StringLength(100)]
    public string clerkUnit { get; set; }
    [StringLength(100)]
    public string cashierUnit { get; set; }
    public Nullable<int> DelClerkId { get; set; }
    [StringLength(250)]
    public string DelClerkName { get; set; }
    [StringLength(50)]
    public string DelClerkUnit { get; set; }

        // Navigation property for the related Transaction
        public Transaction Transaction { get; set; }
  }
}
