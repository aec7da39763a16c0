/*
 * Maps one row of the AttendanceDeviceLog table for Entity Framework, with nullable columns and
 * virtual navigation properties that tie each entry to a device and a user.
 */
namespace Selsanex.Database.Db
{
    using System;
    using System.Data.Entity.Spatial;

    [System.ComponentModel.DataAnnotations.Schema.Table("AttendanceDeviceLog")]
    public class AttendanceDeviceLog
    {
        public int Id { get; set; }

        public Nullable<int> DeviceId { get; set; }

        /// <summary>
        /// StringLength(50) caps the description, so longer values fail Entity Framework validation
        /// on save.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string DeviceDescription { get; set; }

        public Nullable<int> UserId { get; set; }

        public Nullable<System.DateTime> DataDateTime { get; set; }

        public Nullable<int> EnrollMode { get; set; }

        public Nullable<bool> Loaded { get; set; }

        public virtual AttendanceDevice AttendanceDevice { get; set; }
    
        public virtual user user { get; set; }
    }
}
