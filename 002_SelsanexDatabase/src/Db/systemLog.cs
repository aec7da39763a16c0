using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("systemLog")]
    public class systemLog
    {
        /// <summary>
        /// The products set starts empty, so an entry can collect lines before it is saved.
        /// </summary>
        public systemLog()
        {
            this.systemLogProducts = new HashSet<systemLogProduct>();
        }

        [Key]
        public int logId { get; set; }
        public string action { get; set; }
        public string authorizedBy { get; set; }
        public DateTime? dateLogged { get; set; }
        public string reason { get; set; }
        /// <summary>
        /// A required int. An entry saved without setting it records transactionId 0.
        /// </summary>
        public int transactionId { get; set; }
        public string user { get; set; }
        public virtual ICollection<systemLogProduct> systemLogProducts { get; set; }
    }
}
