/*
 * Carries an item string with its description as an in-memory pair that Entity Framework does not
 * map.
 */
namespace Selsanex.Database.Db
{
    public class Generic
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Item { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Description { get; set; }
    }
}
