// Stand-in for DateTimeExtensions (not served; the served PublicHoliday package has no Jamaican
// calendar): IsHoliday for a working-day culture. The only calendar it knows is Jamaica's public
// holidays (culture "xx-JM" or region "Jamaica"); any other culture has none.
using System;
using System.Collections.Generic;
using System.Globalization;
using DateTimeExtensions.WorkingDays;

namespace DateTimeExtensions.WorkingDays
{
    public class WorkingDayCultureInfo
    {
        public WorkingDayCultureInfo() : this(CultureInfo.CurrentCulture.Name, null)
        {
        }

        public WorkingDayCultureInfo(string name, string region)
        {
            Name = name ?? "";
            Region = region;
        }

        public string Name { get; }
        public string Region { get; }
    }
}

namespace DateTimeExtensions
{
    public static class HolidayExtensions
    {
        /// <summary>
        /// Holiday in the calendar of the current culture.
        /// </summary>
        public static bool IsHoliday(this DateTime day)
        {
            return day.IsHoliday(new WorkingDayCultureInfo());
        }

        public static bool IsHoliday(this DateTime day, WorkingDayCultureInfo culture)
        {
            if (!culture.Name.EndsWith("-JM", StringComparison.OrdinalIgnoreCase) && culture.Region != "Jamaica")
                return false;
            return JamaicaHolidays(day.Year).Contains(day.Date);
        }

        /// <summary>
        /// Jamaica's public holidays in a year: New Year's Day, Ash Wednesday, Good Friday, Easter
        /// Monday, Labour Day (23 May, moved to the Monday after when it falls on a weekend),
        /// Emancipation Day (1 Aug), Independence Day (6 Aug), National Heroes Day (third Monday
        /// of October), Christmas and Boxing Day. A fixed-date holiday on a Sunday is also kept on
        /// the next day that is not already a holiday.
        /// </summary>
        private static HashSet<DateTime> JamaicaHolidays(int year)
        {
            DateTime easter = EasterSunday(year);
            DateTime labourDay = new DateTime(year, 5, 23);
            while (labourDay.DayOfWeek == DayOfWeek.Saturday || labourDay.DayOfWeek == DayOfWeek.Sunday)
                labourDay = labourDay.AddDays(1);
            DateTime heroesDay = new DateTime(year, 10, 15);
            while (heroesDay.DayOfWeek != DayOfWeek.Monday)
                heroesDay = heroesDay.AddDays(1);

            DateTime[] fixedDays =
            {
                new DateTime(year, 1, 1), new DateTime(year, 8, 1), new DateTime(year, 8, 6),
                new DateTime(year, 12, 25), new DateTime(year, 12, 26)
            };
            HashSet<DateTime> holidays = new HashSet<DateTime>(fixedDays)
            {
                easter.AddDays(-46), easter.AddDays(-2), easter.AddDays(1), labourDay, heroesDay
            };
            foreach (DateTime day in fixedDays)
            {
                if (day.DayOfWeek != DayOfWeek.Sunday)
                    continue;
                DateTime observed = day.AddDays(1);
                while (holidays.Contains(observed))
                    observed = observed.AddDays(1);
                holidays.Add(observed);
            }
            return holidays;
        }

        /// <summary>
        /// Western (Gregorian) Easter Sunday, by the anonymous Gregorian computus.
        /// </summary>
        private static DateTime EasterSunday(int year)
        {
            int a = year % 19, b = year / 100, c = year % 100;
            int d = b / 4, e = b % 4, f = (b + 8) / 25, g = (b - f + 1) / 3;
            int h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4, k = c % 4;
            int l = (32 + 2 * e + 2 * i - h - k) % 7;
            int m = (a + 11 * h + 22 * l) / 451;
            int n = h + l - 7 * m + 114;
            return new DateTime(year, n / 31, n % 31 + 1);
        }
    }
}
