using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("Reason")]
    public class Reason
    {
        [Key]
        public int id { get; set; }
        public string deleted { get; set; }
        /// <summary>
        /// C# forbids a member with its class's name, hence reason1. The mapped column carries that
        /// name too.
        /// </summary>
        public string reason1 { get; set; }
    }
}
