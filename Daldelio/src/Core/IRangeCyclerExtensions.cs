namespace Daldelio.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System;

    /// <summary>
    ///     Extension methods for <see cref="IRangeCycler{Int32}"/>.
    /// </summary>
    public static class IRangeCyclerExtensions
    {
        #region -- AsEnumerable -----------------------------------------------------------------

        /// <summary>
        ///     Builds an <see cref="IEnumerable{Int32}"/> from the source <paramref name="rangeCycler"/>.
        /// </summary>
        public static IEnumerable<Int32> AsEnumerable(this IRangeCycler<Int32> rangeCycler)
        {
            // This sequence never ends, so callers must bound it, for example with Take; ToList or
            // Count would not return.
            while (true)
            {
                // Next is called only as each item is read, so values follow the cycler's state at
                // that moment.
                yield return rangeCycler.Next();
            }
        }

        #endregion
    }
}
