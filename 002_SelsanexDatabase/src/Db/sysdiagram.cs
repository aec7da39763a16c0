/*
 * Entity Framework entity for diagram rows; without a Table attribute, its table name comes from
 * the context's conventions.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;
    
    public class sysdiagram
    {
        /// <summary>
        /// Required makes validation reject a null or empty name, and StringLength caps it at 128
        /// characters.
        /// </summary>
        [Required]
        [StringLength(128)]
        public string name { get; set; }
    
        public int principal_id { get; set; }

        [Key]
        public int diagram_id { get; set; }

        public Nullable<int> version { get; set; }

        public byte[] definition { get; set; }
    }
}
