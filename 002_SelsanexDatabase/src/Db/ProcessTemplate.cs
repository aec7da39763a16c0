/*
 * Entity Framework entity for the ProcessTemplate table, holding a type, a description and JSON
 * text per row; Id is the key by EF convention.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace Selsanex.Database.Db
{
    [Table("ProcessTemplate")]
    public class ProcessTemplate
    {
        public int Id { get; set; }

        [StringLength(250)]
        public string TemplateType { get; set; }

        [StringLength(250)]
        public string TemplateDescription { get; set; }

        /// <summary>
        /// Capped at 500 characters, so EF validation rejects longer JSON before saving.
        /// </summary>
        [StringLength(500)]
        public string TemplateJson { get; set; }
    }
}
