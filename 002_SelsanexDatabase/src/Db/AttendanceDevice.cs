/*
 * Maps the AttendanceDevice table to a class that raises change notifications, holding a device's
 * network endpoint, company link and its logs.
 */
namespace Selsanex.Database.Db
{
    using PropertyChanged;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("AttendanceDevice")]
    [AddINotifyPropertyChangedInterface]
    public class AttendanceDevice
    {
        public AttendanceDevice()
        {
            // Starts empty so logs can be added to a new device without a null check.
            this.AttendanceDeviceLogs = new HashSet<AttendanceDeviceLog>();
        }

        public int Id { get; set; }

        [StringLength(16)]
        public string IPAddress { get; set; }

        [StringLength(50)]
        public string Description { get; set; }

        public int? Port { get; set; }

        public int? CompanyId { get; set; }

        public virtual ICollection<AttendanceDeviceLog> AttendanceDeviceLogs { get; set; }


        /// <summary>
        /// Not stored in the table; kept only in memory and false on each new instance.
        /// </summary>
        [NotMapped]
        public bool isConnected { get; set; }
    }
}
