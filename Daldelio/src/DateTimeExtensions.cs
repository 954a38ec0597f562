namespace Daldelio
{
    using System;

    /// <summary>
    ///     Extension methods for <see cref="DateTime"/>.
    /// </summary>
    public static class DateTimeExtensions
    {
        #region -- IsWeekend --------------------------------------------------------------------

        /// <summary>
        ///     Determines whether the <paramref name="value"/> is a Saturday or a Sunday.
        /// </summary>
        public static Boolean IsWeekend(this DateTime value)
        {
            return value.DayOfWeek == DayOfWeek.Saturday || value.DayOfWeek == DayOfWeek.Sunday;
        }

        #endregion

        #region -- NextDay ----------------------------------------------------------------------

        /// <summary>
        ///     Gets the same time of day, one day after the <paramref name="value"/>.
        /// </summary>
        public static DateTime NextDay(this DateTime value)
        {
            return value.AddDays(1);
        }

        #endregion
    }
}
