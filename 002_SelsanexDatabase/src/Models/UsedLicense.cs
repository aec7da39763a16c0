/*
 * Records one use of a license key on a named PC, with its last active time and software version.
 */
using System;

namespace Selsanex.Database.Models
{
    public class UsedLicense
    {
        public int Id { get; set; } = 0;
        public Guid LicenseKey { get; set; }

        public string PCName { get; set; }
        public DateTime LastActive { get; set; }
        public string SoftwareVersion { get; set; }
    }
}
