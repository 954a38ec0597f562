namespace Daldelio
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    ///     Extension methods for <see cref="String"/>.
    /// </summary>
    public static class StringExtensions
    {
        #region -- FormatWith -------------------------------------------------------------------

        /// <summary>
        ///     Replaces the format items in the <paramref name="format"/>
        ///     with the string representations of the <paramref name="args"/>.
        /// </summary>
        public static String FormatWith(this String format, params Object[] args)
        {
            return String.Format(format, args);
        }

        #endregion

        #region -- RemoveMultipleWhitespaces ----------------------------------------------------

        /// <summary>
        ///     Replaces each run of white space in the <paramref name="value"/> with one space.
        /// </summary>
        public static String RemoveMultipleWhitespaces(this String value)
        {
            return Regex.Replace(value, @"\s+", " ");
        }

        #endregion
    }
}
