using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// deleted is a text flag rather than a bool, and note1 holds the text.
    /// </summary>
    [Table("Note")]
    public class Note
    {
        [Key]
        public int id { get; set; }
        public string deleted { get; set; }
        public string note1 { get; set; }
    }
}
