namespace Daldelio
{
    using System.Collections.Concurrent;
    using System;
    using System.Linq;
    using System.Text;

    /// <summary>
    ///     Extension methods for <see cref="Type"/>.
    /// </summary>
    public static class TypeExtensions
    {
        #region -- ToFriendlyName ----------------------------------------------------------------

        /// <summary>
        /// Only generic type names are stored, keyed by the type; safe for concurrent callers.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, String> _friendlyNameCache = new ConcurrentDictionary<Type, String>();

        private static String GetFriendlyName(Type type)
        {
            // Non-generic types return their plain Name, without namespace, and skip the cache.
            if (!type.IsGenericType) return type.Name;
            // A name is stored once per type; later calls with the same type reuse it.
            return _friendlyNameCache.GetOrAdd(type, BuildFriendlyName);
        }

        private static String BuildFriendlyName(Type type)
        {
            if (!type.IsGenericType) return type.Name;
            var builder = new StringBuilder();
            // Generic names carry a backtick and arity, e.g. "List`1" becomes "List".
            if (type.Name.IndexOf('`') > 0) { builder.Append(type.Name.Remove(type.Name.IndexOf('`'))); }
            else { builder.Append(type.Name); }
            // Arguments are named recursively, giving "Dictionary<String, List<Int32>>"; a generic
            // type definition has no arguments and gives "List<>".
            builder.AppendFormat("<{0}>", type.GenericTypeArguments.Select(t => t.ToFriendlyName()).Flatten(", ", "", ""));
            return builder.ToString();
        }

        /// <summary>
        ///     Gets a representation of this <see cref="Type"/>
        ///     that truncates any meta data.
        /// </summary>
        /// <remarks>
        ///     Ensures that generic type parameters are displayed.
        ///  i.e. <value>List&lt;String&gt;</value>
        /// </remarks>
        public static String ToFriendlyName(this Type type)
        {
            ThrowIf.Null(() => type);
            return GetFriendlyName(type);
        }

        #endregion
    }
}
