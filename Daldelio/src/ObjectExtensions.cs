namespace Daldelio
{
    using System;

    /// <summary>
    ///     Extension methods for <see cref="Object"/>.
    /// </summary>
    public static class ObjectExtensions
    {
        #region -- ToStringSafe -----------------------------------------------------------------

        /// <summary>
        ///     Calls ToString on any object, expect the
        ///     <paramref name="object"/> is sometimes <value>null</value>.
        /// </summary>
        public static String ToStringSafe<TObject>(this TObject @object)
        {
            // Extension methods may be called on null references, so this can be used on any
            // value; the actual formatting is left to ToStringHelper.For.
            return ToStringHelper.For(@object);
        }

        /// <summary>
        ///     Calls ToString on any object, expect the
        ///     <paramref name="object"/> is sometimes <value>null</value>.
        ///     <para/>
        ///     The generic function <paramref name="displayValueSelector"/> is used to
        ///     choose which property to call ToString on when the <paramref name="object"/>
        ///     is not null.
        /// </summary>
        public static String ToStringSafe<TObject>(this TObject @object, Func<TObject, String> displayValueSelector)
        {
            // The selector is passed on unchanged; how a null object or selector is handled is
            // decided by ToStringHelper.For.
            return ToStringHelper.For(@object, displayValueSelector);
        }

        #endregion
    }
}
