using System;

namespace Daldelio
{
    /// <summary>
    /// Method road-blocks for generating string for any given object.
    /// </summary>
    public static class ToStringHelper
    {
        /// <summary>
        /// The string used when the value passed is null.
        /// </summary>
        public const string NULL_STRING = "(*null)";
        /// <summary>
        /// The string used when an exception occurs.
        /// </summary>
        public const string EXCEPTION_STRING = "(*ex!{0})";

        /// <summary>
        /// Get the display value for a given <typeparamref name="TObject"/> item if non-null, otherwise returns <see cref="NULL_STRING"/>.
        /// </summary>
        /// <typeparam name="TObject">The item's type.</typeparam>
        /// <param name="object">The item to get the display value for.</param>
        public static string For<TObject>(TObject @object)
        {
            // The ToString selector only runs after the null check in the overload, so it never
            // sees null.
            return For(@object, o => o.ToString());
        }

        /// <summary>
        /// Gets the display value for a given <typeparamref name="TObject"/> item if non-null, 
        /// otherwise returns <see cref="NULL_STRING"/>.
        /// </summary>
        /// <typeparam name="TObject">The item's type.</typeparam>
        /// <param name="object">The item to get the display value for.</param>
        /// <param name="displayValueSelector">The display value selector.</param>
        public static string For<TObject>(TObject @object, Func<TObject, string> displayValueSelector)
        {
            // Any exception from the selector is turned into EXCEPTION_STRING, with the exception
            // type's friendly name in place of {0}, so getting a display value never throws.
            try
            {
                if (@object == null)
                    return NULL_STRING;

                return displayValueSelector(@object);
            }
            catch (Exception ex)
            {
                return EXCEPTION_STRING.FormatWith(ex.GetType().ToFriendlyName());
            }
        }
    }
}
