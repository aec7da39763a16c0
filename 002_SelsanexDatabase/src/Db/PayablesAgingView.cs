using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("PayablesAgingView")]
    public class PayablesAgingView
    {
        /// <summary>
        /// Id is the key by name. Setting None stops EF treating it as a database identity.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public DateTime? dateReceived { get; set; }
    }
}
