/*
 * Plain settable record with no logic, grouping ID number, service, site, client and location
 * identifiers with a shift date and two decimal hour counts, Hours and NextDayHrs.
 */
using System;

namespace Selsanex.Shared
{
    public class EtimePeriod
    {
        public string IDNumber { get; set; }

        public string ServiceCode { get; set; }

        public string SiteId { get; set; }

        public DateTime ShiftDate { get; set; }

        public string ClientId { get; set; }

        public string LocationId { get; set; }


        public decimal Hours { get; set; }

        public decimal NextDayHrs { get; set; }

    }
}
