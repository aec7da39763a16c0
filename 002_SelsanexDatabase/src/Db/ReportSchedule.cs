using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    [Table("ReportSchedule")]
    public class ReportSchedule
    {
        /// <summary>
        /// Only the key is mapped. Id is an identity key by convention.
        /// </summary>
        public int Id { get; set; }
    }
}
