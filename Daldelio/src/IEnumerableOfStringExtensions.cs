namespace Daldelio
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System;

    /// <summary>
    ///     Extension methods for <see cref="IEnumerable{String}"/>.
    /// </summary>
    public static class IEnumerableOfStringExtensions
    {
        #region -- Flatten ----------------------------------------------------------------------

        /// <summary>
        ///     Flattens each <see cref="String"/> in the <paramref name="strings"/>
        ///     into one <see cref="String"/> using the specified <paramref name="seperator"/>.
        /// </summary>
        public static String Flatten(this IEnumerable<String> strings, String seperator, String prefix = "", String suffix = "")
        {
            // Returns early for null or empty input, which also keeps the Remove below from
            // getting a negative index when nothing was appended.
            if (strings == null || !strings.Any()) { return String.Empty; }
            var builder = new StringBuilder();
            foreach (var item in strings)
            {
                // The separator follows every item, including the last, e.g. items "a","b" with
                // separator ", ", prefix "[" and suffix "]" give "[a], [b], " before trimming.
                builder.AppendFormat("{0}{1}{2}{3}", prefix, item, suffix, seperator);
            }
            // Drops the one trailing separator, so "[a], [b], " becomes "[a], [b]".
            builder.Remove(builder.Length - seperator.Length, seperator.Length);
            return builder.ToString();
        }

        /// <summary>
        ///     Flattens each <see cref="String"/> in the <paramref name="strings"/>
        ///     into one <see cref="String"/> using the specified <paramref name="seperator"/>.
        /// </summary>
        public static String Flatten(this IEnumerable<String> strings, String seperator, String prefix = "", String suffix = "", String head = "", String tail = "")
        {
            // Head and tail wrap the whole joined text once, while prefix and suffix wrap each
            // item.
            return "{0}{1}{2}".FormatWith(head, strings.Flatten(seperator, prefix, suffix), tail);
        }

        #endregion
    }
}
