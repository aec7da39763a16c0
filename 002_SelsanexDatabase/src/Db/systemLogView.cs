using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("systemLogView")]
    public class systemLogView
    {
        /// <summary>
        /// None keeps EF from treating this int key as an identity column.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int logId { get; set; }
        public int? datecode { get; set; }
    }
}
