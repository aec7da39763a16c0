using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selsanex.Core.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Runs the action on each item. The items are copied first, so the action may add to or
        /// remove from the collection it walks.
        /// </summary>
        public static void ForEachIn<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items.ToList())
                action(item);
        }

        /// <summary>
        /// The date as an int date code yyyyMMdd, e.g. 20240131.
        /// </summary>
        public static int FormatDateCode(this DateTime date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        /// <summary>
        /// The date code of a date, or 0 for none.
        /// </summary>
        public static int FormatDateCode(DateTime? date)
        {
            return date.HasValue ? date.Value.FormatDateCode() : 0;
        }

        /// <summary>
        /// The date of a date code yyyyMMdd.
        /// </summary>
        public static DateTime FormatDateCode(int? dateCode)
        {
            return DateTime.ParseExact(dateCode.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The amount with two decimal places and no grouping, e.g. 1234.50, as bank files and
        /// Convert.ToDecimal take it.
        /// </summary>
        public static string FormatDP(this decimal value)
        {
            return value.ToString("0.00");
        }

        public static string FormatDP(this decimal? value)
        {
            return (value ?? 0).FormatDP();
        }

        /// <summary>
        /// The amount for display, with grouping and two decimal places, e.g. 1,234.50.
        /// </summary>
        public static string FormatDPText(this decimal value)
        {
            return value.ToString("N2");
        }

        public static string FormatDPText(this decimal? value)
        {
            return (value ?? 0).FormatDPText();
        }

        public static decimal ToDecimal(this double value)
        {
            return Convert.ToDecimal(value);
        }

        public static decimal ToDecimal(this int value)
        {
            return value;
        }

        /// <summary>
        /// The whole part of the value, rounded towards negative infinity.
        /// </summary>
        public static int RoundDown(this decimal value)
        {
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// The week of the year, weeks starting on Sunday with week 1 holding 1 January, as SQL
        /// Server's datepart(week) counts them.
        /// </summary>
        public static int WeekOfYear(this DateTime date)
        {
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
        }
    }
}
