/*
 * Entity Framework maps this class to the TransferTemplate table, and by naming convention Id
 * becomes its primary key.
 */
namespace Selsanex.Database.Db
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.Spatial;
    
    [Table("TransferTemplate")]
    public class TransferTemplate
    {
        public int Id { get; set; }

        [StringLength(250)]
        public string TemplateDescription { get; set; }

        /// <summary>
        /// StringLength limits TemplateJson to 500 characters, and Entity Framework validation
        /// checks this limit on save.
        /// </summary>
        [StringLength(500)]
        public string TemplateJson { get; set; }
    }
}
