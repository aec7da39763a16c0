using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    /// <summary>
    /// Active is nullable, so a setting can be neither on nor off, and readers must decide how null
    /// counts.
    /// </summary>
    [Table("CentralSetting")]
    public class CentralSetting
    {
        public int Id { get; set; }
        public bool? Active { get; set; }
        public DateTime? DateActivated { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
    }
}
