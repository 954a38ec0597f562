namespace Daldelio
{
    using System.Collections.Generic;
    using System.Linq;
    using System;

    /// <summary>
    ///     Extension methods for <see cref="IRange{DateTime}"/>
    ///     and <see cref="IRange{Int32}"/>
    /// </summary>
    public static class IRangeExtensions
    {
        #region -- AsEnumerable -----------------------------------------------------------------

        /// <summary>
        ///     Builds an <see cref="IEnumerable{Int32}"/> from the <see cref="IRange{Int32}"/>.
        /// </summary>
        public static IEnumerable<Int32> AsEnumerable(this IRange<Int32> range)
        {
            // Built eagerly and inclusive of both ends, e.g. Minimum 3 and Maximum 5 give 3, 4, 5;
            // a Minimum above Maximum gives an empty list.
            var list = new List<Int32>();
            for (var i = range.Minimum; i <= range.Maximum; i ++)
            {
                list.Add(i);
            }
            return list;
        }

        #endregion

        #region -- GetDays ----------------------------------------------------------------------

        /// <summary>
        ///     Gets every weekday in the <paramref name="range"/>.
        /// </summary>
        public static IEnumerable<DateTime> GetWeekdays(this IRange<DateTime> range)
        {
            return range.GetDays(d => !d.IsWeekend());
        }

        /// <summary>
        ///     Gets every weekend day in the <paramref name="range"/>.
        /// </summary>
        public static IEnumerable<DateTime> GetWeekendDays(this IRange<DateTime> range)
        {
            return range.GetDays(d => d.IsWeekend());
        }

        /// <summary>
        ///     Gets every day in the <paramref name="range"/>
        ///     that is represented by the <paramref name="dayOfWeek"/>.
        /// </summary>
        public static IEnumerable<DateTime> GetDays(this IRange<DateTime> range, DayOfWeek dayOfWeek)
        {
            return range.GetDays(d => d.DayOfWeek.Equals(dayOfWeek));
        }

        /// <summary>
        ///     Gets every day in the <paramref name="range"/> that
        ///     is represented in the <paramref name="daysOfWeek"/>.
        /// </summary>
        public static IEnumerable<DateTime> GetDays(this IRange<DateTime> range, IEnumerable<DayOfWeek> daysOfWeek)
        {
            // A null set of days yields an empty list instead of throwing; this check runs at call
            // time, before any enumeration.
            if (daysOfWeek == null) { return new List<DateTime>(); }
            // Duplicate days in the set do not repeat dates, since each date is tested once by
            // Contains.
            return range.GetDays(d => daysOfWeek.Distinct().Contains(d.DayOfWeek));
        }

        /// <summary>
        ///     Gets every day in the <paramref name="range"/> where the
        ///     <paramref name="condition"/> is <value>true</value>.
        /// </summary>
        public static IEnumerable<DateTime> GetDays(this IRange<DateTime> range, Func<DateTime, Boolean> condition)
        {
            // The body of the do-while always runs for Minimum before any range check, so Minimum
            // is always tested by the condition.
            var current = range.Minimum;
            do
            {
                // Only the date part is returned, so any time of day carried from Minimum is
                // dropped; results are produced lazily as they are read.
                if (condition(current)) { yield return current.Date; }
                // The loop stops once the next value falls outside the range, both ends included.
                current = current.NextDay();
            }
            while (range.IsInRange(current, true, true));
        }

        #endregion
    }
}
