/*
 * A flat record of one employee time-log entry, holding the company key, employee identity, clock
 * times, worked-hour totals and who last changed it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selsanex.Database.Db
{
    public class TimeLogView
    {
        public int Id { get; set; }
        public Guid CompanyKey { get; set; }
        public string Employee_ID { get; set; }
        public string EmailAddress { get; set; }
        public string dateId { get; set; }
        public DateTime ClockedIn { get; set; }
        /// <summary>
        /// Only ClockedOut is nullable, so an entry can be clocked in without a clock-out.
        /// </summary>
        public DateTime? ClockedOut { get; set; }
        public decimal Hoursworked { get; set; }
        public decimal Overtimeworked { get; set; }
        public decimal Totalworked { get; set; }
        public string ModifiedBy { get; set; }
    }
}
