namespace Daldelio
{
    using System.Collections.Generic;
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
        /// Created on first use; only generic type names are stored, keyed by the type's hash code.
        /// </summary>
        private static IDictionary<Int32, String> _friendlyNameCache;

        private static String GetFriendlyName(Type type)
        {
            // Non-generic types return their plain Name, without namespace, and skip the cache.
            if (!type.IsGenericType) return type.Name;
            if (_friendlyNameCache == null) { _friendlyNameCache = new Dictionary<Int32, String>(); }
            var key = type.GetHashCode();
            // A name is built once per key; later calls with the same key reuse it.
            if (!_friendlyNameCache.ContainsKey(key)) { _friendlyNameCache.Add(key, BuildFriendlyName(type)); }
            return _friendlyNameCache[key];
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
