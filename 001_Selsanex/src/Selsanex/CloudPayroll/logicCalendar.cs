using Selsanex.Database.Db;
using System;

namespace Selsanex.CloudPayroll
{
    /// <summary>
    /// Hours a user is due to work in a day: the user's own regular hours, else the department's,
    /// else 8 (the default shift).
    /// </summary>
    public class logicCalendar
    {
        public decimal TotalHoursToWork(DateTime? date, user user)
        {
            var ud = user?.UserDepartment;
            return ud?.regularhours ?? ud?.PayrollDepartment?.regularhours ?? 8;
        }
    }
}
